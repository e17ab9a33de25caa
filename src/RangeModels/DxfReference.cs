/*
 * Links a pivot format to a differential style in the worksheet's method_2().Dxfs collection by
 * index, with -1 meaning no style; DxfIndexRecord writes its Flags and DxfIndex out.
 */
using System;
using Aspose.Cells;
using BiffRecords;
namespace RangeModels
{
	internal class DxfReference
	{
		private PivotSheetContext context;
		internal byte Flags;
		internal int DxfIndex;
		internal PivotGroupSet formatState;
		internal DxfReference(PivotSheetContext sheetContext)
		{
			Flags = 1;
			DxfIndex = -1;
			formatState = new PivotGroupSet();
			context = sheetContext;
		}
		internal void AddDxf(Style style)
		{
			DxfIndex = context.pivotTable.pivotTables.worksheet.method_2().Dxfs.Add(style);
		}
		internal Style GetDxf()
		{
			// Returns null for -1 or for any index at or past the collection's Count.
			if (DxfIndex != -1 && DxfIndex < context.pivotTable.pivotTables.worksheet.method_2().Dxfs.Count)
			{
				return context.pivotTable.pivotTables.worksheet.method_2().Dxfs[DxfIndex];
			}
			return null;
		}
	}
}

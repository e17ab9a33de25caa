/*
 * Sends each range operation on formula byte data to one of two static helpers. On every call it
 * checks sheets.Workbook.method_23(): true goes to ModernRangeHelper and false to
 * LegacyRangeHelper. No state is kept between calls, so one workbook can be routed differently
 * over time if that result changes.
 */
namespace App.Calculation
{
	using Aspose.Cells;
	using App.Formulas;
	using System;
	using System.Collections;

	internal class FormatRouter
	{
		internal static bool IsSupported(WorksheetCollection sheets, byte[] data, int offset)
		{
			// A null buffer returns false before either helper is consulted.
			if (data == null)
			{
				return false;
			}
			if (sheets.Workbook.method_23())
			{
				return ModernRangeHelper.smethod_0(data, offset);
			}
			return LegacyRangeHelper.smethod_0(data, offset);
		}

		internal static int[] GetRange(WorksheetCollection sheets, byte[] data, int offset, bool flag, int row, int column)
		{
			// A fresh table is built for every call and handed to the helper, so nothing gathered
			// in it carries over to the next GetRange.
			Hashtable table = new Hashtable();
			if (sheets.Workbook.method_23())
			{
				return ModernRangeHelper.GetRange(sheets, data, offset, flag, row, column, table);
			}
			return LegacyRangeHelper.GetRange(sheets, data, offset, flag, row, column, table);
		}

		internal static bool Validate(WorksheetCollection sheets, SheetContext context, byte[] data, int offset)
		{
			if (sheets.Workbook.method_23())
			{
				return ModernRangeHelper.smethod_2(sheets, context, data, offset);
			}
			return LegacyRangeHelper.smethod_2(sheets, context, data, offset);
		}

		internal static Range ParseRange(WorksheetCollection sheets, Worksheet sheet, byte[] data, int offset, int row, int column)
		{
			if (sheets.Workbook.method_23())
			{
				return ModernRangeHelper.smethod_3(sheets, sheet, data, offset, row, column);
			}
			return LegacyRangeHelper.smethod_3(sheets, sheet, data, offset, row, column);
		}

		/// <summary>
		/// This is the reverse of ParseRange: a sheet index and cell area go in and encoded bytes
		/// come out from the same helper choice.
		/// </summary>
		internal static byte[] SetRange(WorksheetCollection sheets, int sheetIndex, CellArea area)
		{
			if (sheets.Workbook.method_23())
			{
				return ModernRangeHelper.SetRange(sheets, sheetIndex, area);
			}
			return LegacyRangeHelper.SetRange(sheets, sheetIndex, area);
		}
	}
}

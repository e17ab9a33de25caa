using System;
using Aspose.Cells;
using App.Layout;
using ns13;
using Biff8Records;
using ns49;
namespace App.Formatting.Tokens
{
	internal class LightCell : Cell
	{
		private LightCellsWriterBase lightCellsWriter;
		internal LightCell(Row row, LightCellsWriterBase writer, int column, CellValue cellValue) : base(row, column, cellValue, false)
		{
			lightCellsWriter = writer;
		}

		internal override void ResetValue()
		{
		}

		internal override void ResetState()
		{
		}

		internal override void SetStringValue(string value)
		{
			class972_0.enum50_0 = CellValueType2.Text2;
			TextValue textValue = new TextValue(value, 1);
			textValue.Index = -1;
			class972_0.object_0 = textValue;
		}

		internal override void SetRawValue(CellValueType2 valueType, object value, bool flag)
		{
			class972_0.enum50_0 = valueType;
			class972_0.object_0 = value;
		}

		internal override void SetStyleIndex(int styleIndex)
		{
			class972_0.int_0 = styleIndex;
		}

		internal void ApplyStyleIndex(int styleIndex)
		{
			class972_0.method_0(styleIndex);
		}

		/// <summary>
		/// A null style stores -1, and a negative index makes GetStyle fall back to the row's
		/// style.
		/// </summary>
		public override void SetStyle(Style style)
		{
			if (style == null)
			{
				method_31(-1);
				return;
			}
			class972_0.int_0 = lightCellsWriter.method_2(style);
		}

		/// <summary>
		/// Lookup order is the cell's own index, then the row's; when the row yields 15, cells_0 is
		/// consulted for class972_0.short_0, and 15 is kept if that lookup is negative.
		/// </summary>
		public override Style GetStyle()
		{
			Style style = new Style(lightCellsWriter.worksheetCollection_0);
			int num = class972_0.int_0;
			if (num < 0)
			{
				num = Row.smethod_6(row_0.class6_0);
				if (num == 15)
				{
					num = cells_0.interface11_0.imethod_0(class972_0.short_0);
					if (num < 0)
					{
						num = 15;
					}
				}
			}
			style.Copy(lightCellsWriter.method_1(num));
			return style;
		}

		public override void PutValue(string stringValue)
		{
			SetStringValue(stringValue);
		}

		internal override void ClearValue()
		{
			class972_0.enum50_0 = CellValueType2.Blank;
			class972_0.object_0 = null;
		}

		internal override void SetFormula(CellFormula formula)
		{
			class972_0.enum50_0 = CellValueType2.Formula;
			class972_0.object_0 = formula;
		}

		/// <summary>
		/// Partial styles are refused here; only SetStyle(Style) turns a whole style into a stored
		/// index.
		/// </summary>
		public override void SetStyle(Style style, bool explicitFlag)
		{
			throw new CellsException(ExceptionType.Limitation, "Only complete Style can be set for light mode");
		}
		public override void SetStyle(Style style, StyleFlag flag)
		{
			throw new CellsException(ExceptionType.Limitation, "Only complete Style can be set for light mode");
		}
	}
}

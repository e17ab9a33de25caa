/*
 * A light-mode cell that keeps its value, type and style index directly in cellValue and hands
 * whole styles to the shared LightCellsWriterBase. The writer stores each style and returns an
 * index, and later turns that index back into a style. The reset methods do nothing, and setting
 * only part of a style throws.
 */
using System;
using Aspose.Cells;
using App.Layout;
using Biff8Records;
namespace App.Formatting.Tokens
{
	internal class LightCell : Cell
	{
		private LightCellsWriterBase lightCellsWriter;
		internal LightCell(Row row, LightCellsWriterBase writer, int column, CellValue cellValue) : base(row, column, cellValue, false)
		{
			lightCellsWriter = writer;
		}

		/// <summary>
		/// This does nothing, so the value and type stay as they were last set.
		/// </summary>
		internal override void ResetValue()
		{
		}

		internal override void ResetState()
		{
		}

		internal override void SetStringValue(string value)
		{
			cellValue.Type = CellValueType2.Text2;
			TextValue textValue = new TextValue(value, 1);
			textValue.Index = -1;
			cellValue.Value = textValue;
		}

		internal override void SetRawValue(CellValueType2 valueType, object value, bool flag)
		{
			cellValue.Type = valueType;
			cellValue.Value = value;
		}

		/// <summary>
		/// This and ApplyStyleIndex both write only the index number; the writer is not asked to
		/// look it up here.
		/// </summary>
		internal override void SetStyleIndex(int styleIndex)
		{
			cellValue.StyleIndex = styleIndex;
		}

		internal void ApplyStyleIndex(int styleIndex)
		{
			cellValue.StyleIndex = styleIndex;
		}

		public override void SetStyle(Style style)
		{
			if (style == null)
			{
				// An index of -1 makes GetStyle fall back to the row style, then the column style.
				SetStyleIndex(-1);
				return;
			}
			// The cell keeps only the index the writer returns, not the Style object itself.
			cellValue.StyleIndex = lightCellsWriter.StoreStyle(style);
		}

		/// <summary>
		/// Lookup order is the cell's own index, then the row's; when the row yields 15, cells is
		/// consulted for cellValue.Column, and 15 is kept if that lookup is negative.
		/// </summary>
		public override Style GetStyle()
		{
			Style style = new Style(lightCellsWriter.worksheets);
			int num = cellValue.StyleIndex;
			if (num < 0)
			{
				num = Aspose.Cells.Row.GetStyleIndex(row_0.RowData);
				if (num == 15)
				{
					num = cells.GetColumnStyleIndex(cellValue.Column);
					if (num < 0)
					{
						num = 15;
					}
				}
			}
			// The caller gets a new Style filled through Copy, so changing it affects the cell
			// only after it is passed back to SetStyle.
			style.Copy(lightCellsWriter.GetStyle(num));
			return style;
		}

		public override void PutValue(string stringValue)
		{
			SetStringValue(stringValue);
		}

		internal override void ClearValue()
		{
			// StyleIndex is left unchanged, so a cleared cell keeps its formatting.
			cellValue.Type = CellValueType2.Blank;
			cellValue.Value = null;
		}

		internal override void SetFormula(CellFormula formula)
		{
			cellValue.Type = CellValueType2.Formula;
			cellValue.Value = formula;
		}

		/// <summary>
		/// Light mode accepts only the full-style SetStyle(Style) overload; both partial overloads
		/// throw a Limitation exception.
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

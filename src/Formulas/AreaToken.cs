using App.Formatting.Tokens;
using Aspose.Cells;

namespace Formulas
{
	/// <summary>
	/// The area a reference token names: its first and last row and column, the sheets it lies
	/// on (null for the formula's own sheet) and whether its rows and columns are absolute.
	/// </summary>
	internal class AreaToken
	{
		internal int StartRow;

		internal int StartColumn;

		internal int EndRow;

		internal int EndColumn;

		private CompositeKey sheetKey;

		private bool rowAbsolute = true;

		private bool columnAbsolute = true;

		/// <summary>
		/// Set when a single cell was written as a range (A1:A1), so it stays a range.
		/// </summary>
		private bool explicitRange;

		internal AreaToken(CompositeKey sheetKey, int startRow, int startColumn, int endRow, int endColumn)
		{
			this.sheetKey = sheetKey;
			this.StartRow = startRow;
			this.StartColumn = startColumn;
			this.EndRow = endRow;
			this.EndColumn = endColumn;
		}

		internal AreaToken(AreaToken source) : this(source.sheetKey, source.StartRow, source.StartColumn, source.EndRow, source.EndColumn)
		{
			this.rowAbsolute = source.rowAbsolute;
			this.columnAbsolute = source.columnAbsolute;
			this.explicitRange = source.explicitRange;
		}

		internal int Height
		{
			get
			{
				return this.EndRow - this.StartRow + 1;
			}
		}

		internal int Width
		{
			get
			{
				return this.EndColumn - this.StartColumn + 1;
			}
		}

		internal CompositeKey GetSheetKey()
		{
			return this.sheetKey;
		}

		internal CompositeKey GetSheets()
		{
			return this.sheetKey;
		}

		internal void SetSheetKey(CompositeKey key)
		{
			this.sheetKey = key;
		}

		internal bool IsSingleCell()
		{
			return this.StartRow == this.EndRow && this.StartColumn == this.EndColumn;
		}

		internal bool IsExplicitRange()
		{
			return this.explicitRange;
		}

		internal void SetRowAbsolute(bool value)
		{
			this.rowAbsolute = value;
		}

		internal void SetColumnAbsolute(bool value)
		{
			this.columnAbsolute = value;
		}

		internal bool IsStartRowAbsolute()
		{
			return this.rowAbsolute;
		}

		internal bool IsEndRowAbsolute()
		{
			return this.rowAbsolute;
		}

		internal bool IsStartColumnAbsolute()
		{
			return this.columnAbsolute;
		}

		internal bool IsEndColumnAbsolute()
		{
			return this.columnAbsolute;
		}

		internal void SetStartRow(int row)
		{
			this.StartRow = row;
		}

		internal void SetEndRow(int row)
		{
			this.EndRow = row;
		}

		internal void SetStartColumn(int column)
		{
			this.StartColumn = column;
		}

		internal void SetEndColumn(int column)
		{
			this.EndColumn = column;
		}

		internal CellArea GetCellArea()
		{
			return CellArea.CreateCellArea(this.StartRow, this.StartColumn, this.EndRow, this.EndColumn);
		}
	}
}

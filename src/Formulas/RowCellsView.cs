using Aspose.Cells;
using App.Layout;

namespace Formulas
{
	/// <summary>
	/// The cells of one stored row between firstColumn and lastColumn, seen as a horizontal range.
	/// Column numbers passed in and returned are relative to firstColumn.
	/// </summary>
	internal class RowCellsView : RangeIteratorBase
	{
		private readonly RowData rowData;

		private readonly int firstColumn;

		private readonly int lastColumn;

		private readonly CellValue buffer = new CellValue();

		/// <summary>
		/// Position in rowData of the current cell; -1 before the first.
		/// </summary>
		private int index = -1;

		public RowCellsView(CalcContext2 context, Worksheet worksheet, RowData rowData, int firstColumn, int lastColumn) : base(context, worksheet)
		{
			this.rowData = rowData;
			this.firstColumn = firstColumn;
			this.lastColumn = lastColumn;
		}

		public override RangeIteratorBase Clone()
		{
			RowCellsView view = new RowCellsView(this.context, this.worksheet, this.rowData, this.firstColumn, this.lastColumn);
			view.Copy(this);
			view.index = this.index;
			return view;
		}

		public override int RowCount
		{
			get
			{
				return 1;
			}
		}

		public override int ColumnCount
		{
			get
			{
				return this.lastColumn - this.firstColumn + 1;
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override int CellCount()
		{
			return this.ColumnCount;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override bool IsDegenerate()
		{
			return false;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override bool IsHorizontal()
		{
			return true;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override bool IsVertical()
		{
			return false;
		}

		public override CellValue GetRange(int row, int column)
		{
			int position = this.rowData.LowerBound(column + this.firstColumn);
			return position < 0 ? null : this.rowData.ReadCell(position, this.buffer, this.pageSize);
		}

		public override IExpression GetCell(int row, int column)
		{
			int position = this.rowData.LowerBound(column + this.firstColumn);
			if (position < 0)
			{
				return null;
			}
			return this.CreateCurrentFor(this.rowData.ReadCell(position, this.buffer, 4));
		}

		public override void Reset()
		{
			this.index = -1;
		}

		public override bool MoveTo(int row, int column)
		{
			return this.MoveTo(column);
		}

		public override bool MoveTo(int column)
		{
			int position = this.rowData.LowerBound(column + this.firstColumn);
			this.index = (position < 0 ? -position - 1 : position) - 1;
			return this.MoveNext();
		}

		/// <summary>
		/// Steps to the next cell of the row in the columns, passing over blank ones.
		/// </summary>
		public override bool MoveNext()
		{
			if (this.index < 0)
			{
				int position = this.rowData.LowerBound(this.firstColumn);
				this.index = (position < 0 ? -position - 1 : position) - 1;
			}
			while (++this.index < this.rowData.Count && this.rowData.FindIndex(this.index) <= this.lastColumn)
			{
				if (this.rowData.GetCellType(this.index) != 0)
				{
					this.cellData = this.rowData.ReadCell(this.index, this.buffer, this.pageSize);
					this.current = null;
					return true;
				}
			}
			this.index = this.rowData.Count;
			this.cellData = null;
			return false;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override int CurrentRow()
		{
			return 0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override int CurrentColumn()
		{
			return this.rowData.FindIndex(this.index) - this.firstColumn;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override int CurrentIndex()
		{
			return this.CurrentColumn();
		}

		public override ICellIterator GetRow(int row)
		{
			return this;
		}

		public override ICellIterator GetColumn(int column)
		{
			return new SingleCellIterator(this.context, this.worksheet, this.GetRange(0, column));
		}

		public override ICellIterator EnableCache()
		{
			IExpression[] array = new IExpression[this.ColumnCount];
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = this.GetCell(0, i);
			}
			return new FlatArrayView(array, true, 0, 1, 0, this.ColumnCount, this.Kind());
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override int MinRow()
		{
			return this.MinColumn() < 0 ? -1 : 0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override int MaxRow()
		{
			return this.MinRow();
		}

		/// <summary>
		/// The first column holding a value, relative to firstColumn; -1 when none does.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName]
		public override int MinColumn()
		{
			for (int i = this.FirstPosition(); i < this.rowData.Count && this.rowData.FindIndex(i) <= this.lastColumn; i++)
			{
				if (this.rowData.GetCellType(i) != 0)
				{
					return this.rowData.FindIndex(i) - this.firstColumn;
				}
			}
			return -1;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override int MaxColumn()
		{
			int last = -1;
			for (int i = this.FirstPosition(); i < this.rowData.Count && this.rowData.FindIndex(i) <= this.lastColumn; i++)
			{
				if (this.rowData.GetCellType(i) != 0)
				{
					last = this.rowData.FindIndex(i) - this.firstColumn;
				}
			}
			return last;
		}

		private int FirstPosition()
		{
			int position = this.rowData.LowerBound(this.firstColumn);
			return position < 0 ? -position - 1 : position;
		}
	}
}

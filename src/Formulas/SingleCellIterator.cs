/*
 * Iterator over exactly one cell. It reports a 1x1 single-cell shape that is both horizontal and
 * vertical, returns itself for any row, column or cache request, and ignores the coordinates
 * passed to GetCell and GetRange. A null or Blank cell counts as empty: its bounds are -1, MoveTo
 * fails and, after Reset, MoveNext yields nothing; otherwise MoveNext yields the cell once per
 * Reset.
 */
using Aspose.Cells;
using App.Layout;
using System;

namespace Formulas
{
	internal class SingleCellIterator : RangeIteratorBase
	{
		/// <summary>
		/// Starts false, so Reset must run first for an empty cell to yield nothing; after a Reset
		/// on a filled cell, MoveNext returns true once.
		/// </summary>
		private bool done;

		public override RangeIteratorBase Clone()
		{
			// The constructor receives cellData, and Copy then brings over the remaining state.
			SingleCellIterator clone = new SingleCellIterator(this.context, this.worksheet, this.cellData);
			clone.Copy(this);
			return clone;
		}

		public SingleCellIterator(CalcContext2 context, Worksheet worksheet, CellValue cell) : base(context, worksheet)
		{
			this.cellData = cell;
		}

		public override int RowCount
		{
			get {
				return 1;
			}
		}

		public override int ColumnCount
		{
			get {
				return 1;
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override int CellCount()
		{
			return 1;
		}

		public override CellValue GetRange(int row, int column)
		{
			return this.cellData;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override bool IsDegenerate()
		{
			return true;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override bool IsHorizontal()
		{
			return true;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override bool IsVertical()
		{
			return true;
		}

		public override ICellIterator GetRow(int row)
		{
			return this;
		}

		public override ICellIterator GetColumn(int column)
		{
			return this;
		}

		public override ICellIterator EnableCache()
		{
			return this;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override int MinRow()
		{
			// -1 marks an empty cell in each of the four bounds.
			if (this.cellData != null && this.cellData.Type != CellValueType2.Blank)
			{
				return 0;
			}
			return -1;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override int MaxRow()
		{
			if (this.cellData != null && this.cellData.Type != CellValueType2.Blank)
			{
				return 0;
			}
			return -1;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override int MinColumn()
		{
			if (this.cellData != null && this.cellData.Type != CellValueType2.Blank)
			{
				return 0;
			}
			return -1;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override int MaxColumn()
		{
			if (this.cellData != null && this.cellData.Type != CellValueType2.Blank)
			{
				return 0;
			}
			return -1;
		}

		public override IExpression GetCell(int row, int column)
		{
			// For an empty cell nothing is created, and current is returned as it stands: null
			// unless Current or Copy already set it.
			if (this.current == null && this.cellData != null && this.cellData.Type != CellValueType2.Blank)
			{
				this.current = this.CreateCurrent();
			}
			return this.current;
		}

		public override void Reset()
		{
			this.done = (this.cellData == null || this.cellData.Type == CellValueType2.Blank);
		}

		public override bool MoveTo(int row, int column)
		{
			// Any non-positive position, such as (-1, 0), counts as the cell.
			return row <= 0 && column <= 0 && this.cellData != null && this.cellData.Type != CellValueType2.Blank;
		}

		public override bool MoveTo(int index)
		{
			return index <= 0 && this.cellData != null && this.cellData.Type != CellValueType2.Blank;
		}

		public override bool MoveNext()
		{
			if (this.done)
			{
				return false;
			}
			this.done = true;
			return true;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override int CurrentRow()
		{
			return 0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override int CurrentColumn()
		{
			return 0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override int CurrentIndex()
		{
			return 0;
		}
	}
}

using System.Collections;

namespace Formulas
{
	/// <summary>
	/// Walks the cells of a union of references (A1:B2,D4) area after area, as one row of all
	/// their cells: column i is the i-th cell counted through the areas in order.
	/// </summary>
	internal class ReferenceIterator : ICellIterator
	{
		private ICellIterator[] areas;

		private int[] starts;

		private int total;

		private int area;

		private int index = -1;

		internal ReferenceIterator(CellReference union, CalcContext2 context, bool expand)
		{
			IExpression[] parts = FormulaOperations.FlattenUnion(union);
			ArrayList iterators = new ArrayList();
			for (int i = 0; i < parts.Length; i++)
			{
				if (parts[i] != null)
				{
					iterators.Add(parts[i].CreateReference(context, expand));
				}
			}
			this.areas = (ICellIterator[])iterators.ToArray(typeof(ICellIterator));
			this.starts = new int[this.areas.Length + 1];
			for (int i = 0; i < this.areas.Length; i++)
			{
				this.starts[i + 1] = this.starts[i] + this.areas[i].CellCount();
			}
			this.total = this.starts[this.areas.Length];
		}

		public IExpression Current
		{
			get
			{
				return this.area < this.areas.Length ? this.areas[this.area].Current : null;
			}
		}

		public int RowCount
		{
			get
			{
				return 1;
			}
		}

		public int ColumnCount
		{
			get
			{
				return this.total;
			}
		}

		public CalcResultType Kind()
		{
			return CalcResultType.Standard;
		}

		public int CellCount()
		{
			return this.total;
		}

		/// <summary>
		/// The cell at position column of the union; row must be 0.
		/// </summary>
		public IExpression GetCell(int row, int column)
		{
			if (row != 0 || column < 0 || column >= this.total)
			{
				return null;
			}
			int i = this.AreaOf(column);
			int offset = column - this.starts[i];
			int width = this.areas[i].ColumnCount;
			return this.areas[i].GetCell(offset / width, offset % width);
		}

		private int AreaOf(int position)
		{
			int i = 0;
			while (this.starts[i + 1] <= position)
			{
				i++;
			}
			return i;
		}

		public void Reset()
		{
			for (int i = 0; i < this.areas.Length; i++)
			{
				this.areas[i].Reset();
			}
			this.area = 0;
			this.index = -1;
		}

		/// <summary>
		/// Steps to the next stored cell, moving on to the next area when one ends.
		/// </summary>
		public bool MoveNext()
		{
			while (this.area < this.areas.Length)
			{
				if (this.areas[this.area].MoveNext())
				{
					this.index = this.starts[this.area] + this.areas[this.area].CurrentIndex();
					return true;
				}
				this.area++;
			}
			return false;
		}

		public bool MoveTo(int row, int column)
		{
			return row == 0 && this.MoveTo(column);
		}

		public bool MoveTo(int position)
		{
			if (position < 0 || position >= this.total)
			{
				return false;
			}
			this.area = this.AreaOf(position);
			int offset = position - this.starts[this.area];
			int width = this.areas[this.area].ColumnCount;
			this.index = position;
			return this.areas[this.area].MoveTo(offset / width, offset % width);
		}

		public int CurrentRow()
		{
			return 0;
		}

		public int CurrentColumn()
		{
			return this.index;
		}

		public int CurrentIndex()
		{
			return this.index;
		}

		public bool IsDegenerate()
		{
			return this.total == 1;
		}

		public bool IsHorizontal()
		{
			return true;
		}

		public bool IsVertical()
		{
			return this.total == 1;
		}

		public void SetTransposed(bool value)
		{
			for (int i = 0; i < this.areas.Length; i++)
			{
				this.areas[i].SetTransposed(value);
			}
		}

		public ICellIterator GetRow(int row)
		{
			return this;
		}

		public ICellIterator GetColumn(int column)
		{
			return new SingleValueReference(this.GetCell(0, column));
		}

		public ICellIterator EnableCache()
		{
			return this;
		}

		public int MinRow()
		{
			return 0;
		}

		public int MaxRow()
		{
			return 0;
		}

		public int MinColumn()
		{
			return 0;
		}

		public int MaxColumn()
		{
			return this.total - 1;
		}
	}
}

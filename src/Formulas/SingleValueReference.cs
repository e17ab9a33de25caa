/*
 * Presents one value as a 1×1 cell iterator. Every row, column or index lookup resolves to that
 * value, and row and column slices return the iterator itself. A null value stands for an empty
 * cell: Reset makes MoveNext yield nothing, and the Min and Max bounds report -1.
 */
namespace Formulas
{
	internal class SingleValueReference : ICellIterator
	{
		private IExpression value;

		private bool visited;

		private CalcResultType kind;

		public int RowCount => 1;

		public int ColumnCount => 1;

		/// <summary>
		/// A null value gets the Empty kind. Otherwise the kind comes from the value's own
		/// category.
		/// </summary>
		public SingleValueReference(IExpression value)
			: this(value, (value == null) ? CalcResultType.Empty : value.GetValueCategory())
		{
		}

		public SingleValueReference(IExpression value, CalcResultType kind)
		{
			this.value = value;
			this.kind = kind;
		}

		public int CellCount()
		{
			return 1;
		}

		public bool IsDegenerate()
		{
			return true;
		}

		public bool IsHorizontal()
		{
			return true;
		}

		public bool IsVertical()
		{
			return true;
		}

		public CalcResultType Kind()
		{
			return kind;
		}

		public IExpression GetCell(int row, int column)
		{
			return value;
		}

		/// <summary>
		/// Must run before MoveNext for a null value to yield nothing. Before any Reset, visited is
		/// false, so the first MoveNext returns true.
		/// </summary>
		public void Reset()
		{
			visited = value == null;
		}

		public bool MoveTo(int row, int column)
		{
			return row <= 0 && column <= 0 && value != null;
		}

		public bool MoveTo(int index)
		{
			return index <= 0 && value != null;
		}

		/// <summary>
		/// Yields at most one step per Reset.
		/// </summary>
		public bool MoveNext()
		{
			if (visited)
			{
				return false;
			}
			else
			{
				visited = true;
				return true;
			}
		}

		public IExpression Current => value;

		public int CurrentRow()
		{
			return 0;
		}

		public int CurrentColumn()
		{
			return 0;
		}

		public int CurrentIndex()
		{
			return 0;
		}

		public ICellIterator GetRow(int offset)
		{
			return this;
		}

		public ICellIterator GetColumn(int offset)
		{
			return this;
		}

		public ICellIterator EnableCache()
		{
			return this;
		}

		public void SetTransposed(bool skip)
		{
		}

		/// <summary>
		/// Returns -1 to signal no cells when the value is null, and 0 for the single cell
		/// otherwise. The other three bounds follow the same rule.
		/// </summary>
		public virtual int MinRow()
		{
			if (value == null)
			{
				return -1;
			}
			return 0;
		}

		public virtual int MaxRow()
		{
			if (value == null)
			{
				return -1;
			}
			return 0;
		}

		public virtual int MinColumn()
		{
			if (value == null)
			{
				return -1;
			}
			return 0;
		}

		public virtual int MaxColumn()
		{
			if (value == null)
			{
				return -1;
			}
			return 0;
		}
	}
}

/*
 * Base for iterators whose shape and cursor live in an IDimension set by the subclass: size,
 * orientation and the current row, column and index all come from it. Subclasses fill current as
 * they move and may create cache and cachedValue; this class only exposes current through Current.
 * Its bounds span the whole dimension, from 0 to RowCount - 1 and ColumnCount - 1, and it never
 * reports itself as a single cell.
 */
using Aspose.Cells;
using App.Layout;

namespace Formulas
{
	internal abstract class GridIteratorBase : ICellIterator
	{
		protected readonly CalcContext2 context;

		/// <summary>
		/// Must be set before use, because every property and cursor method here reads it.
		/// </summary>
		protected IDimension dimension;

		protected ICellCache cache;

		protected ValueHolder cachedValue;

		protected IExpression current;

		public GridIteratorBase(CalcContext2 context)
		{
			this.context = context;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public abstract CalcResultType Kind();

		public int RowCount
		{
			get {
				return this.dimension.RowCount;
			}
		}

		public int ColumnCount
		{
			get {
				return this.dimension.ColumnCount;
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int CellCount()
		{
			return this.dimension.RowCount * this.dimension.ColumnCount;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public bool IsDegenerate()
		{
			return false;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public bool IsHorizontal()
		{
			return this.dimension.IsHorizontal();
		}

		[System.Runtime.CompilerServices.SpecialName]
		public bool IsVertical()
		{
			return this.dimension.IsVertical();
		}

		[System.Runtime.CompilerServices.SpecialName]
		public abstract void SetTransposed(bool value);

		public IExpression Current
		{
			get {
				return this.current;
			}
		}

		public abstract IExpression GetCell(int row, int column);

		public abstract void Reset();

		public abstract bool MoveNext();

		public abstract bool MoveTo(int row, int column);

		/// <summary>
		/// Converts a row-major index: with 4 columns, index 9 becomes row 2, column 1. ColumnCount
		/// must be nonzero for the division.
		/// </summary>
		public bool MoveTo(int index)
		{
			int columns = this.dimension.ColumnCount;
			int column = index % columns;
			int row = index / columns;
			return this.MoveTo(row, column);
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int CurrentRow()
		{
			return this.dimension.CurrentRow();
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int CurrentColumn()
		{
			return this.dimension.CurrentColumn();
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int CurrentIndex()
		{
			return this.dimension.CurrentIndex();
		}

		public abstract ICellIterator GetRow(int row);

		public abstract ICellIterator GetColumn(int column);

		public abstract ICellIterator EnableCache();

		[System.Runtime.CompilerServices.SpecialName]
		public virtual int MinRow()
		{
			return 0;
		}

		/// <summary>
		/// Gives -1 for a dimension with zero rows, which CompositeIterator.EnableCache treats as a
		/// child with no rows.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName]
		public virtual int MaxRow()
		{
			return this.dimension.RowCount - 1;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public virtual int MinColumn()
		{
			return 0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public virtual int MaxColumn()
		{
			return this.dimension.ColumnCount - 1;
		}
	}
}

/*
 * Base for iterators over worksheet cells. Subclasses position the cursor and set cellData; on
 * first read, Current turns that cell into an expression through
 * FormulaOperations.ResolveCellNode, passing the worksheet, the skip-empty flag and the
 * calculation context. The skip-empty flag, page size and transposed flag are plain settings held
 * here, and Clone implementations bring state across through Copy.
 */
using Aspose.Cells;
using App.Layout;
using App.Helpers;

namespace Formulas
{
	internal abstract class RangeIteratorBase : ICellIterator
	{
		private bool skipEmpty;

		private bool transposed;

		protected readonly Worksheet worksheet;

		protected readonly CalcContext2 context;

		protected CellValue cellData;

		/// <summary>
		/// Built lazily from cellData and kept until something sets it back to null, so changing
		/// cellData alone does not change Current.
		/// </summary>
		protected IExpression current;

		/// <summary>
		/// Defaults to 5 and is carried over by Copy.
		/// </summary>
		protected int pageSize = 5;

		[System.Runtime.CompilerServices.SpecialName]
		public void SetSkipEmpty(bool value)
		{
			skipEmpty = value;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetPageSize(int size)
		{
			pageSize = size;
		}

		public RangeIteratorBase(CalcContext2 context, Worksheet worksheet)
		{
			this.worksheet = worksheet;
			this.context = context;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public CalcResultType Kind()
		{
			return CalcResultType.Standard;
		}

		public abstract CellValue GetRange(int row, int column);

		public IExpression Current
		{
			get {
				if (this.current == null)
				{
					this.current = this.CreateCurrent();
				}
				return this.current;
			}
		}

		public abstract int RowCount
		{
			get;
		}

		public abstract int ColumnCount
		{
			get;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public abstract int CellCount();

		[System.Runtime.CompilerServices.SpecialName]
		public bool IsTransposed()
		{
			return this.transposed;
		}

		public abstract IExpression GetCell(int row, int column);

		public abstract void Reset();

		public abstract bool MoveNext();

		public abstract bool MoveTo(int row, int column);

		public abstract bool MoveTo(int index);

		[System.Runtime.CompilerServices.SpecialName]
		public abstract int CurrentRow();

		[System.Runtime.CompilerServices.SpecialName]
		public abstract int CurrentColumn();

		[System.Runtime.CompilerServices.SpecialName]
		public abstract int CurrentIndex();

		[System.Runtime.CompilerServices.SpecialName]
		public abstract bool IsDegenerate();

		[System.Runtime.CompilerServices.SpecialName]
		public abstract bool IsHorizontal();

		[System.Runtime.CompilerServices.SpecialName]
		public abstract bool IsVertical();

		[System.Runtime.CompilerServices.SpecialName]
		public void SetTransposed(bool value)
		{
			this.transposed = value;
		}

		public abstract ICellIterator GetRow(int row);

		public abstract ICellIterator GetColumn(int column);

		public abstract ICellIterator EnableCache();

		[System.Runtime.CompilerServices.SpecialName]
		public abstract int MinRow();

		[System.Runtime.CompilerServices.SpecialName]
		public abstract int MaxRow();

		[System.Runtime.CompilerServices.SpecialName]
		public abstract int MinColumn();

		[System.Runtime.CompilerServices.SpecialName]
		public abstract int MaxColumn();

		protected IExpression CreateCurrent()
		{
			return FormulaOperations.ResolveCellNode(this.worksheet, this.cellData, this.skipEmpty, this.context);
		}

		/// <summary>
		/// Resolves any given cell with this iterator's settings, without touching current.
		/// </summary>
		protected IExpression CreateCurrentFor(CellValue cell)
		{
			return FormulaOperations.ResolveCellNode(this.worksheet, cell, this.skipEmpty, this.context);
		}

		public abstract RangeIteratorBase Clone();

		/// <summary>
		/// Copies the settings and the current cell and expression but not transposed, so a clone
		/// starts untransposed.
		/// </summary>
		protected virtual void Copy(RangeIteratorBase source)
		{
			this.skipEmpty = source.skipEmpty;
			this.pageSize = source.pageSize;
			this.cellData = source.cellData;
			this.current = source.current;
		}
	}
}

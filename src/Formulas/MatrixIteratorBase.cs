/*
 * Abstract base for cell iterators that holds the calculation context, the current element exposed
 * through Current, and one reusable CellValue buffer, leaving sizing, navigation and shape queries
 * to subclasses. Kind always reports Standard, and EnableCache by default returns the iterator
 * unchanged. FindElement looks up an element by column index in an ElementStore and converts it to
 * an expression.
 */
using App.Formatting.Tokens;
using App.Layout;

namespace Formulas
{
	internal abstract class MatrixIteratorBase : ICellIterator
	{
		private bool transposed;

		protected readonly CalcContext2 context;

		/// <summary>
		/// Scratch cell reused by FindElement; each lookup overwrites it, so its contents hold only
		/// until the next call.
		/// </summary>
		protected readonly CellValue buffer;

		/// <summary>
		/// Value at the iterator's position, set by subclasses while moving and read through
		/// Current.
		/// </summary>
		protected IExpression current;

		public IExpression Current
		{
			get
			{
				return current;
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

		public abstract ICellIterator GetRow(int index);

		public abstract ICellIterator GetColumn(int index);

		[System.Runtime.CompilerServices.SpecialName]
		public abstract int MinRow();

		[System.Runtime.CompilerServices.SpecialName]
		public abstract int MaxRow();

		[System.Runtime.CompilerServices.SpecialName]
		public abstract int MinColumn();

		[System.Runtime.CompilerServices.SpecialName]
		public abstract int MaxColumn();

		public MatrixIteratorBase(CalcContext2 context)
		{
			this.context = context;
			buffer = new CellValue();
		}

		[System.Runtime.CompilerServices.SpecialName]
		public CalcResultType Kind()
		{
			return CalcResultType.Standard;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetTransposed(bool value)
		{
			transposed = value;
		}

		/// <summary>
		/// Keeps no cache by default; callers use the returned iterator in place of the original,
		/// since subclasses may return a different one.
		/// </summary>
		public virtual ICellIterator EnableCache()
		{
			return this;
		}

		/// <summary>
		/// Casts index to short before searching and returns null when no element is found.
		/// </summary>
		protected IExpression FindElement(ElementStore store, int index)
		{
			buffer.Column = (short)index;
			int position = store.FindCellEntry(buffer, -1, -1, true, true);
			// A found element is detected by FindCellEntry leaving Column equal to the index. Column
			// is then stepped back by one before SeekCell, which reads the element into the buffer.
			if (buffer.Column == index)
			{
				buffer.Column--;
				store.SeekCell(position, buffer);
				return FormulaOperations.ToValueNode(buffer, context);
			}
			return null;
		}
	}
}

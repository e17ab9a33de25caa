/*
 * Combines several child cell iterators, position by position, into one iterator; subclasses
 * supply the per-position combination through CombineValues and the slicing of children through
 * CombineIterators. The constructor sizes the result to the largest child row and column counts
 * and flags children of other sizes, which yield NotAvailableError beyond their own extent.
 * Single-cell children supply their one value everywhere, row children repeat down every row, and
 * column children repeat across every column. GetCell reads children at random, while Reset,
 * MoveNext and MoveTo walk them in step with the composite's dimension, tracking for each child
 * whether it is exhausted or aligned. After EnableCache, combined results are stored per position,
 * and all-blank positions share the one cachedValue holder.
 */
using App.Layout;
using App.Helpers;
using System;

namespace Formulas
{
	internal abstract class CompositeIterator : GridIteratorBase
	{
		/// <summary>
		/// Child iterators in argument order. Null entries are skipped everywhere and leave a null
		/// slot in the values passed to CombineValues.
		/// </summary>
		private readonly ICellIterator[] iterators;

		/// <summary>
		/// aligned[i] is true when child i has been consumed at the composite's position, or was
		/// just reset, so MoveNext advances it before comparing. False means the child stands
		/// elsewhere and the composite waits until its position matches.
		/// </summary>
		private readonly bool[] aligned;

		/// <summary>
		/// exhausted[i] is set once child i has no further cells; such a child then contributes
		/// nothing, or NotAvailableError past a flagged extent.
		/// </summary>
		private readonly bool[] exhausted;

		/// <summary>
		/// Null unless some child was flagged, which is why hasSizeMismatch is checked before every
		/// index into it.
		/// </summary>
		private readonly bool[] sizeMismatch;

		private readonly bool hasSizeMismatch;

		public CompositeIterator(CalcContext2 context, ICellIterator[] iterators) : base(context)
		{
			this.iterators = iterators;
			this.aligned = new bool[iterators.Length];
			this.exhausted = new bool[iterators.Length];
			// Starting at 1 keeps the result at least 1x1 when children are null or report zero
			// rows or columns.
			int rows = 1;
			int columns = 1;
			for (int i = 0; i < iterators.Length; i++)
			{
				if (iterators[i] != null)
				{
					ICellIterator iterator = iterators[i];
					rows = System.Math.Max(iterator.RowCount, rows);
					columns = System.Math.Max(iterator.ColumnCount, columns);
				}
			}
			bool[] mismatch = null;
			// A single row of results: children of 1x5 and 1x3 give a HorizontalDimension of 5 and
			// flag the 1x3 child. Single-cell children are never flagged.
			if (rows == 1)
			{
				this.dimension = new HorizontalDimension(columns);
				for (int j = 0; j < iterators.Length; j++)
				{
					ICellIterator iterator = iterators[j];
					if (iterator != null && !iterator.IsDegenerate() && iterator.ColumnCount != columns)
					{
						if (mismatch == null)
						{
							mismatch = new bool[iterators.Length];
							ArrayDimensionHelper.Fill(mismatch, 0, mismatch.Length, false);
						}
						mismatch[j] = true;
					}
				}
			}
			else
			{
				// A single column of results, with children checked the same way against the row
				// count.
				if (columns == 1)
				{
					this.dimension = new VerticalDimension(rows);
					for (int k = 0; k < iterators.Length; k++)
					{
						ICellIterator iterator = iterators[k];
						if (iterator != null && !iterator.IsDegenerate() && iterator.RowCount != rows)
						{
							if (mismatch == null)
							{
								mismatch = new bool[iterators.Length];
								ArrayDimensionHelper.Fill(mismatch, 0, mismatch.Length, false);
							}
							mismatch[k] = true;
						}
					}
				}
				else
				{
					// A full grid, in which a row child is checked only by columns and a column
					// child only by rows, since each is repeated along the other axis.
					this.dimension = new GridDimension(rows, columns);
					for (int l = 0; l < iterators.Length; l++)
					{
						ICellIterator iterator = iterators[l];
						if (iterator != null && !iterator.IsDegenerate())
						{
							if (iterator.IsHorizontal())
							{
								// A row child is reread for every grid row, so it is swapped for
								// whatever its EnableCache returns. The swap writes into the array
								// the caller passed, which this object also holds as its field.
								iterators[l] = iterator.EnableCache();
								if (iterator.ColumnCount != columns)
								{
									if (mismatch == null)
									{
										mismatch = new bool[iterators.Length];
										ArrayDimensionHelper.Fill(mismatch, 0, mismatch.Length, false);
									}
									mismatch[l] = true;
								}
							}
							else
							{
								if (iterator.IsVertical())
								{
									iterators[l] = iterator.EnableCache();
									if (iterator.RowCount != rows)
									{
										if (mismatch == null)
										{
											mismatch = new bool[iterators.Length];
											ArrayDimensionHelper.Fill(mismatch, 0, mismatch.Length, false);
										}
										mismatch[l] = true;
									}
								}
								else
								{
									if (iterator.RowCount != rows || iterator.ColumnCount != columns)
									{
										if (mismatch == null)
										{
											mismatch = new bool[iterators.Length];
											ArrayDimensionHelper.Fill(mismatch, 0, mismatch.Length, false);
										}
										mismatch[l] = true;
									}
								}
							}
						}
					}
				}
			}
			this.hasSizeMismatch = (mismatch != null);
			this.sizeMismatch = mismatch;
		}

		/// <summary>
		/// Computes the combined value at (row, column) without moving any cursor. With a cache, a
		/// stored value is returned directly; an empty holder found there, such as the ColumnCache
		/// or RowCache fallback before any blank result exists, is filled as a blank position.
		/// </summary>
		public override IExpression GetCell(int row, int column)
		{
			if (this.cache != null)
			{
				ValueHolder holder = this.cache.GetCell(row, column);
				if (holder != null)
				{
					// Every non-single-cell child is treated as blank here, so only single-cell
					// values feed the combination.
					if (!holder.GetHasValue())
					{
						IExpression[] values = new IExpression[this.iterators.Length];
						for (int i = 0; i < this.iterators.Length; i++)
						{
							if (this.iterators[i] != null && this.iterators[i].IsDegenerate())
							{
								values[i] = this.iterators[i].GetCell(0, 0);
							}
						}
						IExpression combined = this.CombineValues(values);
						combined.Refresh();
						holder.SetValue(combined);
					}
					return holder.GetValue();
				}
			}
			IExpression[] arguments = new IExpression[this.iterators.Length];
			// allEmpty stays true while every non-single-cell child returns null. Values from
			// single-cell children do not clear it, because they are the same at every position.
			bool allEmpty = true;
			for (int j = 0; j < this.iterators.Length; j++)
			{
				ICellIterator iterator = this.iterators[j];
				if (iterator != null)
				{
					if (iterator.IsDegenerate())
					{
						arguments[j] = iterator.GetCell(0, 0);
					}
					else
					{
						if (iterator.IsHorizontal())
						{
							// A flagged child smaller than the result gives NotAvailableError past
							// its extent; for example, a 1x3 child read at column 3 or 4 of a 1x5
							// result.
							if (this.hasSizeMismatch && this.sizeMismatch[j] && column >= iterator.ColumnCount)
							{
								arguments[j] = NotAvailableError.Instance;
								allEmpty = false;
							}
							else
							{
								IExpression value = iterator.GetCell(0, column);
								arguments[j] = value;
								if (value != null)
								{
									allEmpty = false;
								}
							}
						}
						else
						{
							if (iterator.IsVertical())
							{
								if (this.hasSizeMismatch && this.sizeMismatch[j] && row >= iterator.RowCount)
								{
									arguments[j] = NotAvailableError.Instance;
									allEmpty = false;
								}
								else
								{
									IExpression value = iterator.GetCell(row, 0);
									arguments[j] = value;
									if (value != null)
									{
										allEmpty = false;
									}
								}
							}
							else
							{
								if (this.hasSizeMismatch && this.sizeMismatch[j] && (row >= iterator.RowCount || column >= iterator.ColumnCount))
								{
									arguments[j] = NotAvailableError.Instance;
									allEmpty = false;
								}
								else
								{
									IExpression value = iterator.GetCell(row, column);
									arguments[j] = value;
									if (value != null)
									{
										allEmpty = false;
									}
								}
							}
						}
					}
				}
			}
			// All-blank positions share one combined value: the first such position computes it
			// and later ones reuse it. This holds because only single-cell values, which are the
			// same everywhere, feed it.
			if (allEmpty)
			{
				this.FillBlankValue(arguments);
				if (this.cache != null)
				{
					this.cache.SetCell(row, column, this.cachedValue);
				}
				return this.cachedValue.GetValue();
			}
			// Only results that go into the cache get Refresh before they are returned.
			if (this.cache != null)
			{
				ValueHolder newHolder = new ValueHolder();
				IExpression result = this.CombineValues(arguments);
				result.Refresh();
				newHolder.SetValue(result);
				this.cache.SetCell(row, column, newHolder);
				return result;
			}
			return this.CombineValues(arguments);
		}

		/// <summary>
		/// Creates cachedValue on first use and fills it only while it holds no value, so later
		/// calls keep the first blank combination whatever values they pass.
		/// </summary>
		private void FillBlankValue(IExpression[] values)
		{
			if (this.cachedValue == null)
			{
				this.cachedValue = new ValueHolder();
				this.cachedValue.SetValue(this.CombineValues(values));
				return;
			}
			if (!this.cachedValue.GetHasValue())
			{
				this.cachedValue.SetValue(this.CombineValues(values));
			}
		}

		/// <summary>
		/// Receives one entry per child in child order: null for null or blank children, and
		/// NotAvailableError for flagged children read past their extent.
		/// </summary>
		protected abstract IExpression CombineValues(IExpression[] values);

		/// <summary>
		/// Rewinds the composite's dimension and readies each child for the next MoveNext.
		/// </summary>
		public override void Reset()
		{
			this.dimension.Reset();
			// A full cache answers every position, so the children are left where they are.
			if (this.cache != null && this.cache.IsFull())
			{
				return;
			}
			for (int i = 0; i < this.iterators.Length; i++)
			{
				ICellIterator iterator = this.iterators[i];
				if (iterator != null)
				{
					// Single-cell and column children are primed with one MoveNext, so MoveNext
					// later advances them only when the composite row passes theirs; exhausted
					// records a child with no cells.
					if (iterator.IsDegenerate())
					{
						iterator.Reset();
						this.exhausted[i] = !iterator.MoveNext();
					}
					else if (iterator.IsVertical())
					{
						iterator.Reset();
						this.exhausted[i] = !iterator.MoveNext();
					}
					else
					{
						// Row children are left alone here, because MoveNext resets them at column
						// 0 of every row. Grid children are rewound but not advanced, and aligned
						// = true makes the first MoveNext advance them.
						if (!iterator.IsHorizontal())
						{
							iterator.Reset();
							this.exhausted[i] = false;
							this.aligned[i] = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Jumps to (row, column) by moving each child with its own MoveTo. Returns false, with no
		/// new value, when the dimension refuses the position.
		/// </summary>
		public override bool MoveTo(int row, int column)
		{
			if (!this.dimension.MoveTo(row, column))
			{
				return false;
			}
			if (this.cache != null && this.cache.IsFull())
			{
				this.current = this.cache.GetCell(row, column).GetValue();
				return true;
			}
			IExpression[] values = new IExpression[this.iterators.Length];
			bool allEmpty = true;
			for (int i = 0; i < this.iterators.Length; i++)
			{
				ICellIterator iterator = this.iterators[i];
				if (iterator != null)
				{
					if (iterator.IsDegenerate())
					{
						values[i] = iterator.GetCell(0, 0);
						// A single-cell child that gives no value is marked exhausted.
						this.exhausted[i] = (values[i] == null);
					}
					else if (iterator.IsHorizontal())
					{
						if (iterator.MoveTo(0, column))
						{
							this.exhausted[i] = false;
							// If the child stands on a different column after moving, it gives
							// nothing here and is marked unaligned, so MoveNext waits until the
							// composite reaches it.
							if (iterator.CurrentColumn() == column)
							{
								this.aligned[i] = true;
								values[i] = iterator.Current;
								allEmpty = false;
							}
							else
							{
								this.aligned[i] = false;
							}
						}
						else
						{
							this.exhausted[i] = true;
							if (this.hasSizeMismatch && this.sizeMismatch[i] && column >= iterator.ColumnCount)
							{
								values[i] = NotAvailableError.Instance;
								allEmpty = false;
							}
						}
					}
					else if (iterator.IsVertical())
					{
						if (iterator.MoveTo(row, 0))
						{
							this.exhausted[i] = false;
							if (iterator.CurrentRow() == row)
							{
								values[i] = iterator.Current;
								allEmpty = false;
							}
						}
						else
						{
							this.exhausted[i] = true;
							if (this.hasSizeMismatch && this.sizeMismatch[i] && row >= iterator.RowCount)
							{
								values[i] = NotAvailableError.Instance;
								allEmpty = false;
							}
						}
					}
					else if (iterator.MoveTo(row, column))
					{
						this.exhausted[i] = false;
						// Compare is zero only when the child stands on exactly the composite's
						// row and column.
						if (this.dimension.Compare(iterator) == 0)
						{
							this.aligned[i] = true;
							values[i] = iterator.Current;
							allEmpty = false;
						}
						else
						{
							this.aligned[i] = false;
							if (this.hasSizeMismatch && this.sizeMismatch[i] && column >= iterator.ColumnCount)
							{
								values[i] = NotAvailableError.Instance;
								allEmpty = false;
							}
						}
					}
					else
					{
						this.exhausted[i] = true;
						if (this.hasSizeMismatch && this.sizeMismatch[i] && (column >= iterator.ColumnCount || row >= iterator.RowCount))
						{
							values[i] = NotAvailableError.Instance;
							allEmpty = false;
						}
					}
				}
			}
			if (this.cache != null)
			{
				ValueHolder holder = this.cache.GetCell(row, column);
				if (holder != null && holder.GetHasValue())
				{
					// The position was already computed (or lies outside the cache's range and
					// maps to the fallback holder once that holds the blank result), so its value
					// is reused and the freshly gathered values are dropped.
					this.current = holder.GetValue();
				}
				else
				{
					// A position seen for the first time is stored: blank ones point at the shared
					// cachedValue holder, and others at a new holder with the refreshed
					// combination.
					if (allEmpty)
					{
						this.FillBlankValue(values);
						this.current = this.cachedValue.GetValue();
						this.cache.SetCell(row, column, this.cachedValue);
					}
					else
					{
						holder = new ValueHolder();
						this.current = this.CombineValues(values);
						this.current.Refresh();
						holder.SetValue(this.current);
						this.cache.SetCell(row, column, holder);
					}
				}
			}
			else
			{
				if (allEmpty)
				{
					this.FillBlankValue(values);
					this.current = this.cachedValue.GetValue();
				}
				else
				{
					this.current = this.CombineValues(values);
				}
			}
			return true;
		}

		/// <summary>
		/// Advances the dimension one position and steps each child only as far as needed to match
		/// it, then combines and caches the result as MoveTo does.
		/// </summary>
		public override bool MoveNext()
		{
			if (!this.dimension.MoveNext())
			{
				return false;
			}
			if (this.cache != null && this.cache.IsFull())
			{
				this.current = this.cache.GetCell(this.dimension.CurrentRow(), this.dimension.CurrentColumn()).GetValue();
				return true;
			}
			IExpression[] values = new IExpression[this.iterators.Length];
			bool allEmpty = true;
			for (int i = 0; i < this.iterators.Length; i++)
			{
				ICellIterator iterator = this.iterators[i];
				if (iterator != null)
				{
					if (iterator.IsDegenerate())
					{
						// A single-cell child was primed by Reset, so its Current is reused at
						// every position unless it had no cell.
						if (!this.exhausted[i])
						{
							values[i] = iterator.Current;
						}
					}
					else if (iterator.IsHorizontal())
					{
						// At the start of each row, a row child is replayed from its first cell,
						// which is how one row of values repeats down the grid.
						if (this.dimension.CurrentColumn() == 0)
						{
							iterator.Reset();
							this.exhausted[i] = !iterator.MoveNext();
							this.aligned[i] = false;
						}
						if (this.exhausted[i])
						{
							if (this.hasSizeMismatch && this.sizeMismatch[i] && this.dimension.CurrentColumn() >= iterator.ColumnCount)
							{
								values[i] = NotAvailableError.Instance;
								allEmpty = false;
							}
						}
						else
						{
							// Example with a row child that has cells at columns 0 and 3. Column 0
							// takes its value. At column 1 the child advances to 3, is ahead, and
							// turns unaligned. Column 2 gives nothing. Column 3 matches, takes the
							// value and realigns.
							if (this.aligned[i])
							{
								if (iterator.MoveNext())
								{
									if (iterator.CurrentColumn() > this.dimension.CurrentColumn())
									{
										this.aligned[i] = false;
									}
									else
									{
										values[i] = iterator.Current;
										allEmpty = false;
									}
								}
								else
								{
									this.exhausted[i] = true;
									if (this.hasSizeMismatch && this.sizeMismatch[i] && this.dimension.CurrentColumn() >= iterator.ColumnCount)
									{
										values[i] = NotAvailableError.Instance;
										allEmpty = false;
									}
								}
							}
							else
							{
								if (iterator.CurrentColumn() == this.dimension.CurrentColumn())
								{
									this.aligned[i] = true;
									values[i] = iterator.Current;
									allEmpty = false;
								}
							}
						}
					}
					else if (iterator.IsVertical())
					{
						if (this.exhausted[i])
						{
							if (this.hasSizeMismatch && this.sizeMismatch[i] && this.dimension.CurrentRow() >= iterator.RowCount)
							{
								values[i] = NotAvailableError.Instance;
								allEmpty = false;
							}
						}
						else
						{
							// A column child trails or matches the composite row and advances at
							// most one cell per step. It keeps giving its value at every column of
							// a matching row, which repeats it across the grid.
							if (iterator.CurrentRow() < this.dimension.CurrentRow())
							{
								if (iterator.MoveNext())
								{
									if (iterator.CurrentRow() == this.dimension.CurrentRow())
									{
										values[i] = iterator.Current;
										allEmpty = false;
									}
								}
								else
								{
									this.exhausted[i] = true;
									if (this.hasSizeMismatch && this.sizeMismatch[i] && this.dimension.CurrentRow() >= iterator.RowCount)
									{
										values[i] = NotAvailableError.Instance;
										allEmpty = false;
									}
								}
							}
							else
							{
								if (iterator.CurrentRow() == this.dimension.CurrentRow())
								{
									values[i] = iterator.Current;
									allEmpty = false;
								}
							}
						}
					}
					else if (this.exhausted[i])
					{
						if (this.hasSizeMismatch && this.sizeMismatch[i] && (this.dimension.CurrentRow() >= iterator.RowCount || this.dimension.CurrentColumn() >= iterator.ColumnCount))
						{
							values[i] = NotAvailableError.Instance;
							allEmpty = false;
						}
					}
					else
					{
						// A grid child is advanced only after it was used or just reset. When it
						// comes out ahead it turns unaligned and waits until Compare reports that
						// the composite has reached it.
						if (this.aligned[i])
						{
							if (iterator.MoveNext())
							{
								if (this.dimension.Compare(iterator) == 0)
								{
									values[i] = iterator.Current;
									allEmpty = false;
								}
								else
								{
									this.aligned[i] = false;
									if (this.hasSizeMismatch && this.sizeMismatch[i] && this.dimension.CurrentColumn() >= iterator.ColumnCount)
									{
										values[i] = NotAvailableError.Instance;
										allEmpty = false;
									}
								}
							}
							else
							{
								this.exhausted[i] = true;
								if (this.hasSizeMismatch && this.sizeMismatch[i] && (this.dimension.CurrentRow() >= iterator.RowCount || this.dimension.CurrentColumn() >= iterator.ColumnCount))
								{
									values[i] = NotAvailableError.Instance;
									allEmpty = false;
								}
							}
						}
						else
						{
							if (this.dimension.Compare(iterator) == 0)
							{
								this.aligned[i] = true;
								values[i] = iterator.Current;
								allEmpty = false;
							}
							else
							{
								if (this.hasSizeMismatch && this.sizeMismatch[i] && this.dimension.CurrentColumn() >= iterator.ColumnCount)
								{
									values[i] = NotAvailableError.Instance;
									allEmpty = false;
								}
							}
						}
					}
				}
			}
			// Same store-once rule as in MoveTo, keyed by the dimension's current position.
			if (this.cache != null)
			{
				ValueHolder holder = this.cache.GetCell(this.dimension.CurrentRow(), this.dimension.CurrentColumn());
				if (holder != null && holder.GetHasValue())
				{
					this.current = holder.GetValue();
				}
				else
				{
					if (allEmpty)
					{
						this.FillBlankValue(values);
						this.current = this.cachedValue.GetValue();
						this.cache.SetCell(this.dimension.CurrentRow(), this.dimension.CurrentColumn(), this.cachedValue);
					}
					else
					{
						holder = new ValueHolder();
						this.current = this.CombineValues(values);
						this.current.Refresh();
						holder.SetValue(this.current);
						this.cache.SetCell(this.dimension.CurrentRow(), this.dimension.CurrentColumn(), holder);
					}
				}
			}
			else
			{
				if (allEmpty)
				{
					this.FillBlankValue(values);
					this.current = this.cachedValue.GetValue();
				}
				else
				{
					this.current = this.CombineValues(values);
				}
			}
			return true;
		}

		protected abstract ICellIterator CombineIterators(ICellIterator[] parts);

		/// <summary>
		/// A single-row composite returns itself for any row, and a single-column one wraps the
		/// value at (row, 0) as one cell. A grid slices each child by row and lets the subclass
		/// combine the slices.
		/// </summary>
		public override ICellIterator GetRow(int row)
		{
			if (this.dimension.RowCount == 1)
			{
				return this;
			}
			if (this.dimension.ColumnCount == 1)
			{
				return new SingleValueReference(this.GetCell(row, 0));
			}
			ICellIterator[] parts = new ICellIterator[this.iterators.Length];
			for (int i = 0; i < parts.Length; i++)
			{
				if (this.iterators[i] != null)
				{
					parts[i] = this.iterators[i].GetRow(row);
				}
			}
			return this.CombineIterators(parts);
		}

		/// <summary>
		/// Mirrors GetRow across columns.
		/// </summary>
		public override ICellIterator GetColumn(int column)
		{
			if (this.dimension.ColumnCount == 1)
			{
				return this;
			}
			if (this.dimension.RowCount == 1)
			{
				return new SingleValueReference(this.GetCell(0, column));
			}
			ICellIterator[] parts = new ICellIterator[this.iterators.Length];
			for (int i = 0; i < parts.Length; i++)
			{
				if (this.iterators[i] != null)
				{
					parts[i] = this.iterators[i].GetColumn(column);
				}
			}
			return this.CombineIterators(parts);
		}

		/// <summary>
		/// Builds a cache sized to the union of the non-single-cell children's bounds. No cache is
		/// built when no such child has a MaxRow above -1. For example, children spanning columns
		/// 2..5 and 0..3 in a single-row result give a ColumnCache for 0..5 with six slots.
		/// </summary>
		public override ICellIterator EnableCache()
		{
			if (this.cache != null)
			{
				return this;
			}
			bool allEmpty = true;
			for (int index = 0; index < this.iterators.Length; index++)
			{
				ICellIterator iterator = this.iterators[index];
				if (iterator != null && !iterator.IsDegenerate() && iterator.MaxRow() > -1)
				{
					allEmpty = false;
					break;
				}
			}
			if (allEmpty)
			{
				return this;
			}
			// cachedValue is handed to each cache as its fallback holder.
			if (this.cachedValue == null)
			{
				this.cachedValue = new ValueHolder();
			}
			if (this.dimension.RowCount == 1)
			{
				// Starting at int.MaxValue and -1 lets the first child set both bounds.
				int minColumn = 2147483647;
				int maxColumn = -1;
				for (int i = 0; i < this.iterators.Length; i++)
				{
					ICellIterator iterator = this.iterators[i];
					if (iterator != null && !iterator.IsDegenerate())
					{
						minColumn = System.Math.Min(iterator.MinColumn(), minColumn);
						maxColumn = System.Math.Max(iterator.MaxColumn(), maxColumn);
					}
				}
				this.cache = new ColumnCache(minColumn, maxColumn, this.cachedValue);
			}
			else
			{
				if (this.dimension.ColumnCount == 1)
				{
					int minRow = 2147483647;
					int maxRow = -1;
					for (int j = 0; j < this.iterators.Length; j++)
					{
						ICellIterator iterator = this.iterators[j];
						if (iterator != null && !iterator.IsDegenerate())
						{
							minRow = System.Math.Min(iterator.MinRow(), minRow);
							maxRow = System.Math.Max(iterator.MaxRow(), maxRow);
						}
					}
					this.cache = new RowCache(minRow, maxRow, this.cachedValue);
				}
				else
				{
					int minRow = 2147483647;
					int minColumn = 2147483647;
					int maxRow = -1;
					int maxColumn = -1;
					for (int k = 0; k < this.iterators.Length; k++)
					{
						ICellIterator iterator = this.iterators[k];
						if (iterator != null && !iterator.IsDegenerate())
						{
							minRow = System.Math.Min(iterator.MinRow(), minRow);
							minColumn = System.Math.Min(iterator.MinColumn(), minColumn);
							maxRow = System.Math.Max(iterator.MaxRow(), maxRow);
							maxColumn = System.Math.Max(iterator.MaxColumn(), maxColumn);
						}
					}
					this.cache = new SparseCellCache(minRow, minColumn, maxRow, maxColumn, this.cachedValue);
				}
			}
			return this;
		}

		/// <summary>
		/// Only forwards the flag to each child; the composite keeps no flag of its own.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName]
		public override void SetTransposed(bool value)
		{
			for (int i = 0; i < this.iterators.Length; i++)
			{
				if (this.iterators[i] != null)
				{
					this.iterators[i].SetTransposed(value);
				}
			}
		}
	}
}

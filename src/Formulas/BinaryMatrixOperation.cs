/*
 * Combines two cell iterators element by element into one result matrix, broadcasting single rows,
 * single columns and single values across the other operand and padding the smaller operand. The
 * constructor settles the result shape and which operand is shorter. GetCell, MoveTo and MoveNext
 * then fetch the matching element of each operand and pass the pair to the subclass's
 * CombineElements. MoveNext walks both operands in step with the result dimension and tracks, per
 * operand, whether it is exhausted or stands on the current position, so Reset must prime the
 * operands before a walk. After EnableCache, values are kept per position, and positions where no
 * multi-cell operand supplies a value share one holder.
 */
using App.Formatting.Tokens;
using App.Layout;

namespace Formulas
{
	internal abstract class BinaryMatrixOperation : GridIteratorBase
	{
		/// <summary>
		/// Left operand; null means there is no left value, and a degenerate operand is only ever
		/// read at (0,0).
		/// </summary>
		private readonly ICellIterator leftOperand;

		private readonly ICellIterator rightOperand;

		/// <summary>
		/// True when the left operand is smaller than the result in a direction it is not broadcast
		/// along; positions past its end then read as NotAvailableError.Instance instead of null.
		/// </summary>
		private readonly bool padLeft;

		private readonly bool padRight;

		/// <summary>
		/// During a walk, true when the left operand's current element was used for the position
		/// last produced, so the next step must advance it; false while it waits on a later
		/// position.
		/// </summary>
		private bool leftAligned = true;

		private bool rightAligned = true;

		/// <summary>
		/// Set once the left operand has no further elements in the current walk; from then on it
		/// only supplies padding or null.
		/// </summary>
		private bool leftExhausted;

		private bool rightExhausted;

		/// <summary>
		/// Combines one pair of elements; either side may be null for an absent operand or empty
		/// cell, or NotAvailableError.Instance for a padded position.
		/// </summary>
		protected abstract IExpression CombineElements(IExpression left, IExpression right);

		/// <summary>
		/// Builds an operation of the same kind over two sub-iterators; GetRow and GetColumn use it
		/// to slice a grid result.
		/// </summary>
		protected abstract ICellIterator CombineMatrices(ICellIterator left, ICellIterator right);

		/// <summary>
		/// Picks the result dimension and padding flags from the operand shapes: two rows or two
		/// columns take the longer length, a row with a column forms their outer grid, a row or
		/// column with a grid is broadcast across the grid, and two grids take the larger count in
		/// each direction.
		/// </summary>
		public BinaryMatrixOperation(CalcContext2 context, ICellIterator left, ICellIterator right)
			: base(context)
		{
			bool leftShorter = false;
			bool rightShorter = false;
			if (left != null && !left.IsDegenerate())
			{
				if (left.IsHorizontal())
				{
					if (right != null && !right.IsDegenerate())
					{
						if (right.IsHorizontal())
						{
							// Two rows: the longer wins, e.g. 5 columns against 3 gives a 5-column
							// result whose right side reads as not-available at columns 3 and 4.
							if (left.ColumnCount > right.ColumnCount)
							{
								dimension = new HorizontalDimension(left.ColumnCount);
								rightShorter = true;
							}
							else
							{
								dimension = new HorizontalDimension(right.ColumnCount);
								if (left.ColumnCount < right.ColumnCount)
								{
									leftShorter = true;
								}
							}
						}
						else
						{
							// The row is read again for every result row, so it is switched to its
							// cached form before being broadcast.
							left = left.EnableCache();
							if (right.IsVertical())
							{
								right = right.EnableCache();
								// Row against column gives their outer grid, e.g. a 1×4 row with a
								// 3×1 column yields 3 rows by 4 columns with neither side padded.
								dimension = new GridDimension(right.RowCount, left.ColumnCount);
							}
							else if (left.ColumnCount > right.ColumnCount)
							{
								dimension = new GridDimension(right.RowCount, left.ColumnCount);
								rightShorter = true;
							}
							else
							{
								dimension = new GridDimension(right.RowCount, right.ColumnCount);
								if (left.ColumnCount < right.ColumnCount)
								{
									leftShorter = true;
								}
							}
						}
					}
					else
					{
						dimension = new HorizontalDimension(left.ColumnCount);
					}
				}
				else if (left.IsVertical())
				{
					if (right != null && !right.IsDegenerate())
					{
						if (right.IsVertical())
						{
							// Two columns: the longer wins and the shorter is padded past its last
							// row.
							if (left.RowCount > right.RowCount)
							{
								dimension = new VerticalDimension(left.RowCount);
								rightShorter = true;
							}
							else
							{
								dimension = new VerticalDimension(right.RowCount);
								if (left.RowCount < right.RowCount)
								{
									leftShorter = true;
								}
							}
						}
						else
						{
							// The column is read again for every result column, so it is switched
							// to its cached form.
							left = left.EnableCache();
							if (right.IsHorizontal())
							{
								right = right.EnableCache();
								dimension = new GridDimension(left.RowCount, right.ColumnCount);
							}
							else if (left.RowCount > right.RowCount)
							{
								dimension = new GridDimension(left.RowCount, right.ColumnCount);
								rightShorter = true;
							}
							else
							{
								dimension = new GridDimension(right.RowCount, right.ColumnCount);
								if (left.RowCount < right.RowCount)
								{
									leftShorter = true;
								}
							}
						}
					}
					else
					{
						dimension = new VerticalDimension(left.RowCount);
					}
				}
				else if (right != null && !right.IsDegenerate())
				{
					// Grid against row: the row is cached and repeated down the grid's rows;
					// columns come from the wider operand.
					if (right.IsHorizontal())
					{
						right = right.EnableCache();
						if (left.ColumnCount > right.ColumnCount)
						{
							dimension = new GridDimension(left.RowCount, left.ColumnCount);
							rightShorter = true;
						}
						else
						{
							dimension = new GridDimension(left.RowCount, right.ColumnCount);
							if (left.ColumnCount < right.ColumnCount)
							{
								leftShorter = true;
							}
						}
					}
					else if (right.IsVertical())
					{
						// Grid against column: the column is cached and repeated across the grid's
						// columns; rows come from the taller operand.
						right = right.EnableCache();
						if (left.RowCount > right.RowCount)
						{
							dimension = new GridDimension(left.RowCount, left.ColumnCount);
							rightShorter = true;
						}
						else
						{
							dimension = new GridDimension(right.RowCount, left.ColumnCount);
							if (left.RowCount < right.RowCount)
							{
								leftShorter = true;
							}
						}
					}
					else if (left.RowCount > right.RowCount)
					{
						// Two grids: e.g. left 4×2 and right 3×5 give a 4×5 result with both sides
						// padded, since each is smaller in one direction.
						if (left.ColumnCount > right.ColumnCount)
						{
							dimension = new GridDimension(left.RowCount, left.ColumnCount);
						}
						else
						{
							dimension = new GridDimension(left.RowCount, right.ColumnCount);
							if (left.ColumnCount < right.ColumnCount)
							{
								leftShorter = true;
							}
						}
						rightShorter = true;
					}
					else if (left.ColumnCount > right.ColumnCount)
					{
						dimension = new GridDimension(right.RowCount, left.ColumnCount);
						rightShorter = true;
						if (left.RowCount < right.RowCount)
						{
							leftShorter = true;
						}
					}
					else
					{
						dimension = new GridDimension(right.RowCount, right.ColumnCount);
						if (left.ColumnCount < right.ColumnCount || left.RowCount < right.RowCount)
						{
							leftShorter = true;
						}
					}
				}
				else
				{
					// Right absent or degenerate: the result keeps the left shape and nothing is
					// padded.
					dimension = new GridDimension(left.RowCount, left.ColumnCount);
				}
			}
			else if (right.IsHorizontal())
			{
				dimension = new HorizontalDimension(right.ColumnCount);
			}
			else if (right.IsVertical())
			{
				dimension = new VerticalDimension(right.RowCount);
			}
			else
			{
				dimension = new GridDimension(right.RowCount, right.ColumnCount);
			}
			// The operands stored are the cached forms where the branches above replaced them.
			this.leftOperand = left;
			this.rightOperand = right;
			this.padLeft = leftShorter;
			this.padRight = rightShorter;
		}

		/// <summary>
		/// Random access to one result cell; it neither reads nor changes the aligned and exhausted
		/// flags used by MoveNext.
		/// </summary>
		public override IExpression GetCell(int row, int column)
		{
			if (cache != null)
			{
				// An unfilled holder found in the cache is filled from the degenerate operands
				// alone, with null for every other side, which is the same value
				// ComputeCachedValue builds for positions without multi-cell input.
				ValueHolder holder = cache.GetCell(row, column);
				if (holder != null)
				{
					if (!holder.GetHasValue())
					{
						IExpression value = CombineElements((leftOperand != null && leftOperand.IsDegenerate()) ? leftOperand.GetCell(0, 0) : null, (rightOperand != null && rightOperand.IsDegenerate()) ? rightOperand.GetCell(0, 0) : null);
						value.Refresh();
						holder.SetValue(value);
					}
					return holder.GetValue();
				}
			}
			IExpression leftValue;
			if (leftOperand == null)
			{
				leftValue = null;
			}
			else if (leftOperand.IsDegenerate())
			{
				leftValue = leftOperand.GetCell(0, 0);
			}
			else if (leftOperand.IsHorizontal())
			{
				// A horizontal operand ignores the row, so it is repeated down every result row;
				// past its last column it pads when padLeft is set.
				if (padLeft && column >= leftOperand.ColumnCount)
				{
					leftValue = NotAvailableError.Instance;
				}
				else
				{
					leftValue = leftOperand.GetCell(0, column);
				}
			}
			else if (leftOperand.IsVertical())
			{
				// A vertical operand ignores the column, so it is repeated across every result
				// column.
				if (padLeft && row >= leftOperand.RowCount)
				{
					leftValue = NotAvailableError.Instance;
				}
				else
				{
					leftValue = leftOperand.GetCell(row, 0);
				}
			}
			else if (padLeft && (row >= leftOperand.RowCount || column >= leftOperand.ColumnCount))
			{
				leftValue = NotAvailableError.Instance;
			}
			else
			{
				leftValue = leftOperand.GetCell(row, column);
			}
			IExpression rightValue;
			if (rightOperand == null)
			{
				rightValue = null;
			}
			else if (rightOperand.IsDegenerate())
			{
				rightValue = rightOperand.GetCell(0, 0);
			}
			else if (rightOperand.IsHorizontal())
			{
				if (padRight && column >= rightOperand.ColumnCount)
				{
					rightValue = NotAvailableError.Instance;
				}
				else
				{
					rightValue = rightOperand.GetCell(0, column);
				}
			}
			else if (rightOperand.IsVertical())
			{
				if (padRight && row >= rightOperand.RowCount)
				{
					rightValue = NotAvailableError.Instance;
				}
				else
				{
					rightValue = rightOperand.GetCell(row, 0);
				}
			}
			else if (padRight && (row >= rightOperand.RowCount || column >= rightOperand.ColumnCount))
			{
				rightValue = NotAvailableError.Instance;
			}
			else
			{
				rightValue = rightOperand.GetCell(row, column);
			}
			// A position needs its own value only when some multi-cell operand supplies a non-null
			// element; otherwise the result depends on the single-value operands alone and one
			// shared holder serves every such position.
			if ((leftValue != null && !leftOperand.IsDegenerate()) || (rightValue != null && !rightOperand.IsDegenerate()))
			{
				if (cache != null)
				{
					// Per-cell values are refreshed and stored in a fresh holder before being
					// returned.
					ValueHolder newHolder = new ValueHolder();
					leftValue = CombineElements(leftValue, rightValue);
					leftValue.Refresh();
					newHolder.SetValue(leftValue);
					cache.SetCell(row, column, newHolder);
					return leftValue;
				}
				// Without a cache the pair is combined again on every call.
				return CombineElements(leftValue, rightValue);
			}
			// With a cache, the shared holder itself is stored at this position, so all such
			// positions reference one instance.
			ComputeCachedValue(leftValue, rightValue);
			if (cache != null)
			{
				cache.SetCell(row, column, cachedValue);
			}
			return cachedValue.GetValue();
		}

		/// <summary>
		/// Fills the shared holder at most once while it holds a value; later calls ignore their
		/// arguments. A holder created empty by EnableCache is filled here on first use.
		/// </summary>
		private void ComputeCachedValue(IExpression left, IExpression right)
		{
			if (cachedValue == null)
			{
				cachedValue = new ValueHolder();
				IExpression combined = CombineElements(left, right);
				combined.Refresh();
				cachedValue.SetValue(combined);
			}
			else if (!cachedValue.GetHasValue())
			{
				IExpression value = CombineElements(left, right);
				value.Refresh();
				cachedValue.SetValue(value);
			}
		}

		/// <summary>
		/// Rewinds the result dimension and primes the operands for a fresh MoveNext walk.
		/// </summary>
		public override void Reset()
		{
			dimension.Reset();
			// A full cache answers every position, so operand state is left as it is.
			if (cache != null && cache.IsFull())
			{
				return;
			}
			if (leftOperand != null)
			{
				// Degenerate and vertical operands are stepped onto their first element here,
				// because MoveNext reads their Current without advancing first.
				if (leftOperand.IsDegenerate())
				{
					leftOperand.Reset();
					leftExhausted = !leftOperand.MoveNext();
				}
				else if (leftOperand.IsVertical())
				{
					leftOperand.Reset();
					leftExhausted = !leftOperand.MoveNext();
				}
				else if (!leftOperand.IsHorizontal())
				{
					leftOperand.Reset();
					leftExhausted = false;
					leftAligned = true;
				}
			}
			if (rightOperand != null)
			{
				if (rightOperand.IsDegenerate())
				{
					rightOperand.Reset();
					rightExhausted = !rightOperand.MoveNext();
				}
				else if (rightOperand.IsVertical())
				{
					rightOperand.Reset();
					rightExhausted = !rightOperand.MoveNext();
				}
				else if (!rightOperand.IsHorizontal())
				{
					rightOperand.Reset();
					rightExhausted = false;
					rightAligned = true;
				}
			}
		}

		/// <summary>
		/// Jumps to one position and leaves each operand there so a later MoveNext continues from
		/// it. An operand's MoveTo may stop on a later stored position, so its reported position is
		/// compared with the request and a mismatch leaves that side null and unaligned.
		/// </summary>
		public override bool MoveTo(int row, int column)
		{
			if (!dimension.MoveTo(row, column))
			{
				return false;
			}
			if (cache != null && cache.IsFull())
			{
				current = cache.GetCell(row, column).GetValue();
				return true;
			}
			IExpression leftValue = null;
			IExpression rightValue = null;
			if (leftOperand != null)
			{
				if (leftOperand.IsDegenerate())
				{
					leftValue = leftOperand.GetCell(0, 0);
					// A null single value marks the side exhausted, so MoveNext supplies null for
					// it afterward.
					leftExhausted = leftValue == null;
				}
				else if (leftOperand.IsHorizontal())
				{
					if (leftOperand.MoveTo(0, column))
					{
						leftExhausted = false;
						if (leftOperand.CurrentColumn() == column)
						{
							leftAligned = true;
							leftValue = leftOperand.Current;
						}
						else
						{
							leftAligned = false;
						}
					}
					else
					{
						// No element at or after this column: the side is exhausted and padded
						// when the column lies past its end.
						leftExhausted = true;
						if (padLeft && column >= leftOperand.ColumnCount)
						{
							leftValue = NotAvailableError.Instance;
						}
					}
				}
				else if (leftOperand.IsVertical())
				{
					// The aligned flag is not used for vertical operands; MoveNext compares their
					// current row instead.
					if (leftOperand.MoveTo(row, 0))
					{
						leftExhausted = false;
						if (leftOperand.CurrentRow() == row)
						{
							leftValue = leftOperand.Current;
						}
					}
					else
					{
						leftExhausted = true;
						if (padLeft && row >= leftOperand.RowCount)
						{
							leftValue = NotAvailableError.Instance;
						}
					}
				}
				else if (leftOperand.MoveTo(row, column))
				{
					leftExhausted = false;
					if (dimension.Compare(leftOperand) == 0)
					{
						leftAligned = true;
						leftValue = leftOperand.Current;
					}
					else
					{
						leftAligned = false;
						// Landed on a later position: padded only when the column is past the
						// operand's columns.
						if (padLeft && column >= leftOperand.ColumnCount)
						{
							leftValue = NotAvailableError.Instance;
						}
					}
				}
				else
				{
					leftExhausted = true;
					if (padLeft && (column >= leftOperand.ColumnCount || row >= leftOperand.RowCount))
					{
						leftValue = NotAvailableError.Instance;
					}
				}
			}
			if (rightOperand != null)
			{
				if (rightOperand.IsDegenerate())
				{
					rightValue = rightOperand.GetCell(0, 0);
					rightExhausted = rightValue == null;
				}
				else if (rightOperand.IsHorizontal())
				{
					if (rightOperand.MoveTo(0, column))
					{
						rightExhausted = false;
						if (rightOperand.CurrentColumn() == column)
						{
							rightAligned = true;
							rightValue = rightOperand.Current;
						}
						else
						{
							rightAligned = false;
						}
					}
					else
					{
						rightExhausted = true;
						if (padRight && column >= rightOperand.ColumnCount)
						{
							rightValue = NotAvailableError.Instance;
						}
					}
				}
				else if (rightOperand.IsVertical())
				{
					if (rightOperand.MoveTo(row, 0))
					{
						rightExhausted = false;
						if (rightOperand.CurrentRow() == row)
						{
							rightValue = rightOperand.Current;
						}
					}
					else
					{
						rightExhausted = true;
						if (padRight && row >= rightOperand.RowCount)
						{
							rightValue = NotAvailableError.Instance;
						}
					}
				}
				else if (rightOperand.MoveTo(row, column))
				{
					rightExhausted = false;
					if (dimension.Compare(rightOperand) == 0)
					{
						rightAligned = true;
						rightValue = rightOperand.Current;
					}
					else
					{
						rightAligned = false;
						if (padRight && column >= rightOperand.ColumnCount)
						{
							rightValue = NotAvailableError.Instance;
						}
					}
				}
				else
				{
					rightExhausted = true;
					if (padRight && (column >= rightOperand.ColumnCount || row >= rightOperand.RowCount))
					{
						rightValue = NotAvailableError.Instance;
					}
				}
			}
			// The cache is consulted after the operands are positioned, so a cached hit still
			// leaves them ready for MoveNext.
			if (cache != null)
			{
				ValueHolder holder = cache.GetCell(row, column);
				if (holder != null)
				{
					current = holder.GetValue();
				}
				else if ((leftValue != null && !leftOperand.IsDegenerate()) || (rightValue != null && !rightOperand.IsDegenerate()))
				{
					holder = new ValueHolder();
					current = CombineElements(leftValue, rightValue);
					current.Refresh();
					holder.SetValue(current);
					cache.SetCell(row, column, holder);
				}
				else
				{
					ComputeCachedValue(leftValue, rightValue);
					current = cachedValue.GetValue();
					cache.SetCell(row, column, cachedValue);
				}
			}
			else if ((leftValue != null && !leftOperand.IsDegenerate()) || (rightValue != null && !rightOperand.IsDegenerate()))
			{
				current = CombineElements(leftValue, rightValue);
			}
			else
			{
				ComputeCachedValue(leftValue, rightValue);
				current = cachedValue.GetValue();
			}
			return true;
		}

		/// <summary>
		/// Advances to the next result position and steps each operand only as far as needed to
		/// match it; an operand with no element there yields null.
		/// </summary>
		public override bool MoveNext()
		{
			if (!dimension.MoveNext())
			{
				return false;
			}
			if (cache != null && cache.IsFull())
			{
				current = cache.GetCell(dimension.CurrentRow(), dimension.CurrentColumn()).GetValue();
				return true;
			}
			IExpression leftValue = null;
			IExpression rightValue = null;
			if (leftOperand != null)
			{
				if (leftOperand.IsDegenerate())
				{
					if (!leftExhausted)
					{
						leftValue = leftOperand.Current;
					}
				}
				else if (leftOperand.IsHorizontal())
				{
					// Column 0 starts a new result row, so a horizontal operand is rewound and
					// primed, repeating it on every row. Clearing leftAligned makes the final
					// branch compare its first element instead of stepping past it.
					if (dimension.CurrentColumn() == 0)
					{
						leftOperand.Reset();
						leftExhausted = !leftOperand.MoveNext();
						leftAligned = false;
					}
					if (leftExhausted)
					{
						if (padLeft && dimension.CurrentColumn() >= leftOperand.ColumnCount)
						{
							leftValue = NotAvailableError.Instance;
						}
					}
					else if (leftAligned)
					{
						// The previous element was used, so step on; if the next one lies beyond
						// this column it waits unaligned. E.g. elements at columns 0 and 3:
						// columns 1 and 2 read null and column 3 takes the waiting element.
						if (leftOperand.MoveNext())
						{
							if (leftOperand.CurrentColumn() > dimension.CurrentColumn())
							{
								leftAligned = false;
							}
							else
							{
								leftValue = leftOperand.Current;
							}
						}
						else
						{
							leftExhausted = true;
							if (padLeft && dimension.CurrentColumn() >= leftOperand.ColumnCount)
							{
								leftValue = NotAvailableError.Instance;
							}
						}
					}
					else if (leftOperand.CurrentColumn() == dimension.CurrentColumn())
					{
						leftAligned = true;
						leftValue = leftOperand.Current;
					}
				}
				else if (leftOperand.IsVertical())
				{
					// The vertical operand keeps its element while the walk stays on one row, so
					// its value repeats across every column; it advances only once the walk
					// reaches a later row.
					if (leftExhausted)
					{
						if (padLeft && dimension.CurrentRow() >= leftOperand.RowCount)
						{
							leftValue = NotAvailableError.Instance;
						}
					}
					else if (leftOperand.CurrentRow() < dimension.CurrentRow())
					{
						if (leftOperand.MoveNext())
						{
							// If the next stored row is still ahead, this row reads null and the
							// element is kept for its own row.
							if (leftOperand.CurrentRow() == dimension.CurrentRow())
							{
								leftValue = leftOperand.Current;
							}
						}
						else
						{
							leftExhausted = true;
							if (padLeft && dimension.CurrentRow() >= leftOperand.RowCount)
							{
								leftValue = NotAvailableError.Instance;
							}
						}
					}
					else if (leftOperand.CurrentRow() == dimension.CurrentRow())
					{
						leftValue = leftOperand.Current;
					}
				}
				else if (leftExhausted)
				{
					// Exhausted grid: only positions outside its bounds in either direction are
					// padded.
					if (padLeft && (dimension.CurrentRow() >= leftOperand.RowCount || dimension.CurrentColumn() >= leftOperand.ColumnCount))
					{
						leftValue = NotAvailableError.Instance;
					}
				}
				else if (leftAligned)
				{
					// Grid operand: the same wait-and-match scheme as the row case, with
					// dimension.Compare checking the full position.
					if (leftOperand.MoveNext())
					{
						if (dimension.Compare(leftOperand) == 0)
						{
							leftValue = leftOperand.Current;
						}
						else
						{
							// Unaligned grid positions are padded only when the column lies past
							// the operand's columns.
							leftAligned = false;
							if (padLeft && dimension.CurrentColumn() >= leftOperand.ColumnCount)
							{
								leftValue = NotAvailableError.Instance;
							}
						}
					}
					else
					{
						leftExhausted = true;
						if (padLeft && (dimension.CurrentRow() >= leftOperand.RowCount || dimension.CurrentColumn() >= leftOperand.ColumnCount))
						{
							leftValue = NotAvailableError.Instance;
						}
					}
				}
				else if (dimension.Compare(leftOperand) == 0)
				{
					// The walk has caught up with the waiting element.
					leftAligned = true;
					leftValue = leftOperand.Current;
				}
				else if (padLeft && dimension.CurrentColumn() >= leftOperand.ColumnCount)
				{
					leftValue = NotAvailableError.Instance;
				}
			}
			// The right operand is stepped by the same rules as the left.
			if (rightOperand != null)
			{
				if (rightOperand.IsDegenerate())
				{
					if (!rightExhausted)
					{
						rightValue = rightOperand.Current;
					}
				}
				else if (rightOperand.IsHorizontal())
				{
					if (dimension.CurrentColumn() == 0)
					{
						rightOperand.Reset();
						rightExhausted = !rightOperand.MoveNext();
						rightAligned = false;
					}
					if (rightExhausted)
					{
						if (padRight && dimension.CurrentColumn() >= rightOperand.ColumnCount)
						{
							rightValue = NotAvailableError.Instance;
						}
					}
					else if (rightAligned)
					{
						if (rightOperand.MoveNext())
						{
							if (rightOperand.CurrentColumn() > dimension.CurrentColumn())
							{
								rightAligned = false;
							}
							else
							{
								rightValue = rightOperand.Current;
							}
						}
						else
						{
							rightExhausted = true;
							if (padRight && dimension.CurrentColumn() >= rightOperand.ColumnCount)
							{
								rightValue = NotAvailableError.Instance;
							}
						}
					}
					else if (rightOperand.CurrentColumn() == dimension.CurrentColumn())
					{
						rightAligned = true;
						rightValue = rightOperand.Current;
					}
				}
				else if (rightOperand.IsVertical())
				{
					if (rightExhausted)
					{
						if (padRight && dimension.CurrentRow() >= rightOperand.RowCount)
						{
							rightValue = NotAvailableError.Instance;
						}
					}
					else if (rightOperand.CurrentRow() < dimension.CurrentRow())
					{
						if (rightOperand.MoveNext())
						{
							if (rightOperand.CurrentRow() == dimension.CurrentRow())
							{
								rightValue = rightOperand.Current;
							}
						}
						else
						{
							rightExhausted = true;
							if (padRight && dimension.CurrentRow() >= rightOperand.RowCount)
							{
								rightValue = NotAvailableError.Instance;
							}
						}
					}
					else if (rightOperand.CurrentRow() == dimension.CurrentRow())
					{
						rightValue = rightOperand.Current;
					}
				}
				else if (rightExhausted)
				{
					if (padRight && (dimension.CurrentRow() >= rightOperand.RowCount || dimension.CurrentColumn() >= rightOperand.ColumnCount))
					{
						rightValue = NotAvailableError.Instance;
					}
				}
				else if (rightAligned)
				{
					if (rightOperand.MoveNext())
					{
						if (dimension.Compare(rightOperand) == 0)
						{
							rightValue = rightOperand.Current;
						}
						else
						{
							rightAligned = false;
							if (padRight && dimension.CurrentColumn() >= rightOperand.ColumnCount)
							{
								rightValue = NotAvailableError.Instance;
							}
						}
					}
					else
					{
						rightExhausted = true;
						if (padRight && (dimension.CurrentRow() >= rightOperand.RowCount || dimension.CurrentColumn() >= rightOperand.ColumnCount))
						{
							rightValue = NotAvailableError.Instance;
						}
					}
				}
				else if (dimension.Compare(rightOperand) == 0)
				{
					rightAligned = true;
					rightValue = rightOperand.Current;
				}
				else if (padRight && dimension.CurrentColumn() >= rightOperand.ColumnCount)
				{
					rightValue = NotAvailableError.Instance;
				}
			}
			// Same caching choice as MoveTo: an existing holder wins, otherwise a per-cell value
			// or the shared value is stored.
			if (cache != null)
			{
				ValueHolder holder = cache.GetCell(dimension.CurrentRow(), dimension.CurrentColumn());
				if (holder != null)
				{
					current = holder.GetValue();
				}
				else if ((leftValue != null && !leftOperand.IsDegenerate()) || (rightValue != null && !rightOperand.IsDegenerate()))
				{
					holder = new ValueHolder();
					current = CombineElements(leftValue, rightValue);
					current.Refresh();
					holder.SetValue(current);
					cache.SetCell(dimension.CurrentRow(), dimension.CurrentColumn(), holder);
				}
				else
				{
					ComputeCachedValue(leftValue, rightValue);
					current = cachedValue.GetValue();
					cache.SetCell(dimension.CurrentRow(), dimension.CurrentColumn(), cachedValue);
				}
			}
			else if ((leftValue != null && !leftOperand.IsDegenerate()) || (rightValue != null && !rightOperand.IsDegenerate()))
			{
				current = CombineElements(leftValue, rightValue);
			}
			else
			{
				ComputeCachedValue(leftValue, rightValue);
				current = cachedValue.GetValue();
			}
			return true;
		}

		/// <summary>
		/// A one-row result is its own row; a one-column result reduces row index to that single
		/// cell; otherwise the operands' rows are paired through CombineMatrices.
		/// </summary>
		public override ICellIterator GetRow(int index)
		{
			if (dimension.RowCount == 1)
			{
				return this;
			}
			if (dimension.ColumnCount == 1)
			{
				return new SingleValueReference(GetCell(index, 0));
			}
			return CombineMatrices(leftOperand.GetRow(index), rightOperand.GetRow(index));
		}

		/// <summary>
		/// Mirrors GetRow with rows and columns swapped.
		/// </summary>
		public override ICellIterator GetColumn(int index)
		{
			if (dimension.ColumnCount == 1)
			{
				return this;
			}
			if (dimension.RowCount == 1)
			{
				return new SingleValueReference(GetCell(0, index));
			}
			return CombineMatrices(leftOperand.GetColumn(index), rightOperand.GetColumn(index));
		}

		/// <summary>
		/// Creates a position cache at most once, and only when a multi-cell operand reports a
		/// non-negative MaxRow; otherwise no cache is made and every read recomputes. The iterator
		/// itself is returned in every case.
		/// </summary>
		public override ICellIterator EnableCache()
		{
			if (cache != null)
			{
				return this;
			}
			if ((leftOperand != null && !leftOperand.IsDegenerate() && leftOperand.MaxRow() >= 0) || (rightOperand != null && !rightOperand.IsDegenerate() && rightOperand.MaxRow() >= 0))
			{
				// The cache receives the shared holder that ComputeCachedValue fills.
				if (cachedValue == null)
				{
					cachedValue = new ValueHolder();
				}
				if (dimension.RowCount == 1)
				{
					// The cache spans the union of both operands' bounds, e.g. columns 2..5 and
					// 0..3 give 0..5.
					cache = new ColumnCache(System.Math.Min(leftOperand.MinColumn(), rightOperand.MinColumn()), System.Math.Max(leftOperand.MaxColumn(), rightOperand.MaxColumn()), cachedValue);
				}
				else if (dimension.ColumnCount == 1)
				{
					cache = new RowCache(System.Math.Min(leftOperand.MinRow(), rightOperand.MinRow()), System.Math.Max(leftOperand.MaxRow(), rightOperand.MaxRow()), cachedValue);
				}
				else
				{
					// A grid result gets a sparse cache over the bounding rectangle of both
					// operands.
					cache = new SparseCellCache(System.Math.Min(leftOperand.MinRow(), rightOperand.MinRow()), System.Math.Min(leftOperand.MinColumn(), rightOperand.MinColumn()), System.Math.Max(leftOperand.MaxRow(), rightOperand.MaxRow()), System.Math.Max(leftOperand.MaxColumn(), rightOperand.MaxColumn()), cachedValue);
				}
				return this;
			}
			return this;
		}

		/// <summary>
		/// Forwards the flag to both operands and keeps none itself.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName]
		public override void SetTransposed(bool transposed)
		{
			if (leftOperand != null)
			{
				leftOperand.SetTransposed(transposed);
			}
			if (rightOperand != null)
			{
				rightOperand.SetTransposed(transposed);
			}
		}
	}
}

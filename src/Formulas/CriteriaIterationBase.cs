/*
 * Walks several equally shaped criteria ranges in step, position by position, and calls AddMatch
 * for each position where every range either holds a matching cell or has no cell and its blank
 * matches. Subclasses supply the per-index tests and the tally, and Process drives them. Every
 * path ends through BuildResult unless AddMatch or SkipMatches returns an error. The ranges are
 * sparse iterators, so the walk jumps ahead to the next position that can still match. When every
 * blank matches, the jumped-over positions go to SkipMatches. In the multi-cell walk, ranges
 * flagged as required are never tested against a criterion: only their cell positions bound the
 * walk.
 */
namespace Formulas
{
	/// <summary>
	/// Base class that walks criteria ranges in step and collects the positions where every criterion matches.
	/// </summary>
	abstract class CriteriaIterationBase
	{
		/// <summary>
		/// Tests the cell value of range index against its criterion.
		/// </summary>
		protected abstract bool MatchesAt(int index, IExpression value);

		/// <summary>
		/// Says whether range index matches at a position where it has no cell.
		/// </summary>
		protected abstract bool MatchesBlankAt(int index);

		/// <summary>
		/// Records one matching position; a non-null error stops Process and is returned at once.
		/// </summary>
		protected abstract ErrorResult AddMatch();

		/// <summary>
		/// Records a number of jumped-over positions in one step; called only when every blank
		/// matches.
		/// </summary>
		protected abstract ErrorResult SkipMatches(int count);

		/// <summary>
		/// Produces the final value, also on the early exits taken once no later position can
		/// match.
		/// </summary>
		protected abstract IExpression BuildResult();

		/// <summary>
		/// The iterators array is changed in place: range iterators are replaced by clones and
		/// ranges that are used up are set to null.
		/// </summary>
		public IExpression Process(ICellIterator[] iterators, bool[] required)
		{
			for (int i = 0; i < iterators.Length; i++)
			{
				// The context hands one iterator out for each area, so each area is walked through
				// a copy: it may be met again, or walked by a criterion taken cell by cell.
				if (iterators[i] is RangeIteratorBase)
				{
					iterators[i] = ((RangeIteratorBase)iterators[i]).Clone();
				}
				if (iterators[i] != null)
				{
					iterators[i].Reset();
				}
			}
			// A degenerate first range is treated as one position. Each range gives its first
			// cell, or a blank when it has none, and null ranges are passed over. The first
			// failing index breaks the loop, so i stays below the length.
			ICellIterator iterator = iterators[0];
			if (iterator.IsDegenerate())
			{
				int i;
				for (i = 0; i < iterators.Length; ++i)
				{
					iterator = iterators[i];
					if (iterator == null)
					{
						continue;
					}
					if (!iterator.MoveNext())
					{
						if (!MatchesBlankAt(i))
						{
							break;
						}
					}
					else if (!MatchesAt(i, iterator.Current))
					{
						break;
					}
				}

				ErrorResult error;
				// i reaches the length only when no index failed, so the single position is added.
				if (i == iterators.Length && ((error = AddMatch()) != null))
				{
					return error;
				}

				return BuildResult();
			}

			int rowCount = iterator.RowCount;
			int columnCount = iterator.ColumnCount;
			// Blank matching takes one of three forms: allBlanksMatch, noBlanksMatch, or, once the
			// indexes disagree, the per-index blankMatches array. Later code reads "blank matches
			// at i" as allBlanksMatch || (!noBlanksMatch && blankMatches[i]).
			bool[] blankMatches = null;
			// Index 0 seeds the uniform state even when it is flagged as required.
			bool firstBlankMatches = MatchesBlankAt(0);
			bool allBlanksMatch = firstBlankMatches;
			bool noBlanksMatch = !firstBlankMatches;
			for (int i = 1; i < iterators.Length; ++i)
			{
				if (required[i])
				{
					continue;
				}
				if (blankMatches != null)
				{
					blankMatches[i] = MatchesBlankAt(i);
				}
				else if (MatchesBlankAt(i))
				{
					if (noBlanksMatch)
					{
						noBlanksMatch = false;
						// The first index whose blank result differs creates the array and
						// back-fills the answer so far for every earlier index. For example,
						// blanks failing at 0 and 1 but matching at 2 give false, false, true.
						blankMatches = new bool[iterators.Length];
						for (int j = 0; j < i; ++j)
						{
							blankMatches[j] = false;
						}

						blankMatches[i] = true;
					}
				}
				else if (allBlanksMatch)
				{
					allBlanksMatch = false;
					blankMatches = new bool[iterators.Length];
					for (int j = 0; j < i; ++j)
					{
						blankMatches[j] = true;
					}

					blankMatches[i] = false;
				}
			}

			// Each non-required range is put on its first cell. A null or empty range is dropped
			// when its blank matches, since it then matches everywhere; otherwise no position can
			// match and the result is built at once.
			for (int i = 0; i < iterators.Length; ++i)
			{
				if (required[i])
				{
					continue;
				}
				iterator = iterators[i];
				if (iterator == null || !iterator.MoveNext())
				{
					if (allBlanksMatch || (!noBlanksMatch && blankMatches[i]))
					{
						if (iterator != null)
						{
							iterator.SetTransposed(true);
							iterators[i] = null;
						}
					}
					else
					{
						return BuildResult();
					}
				}
			}

			// Two-dimensional walk, row by row. nextRow and nextColumn hold the earliest position
			// at which a match is still possible, and ranges whose gaps cannot match push it
			// forward.
			if (rowCount != 1)
			{
				if (columnCount != 1)
				{
					int row = 0;
					int column = 0;
					int nextRow = 0;
					int nextColumn = 0;
					while (row < rowCount)
					{
						bool matched = true;
						for (int i = 0; i < iterators.Length; i++)
						{
							iterator = iterators[i];
							if (iterator == null)
							{
								continue;
							}
							int currentRow = iterator.CurrentRow();
							int currentColumn = iterator.CurrentColumn();
							// A range behind the current position is moved to it. If it runs out,
							// it is dropped when its blank matches; otherwise no later position
							// can match.
							if (((currentRow == row) && (currentColumn < column)) || (currentRow < row))
							{
								if (iterator.MoveTo(row, column))
								{
									currentRow = iterator.CurrentRow();
									currentColumn = iterator.CurrentColumn();
								}
								else
								{
									if (required[i])
									{
										return BuildResult();
									}
									if (allBlanksMatch || (!noBlanksMatch && blankMatches[i]))
									{
										iterator.SetTransposed(true);
										iterators[i] = null;
									}
									else
									{
										return BuildResult();
									}
									continue;
								}
							}
							if ((currentRow == row) && (currentColumn == column))
							{
								// A required range lying on the position gets no criterion test.
								if (required[i])
								{
									if (nextRow < rowCount)
									{
										nextRow = rowCount;
										while (iterator.MoveNext())
										{
											currentRow = iterator.CurrentRow();
											currentColumn = iterator.CurrentColumn();
											if ((currentRow > nextRow) || ((currentRow == nextRow) && (currentColumn > nextColumn)))
											{
												nextRow = currentRow;
												nextColumn = currentColumn;
												break;
											}
										}
									}
									continue;
								}
								if (!MatchesAt(i, iterator.Current))
								{
									matched = false;
								}
								// After testing, the range steps to its next cell. That cell
								// raises the jump target only when this range's blanks fail,
								// because otherwise the positions in between may still match.
								if (iterator.MoveNext())
								{
									currentRow = iterator.CurrentRow();
									currentColumn = iterator.CurrentColumn();
									if ((currentRow > nextRow) || ((currentRow == nextRow) && (currentColumn > nextColumn)))
									{
										if (noBlanksMatch || (!allBlanksMatch && !blankMatches[i]))
										{
											nextRow = currentRow;
											nextColumn = currentColumn;
										}
									}
									if (matched)
									{
										continue;
									}
									break;
								}
								// The range has just run out and its blanks fail, so this is the
								// last position that can match. If it already failed, the walk
								// ends now; otherwise nextRow = rowCount ends it after this
								// position.
								if (!allBlanksMatch && (noBlanksMatch || !blankMatches[i]))
								{
									if (!matched)
									{
										return BuildResult();
									}
									nextRow = rowCount;
									continue;
								}
								// Blanks match here, so the used-up range is dropped and no longer
								// limits later positions.
								iterator.SetTransposed(true);
								iterators[i] = null;
								if (matched)
								{
									continue;
								}
								break;
							}
							// The range's next cell lies ahead, so this position is blank for it.
							// That fails for a required range or one whose blanks fail, and the
							// target moves at least to that cell.
							if (required[i] || (!allBlanksMatch && (noBlanksMatch || !blankMatches[i])))
							{
								matched = false;
								if ((nextRow < currentRow) || ((nextRow == currentRow) && (nextColumn < currentColumn)))
								{
									nextRow = currentRow;
									nextColumn = currentColumn;
								}
								break;
							}
						}

						ErrorResult error;
						if (matched && ((error = AddMatch()) != null))
						{
							return error;
						}

						// A target of rowCount means no later position can match.
						if (nextRow == rowCount)
						{
							break;
						}

						column++;
						if (column == columnCount)
						{
							row++;
							if (row == rowCount)
							{
								break;
							}

							column = 0;
						}

						// The walk jumps straight to the target. SkipMatches gets the rest of this
						// row, the full rows between and nextColumn cells of the target row. With
						// 4 columns, going from row 1 column 2 to row 3 column 1 gives 2 + 4 + 1 =
						// 7.
						if ((nextRow > row) ||
							((nextRow == row) &&
							(nextColumn > column)))
						{
							if (allBlanksMatch)
							{
								ErrorResult skipError;
								if ((skipError = SkipMatches(((columnCount - column) + (((nextRow - row) - 1) * columnCount)) + nextColumn)) != null)
								{
									return skipError;
								}
							}

							row = nextRow;
							column = nextColumn;
						}
					}

					return BuildResult();
				}
			}

			// One-dimensional walk over a single row or column by CurrentIndex, reusing rowCount
			// as its length. The rules mirror the two-dimensional walk.
			if (columnCount > 1)
			{
				rowCount = columnCount;
			}

			int position = 0;
			int nextPosition = 0;
			while (true)
			{
				bool matched = true;
				for (int i = 0; i < iterators.Length; i++)
				{
					iterator = iterators[i];
					if (iterator == null)
					{
						continue;
					}

					int index = iterator.CurrentIndex();
					if (index < position)
					{
						if (iterator.MoveTo(position))
						{
							index = iterator.CurrentIndex();
						}
						else
						{
							if (required[i])
							{
								return BuildResult();
							}

							if (allBlanksMatch || (!noBlanksMatch && blankMatches[i]))
							{
								iterator.SetTransposed(true);
								iterators[i] = null;
							}
							else
							{
								return BuildResult();
							}
							continue;
						}
					}
					if (index == position)
					{
						if (required[i])
						{
							if (nextPosition < rowCount)
							{
								nextPosition = rowCount;
								while (iterator.MoveNext())
								{
									index = iterator.CurrentIndex();
									if (index >= nextPosition)
									{
										nextPosition = index;
										break;
									}
								}
							}
							continue;
						}

						if (!MatchesAt(i, iterator.Current))
						{
							matched = false;
						}
						if (iterator.MoveNext())
						{
							index = iterator.CurrentIndex();
							if (index > nextPosition)
							{
								if (noBlanksMatch || (!allBlanksMatch && !blankMatches[i]))
								{
									nextPosition = index;
								}
							}
							if (matched)
							{
								continue;
							}
							break;
						}

						if (!allBlanksMatch && (noBlanksMatch || !blankMatches[i]))
						{
							if (!matched)
							{
								return BuildResult();
							}
							// As in the two-dimensional walk, this ends the walk after the current
							// position.
							nextPosition = rowCount;
							continue;
						}
						iterator.SetTransposed(true);
						iterators[i] = null;
						if (matched)
						{
							continue;
						}
						break;
					}
					if (required[i] || (!allBlanksMatch && (noBlanksMatch || !blankMatches[i])))
					{
						matched = false;
						if (index > nextPosition)
						{
							nextPosition = index;
						}
						break;
					}
				}

				ErrorResult error;
				if (matched && ((error = AddMatch()) != null))
				{
					return error;
				}

				if (nextPosition == rowCount)
				{
					break;
				}

				position++;
				if (position == rowCount)
				{
					break;
				}

				// After the increment, going from position 3 to a target of 7 jumps positions 3 to
				// 6, so SkipMatches gets 4.
				if (nextPosition > position)
				{
					if (allBlanksMatch)
					{
						ErrorResult skipError;
						if ((skipError = SkipMatches(nextPosition - position)) != null)
						{
							return skipError;
						}
					}

					position = nextPosition;
				}
			}

			return BuildResult();
		}
	}
}

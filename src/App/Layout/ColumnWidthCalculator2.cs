/*
 * Holds a sheet's column widths as integers from an IUnitConverter in three regions. A prefix-sum
 * array covers columns up to the last stored column below maxColumn. A gap of default-width
 * columns follows, up to trailingStart. From trailingStart on, every column has trailingWidth.
 * GetWidth and GetRangeWidth read these regions directly, and SeekPosition walks them to move a
 * point by a signed distance.
 */
using System;
using Aspose.Cells;

namespace App.Layout
{
	internal class ColumnWidthCalculator2
	{
		/// <summary>
		/// First column of the trailing region; never less than the array length.
		/// </summary>
		private readonly int trailingStart;

		private readonly int defaultWidth;

		private readonly int trailingWidth;

		/// <summary>
		/// Entry i is the summed width of columns 0 to i, with hidden columns adding 0; null when
		/// no stored column lies below maxColumn.
		/// </summary>
		private readonly int[] cumulativeWidths;

		/// <summary>
		/// Total width of the default-width columns between the array's end and trailingStart.
		/// </summary>
		private readonly int gapWidth;

		internal ColumnWidthCalculator2(Cells cells, int maxColumn, IUnitConverter converter)
		{
			ColumnCollection columnCollection = cells.Columns;
			// A defaultColumn marks where trailingWidth starts; without one, the trailing region
			// begins after maxColumn with the default width.
			Column boundaryColumn = columnCollection.defaultColumn;
			defaultWidth = converter.ToRowIndex(columnCollection.Width);
			int end;
			if (boundaryColumn != null)
			{
				end = boundaryColumn.Index;
				trailingWidth = ((!boundaryColumn.IsHidden) ? converter.ToRowIndex(boundaryColumn.Width) : 0);
			}
			else
			{
				end = maxColumn + 1;
				trailingWidth = defaultWidth;
			}
			int i = columnCollection.Count;
			int[] array = null;
			if (i > 0)
			{
				i--;
				// Searches downward for the last stored column whose Index is below maxColumn, and
				// sizes the array by that Index, so the collection is expected in ascending Index
				// order.
				while (true)
				{
					Column columnByIndex = columnCollection.GetColumnByIndex(i);
					if (columnByIndex.Index >= maxColumn)
					{
						i--;
						if (i < 0)
						{
							break;
						}
						continue;
					}
					array = new int[columnByIndex.Index + 1];
					array[columnByIndex.Index] = ((!columnByIndex.IsHidden) ? converter.ToRowIndex(columnByIndex.Width) : 0);
					// If the boundary falls inside the array, slots from it on are prefilled with
					// trailingWidth, and the trailing region moves to just after the array.
					if (end < array.Length)
					{
						for (int j = 0; j < end; j++)
						{
							array[j] = defaultWidth;
						}
						for (int k = array.Length - 2; k >= end; k--)
						{
							array[k] = trailingWidth;
						}
						end = array.Length;
					}
					else
					{
						for (int k = array.Length - 2; k > -1; k--)
						{
							array[k] = defaultWidth;
						}
					}
					i--;
					for (; i > -1; i--)
					{
						columnByIndex = columnCollection.GetColumnByIndex(i);
						array[columnByIndex.Index] = ((!columnByIndex.IsHidden) ? converter.ToRowIndex(columnByIndex.Width) : 0);
					}
					// Example: default 20, column 2 at 30 and hidden column 4 give
					// [20,20,30,20,0], summed to [20,40,70,90,90].
					for (i = 1; i < array.Length; i++)
					{
						array[i] += array[i - 1];
					}
					break;
				}
			}
			cumulativeWidths = array;
			trailingStart = end;
			// With that array, no boundary column and maxColumn 10, trailingStart is 11, so
			// gapWidth is 6 * 20 = 120.
			if (array != null && trailingStart > cumulativeWidths.Length)
			{
				gapWidth = (trailingStart - cumulativeWidths.Length) * defaultWidth;
			}
			else
			{
				gapWidth = 0;
			}
		}

		public int GetWidth(int column)
		{
			if (cumulativeWidths != null && column < cumulativeWidths.Length)
			{
				if (column == 0)
				{
					return cumulativeWidths[0];
				}
				return cumulativeWidths[column] - cumulativeWidths[column - 1];
			}
			if (column >= trailingStart)
			{
				return trailingWidth;
			}
			return defaultWidth;
		}

		/// <summary>
		/// Sums an inclusive range over the array, gap and trailing parts; in the example, columns
		/// 3 to 12 give 90 - 70 + 120 + 2 * 20 = 180.
		/// </summary>
		public int GetRangeWidth(int firstColumn, int lastColumn)
		{
			if (cumulativeWidths != null && firstColumn < cumulativeWidths.Length)
			{
				if (lastColumn < cumulativeWidths.Length)
				{
					if (firstColumn == 0)
					{
						return cumulativeWidths[lastColumn];
					}
					return cumulativeWidths[lastColumn] - cumulativeWidths[firstColumn - 1];
				}
				if (firstColumn == 0)
				{
					if (lastColumn < trailingStart)
					{
						return cumulativeWidths[cumulativeWidths.Length - 1] + defaultWidth * (lastColumn - cumulativeWidths.Length + 1);
					}
					return cumulativeWidths[cumulativeWidths.Length - 1] + gapWidth + trailingWidth * (lastColumn - trailingStart + 1);
				}
				if (lastColumn < trailingStart)
				{
					return cumulativeWidths[cumulativeWidths.Length - 1] - cumulativeWidths[firstColumn - 1] + defaultWidth * (lastColumn - cumulativeWidths.Length + 1);
				}
				return cumulativeWidths[cumulativeWidths.Length - 1] - cumulativeWidths[firstColumn - 1] + gapWidth + trailingWidth * (lastColumn - trailingStart + 1);
			}
			if (firstColumn < trailingStart)
			{
				if (lastColumn < trailingStart)
				{
					return defaultWidth * (lastColumn - firstColumn + 1);
				}
				return defaultWidth * (trailingStart - firstColumn) + trailingWidth * (lastColumn - trailingStart + 1);
			}
			return trailingWidth * (lastColumn - firstColumn + 1);
		}

		/// <summary>
		/// On entry, position holds a column, an offset from its left edge and a signed move. On
		/// return, it holds the target's column, the target's offset from that column's left edge
		/// and its distance to the right edge.
		/// </summary>
		public void SeekPosition(int[] position)
		{
			int column = position[0];
			int remaining;
			int steps;
			if (position[2] < 0)
			{
				// For a move left, remaining is how far the target lies left of this column's left
				// edge. If it is not positive, the target is in this column, so the move restarts
				// forward from the left edge.
				remaining = -position[2] - position[1];
				if (remaining <= 0)
				{
					position[2] = -remaining;
					position[1] = 0;
					SeekPosition(position);
					return;
				}
				column--;
				// Passing column 0 clamps to its left edge.
				if (column < 0)
				{
					position[1] = 0;
					position[2] = ((cumulativeWidths == null) ? defaultWidth : cumulativeWidths[0]);
					return;
				}
				if (column >= trailingStart)
				{
					if (trailingWidth > 0)
					{
						// Counts whole trailing columns crossed; the -1 keeps a target exactly on
						// a left edge inside the column to its right.
						steps = (remaining - 1) / trailingWidth;
						if (column - steps >= trailingStart)
						{
							remaining -= steps * trailingWidth;
							position[0] = column - steps;
							position[1] = trailingWidth - remaining;
							position[2] = remaining;
							return;
						}
						remaining -= (column - trailingStart + 1) * trailingWidth;
					}
					column = trailingStart - 1;
				}
				if (cumulativeWidths == null)
				{
					if (defaultWidth > 0)
					{
						steps = (remaining - 1) / defaultWidth;
						if (column < steps)
						{
							position[0] = 0;
							position[1] = 0;
							position[2] = defaultWidth;
							return;
						}
						remaining -= steps * defaultWidth;
						position[0] = column - steps;
						position[1] = defaultWidth - remaining;
						position[2] = remaining;
					}
					else
					{
						position[0] = column;
						position[1] = 0;
						position[2] = remaining;
					}
				}
				else
				{
					if (column >= cumulativeWidths.Length)
					{
						if (remaining <= (column - cumulativeWidths.Length + 1) * defaultWidth)
						{
							// remaining is at least 1 here, so this part of the gap, and thus
							// defaultWidth, are positive.
							steps = (remaining - 1) / defaultWidth;
							remaining -= steps * defaultWidth;
							position[0] = column - steps;
							position[1] = defaultWidth - remaining;
							position[2] = remaining;
							return;
						}
						remaining -= (column - cumulativeWidths.Length + 1) * defaultWidth;
						column = cumulativeWidths.Length - 1;
					}
					// Turns remaining into the target's absolute offset and scans the prefix sums
					// downward; prefix [20,40,70,90,90] and start [3, 5, -30] give target 45 and
					// result [2, 5, 25].
					remaining = cumulativeWidths[column] - remaining;
					if (remaining > 0)
					{
						column--;
						for (; column > -1; column--)
						{
							if (cumulativeWidths[column] <= remaining)
							{
								position[0] = column + 1;
								position[1] = remaining - cumulativeWidths[column];
								position[2] = cumulativeWidths[column + 1] - remaining;
								return;
							}
						}
						position[0] = 0;
						position[1] = remaining;
						position[2] = cumulativeWidths[0] - remaining;
						return;
					}
					position[0] = 0;
					position[1] = 0;
					position[2] = cumulativeWidths[0];
				}
			}
			else
			{
				// For a move right, distance counts from the current column's left edge and is
				// made absolute inside the array.
				int distance = position[1] + position[2];
				if (cumulativeWidths != null && column < cumulativeWidths.Length)
				{
					if (column > 0)
					{
						distance += cumulativeWidths[column - 1];
					}
					for (; column < cumulativeWidths.Length; column++)
					{
						// Using <= reports a boundary point at the right edge of the left column;
						// from [1, 5, 50], distance 75 gives [3, 5, 15].
						if (distance <= cumulativeWidths[column])
						{
							position[0] = column;
							position[1] = ((column > 0) ? (distance - cumulativeWidths[column - 1]) : distance);
							position[2] = cumulativeWidths[column] - distance;
							return;
						}
					}
					distance -= cumulativeWidths[cumulativeWidths.Length - 1];
					// Past the array, the target lands in the gap, exactly at its end, or carries
					// into the trailing region; a nonzero gap implies a nonzero defaultWidth.
					if (distance < gapWidth)
					{
						int gapSteps = (distance - 1) / defaultWidth;
						distance -= gapSteps * defaultWidth;
						position[0] = cumulativeWidths.Length + gapSteps;
						position[1] = distance;
						position[2] = defaultWidth - distance;
						return;
					}
					if (distance == gapWidth)
					{
						position[0] = trailingStart - 1;
						position[1] = defaultWidth;
						position[2] = 0;
						return;
					}
					distance -= gapWidth;
					column = trailingStart;
				}
				if (column < trailingStart)
				{
					if (defaultWidth > 0)
					{
						int defaultSteps = (distance - 1) / defaultWidth;
						if (column + defaultSteps < trailingStart)
						{
							distance -= defaultSteps * defaultWidth;
							position[0] = column + defaultSteps;
							position[1] = distance;
							position[2] = defaultWidth - distance;
							return;
						}
						distance -= (trailingStart - column) * defaultWidth;
					}
					column = trailingStart;
				}
				if (trailingWidth > 0)
				{
					int trailingSteps = (distance - 1) / trailingWidth;
					distance -= trailingSteps * trailingWidth;
					position[0] = column + trailingSteps;
					position[1] = distance;
					position[2] = trailingWidth - distance;
				}
				else
				{
					// With zero-width trailing columns, no column can hold the target, so the
					// column is kept and the leftover distance is stored, negated, in position[2].
					position[0] = column;
					position[1] = distance;
					position[2] = -distance;
				}
			}
		}
	}
}

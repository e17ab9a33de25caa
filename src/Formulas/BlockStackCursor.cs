/*
 * Stacks several cell iterators on top of each other and presents them as one range in which every
 * block covers the same number of rows. Range row r maps to block r / blockRows and row r %
 * blockRows inside it. The constructor works out the outer bounds from the non-empty blocks and
 * nulls out the empty ones. Iteration then walks the blocks from top to bottom and resets each
 * block as it is entered. Row and index lookups, column views and caching all go block by block.
 */
using System;
using System.Runtime.CompilerServices;

namespace Formulas;

internal class BlockStackCursor : ICellIterator
{
	private readonly ICellIterator[] blocks;

	private readonly int blockRows;

	private readonly int columnCount;

	private readonly int firstRow;

	private readonly int lastRow;

	private readonly int firstColumn;

	private readonly int lastColumn;

	private int blockIndex;

	private ICellIterator current;

	public int RowCount => blockRows * blocks.Length;

	public int ColumnCount => columnCount;

	public IExpression Current => current.Current;

	public BlockStackCursor(ICellIterator[] cursors, int rowsPerBlock, int columns)
	{
		blocks = cursors;
		blockRows = rowsPerBlock;
		columnCount = columns;
		int first = -1;
		int last = -1;
		int minColumn = int.MaxValue;
		int maxColumn = -1;
		// columns becomes the last column index, so the block's MaxColumn stops being asked for
		// once the rightmost column is reached, just as MinColumn stops once column 0 is found.
		columns--;
		for (int i = 0; i < cursors.Length; i++)
		{
			current = cursors[i];
			if (current == null)
			{
				continue;
			}
			int blockLast = current.MaxRow();
			if (blockLast > -1)
			{
				// Blocks are visited from top to bottom, so the last non-empty block sets last.
				// With 10 rows per block, block 2 whose MaxRow is 3 gives row 23.
				last = i * rowsPerBlock + blockLast;
				if (first < 0)
				{
					first = i * rowsPerBlock + current.MinRow();
				}
				if (minColumn > 0)
				{
					minColumn = Math.Min(current.MinColumn(), minColumn);
				}
				if (maxColumn < columns)
				{
					maxColumn = Math.Max(current.MaxColumn(), maxColumn);
				}
			}
			else
			{
				// The block is nulled in the caller's array as well, since blocks is that same
				// array. Every later loop skips null blocks.
				cursors[i] = null;
			}
		}
		if (last < 0)
		{
			lastRow = -1;
			firstRow = -1;
			lastColumn = -1;
			firstColumn = -1;
		}
		else
		{
			lastRow = last;
			firstRow = first;
			lastColumn = maxColumn;
			firstColumn = minColumn;
		}
		// Starting past the last block makes MoveNext return false until Reset or MoveTo places
		// the cursor.
		blockIndex = cursors.Length;
	}

	[SpecialName]
	internal ICellIterator[] GetBlocks()
	{
		return blocks;
	}

	public int CellCount()
	{
		return RowCount * columnCount;
	}

	public bool IsDegenerate()
	{
		return false;
	}

	public bool IsHorizontal()
	{
		return false;
	}

	public bool IsVertical()
	{
		return columnCount < 2;
	}

	public IExpression GetCell(int row, int column)
	{
		// With 10 rows per block, row 25 reads row 5 of block 2.
		ICellIterator block = blocks[row / blockRows];
		if (block == null)
		{
			return null;
		}
		return block.GetCell(row % blockRows, column);
	}

	public CalcResultType Kind()
	{
		return CalcResultType.Standard;
	}

	public void Reset()
	{
		// A lastRow of 0 or more means some block is non-null, so the loop below finds one before
		// reaching the end.
		if (lastRow < 0)
		{
			return;
		}
		blockIndex = 0;
		while (true)
		{
			current = blocks[blockIndex];
			if (current != null)
			{
				break;
			}
			if (++blockIndex == blocks.Length)
			{
				return;
			}
		}
		current.Reset();
	}

	public bool MoveTo(int row, int column)
	{
		blockIndex = row / blockRows;
		current = blocks[blockIndex];
		if (current != null && current.MoveTo(row % blockRows, column))
		{
			return true;
		}
		// If the target block is null or has no cell at or after the position, the cursor moves to
		// the first cell of the following non-empty block.
		return NextBlock();
	}

	public bool MoveTo(int index)
	{
		// The index is row * columnCount + column. With 4 columns, index 9 is row 2, column 1.
		int column = index % columnCount;
		int row = index / columnCount;
		return MoveTo(row, column);
	}

	public bool MoveNext()
	{
		if (blockIndex < blocks.Length)
		{
			if (current.MoveNext())
			{
				return true;
			}
			return NextBlock();
		}
		return false;
	}

	private bool NextBlock()
	{
		while (++blockIndex != blocks.Length)
		{
			current = blocks[blockIndex];
			if (current != null)
			{
				current.Reset();
				if (current.MoveNext())
				{
					return true;
				}
			}
		}
		return false;
	}

	public int CurrentRow()
	{
		// Adds the starting row of the current block to the block's own row.
		return blockRows * blockIndex + current.CurrentRow();
	}

	public int CurrentColumn()
	{
		return current.CurrentColumn();
	}

	public int CurrentIndex()
	{
		return (blockRows * blockIndex + current.CurrentRow()) * columnCount + current.CurrentColumn();
	}

	public ICellIterator GetRow(int row)
	{
		ICellIterator block = blocks[row / blockRows];
		if (block == null)
		{
			// A null block yields an empty row view of the full width.
			return new FlatArrayView(null, false, 0, columnCount, 0, 1, CalcResultType.Standard);
		}
		return block.GetRow(row % blockRows);
	}

	public ICellIterator GetColumn(int column)
	{
		ICellIterator[] columns = new ICellIterator[blocks.Length];
		for (int i = 0; i < columns.Length; i++)
		{
			if (blocks[i] != null)
			{
				columns[i] = blocks[i].GetColumn(column);
			}
		}
		// Builds a one-column stack with the same block height from each block's column.
		return new BlockStackCursor(columns, blockRows, 1);
	}

	public ICellIterator EnableCache()
	{
		ICellIterator[] simplifiedBlocks = null;
		for (int i = 0; i < blocks.Length; i++)
		{
			if (blocks[i] == null)
			{
				continue;
			}
			ICellIterator simplified = blocks[i].EnableCache();
			// A new stack is built only when some block returns a different iterator. Blocks
			// before it are copied unchanged, and each later block is replaced by its own
			// EnableCache result. Otherwise this cursor is returned.
			if (simplified != blocks[i])
			{
				simplifiedBlocks = new ICellIterator[blocks.Length];
				Array.Copy(blocks, 0, simplifiedBlocks, 0, i);
				simplifiedBlocks[i] = simplified;
				i++;
				for (; i < blocks.Length; i++)
				{
					if (blocks[i] != null)
					{
						simplifiedBlocks[i] = blocks[i].EnableCache();
					}
				}
				return new BlockStackCursor(simplifiedBlocks, blockRows, columnCount);
			}
		}
		return this;
	}

	public void SetTransposed(bool value)
	{
		for (int i = 0; i < blocks.Length; i++)
		{
			if (blocks[i] != null)
			{
				blocks[i].SetTransposed(value);
			}
		}
	}

	public int MinRow()
	{
		return firstRow;
	}

	public int MaxRow()
	{
		return lastRow;
	}

	public int MinColumn()
	{
		return firstColumn;
	}

	public int MaxColumn()
	{
		return lastColumn;
	}
}

/*
 * Keeps rows as packed byte records in blocks of at most 32, each row addressed by an encoded
 * index (block << 5) | slot and ordered by an integer key read from the start of its record. Each
 * block is one byte array: byte 0 holds its row count, bytes 1 to 96 hold 32 three-byte offsets,
 * and payloads start at byte 97, with slack allowed after each row. The insert paths put a row in
 * a block only when its key falls in that block's 32-aligned key window, and the block search and
 * in-block search rely on those windows to bound their ranges. Growth, removal and key shifting
 * move bytes and rewrite offset entries together so each entry keeps pointing at its row. The two
 * nested cursors walk encoded indexes forward or backward between bounds that CreateRangeCursor
 * resolves.
 */
using System;
using App.Formatting.Tokens;

namespace App.Layout
{
	/// <summary>
	/// Searches for a missing key return -(insertion index) - 1, where the insertion index uses the
	/// same (block &lt;&lt; 5) | slot encoding.
	/// </summary>
	internal class PackedRowStore : RowStorageBase
	{
		/// <summary>
		/// Walks encoded indexes upward from lowIndex to the end position; past the end, MoveNext
		/// returns a negative value derived from highIndex.
		/// </summary>
		private class ForwardCursor : RangeEnumeratorBase
		{
			/// <summary>
			/// Block number of the last position to return; -1 for an empty range, which no
			/// position reaches, so MoveNext stops at once.
			/// </summary>
			private int endBlock;

			private int endSlot;

			/// <summary>
			/// block and slot hold the position returned last; MoveNext advances them before
			/// building (block &lt;&lt; 5) | slot.
			/// </summary>
			private int block;

			private int slot;

			internal ForwardCursor(PackedRowStore store, int startValue, int startIndex, int endValue, int endIndex)
				: base(store, startValue, startIndex, endValue, endIndex)
			{
				// An end index of -1 maps to block -1, so a cursor over an empty store yields
				// nothing.
				endBlock = ((endIndex > -1) ? (endIndex >> 5) : (-1));
				endSlot = ((endIndex > -1) ? (endIndex & 0x1F) : endSlot);
				Reset();
			}

			public override void Reset()
			{
				// Puts the position one slot before lowIndex so the first MoveNext returns
				// lowIndex itself; slot may be -1 here, which the increment lifts to 0. For
				// lowIndex 37 this sets block 1, slot 4, and MoveNext returns 37.
				block = ((lowIndex > -1) ? (lowIndex >> 5) : 0);
				slot = ((lowIndex <= -1) ? slot : ((lowIndex & 0x1F) - 1));
			}

			public override int MoveNext()
			{
				// Before the end block, a slot that reaches the block's row count in byte 0 rolls
				// over to slot 0 of the next block, because blocks are not full in general.
				if (block < endBlock)
				{
					slot++;
					if (slot >= ((PackedRowStore)owner).blocks[block][0])
					{
						block++;
						slot = 0;
					}
					return (block << 5) | slot;
				}
				// In the end block the cursor advances only up to endSlot inclusive.
				if (block == endBlock && slot < endSlot)
				{
					slot++;
					return (block << 5) | slot;
				}
				// Past the end, a non-negative highIndex h gives -h-2, which SetCurrent decodes
				// back to h, so the terminator also records where the walk stopped.
				return (highIndex >= 0) ? (-highIndex - 2) : highIndex;
			}

			/// <summary>
			/// Positions the cursor so that the next MoveNext returns the first row whose key is at
			/// least value, clipped to the cursor's bounds.
			/// </summary>
			public override void SeekTo(int value)
			{
				// Keys at or below StartValue restart from the first row.
				if (value <= StartValue)
				{
					Reset();
				}
				else if (value == EndValue)
				{
					// value equal to EndValue: stepping back one slot makes MoveNext return the
					// end row.
					block = endBlock;
					slot = endSlot - 1;
				}
				else if (EndValue > -1 && value > EndValue)
				{
					// Beyond EndValue: parking on the end position makes MoveNext return the
					// terminator.
					block = endBlock;
					slot = endSlot;
				}
				else
				{
					// FindIndexFrom gives an exact encoded index or -(insertion) - 1; both become
					// the first row with key at least value, and the slot is set one lower so
					// MoveNext lands on it. An insertion point equal to a block's row count rolls
					// over into the next block inside MoveNext.
					int position = owner.FindIndexFrom(value, lowIndex, highIndex);
					position = ((position >= 0) ? position : (-position - 1));
					block = position >> 5;
					slot = (position & 0x1F) - 1;
				}
			}

			/// <summary>
			/// Recomputes the end position after the base class has updated lowIndex and highIndex.
			/// </summary>
			public override void UpdateBounds(int first, int last)
			{
				base.UpdateBounds(first, last);
				endBlock = ((highIndex > -1) ? (highIndex >> 5) : (-1));
				endSlot = ((highIndex <= -1) ? endSlot : (highIndex & 0x1F));
			}

			/// <summary>
			/// Sets the position so the next MoveNext returns the row after index; a negative index
			/// is a terminator and is decoded with -index-2.
			/// </summary>
			protected override void SetCurrent(int index)
			{
				index = ((index >= 0) ? index : (-index - 2));
				block = index >> 5;
				slot = index & 0x1F;
			}
		}

		/// <summary>
		/// Mirror of ForwardCursor that walks from highIndex down to lowIndex; its terminator is
		/// -lowIndex-1.
		/// </summary>
		private class ReverseCursor : RangeEnumeratorBase
		{
			/// <summary>
			/// startBlock and startSlot mark the lowest position the cursor may return.
			/// </summary>
			private int startBlock;

			private int startSlot;

			private int block;

			private int slot;

			internal ReverseCursor(PackedRowStore store, int startValue, int startIndex, int endValue, int endIndex)
				: base(store, startValue, startIndex, endValue, endIndex)
			{
				// A negative start index maps to block 0, and startSlot keeps its default 0.
				startBlock = ((startIndex > -1) ? (startIndex >> 5) : 0);
				startSlot = ((startIndex <= -1) ? startSlot : (startIndex & 0x1F));
				Reset();
			}

			public override void Reset()
			{
				// Places the position one slot above highIndex so the first MoveNext returns
				// highIndex; an empty range sets block -1, below startBlock, so MoveNext stops at
				// once.
				block = ((highIndex > -1) ? (highIndex >> 5) : (-1));
				slot = ((highIndex <= -1) ? slot : ((highIndex & 0x1F) + 1));
			}

			public override int MoveNext()
			{
				// Stepping below slot 0 moves to the previous block's last row, found from that
				// block's count byte.
				if (block > startBlock)
				{
					slot--;
					if (slot < 0)
					{
						block--;
						slot = ((PackedRowStore)owner).blocks[block][0] - 1;
					}
					return (block << 5) | slot;
				}
				// Inside the start block the walk stops at startSlot.
				if (block == startBlock && slot > startSlot)
				{
					slot--;
					return (block << 5) | slot;
				}
				// Terminator: a non-negative lowIndex l gives -l-1, which SetCurrent decodes back
				// to l.
				return (lowIndex >= 0) ? (-lowIndex - 1) : lowIndex;
			}

			/// <summary>
			/// Positions the cursor so that the next MoveNext returns the last row whose key is at
			/// most value.
			/// </summary>
			public override void SeekTo(int value)
			{
				if (value < StartValue)
				{
					// Below StartValue no row qualifies, so the cursor parks on the start position
					// and MoveNext returns the terminator.
					block = startBlock;
					slot = startSlot;
				}
				else if (value == StartValue)
				{
					block = startBlock;
					// Equal to StartValue: one slot above the start, so MoveNext returns the start
					// row.
					slot = startSlot + 1;
				}
				else
				{
					if (EndValue > -1 && value > EndValue)
					{
						// Above EndValue every row qualifies, so the walk restarts from the top.
						Reset();
						return;
					}
					int position = owner.FindIndexFrom(value, lowIndex, highIndex);
					// No exact match at insertion position p: setting slot to p makes MoveNext
					// return p-1, the last row with a smaller key. For p = 64 (block 2, slot 0),
					// MoveNext steps back to the last row of block 1.
					if (position < 0)
					{
						position = -position - 1;
						block = position >> 5;
						slot = position & 0x1F;
					}
					else
					{
						// Exact match at p: slot p+1 makes MoveNext return p.
						block = position >> 5;
						slot = (position & 0x1F) + 1;
					}
				}
			}

			/// <summary>
			/// Recomputes the lowest position from the updated lowIndex.
			/// </summary>
			public override void UpdateBounds(int first, int last)
			{
				base.UpdateBounds(first, last);
				startBlock = lowIndex >> 5;
				startSlot = lowIndex & 0x1F;
			}

			protected override void SetCurrent(int index)
			{
				// Decodes a terminator with -index-1 and sets the position so MoveNext returns the
				// row before index.
				index = ((index >= 0) ? index : (-index - 1));
				block = index >> 5;
				slot = index & 0x1F;
			}
		}

		/// <summary>
		/// One byte array per block, in key order; slots from lastBlock + 1 on are spare and may
		/// still hold arrays that ReserveSpace reuses.
		/// </summary>
		private byte[][] blocks;

		/// <summary>
		/// Total rows across all blocks, raised and lowered by every insert and removal path.
		/// </summary>
		private int count = 0;

		/// <summary>
		/// Byte length given to new block arrays beyond their first row: the 97-byte header plus
		/// room for about half a block's rows.
		/// </summary>
		private int initialBlockSize;

		/// <summary>
		/// Row count passed to ClearRows; it sizes the block pointer array and caps the projection
		/// in GetGrowth.
		/// </summary>
		private int expectedRows;

		private int columnHint;

		/// <summary>
		/// Per-row slack in bytes, ScaleBySeven of the hint given to ClearRows; added to non-exact
		/// growth requests and to rows copied in as new blocks, and times 8 the growth of a full
		/// block.
		/// </summary>
		private int padding;

		private CellFormulaList formulas;

		private SharedStringTable sharedStrings;

		private StepCounter stepCounter;

		private ZeroPaddedBuffer paddedBuffer;

		private ZeroRunReader zeroRunReader;

		/// <summary>
		/// The row view GetRow returned last, reused when the same index is asked for again.
		/// </summary>
		private PackedCellList cachedRow;

		/// <summary>
		/// When set, GetRow builds a new row view on each call and leaves cachedRow alone.
		/// </summary>
		private bool multiThreadReading = false;

		/// <summary>
		/// Number of the highest block in use; -1 means the store is empty.
		/// </summary>
		private int lastBlock = -1;

		public override int Count => count;

		public override bool MultiThreadReading
		{
			set
			{
				multiThreadReading = value;
			}
		}

		/// <summary>
		/// The helpers are created before ClearRows, which then sets the padding they depend on.
		/// </summary>
		internal PackedRowStore(int initialRows, int rowCapacity, int columnCount, int cellHint, SharedStringTable strings, CellFormulaList formulaList)
		{
			// Runs before ClearRows sets expectedRows, so the pointer array starts with
			// DefaultBlockCapacity's floor of 10 slots.
			blocks = new byte[DefaultBlockCapacity()][];
			paddedBuffer = new ZeroPaddedBuffer();
			zeroRunReader = new ZeroRunReader();
			stepCounter = new StepCounter();
			// Header of 97 bytes plus half of 32 rows of the GetColumnIndex estimate, i.e. room
			// for about 16 such rows.
			initialBlockSize = 97 + (GetColumnIndex(columnCount) << 5) / 2;
			ClearRows(rowCapacity, cellHint);
			sharedStrings = strings;
			formulas = formulaList;
		}

		/// <summary>
		/// Returns the whole block array holding the row, not a copy of the row's bytes.
		/// </summary>
		internal override byte[] GetRowPayload(int index)
		{
			return blocks[index >> 5];
		}

		/// <summary>
		/// Start offset of the row inside its block array.
		/// </summary>
		internal override int GetRowLength(int index)
		{
			return GetOffset(blocks[index >> 5], index & 0x1F);
		}

		/// <summary>
		/// Reads the entry after the row's own slot, which is where this row ends and the next
		/// begins; for slot 2 the entry sits in bytes 7 to 9.
		/// </summary>
		internal override int GetRowFlags(int index)
		{
			byte[] data = blocks[index >> 5];
			index = (index & 0x1F) * 3;
			return 97 + ((data[index + 1] << 16) | (data[index + 2] << 8) | data[index + 3]);
		}

		/// <summary>
		/// Start offset of a slot. Entry s (s at least 1) is stored big-endian in bytes 3s-2 to 3s,
		/// minus 97, and also marks the end of slot s-1; slot 0 always starts at 97, right after
		/// the header. Asking for the slot equal to the row count gives the end of the last row.
		/// </summary>
		private static int GetOffset(byte[] data, int slot)
		{
			if (slot == 0)
			{
				return 97;
			}
			slot = (slot - 1) * 3;
			return 97 + ((data[slot + 1] << 16) | (data[slot + 2] << 8) | data[slot + 3]);
		}

		/// <summary>
		/// Writes the entry for slot, which must be at least 1 because slot 0 is fixed at 97.
		/// </summary>
		private static void SetOffset(byte[] data, int slot, int offset)
		{
			// Storing offset - 97 keeps the 24-bit field relative to the payload start.
			offset -= 97;
			slot = (slot - 1) * 3;
			data[slot + 1] = (byte)(offset >> 16);
			data[slot + 2] = (byte)((offset >> 8) & 0xFF);
			data[slot + 3] = (byte)(offset & 0xFF);
		}

		/// <summary>
		/// Returns the per-row padding computed by ClearRows.
		/// </summary>
		internal override int ColumnCount()
		{
			return padding;
		}

		/// <summary>
		/// Byte estimate for a row of the given column count: the minimal packed size plus
		/// ScaleBySeven of the columns.
		/// </summary>
		internal override int GetColumnIndex(int columns)
		{
			return PackedCellList.GetMinimalSize(65535) + PackedCellList.ScaleBySeven(columns);
		}

		/// <summary>
		/// Enlarges the row at index by extra bytes and returns index unchanged: either its start
		/// moves down by extra or its end moves from tailStart to tailStart + extra, and only its
		/// bytes from rowStart to splitPos are kept in every path. A negative extra asks for
		/// exactly that many bytes; a positive one lets ClampExtra add up to padding more, within
		/// the space found. Cheaper options come first: the block's last row, slack before the row,
		/// slack in the following row, both together, and finally shifting every later row, growing
		/// the array if its tail is too short.
		/// </summary>
		internal override int FindRange(int index, int rowStart, int splitPos, int tailStart, int extra)
		{
			bool exact;
			if (extra < 0)
			{
				exact = true;
				extra = -extra;
			}
			else
			{
				exact = false;
			}
			byte[] data = blocks[index >> 5];
			int slot = index & 0x1F;
			// Last row of the block: nothing follows it, so only the array length matters, and the
			// block end entry moves to tailStart + extra.
			if (slot == data[0] - 1)
			{
				if (data.Length - tailStart < extra)
				{
					byte[] grown = new byte[tailStart + extra + GetGrowth(data[0], splitPos)];
					Array.Copy(data, 0, grown, 0, splitPos);
					data = grown;
					blocks[index >> 5] = grown;
				}
				if (!exact)
				{
					extra = ClampExtra(data.Length - tailStart, extra);
				}
				SetOffset(data, data[0], tailStart + extra);
				return index;
			}
			// prevEnd is where the previous row's used bytes stop; for slot 0 it stays at the
			// payload start, leaving no slack before the row.
			int prevEnd = 97;
			if (slot > 0)
			{
				prevEnd = PackedCellList.ComputeDataEnd(data, GetOffset(data, slot - 1), rowStart);
				if (rowStart - prevEnd >= extra)
				{
					if (!exact)
					{
						extra = ClampExtra(rowStart - prevEnd, extra);
					}
					// Enough slack before the row: the kept bytes slide down by extra and the
					// row's start entry follows them.
					Array.Copy(data, rowStart, data, rowStart - extra, splitPos - rowStart);
					SetOffset(data, slot, rowStart - extra);
					return index;
				}
			}
			// nextStart is the end of the following row and nextEnd the end of its used bytes,
			// measured from tailStart where that row begins.
			int nextStart = GetOffset(data, slot + 2);
			int nextEnd = PackedCellList.ComputeDataEnd(data, tailStart, nextStart);
			if (nextStart - nextEnd >= extra)
			{
				if (!exact)
				{
					extra = ClampExtra(nextStart - nextEnd, extra);
				}
				// Slack in the following row: its used bytes move up by extra, TerminateBlock
				// marks the freed end, and its start entry follows.
				Array.Copy(data, tailStart, data, tailStart + extra, nextEnd - tailStart);
				PackedCellList.TerminateBlock(data, nextEnd + extra, nextStart);
				SetOffset(data, slot + 1, tailStart + extra);
				return index;
			}
			// Slack on both sides together: the kept bytes move fully down to prevEnd and the
			// following row moves up by the rest; needing 10 bytes with 4 before and 8 after moves
			// the head by 4 and the next row by 6.
			if (rowStart - prevEnd + nextStart - nextEnd >= extra)
			{
				Array.Copy(data, rowStart, data, prevEnd, splitPos - rowStart);
				extra -= rowStart - prevEnd;
				Array.Copy(data, tailStart, data, tailStart + extra, nextEnd - tailStart);
				PackedCellList.TerminateBlock(data, nextEnd + extra, nextStart);
				SetOffset(data, slot + 1, tailStart + extra);
				SetOffset(data, slot, prevEnd);
				return index;
			}
			// Otherwise every later row must move, so nextStart and nextEnd are switched to the
			// block's last row and the move covers all rows up to its used end.
			if (slot < data[0] - 2)
			{
				nextStart = GetOffset(data, data[0]);
				nextEnd = PackedCellList.ComputeDataEnd(data, GetOffset(data, data[0] - 1), nextStart);
			}
			// The array tail cannot take the shift: a larger array with GetGrowth room keeps the
			// bytes before splitPos and the rows from tailStart, moved up by extra.
			if (data.Length - nextEnd < extra)
			{
				if (!exact)
				{
					extra += padding;
				}
				byte[] enlarged = new byte[nextStart + extra + GetGrowth(data[0], nextEnd)];
				Array.Copy(data, 0, enlarged, 0, splitPos);
				Array.Copy(data, tailStart, enlarged, tailStart + extra, nextEnd - tailStart);
				data = enlarged;
				blocks[index >> 5] = enlarged;
				PackedCellList.TerminateBlock(data, nextEnd + extra, Math.Min(nextStart + extra, data.Length));
				// Every entry from slot + 1 on rises by extra; ShiftOffsets caps the last one at
				// the array length.
				ShiftOffsets(data, slot + 1, extra);
				return index;
			}
			// The tail has room; a non-exact request may take up to padding more, limited by the
			// space past the block end when that is enough, otherwise by the space past the last
			// used byte.
			if (!exact)
			{
				extra = ClampExtra((data.Length - nextStart >= extra) ? (data.Length - nextStart) : (data.Length - nextEnd), extra);
			}
			Array.Copy(data, tailStart, data, tailStart + extra, nextEnd - tailStart);
			PackedCellList.TerminateBlock(data, nextEnd + extra, Math.Min(nextStart + extra, data.Length));
			ShiftOffsets(data, slot + 1, extra);
			return index;
		}

		/// <summary>
		/// Finds or makes room for a new row at slot of block blockIndex and returns the byte
		/// offset where it is to be written; the caller then shifts the header entries and writes
		/// the row. The policy is asked through Seek whether a candidate free length is enough, and
		/// Position then gives the byte count reserved. The five int arguments are offsets the
		/// caller may already know, with -1 meaning compute them here. Slots 0 to count - 1 insert
		/// before an existing row; any other slot appends after the last row.
		/// </summary>
		private int ReserveSpace(int blockIndex, int slot, IBufferPolicy policy, int prevStart, int freeStart, int slotStart, int usedEnd, int slotEnd)
		{
			// A block past the last one in use gets a new array, or the spare array left at that
			// position when its length satisfies the policy; the row then starts right after the
			// header.
			if (blockIndex > lastBlock)
			{
				if (blocks[lastBlock + 1] == null)
				{
					policy.Seek(-1);
					blocks[lastBlock + 1] = new byte[Math.Max(initialBlockSize, policy.Position())];
				}
				else if (!policy.Seek(blocks[lastBlock + 1].Length))
				{
					blocks[lastBlock + 1] = new byte[Math.Max(initialBlockSize, policy.Position())];
				}
				return 97;
			}
			// A negative block number means the end of the store: block 0 when the store is empty,
			// otherwise the last block.
			if (blockIndex < 0)
			{
				if (lastBlock < 0)
				{
					if (blocks[0] == null)
					{
						policy.Seek(-1);
						blocks[0] = new byte[Math.Max(initialBlockSize, policy.Position())];
					}
					else if (!policy.Seek(blocks[0].Length))
					{
						blocks[0] = new byte[Math.Max(initialBlockSize, policy.Position())];
					}
					return 97;
				}
				blockIndex = lastBlock;
			}
			byte[] data = blocks[blockIndex];
			int result;
			if (slot >= 0 && slot < data[0])
			{
				// slotStart is where the existing row at slot begins; freeStart is where the
				// previous row's used bytes end.
				if (slotStart < 0)
				{
					slotStart = GetOffset(data, slot);
				}
				if (slot > 0)
				{
					if (freeStart < 0)
					{
						if (prevStart < 0)
						{
							prevStart = GetOffset(data, slot - 1);
						}
						freeStart = PackedCellList.ComputeDataEnd(data, prevStart, slotStart);
					}
					// Slack after the previous row is enough: the new row goes at the top of that
					// slack, ending at slotStart, and nothing moves.
					if (policy.Seek(slotStart - freeStart))
					{
						return slotStart - policy.Position();
					}
				}
				else
				{
					// Slot 0 has no previous row, so there is no slack before it.
					freeStart = slotStart;
				}
				if (slotEnd < 0)
				{
					slotEnd = GetOffset(data, slot + 1);
				}
				if (usedEnd < 0)
				{
					usedEnd = PackedCellList.ComputeDataEnd(data, slotStart, slotEnd);
				}
				// Slack before and after the existing row together: that row moves up to freeStart
				// plus the reserved size and the new row takes freeStart. With freeStart 200,
				// slotStart 210, used end 260, row end 290 and Position 30, the row's 50 bytes
				// move to 230.
				if (policy.Seek(slotStart - freeStart + (slotEnd - usedEnd)))
				{
					Array.Copy(data, slotStart, data, freeStart + policy.Position(), usedEnd - slotStart);
					PackedCellList.TerminateBlock(data, usedEnd + freeStart + policy.Position() - slotStart, slotEnd);
					result = freeStart;
				}
				else
				{
					// Otherwise rows from slot to the block end move together, so slotEnd and
					// usedEnd are taken from the block's last row.
					if (data[0] > slot + 1)
					{
						slotEnd = GetOffset(data, data[0]);
						usedEnd = PackedCellList.ComputeDataEnd(data, GetOffset(data, data[0] - 1), slotEnd);
					}
					// Space after the block end, or after its last used byte, absorbs the shift:
					// the rows move up by the reserved size, their entries follow, and the new row
					// takes slotStart.
					if (policy.Seek(data.Length - slotEnd) || policy.Seek(data.Length - usedEnd))
					{
						Array.Copy(data, slotStart, data, slotStart + policy.Position(), usedEnd - slotStart);
						PackedCellList.TerminateBlock(data, usedEnd + policy.Position(), Math.Min(data.Length, slotEnd + policy.Position()));
						ShiftOffsets(data, slot + 1, policy.Position());
						result = slotStart;
					}
					else if (policy.Seek(data.Length - usedEnd + slotStart - freeStart))
					{
						// Uses the slack before slot plus the tail: the rows move to freeStart
						// plus the reserved size, so each entry shifts by that minus slotStart.
						int shift = freeStart + policy.Position();
						Array.Copy(data, slotStart, data, shift, usedEnd - slotStart);
						shift -= slotStart;
						PackedCellList.TerminateBlock(data, usedEnd + shift, Math.Min(data.Length, slotEnd + shift));
						ShiftOffsets(data, slot + 1, shift);
						result = freeStart;
					}
					else
					{
						// No room anywhere: Seek(-1) is called before Position is read for the
						// size, and GetGrowth adds room projected for the block's remaining rows.
						policy.Seek(-1);
						byte[] grown = new byte[usedEnd + Math.Max(policy.Position(), GetGrowth(data[0], usedEnd))];
						// Copies the header, the payload up to freeStart and the rows from
						// slotStart moved up by the reserved size; bytes between freeStart and
						// slotStart are past the previous row's used end.
						Array.Copy(data, 0, grown, 0, data[0] * 3 + 1);
						Array.Copy(data, 97, grown, 97, freeStart - 97);
						Array.Copy(data, slotStart, grown, slotStart + policy.Position(), usedEnd - slotStart);
						data = grown;
						blocks[blockIndex] = grown;
						PackedCellList.TerminateBlock(data, usedEnd + policy.Position(), Math.Min(data.Length, slotEnd + policy.Position()));
						ShiftOffsets(data, slot + 1, policy.Position());
						result = slotStart;
					}
				}
			}
			else
			{
				// Appending: slotStart is the block end, the end of its last row.
				if (slotStart < 0)
				{
					slotStart = GetOffset(data, data[0]);
				}
				// Room after the block end: the row goes there and the last row keeps its slack.
				if (policy.Seek(data.Length - slotStart))
				{
					result = slotStart;
				}
				else
				{
					if (freeStart < 0)
					{
						if (prevStart < 0)
						{
							prevStart = GetOffset(data, data[0] - 1);
						}
						freeStart = PackedCellList.ComputeDataEnd(data, prevStart, slotStart);
					}
					// Otherwise the last row's slack is taken: the row starts at its used end, and
					// the caller's new start entry cuts the last row short.
					if (policy.Seek(data.Length - freeStart))
					{
						result = freeStart;
					}
					else
					{
						// No room: a larger array keeps the bytes up to freeStart and the row goes
						// there.
						policy.Seek(-1);
						byte[] enlarged = new byte[slotStart + Math.Max(policy.Position(), GetGrowth(data[0], freeStart))];
						Array.Copy(data, 0, enlarged, 0, freeStart);
						data = enlarged;
						blocks[blockIndex] = enlarged;
						result = freeStart;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Extra bytes to allocate when a block array grows: a full block of 32 rows gets padding
		/// times 8, otherwise the bytes used so far per row are projected over the free slots,
		/// capped by expectedRows. With 4 rows using 400 payload bytes and expectedRows 100,
		/// min(28, 100) / 4 * 400 gives 2800.
		/// </summary>
		private int GetGrowth(int rows, int used)
		{
			if (rows == 32)
			{
				return padding << 3;
			}
			return (int)((float)Math.Min(32 - rows, expectedRows) / (float)rows * (float)(used - 97));
		}

		/// <summary>
		/// Lets a non-exact request take padding more bytes, never more than available.
		/// </summary>
		private int ClampExtra(int available, int extra)
		{
			return Math.Min(available, extra + padding);
		}

		/// <summary>
		/// Adds delta to the entries of slots slot to data[0], i.e. the starts of rows from slot on
		/// and the block end; for a positive delta the block end entry is capped so it never points
		/// past the array.
		/// </summary>
		private void ShiftOffsets(byte[] data, int slot, int delta)
		{
			// position is the first byte of the entry for slot, at 3 * slot - 2.
			slot--;
			int position = slot * 3 + 1;
			int last;
			int value;
			for (last = ((delta > 0) ? (data[0] - 1) : data[0]); slot < last; slot++)
			{
				value = ((data[position] << 16) | (data[position + 1] << 8) | data[position + 2]) + delta;
				data[position++] = (byte)(value >> 16);
				data[position++] = (byte)((value >> 8) & 0xFF);
				data[position++] = (byte)(value & 0xFF);
			}
			if (delta > 0)
			{
				// Capping the stored value at data.Length - 97 keeps the absolute end within the
				// array, since entries are stored minus 97.
				value = Math.Min(((data[position] << 16) | (data[position + 1] << 8) | data[position + 2]) + delta, data.Length - 97);
				data[position++] = (byte)(value >> 16);
				data[position++] = (byte)((value >> 8) & 0xFF);
				data[position++] = (byte)(value & 0xFF);
			}
		}

		/// <summary>
		/// Sets where the row at index ends once its data is written up to dataEnd, leaving extra
		/// bytes of slack (padding when extra is negative), and brings the next row's bytes at
		/// tailStart to follow that slack; returns index. With trim set, the previous block's array
		/// or this block's array can be cut down to its used size plus extra.
		/// </summary>
		internal override int FindRangeChecked(int index, int rowStart, int dataEnd, int tailStart, int extra, bool trim)
		{
			if (extra < 0)
			{
				extra = padding;
			}
			int blockIndex = index >> 5;
			// slot is the entry that ends this row.
			int slot = (index & 0x1F) + 1;
			// Writing the first row of a block with trim: the previous block's array is cut to its
			// block end plus extra.
			if (trim && slot == 1 && blockIndex > 0)
			{
				byte[] previous = blocks[blockIndex - 1];
				int end = GetOffset(previous, previous[0]);
				if (previous.Length > end + extra)
				{
					byte[] trimmed = new byte[end + extra];
					Array.Copy(previous, 0, trimmed, 0, end);
					blocks[blockIndex - 1] = trimmed;
				}
			}
			byte[] data = blocks[blockIndex];
			// Last row: only the block end entry changes.
			if (slot == data[0])
			{
				SetOffset(data, slot, dataEnd + extra);
				// The array is shortened when the block holds 32 rows or when this row's key
				// equals blockIndex * 32 + 31, e.g. key 95 in block 2.
				if (trim && data.Length > dataEnd + extra && (data[0] == 32 || (blockIndex << 5) + 32 - 1 == PackedCellList.ReadCount(data, rowStart)))
				{
					byte[] shortened = new byte[dataEnd + extra];
					Array.Copy(data, 0, shortened, 0, dataEnd);
					blocks[blockIndex] = shortened;
				}
				return index;
			}
			// With trim, only the next row's used bytes move to dataEnd + extra, its start entry
			// follows, and a zero byte is written right after the moved bytes.
			if (trim)
			{
				int usedEnd = PackedCellList.ComputeDataEnd(data, tailStart, GetOffset(data, slot + 1));
				Array.Copy(data, tailStart, data, dataEnd + extra, usedEnd - tailStart);
				SetOffset(data, slot, dataEnd + extra);
				data[(usedEnd + dataEnd + extra) - tailStart] = 0;
				return index;
			}
			// Without trim, everything from tailStart to the block end moves and the entries from
			// slot on shift by the same distance.
			Array.Copy(data, tailStart, data, dataEnd + extra, GetOffset(data, data[0]) - tailStart);
			ShiftOffsets(data, slot, dataEnd + extra - tailStart);
			return index;
		}

		/// <summary>
		/// Stores the row and column hints, derives padding from the hint and passes it to the step
		/// counter and both buffer helpers; existing blocks are left as they are.
		/// </summary>
		public override void ClearRows(int rows, int hint)
		{
			expectedRows = rows;
			columnHint = hint;
			padding = PackedCellList.ScaleBySeven(hint);
			stepCounter.SetMaxSteps(padding);
			paddedBuffer.SetBaseOffset(columnHint);
			zeroRunReader.SetBaseOffset(columnHint);
		}

		/// <summary>
		/// Clears the low five bits, giving the start of the 32-wide key window: 70 gives 64, and
		/// -1 gives -32.
		/// </summary>
		private int AlignDown(int value)
		{
			return value & -32;
		}

		/// <summary>
		/// Inserts a block holding one row at block position blockIndex, moving later block
		/// references up by one and growing the pointer array with DefaultBlockCapacity spare slots
		/// when it is full. The row's format is packed into size bytes at offset 97, and the array
		/// has initialBlockSize bytes beyond that, so later rows can fit without regrowing.
		/// </summary>
		private void InsertNewBlock(int blockIndex, CellFormat format, int size)
		{
			lastBlock++;
			// lastBlock has already been raised, so lastBlock - blockIndex references move.
			if (lastBlock < blocks.Length)
			{
				Array.Copy(blocks, blockIndex, blocks, blockIndex + 1, lastBlock - blockIndex);
			}
			else
			{
				byte[][] grownBlocks = new byte[lastBlock + DefaultBlockCapacity()][];
				Array.Copy(blocks, 0, grownBlocks, 0, blockIndex);
				Array.Copy(blocks, blockIndex, grownBlocks, blockIndex + 1, lastBlock - blockIndex);
				blocks = grownBlocks;
			}
			byte[] data = new byte[size + initialBlockSize];
			blocks[blockIndex] = data;
			data[0] = 1;
			count++;
			// size becomes the row's end offset, 97 + size, stored as the entry for slot 1.
			size += 97;
			SetOffset(data, 1, size);
			PackedCellList.PackCell(data, 97, size, format);
		}

		/// <summary>
		/// Inserts a row built from format at encoded index, or at the end for a negative index,
		/// and returns the index it got. A row whose key falls outside the target block's 32-wide
		/// window gets a block of its own; otherwise ReserveSpace makes room in the block and the
		/// row's entries are inserted into the header.
		/// </summary>
		public override int InsertRow(int index, CellFormat format, int columns)
		{
			// The padded buffer holds the packed row; its Position gives the byte count to store.
			paddedBuffer.Initialize(format, columns);
			// Empty store: the row becomes block 0.
			if (lastBlock < 0)
			{
				paddedBuffer.Seek(-1);
				InsertNewBlock(0, format, paddedBuffer.Position());
				return 0;
			}
			int blockIndex;
			int slot;
			if (index < 0)
			{
				// Key at or past the end of the last block's window, e.g. key 130 when the last
				// block starts with key 100 (window 96 to 127): a new block is appended.
				if (format.RowIndex >= AlignDown(PackedCellList.ReadCount(blocks[lastBlock], 97)) + 32)
				{
					paddedBuffer.Seek(-1);
					InsertNewBlock(lastBlock + 1, format, paddedBuffer.Position());
					return lastBlock << 5;
				}
				blockIndex = lastBlock;
				// Otherwise the row goes after the last block's final slot.
				slot = blocks[lastBlock][0];
				index = (blockIndex << 5) | slot;
			}
			else
			{
				blockIndex = index >> 5;
				if (blockIndex > lastBlock)
				{
					paddedBuffer.Seek(-1);
					InsertNewBlock(lastBlock + 1, format, paddedBuffer.Position());
					return lastBlock << 5;
				}
				slot = (index & 0x1F);
				// At slot 0 with a key below the block's window, the row opens a new block in
				// front of it.
				if (slot == 0 && format.RowIndex < AlignDown(PackedCellList.ReadCount(blocks[blockIndex], 97)))
				{
					paddedBuffer.Seek(-1);
					InsertNewBlock(blockIndex, format, paddedBuffer.Position());
					return index;
				}
			}
			int offset = ReserveSpace(blockIndex, slot, paddedBuffer, -1, -1, -1, -1, -1);
			byte[] data = blocks[blockIndex];
			// Header entries from slot on move up by one entry of 3 bytes to make room.
			int position = slot * 3 + 1;
			if (slot < data[0])
			{
				Array.Copy(data, position, data, position + 3, (data[0] - slot) * 3);
			}
			data[0]++;
			count++;
			// A start entry is written only for slot above 0, as slot 0 always starts at 97; the
			// end entry is also where the following row now starts.
			if (slot > 0)
			{
				SetOffset(data, slot, offset);
			}
			SetOffset(data, slot + 1, offset + paddedBuffer.Position());
			paddedBuffer.CopyTo(data, offset);
			return index;
		}

		/// <summary>
		/// Like InsertNewBlock, but copies an already packed row's bytes and gives it padding bytes
		/// of slack.
		/// </summary>
		private void InsertBlockFromRow(int blockIndex, PackedCellList row)
		{
			lastBlock++;
			count++;
			if (lastBlock < blocks.Length)
			{
				Array.Copy(blocks, blockIndex, blocks, blockIndex + 1, lastBlock - blockIndex);
			}
			else
			{
				byte[][] grownBlocks = new byte[lastBlock + DefaultBlockCapacity()][];
				Array.Copy(blocks, 0, grownBlocks, 0, blockIndex);
				Array.Copy(blocks, blockIndex, grownBlocks, blockIndex + 1, lastBlock - blockIndex);
				blocks = grownBlocks;
			}
			// The row's byte count is its data end minus its block offset inside the source array.
			int size = row.GetDataEnd() - row.GetBlockOffset();
			byte[] data = new byte[size + padding + initialBlockSize];
			blocks[blockIndex] = data;
			data[0] = 1;
			SetOffset(data, 1, 97 + size + padding);
			Array.Copy(row.Data, row.GetBlockOffset(), data, 97, size);
		}

		/// <summary>
		/// Inserts a row copied from another row view: rows that are not packed go through the base
		/// class, packed rows are copied byte for byte. Block choice follows the format overload,
		/// with the value Capacity() returns compared against the key windows.
		/// </summary>
		public override int InsertRow(int index, RowData row, bool copyData)
		{
			if (!(row is PackedCellList))
			{
				return base.InsertRow(index, row, copyData);
			}
			PackedCellList packed = (PackedCellList)row;
			if (lastBlock < 0)
			{
				InsertBlockFromRow(0, packed);
				return 0;
			}
			int blockIndex;
			int slot;
			if (index < 0)
			{
				if (packed.Capacity() >= AlignDown(PackedCellList.ReadCount(blocks[lastBlock], 97)) + 32)
				{
					InsertBlockFromRow(lastBlock + 1, packed);
					return lastBlock << 5;
				}
				blockIndex = lastBlock;
				slot = blocks[lastBlock][0];
				index = (blockIndex << 5) | slot;
			}
			else
			{
				blockIndex = index >> 5;
				if (blockIndex > lastBlock)
				{
					InsertBlockFromRow(lastBlock + 1, packed);
					return lastBlock << 5;
				}
				slot = (index & 0x1F);
				if (slot == 0 && packed.Capacity() < AlignDown(PackedCellList.ReadCount(blocks[blockIndex], 97)))
				{
					InsertBlockFromRow(blockIndex, packed);
					return index;
				}
			}
			int size = packed.GetDataEnd() - packed.GetBlockOffset();
			// The step counter is configured with the row's size and a count of 1 and then serves
			// as the space policy.
			stepCounter.Configure(-size, 1);
			int offset = ReserveSpace(blockIndex, slot, stepCounter, -1, -1, -1, -1, -1);
			byte[] data = blocks[blockIndex];
			int position = slot * 3 + 1;
			// Moves the header entries from slot up by one; for slot equal to the row count this
			// copies nothing.
			Array.Copy(data, position, data, position + 3, (data[0] - slot) * 3);
			data[0]++;
			count++;
			if (slot > 0)
			{
				SetOffset(data, slot, offset);
			}
			SetOffset(data, slot + 1, offset + stepCounter.Position());
			Array.Copy(packed.Data, packed.GetBlockOffset(), data, offset, size);
			return index;
		}

		/// <summary>
		/// Inserts rowCount rows taken in order from source starting at sourceIndex, at index or at
		/// the end for a negative index, and returns index as resolved. From another packed store
		/// rows are copied in bulk: into the middle of a block, appended to a block whose window
		/// they share, put in front of the next block, and the rest packed into new exact-size
		/// blocks spliced into the block list. Other sources are inserted one row at a time.
		/// </summary>
		public override int InsertRows(int index, RowStore source, int sourceIndex, int rowCount, bool copyData)
		{
			if (sourceIndex < 0)
			{
				sourceIndex = 0;
			}
			// Zero rows change nothing; one row goes through the single-row InsertRow.
			switch (rowCount)
			{
			case 0:
				return index;
			case 1:
				return InsertRow(index, source.GetRow(sourceIndex), copyData);
			}
			if (source is PackedRowStore)
			{
				int limit = -1;
				int current = sourceIndex;
				int blockIndex = 0;
				// Empty store: every row goes into new blocks, with limit the end of the first
				// row's key window.
				if (lastBlock < 0)
				{
					limit = AlignDown(source.FindIndex(sourceIndex)) + 32;
				}
				else
				{
					// cursor walks source rows from sourceIndex; it is reset after each sizing
					// pass so the copy pass reads the same rows.
					ICellEnumerator cursor = source.CreateRangeCursor(sourceIndex, -1, false);
					int rowValue = -1;
					bool merge = false;
					// Appending: rows join the last block when the first source key's window does
					// not start past that block's first key, otherwise a new block follows it.
					if (index < 0)
					{
						rowValue = source.FindIndex(sourceIndex);
						limit = AlignDown(rowValue);
						if (limit <= PackedCellList.ReadCount(blocks[lastBlock], 97))
						{
							merge = true;
							blockIndex = lastBlock;
							index = (blockIndex << 5) | blocks[lastBlock][0];
						}
						else
						{
							blockIndex = lastBlock + 1;
							index = blockIndex << 5;
						}
					}
					else
					{
						blockIndex = index >> 5;
						int slot = index & 0x1F;
						// Inserting at a block start: rows join the previous block when its first
						// key reaches the source window start.
						if (slot == 0)
						{
							rowValue = source.FindIndex(sourceIndex);
							limit = AlignDown(rowValue);
							if (blockIndex > 0 && PackedCellList.ReadCount(blocks[blockIndex - 1], 97) >= limit)
							{
								merge = true;
								blockIndex--;
							}
						}
						else
						{
							// Inside a block: the rows' byte sizes are summed first so
							// ReserveSpace can make room for all of them in one step.
							if (slot < blocks[blockIndex][0])
							{
								int midSize = 0;
								for (int i = 0; i < rowCount; i++)
								{
									PackedCellList sizeRow = (PackedCellList)source.GetRow(cursor.MoveNext());
									midSize += sizeRow.GetDataEnd() - sizeRow.GetBlockOffset();
								}
								cursor.Reset();
								stepCounter.Configure(-midSize, rowCount);
								int midOffset = ReserveSpace(blockIndex, slot, stepCounter, -1, -1, -1, -1, -1);
								byte[] midData = blocks[blockIndex];
								int midPosition = slot * 3 + 1;
								// Header entries from slot on move up by rowCount entries.
								Array.Copy(midData, midPosition, midData, midPosition + rowCount * 3, (midData[0] - slot) * 3);
								midData[0] = (byte)(midData[0] + rowCount);
								count += rowCount;
								for (int i = 0; i < rowCount; i++)
								{
									// Each copied row's start entry is written before its bytes;
									// the entry after the loop ends the last copied row.
									SetOffset(midData, slot + i, midOffset);
									PackedCellList copyRow = (PackedCellList)source.GetRow(cursor.MoveNext());
									midSize = copyRow.GetDataEnd() - copyRow.GetBlockOffset();
									Array.Copy(copyRow.Data, copyRow.GetBlockOffset(), midData, midOffset, midSize);
									midOffset += midSize;
								}
								SetOffset(midData, slot + rowCount, midOffset);
								return index;
							}
							// At the end of a block: join it when its first key reaches the source
							// window, otherwise go to the next block.
							rowValue = source.FindIndex(sourceIndex);
							limit = AlignDown(rowValue);
							if (PackedCellList.ReadCount(blocks[blockIndex], 97) >= limit)
							{
								merge = true;
							}
							else
							{
								blockIndex++;
							}
						}
					}
					// limit becomes the end of the first source key's window; rows with keys from
					// there on do not belong in the merge block.
					limit += 32;
					if (merge)
					{
						int taken = 0;
						int mergeSize = 0;
						// Counts the leading source rows whose Capacity() value stays below limit
						// and sums their sizes.
						for (; taken < rowCount; taken++)
						{
							current = cursor.MoveNext();
							PackedCellList scanRow = (PackedCellList)source.GetRow(current);
							rowValue = scanRow.Capacity();
							if (rowValue >= limit)
							{
								break;
							}
							mergeSize += scanRow.GetDataEnd() - scanRow.GetBlockOffset();
						}
						cursor.Reset();
						stepCounter.Configure(-mergeSize, taken);
						// Slot -1 makes ReserveSpace append after the block's last row.
						int mergeOffset = ReserveSpace(blockIndex, -1, stepCounter, -1, -1, -1, -1, -1);
						byte[] mergeData = blocks[blockIndex];
						int firstSlot = mergeData[0];
						mergeData[0] = (byte)(mergeData[0] + taken);
						for (int i = 0; i < taken; i++)
						{
							SetOffset(mergeData, firstSlot + i, mergeOffset);
							PackedCellList copyRow = (PackedCellList)source.GetRow(cursor.MoveNext());
							mergeSize = copyRow.GetDataEnd() - copyRow.GetBlockOffset();
							Array.Copy(copyRow.Data, copyRow.GetBlockOffset(), mergeData, mergeOffset, mergeSize);
							mergeOffset += mergeSize;
						}
						SetOffset(mergeData, firstSlot + taken, mergeOffset);
						count += taken;
						index = (blockIndex << 5) | firstSlot;
						// All rows fitted: done; otherwise the rest start at the next block with
						// the next window.
						if (taken == rowCount)
						{
							return index;
						}
						blockIndex++;
						rowCount -= taken;
						limit += 32;
					}
					// A block follows the insertion point: the rows from the first one whose key
					// reaches that block's window are put in front of it, and the earlier ones go
					// to new blocks.
					if (blockIndex <= lastBlock)
					{
						int firstValue = AlignDown(PackedCellList.ReadCount(blocks[blockIndex], 97));
						int lastSource = current;
						int prepended = 0;
						if (rowValue < firstValue)
						{
							prepended = 1;
							for (; prepended < rowCount; prepended++)
							{
								lastSource = cursor.MoveNext();
								if (source.FindIndex(lastSource) >= firstValue)
								{
									break;
								}
							}
						}
						if (prepended < rowCount)
						{
							int prependSize = 0;
							// A new cursor starts at the first row to prepend.
							cursor = source.CreateRangeCursor(lastSource, -1, false);
							prepended = rowCount - prepended;
							for (int i = 0; i < prepended; i++)
							{
								PackedCellList sizeRow = (PackedCellList)source.GetRow(cursor.MoveNext());
								prependSize += sizeRow.GetDataEnd() - sizeRow.GetBlockOffset();
							}
							cursor.Reset();
							stepCounter.Configure(-prependSize, prepended);
							int prependOffset = ReserveSpace(blockIndex, 0, stepCounter, -1, -1, -1, -1, -1);
							byte[] prependData = blocks[blockIndex];
							// Existing header entries move up by the number of prepended rows;
							// ReserveSpace at slot 0 already made room for their bytes below the
							// first existing row.
							Array.Copy(prependData, 1, prependData, prepended * 3 + 1, prependData[0] * 3);
							prependData[0] = (byte)(prependData[0] + prepended);
							for (int i = 0; i < prepended; i++)
							{
								PackedCellList copyRow = (PackedCellList)source.GetRow(cursor.MoveNext());
								prependSize = copyRow.GetDataEnd() - copyRow.GetBlockOffset();
								Array.Copy(copyRow.Data, copyRow.GetBlockOffset(), prependData, prependOffset, prependSize);
								prependOffset += prependSize;
								// Each prepended row's end entry is written once its bytes are in;
								// slot 0 needs no start entry.
								SetOffset(prependData, i + 1, prependOffset);
							}
							count += prepended;
							if (rowCount == prepended)
							{
								return index;
							}
							rowCount -= prepended;
						}
					}
				}
				// Sizing pass: rows are grouped into new blocks, a group closing when a key
				// reaches limit, after which limit advances in steps of 32 past that key, skipping
				// empty windows. Each array is sized exactly: 97 header bytes plus its rows'
				// bytes.
				byte[][] pending = new byte[rowCount][];
				int pendingCount = 0;
				ICellEnumerator builder = source.CreateRangeCursor(current, -1, false);
				int blockSize = 0;
				int rowsInBlock = 0;
				for (int i = 0; i < rowCount; i++)
				{
					PackedCellList sizeRow = (PackedCellList)source.GetRow(builder.MoveNext());
					if (sizeRow.Capacity() >= limit)
					{
						byte[] closed = new byte[blockSize + 97];
						closed[0] = (byte)rowsInBlock;
						pending[pendingCount] = closed;
						pendingCount++;
						blockSize = 0;
						rowsInBlock = 0;
						int nextValue = sizeRow.Capacity();
						do
						{
							limit += 32;
						}
						while (nextValue >= limit);
					}
					blockSize += sizeRow.GetDataEnd() - sizeRow.GetBlockOffset();
					rowsInBlock++;
				}
				pending[pendingCount] = new byte[blockSize + 97];
				pending[pendingCount][0] = (byte)rowsInBlock;
				pendingCount++;
				// Block references from blockIndex on move up by pendingCount, growing the pointer
				// array with spare slots when needed.
				if (blocks.Length < lastBlock + 1 + pendingCount)
				{
					byte[][] grownBlocks = new byte[lastBlock + 1 + pendingCount + DefaultBlockCapacity()][];
					Array.Copy(blocks, 0, grownBlocks, 0, blockIndex);
					Array.Copy(blocks, blockIndex, grownBlocks, blockIndex + pendingCount, lastBlock - blockIndex + 1);
					blocks = grownBlocks;
				}
				else
				{
					Array.Copy(blocks, blockIndex, blocks, blockIndex + pendingCount, lastBlock - blockIndex + 1);
				}
				// Copy pass: the same rows are read again and written back to back, each end entry
				// written after its bytes.
				builder.Reset();
				for (int i = 0; i < pendingCount; i++)
				{
					int writePos = 97;
					byte[] target = pending[i];
					blocks[blockIndex + i] = target;
					for (int j = 0; j < target[0]; j++)
					{
						PackedCellList copyRow = (PackedCellList)source.GetRow(builder.MoveNext());
						blockSize = copyRow.GetDataEnd() - copyRow.GetBlockOffset();
						Array.Copy(copyRow.Data, copyRow.GetBlockOffset(), target, writePos, blockSize);
						writePos += blockSize;
						SetOffset(target, j + 1, writePos);
					}
				}
				lastBlock += pendingCount;
				count += rowCount;
				return index;
			}
			// Other sources: RemoveIndex first grows the pointer array for rowCount rows, then
			// each row is inserted and FindEdge gives the position after it for the next one.
			int insertAt = index;
			RemoveIndex(rowCount);
			ICellEnumerator enumerator = source.CreateRangeCursor(sourceIndex, -1, false);
			for (int i = 0; i < rowCount; i++)
			{
				sourceIndex = enumerator.MoveNext();
				if (sourceIndex < 0)
				{
					break;
				}
				insertAt = InsertRow(insertAt, source.GetRow(sourceIndex), copyData);
				GetRow(insertAt).ContainsRange2(0, 0);
				insertAt = FindEdge(insertAt, false);
			}
			return index;
		}

		/// <summary>
		/// Searches all blocks for value; returns its encoded index, -(insertion index) - 1 when
		/// absent, or -1 for an empty store.
		/// </summary>
		public override int LowerBound(int value)
		{
			if (lastBlock < 0)
			{
				return -1;
			}
			int low = AlignDown(value);
			return SearchBlocks(value, low, low + 32, 0, lastBlock);
		}

		/// <summary>
		/// Looks up value starting from the encoded hint, clamped to an existing row, and returns
		/// an encoded index or -(insertion index) - 1. The key at the hint picks the direction: a
		/// different window means a block search on that side, the same window a search within the
		/// hint's block bounded by key distance.
		/// </summary>
		public override int FindIndexInRange(int value, int hint)
		{
			if (lastBlock < 0)
			{
				return -1;
			}
			if (value < 0)
			{
				return -1;
			}
			if (hint < 0)
			{
				hint = 0;
			}
			int blockIndex = hint >> 5;
			byte[] data;
			int slot;
			// A hint past the last block, or past a block's last slot, is moved onto that last
			// row.
			if (blockIndex > lastBlock)
			{
				blockIndex = lastBlock;
				data = blocks[blockIndex];
				slot = data[0] - 1;
				hint = (blockIndex << 5) | slot;
			}
			else
			{
				data = blocks[blockIndex];
				slot = hint & 0x1F;
				if (slot >= data[0])
				{
					slot = data[0] - 1;
					hint = (blockIndex << 5) | slot;
				}
			}
			int found = PackedCellList.ReadCount(data, GetOffset(data, slot));
			if (found == value)
			{
				return hint;
			}
			int low = AlignDown(value);
			int high = low + 32;
			if (found > value)
			{
				// The hint's key lies in a later window, so value can only be in an earlier block.
				if (found >= high)
				{
					if (blockIndex < 1)
					{
						return -1;
					}
					return SearchBlocks(value, low, high, 0, blockIndex - 1);
				}
				// value is below the block's first key while in its window: insertion at the block
				// start.
				if (slot == 0)
				{
					return -(blockIndex << 5) - 1;
				}
				// Keys are distinct and ascending, so each slot back lowers the key by at least
				// one and value lies no more than found - value slots below the hint. With key 50
				// at slot 10 and value 47, the search starts at slot 7.
				found = SearchInBlock(value, data, Math.Max(slot + value - found, 0), slot - 1);
				if (found < 0)
				{
					// SearchInBlock gives -m-1 or -m-2 for a miss; adding -(block << 5) keeps the
					// -(insertion) - 1 form.
					return -(blockIndex << 5) + found;
				}
				return (blockIndex << 5) + found;
			}
			// The hint's key lies in an earlier window: search later blocks, or report insertion
			// at a new block after the last one.
			if (found < low)
			{
				if (blockIndex == lastBlock)
				{
					return -((lastBlock + 1) << 5) - 1;
				}
				return SearchBlocks(value, low, high, blockIndex + 1, lastBlock);
			}
			// value is above the block's last key: insertion just after the last row.
			if (slot == data[0] - 1)
			{
				return -(blockIndex << 5) - slot - 2;
			}
			// Mirror bound: value lies at most value - found slots above the hint.
			found = SearchInBlock(value, data, slot + 1, Math.Min(slot + value - found, data[0] - 1));
			if (found < 0)
			{
				return -(blockIndex << 5) + found;
			}
			return (blockIndex << 5) + found;
		}

		/// <summary>
		/// Searches for value between the encoded positions from and to, either of which may be
		/// negative for an open end, and returns an encoded index or -(insertion index) - 1. The
		/// keys at from and to are checked against value first, and the rest of the range goes to
		/// SearchBlocks or SearchInBlock.
		/// </summary>
		public override int FindIndexFrom(int value, int from, int to)
		{
			if (lastBlock < 0)
			{
				return -1;
			}
			int low = AlignDown(value);
			int high = low + 32;
			if (from < 0)
			{
				if (to < 0)
				{
					return SearchBlocks(value, low, high, 0, lastBlock);
				}
				from = 0;
			}
			else if (from > 0)
			{
				// A from past its block's rows jumps to the next block, unless this block's first
				// key already reaches value's window, in which case value would follow its last
				// row.
				int blockIndex = from >> 5;
				if (blockIndex > lastBlock)
				{
					return -(lastBlock << 5) - 32 - 1;
				}
				int slot = from & 0x1F;
				byte[] data = blocks[blockIndex];
				if (slot >= data[0])
				{
					if (PackedCellList.ReadCount(data, 97) >= low)
					{
						return -(blockIndex << 5) - data[0] - 1;
					}
					blockIndex++;
					if (blockIndex > lastBlock)
					{
						return -(lastBlock << 5) - 32 - 1;
					}
					slot = 0;
					from = blockIndex << 5;
					data = blocks[blockIndex];
				}
				int found = PackedCellList.ReadCount(data, GetOffset(data, slot));
				if (found == value)
				{
					return from;
				}
				if (found > value)
				{
					// value is below the key at from: it would be inserted right at from.
					return -from - 1;
				}
				// Same window as value: search the rest of this block, bounded by key distance; a
				// miss past the last slot inserts after from.
				if (found >= low)
				{
					if (slot == data[0] - 1)
					{
						return -from - 2;
					}
					found = SearchInBlock(value, data, slot + 1, Math.Min(slot + value - found, data[0] - 1));
					if (found < 0)
					{
						return -(blockIndex << 5) + found;
					}
					return (blockIndex << 5) + found;
				}
				// From here on, from holds a block number rather than an encoded index.
				from = blockIndex + 1;
				if (from > lastBlock)
				{
					return -(from << 5) - 1;
				}
			}
			if (to < 0)
			{
				return SearchBlocks(value, low, high, from, lastBlock);
			}
			int toBlock = to >> 5;
			if (toBlock > lastBlock)
			{
				return SearchBlocks(value, low, high, from, lastBlock);
			}
			byte[] toData = blocks[toBlock];
			int toSlot = to & 0x1F;
			// to on or past its block's last row: search whole blocks up to toBlock.
			if (toSlot >= toData[0] - 1)
			{
				return SearchBlocks(value, low, high, from, toBlock);
			}
			int toValue = PackedCellList.ReadCount(toData, GetOffset(toData, toSlot));
			if (value == toValue)
			{
				return to;
			}
			// value is above the key at to: insertion just after to.
			if (value > toValue)
			{
				return -to - 2;
			}
			// to's key is in a later window, so value can only be in blocks before toBlock.
			if (toValue >= high)
			{
				toBlock--;
				if (toBlock < from)
				{
					return -(from << 5) - 1;
				}
				return SearchBlocks(value, low, high, from, toBlock);
			}
			if (toSlot == 0)
			{
				return -to - 1;
			}
			// Searches backward from to, bounded below by key distance as in FindIndexInRange.
			toValue = SearchInBlock(value, toData, Math.Max(0, toSlot + value - toValue), toSlot - 1);
			if (toValue < 0)
			{
				return -(toBlock << 5) + toValue;
			}
			return (toBlock << 5) + toValue;
		}

		/// <summary>
		/// Binary search over block numbers first to last for value, whose window is [low, high);
		/// each step reads only the probed block's first key. Returns the encoded index of value or
		/// -(insertion index) - 1.
		/// </summary>
		private int SearchBlocks(int value, int low, int high, int first, int last)
		{
			// With non-negative keys and one window per block, windows rise by at least 32 per
			// block, so the block for window low is at most number low >> 5; for value 100 (low
			// 96) only blocks 0 to 3 qualify.
			last = Math.Min(last, low >> 5);
			first = Math.Min(first, last);
			while (true)
			{
				int middle = (first + last) >> 1;
				byte[] data = blocks[middle];
				int found = PackedCellList.ReadCount(data, 97);
				if (found == value)
				{
					return middle << 5;
				}
				// The probed block starts in a later window; each earlier block lowers the window
				// by at least 32, so the target lies at most (window - low) / 32 blocks back,
				// which raises first.
				if (found >= high)
				{
					if (first == middle)
					{
						return -(middle << 5) - 1;
					}
					last = middle - 1;
					first = Math.Max(first, middle - ((AlignDown(found) - low) >> 5));
				}
				else
				{
					// The probed block starts in value's window, so value is in this block or
					// nowhere.
					if (found >= low)
					{
						if (found > value)
						{
							return -(middle << 5) - 1;
						}
						// A single row below value: insertion after slot 0.
						if (data[0] < 2)
						{
							return -(middle << 5) - 2;
						}
						// Slot k holds a key of at least found + k, so value can be no further
						// than slot value - found.
						found = SearchInBlock(value, data, 1, Math.Min(value - found, data[0] - 1));
						if (found < 0)
						{
							return -(middle << 5) + found;
						}
						return (middle << 5) + found;
					}
					// The probed block is in an earlier window: move up, limiting last by the same
					// window distance.
					if (last == middle)
					{
						return -((middle + 1) << 5) - 1;
					}
					first = middle + 1;
					last = Math.Min(last, middle - ((AlignDown(found) - low) >> 5));
				}
			}
		}

		/// <summary>
		/// Binary search for value over slots first to last of one block, narrowing by key distance
		/// as well as by halving. Returns the slot, -m-1 to insert before slot m, or -m-2 to insert
		/// after slot m.
		/// </summary>
		private int SearchInBlock(int value, byte[] data, int first, int last)
		{
			while (true)
			{
				int middle = (first + last) >> 1;
				int found = PackedCellList.ReadCount(data, GetOffset(data, middle));
				if (found == value)
				{
					return middle;
				}
				if (found < value)
				{
					if (middle == last)
					{
						return -middle - 2;
					}
					// Keys rise by at least one per slot, so value is at most value - found slots
					// past middle.
					last = Math.Min(middle + value - found, last);
					first = middle + 1;
				}
				else
				{
					if (first == middle)
					{
						return -middle - 1;
					}
					// Likewise value is at least found - value slots before middle.
					first = Math.Max(middle + value - found, first);
					last = middle - 1;
				}
			}
		}

		/// <summary>
		/// Returns the key stored at the start of the row at index.
		/// </summary>
		public override int FindIndex(int index)
		{
			byte[] data = blocks[index >> 5];
			return PackedCellList.ReadCount(data, GetOffset(data, index & 0x1F));
		}

		/// <summary>
		/// Returns a row view; with multiThreadReading off, the view returned last is reused when
		/// it still carries the same index.
		/// </summary>
		public override RowData GetRow(int index)
		{
			if (multiThreadReading)
			{
				return new PackedCellList(this, index, sharedStrings, formulas);
			}
			if (cachedRow != null && cachedRow.GetBlockId() == index)
			{
				cachedRow.GetCellCount();
				// The id is compared again after GetCellCount, and a new view is built when it no
				// longer matches.
				if (cachedRow.GetBlockId() == index)
				{
					return cachedRow;
				}
			}
			return cachedRow = new PackedCellList(this, index, sharedStrings, formulas);
		}

		public override CellFormat GetRowFormat(int index, CellFormat format, int columns)
		{
			byte[] data = blocks[index >> 5];
			index = GetOffset(data, index & 0x1F);
			PackedCellList.UnpackAddress(data, index, format, columns);
			return format;
		}

		public override void SetRowFormat(int index, CellFormat format, int columns)
		{
			GetRow(index).SetFormat(format, columns);
		}

		public override byte GetRowFlags(int index, int column)
		{
			byte[] data = blocks[index >> 5];
			index = GetOffset(data, index & 0x1F);
			return PackedCellList.ReadByte(data, index, column);
		}

		public override void SetRowFlags(int index, int column, byte value)
		{
			byte[] data = blocks[index >> 5];
			index = GetOffset(data, index & 0x1F);
			PackedCellList.WriteByte(data, index, column, value);
		}

		public override int GetRowSpanCount(int index)
		{
			byte[] data = blocks[index >> 5];
			index = GetOffset(data, index & 0x1F);
			return PackedCellList.ReadIndex(data, index);
		}

		public override RowData FindRow(object key)
		{
			return new PackedCellList(this, sharedStrings, formulas, key);
		}

		/// <summary>
		/// Same lookup as FindIndexInRange.
		/// </summary>
		public override int FindNextIndex(int value, int hint)
		{
			return FindIndexInRange(value, hint);
		}

		/// <summary>
		/// Turns an ordinal row position into an encoded index by subtracting whole block counts;
		/// with blocks of 20 and 10 rows, position 25 gives block 1, slot 5, i.e. 37.
		/// </summary>
		public override int LastIndexBefore(int position)
		{
			if (lastBlock < 0)
			{
				return -1;
			}
			if (position == 0)
			{
				return 0;
			}
			int passed = 0;
			int blockIndex = 0;
			while (blockIndex <= lastBlock)
			{
				int rows = blocks[blockIndex][0];
				if (passed + rows <= position)
				{
					passed += rows;
					blockIndex++;
					continue;
				}
				return (blockIndex << 5) + position - passed;
			}
			// Past the last row: a negative value built from the last block and its row count.
			return -(lastBlock << 5) - blocks[lastBlock][0];
		}

		/// <summary>
		/// Turns an encoded index into an ordinal position by adding the row counts of all earlier
		/// blocks; with blocks of 20 and 10 rows, index 37 gives 5 + 20 = 25.
		/// </summary>
		public override int FirstIndexAfter(int index)
		{
			int blockIndex = (index >> 5) - 1;
			index &= 0x1F;
			for (; blockIndex > -1; blockIndex--)
			{
				index += blocks[blockIndex][0];
			}
			return index;
		}

		/// <summary>
		/// Steps one row from index: backward gives the previous row, or the last row for a
		/// negative index; forward gives the next row, or 0 for a negative index. Stepping past
		/// either end returns a negative value.
		/// </summary>
		public override int FindEdge(int index, bool backward)
		{
			if (lastBlock < 0)
			{
				return -1;
			}
			if (backward)
			{
				if (index < 0)
				{
					return (lastBlock << 5) | (blocks[lastBlock][0] - 1);
				}
				if (index > 0)
				{
					int blockIndex = index >> 5;
					if (blockIndex > lastBlock)
					{
						return (lastBlock << 5) | (blocks[lastBlock][0] - 1);
					}
					// Slot 0 steps back to the last slot of the previous block.
					if ((index & 0x1F) == 0)
					{
						return ((blockIndex - 1) << 5) | (blocks[blockIndex - 1][0] - 1);
					}
					return index - 1;
				}
				return -1;
			}
			if (index < 0)
			{
				return 0;
			}
			int block = index >> 5;
			if ((index & 0x1F) < blocks[block][0] - 1)
			{
				return index + 1;
			}
			if (block < lastBlock)
			{
				return (block + 1) << 5;
			}
			return -((lastBlock << 5) | blocks[lastBlock][0]);
		}

		/// <summary>
		/// Forward cursor over every row, from index 0 to the last block's final slot.
		/// </summary>
		public override ICellEnumerator CreateCursor()
		{
			return new ForwardCursor(this, -1, 0, -1, (lastBlock < 0) ? (-1) : ((lastBlock << 5) | (blocks[lastBlock][0] - 1)));
		}

		/// <summary>
		/// Resolves the encoded start and end into positions and keys for a cursor; a negative
		/// start means the first row and a negative end the last row. A start past the rows becomes
		/// the position after the last row, with a key one above the last key.
		/// </summary>
		public override ICellEnumerator CreateRangeCursor(int startIndex, int endIndex, bool reverse)
		{
			int startValue;
			if (startIndex < 0)
			{
				startIndex = 0;
				startValue = -1;
			}
			else if (lastBlock < 0)
			{
				startValue = 0;
			}
			else
			{
				int startBlock = startIndex >> 5;
				if (startBlock > lastBlock)
				{
					byte[] tail = blocks[lastBlock];
					startIndex = (startBlock << 5) + tail[0];
					startValue = PackedCellList.ReadCount(tail, GetOffset(tail, tail[0] - 1)) + 1;
				}
				else
				{
					byte[] startData = blocks[startBlock];
					int startSlot = startIndex & 0x1F;
					if (startSlot >= startData[0])
					{
						startIndex = (startBlock << 5) + startData[0];
						startValue = PackedCellList.ReadCount(startData, GetOffset(startData, startData[0] - 1)) + 1;
					}
					else
					{
						startValue = PackedCellList.ReadCount(startData, GetOffset(startData, startSlot));
					}
				}
			}
			int endValue;
			if (endIndex < 0)
			{
				endIndex = ((lastBlock < 0) ? (-1) : ((lastBlock << 5) | (blocks[lastBlock][0] - 1)));
				endValue = -1;
			}
			else
			{
				if (lastBlock < 0)
				{
					endValue = 0;
					endIndex = -1;
				}
				else
				{
					int endBlock = endIndex >> 5;
					if (endBlock > lastBlock)
					{
						byte[] endTail = blocks[lastBlock];
						endIndex = (lastBlock << 5) + (endTail[0] - 1);
						endValue = PackedCellList.ReadCount(endTail, GetOffset(endTail, endTail[0] - 1)) + 1;
					}
					else
					{
						byte[] endData = blocks[endBlock];
						int endSlot = endIndex & 0x1F;
						if (endSlot >= endData[0])
						{
							endIndex = (endBlock << 5) + (endData[0] - 1);
							endValue = PackedCellList.ReadCount(endData, GetOffset(endData, endData[0] - 1));
						}
						else
						{
							endValue = PackedCellList.ReadCount(endData, GetOffset(endData, endSlot));
						}
					}
				}
				endValue = FindIndex(endIndex);
			}
			if (reverse)
			{
				return new ReverseCursor(this, startValue, startIndex, endValue, endIndex);
			}
			return new ForwardCursor(this, startValue, startIndex, endValue, endIndex);
		}

		/// <summary>
		/// Builds a cursor from bounds already resolved by the caller.
		/// </summary>
		public override ICellEnumerator CreateRangeViewFromBounds(int startValue, int startIndex, int endValue, int endIndex, bool reverse)
		{
			if (reverse)
			{
				return new ReverseCursor(this, startValue, startIndex, endValue, endIndex);
			}
			return new ForwardCursor(this, startValue, startIndex, endValue, endIndex);
		}

		/// <summary>
		/// Makes the block pointer array hold rows / 32 + 1 blocks beyond lastBlock, four for 100
		/// rows; block contents are untouched.
		/// </summary>
		public override void RemoveIndex(int rows)
		{
			rows >>= 5;
			rows++;
			if (lastBlock + rows >= blocks.Length)
			{
				byte[][] grownBlocks = new byte[lastBlock + rows][];
				Array.Copy(blocks, 0, grownBlocks, 0, lastBlock + 1);
				blocks = grownBlocks;
			}
		}

		/// <summary>
		/// Pointer array size for expectedRows rows, at least 10 slots.
		/// </summary>
		private int DefaultBlockCapacity()
		{
			return Math.Max((expectedRows >> 5) + 1, 10);
		}

		/// <summary>
		/// Removes amount rows starting at encoded index, or for a negative amount the -amount rows
		/// ending at index (the last row when index is negative). The start and end slots are found
		/// by walking block row counts, then RemoveRange does the work.
		/// </summary>
		public override void Remove(int index, int amount)
		{
			int blockIndex;
			int scan;
			if (amount < 0)
			{
				amount = -amount;
				if (index < 0)
				{
					blockIndex = lastBlock;
					index = blocks[lastBlock][0];
				}
				else
				{
					blockIndex = index >> 5;
					// index now counts the block's rows up to and including the end row.
					index = (index & 0x1F) + 1;
				}
				if (index >= amount)
				{
					RemoveRange(blockIndex, index - amount, blockIndex, index - 1);
					return;
				}
				amount -= index;
				index--;
				// Walks back over earlier blocks until one holds the remaining start; running out
				// starts at block 0, slot 0.
				scan = blockIndex - 1;
				while (scan > -1)
				{
					if (blocks[scan][0] < amount)
					{
						amount -= blocks[scan][0];
						scan--;
						continue;
					}
					RemoveRange(scan, blocks[scan][0] - amount, blockIndex, index);
					return;
				}
				RemoveRange(0, 0, blockIndex, index);
				return;
			}
			int startBlock;
			if (index < 0)
			{
				index = 0;
				startBlock = 0;
			}
			else
			{
				startBlock = index >> 5;
				index &= 0x1F;
			}
			// The start block holds all rows to remove.
			if (blocks[startBlock][0] - index >= amount)
			{
				RemoveRange(startBlock, index, startBlock, index + amount - 1);
				return;
			}
			amount -= blocks[startBlock][0] - index;
			// Walks forward over later blocks until one holds the end; running out stops at the
			// last row.
			int endBlock = startBlock + 1;
			while (endBlock <= lastBlock)
			{
				if (blocks[endBlock][0] < amount)
				{
					amount -= blocks[endBlock][0];
					endBlock++;
					continue;
				}
				RemoveRange(startBlock, index, endBlock, amount - 1);
				return;
			}
			RemoveRange(startBlock, index, lastBlock, blocks[lastBlock][0] - 1);
		}

		/// <summary>
		/// Removes the rows from (startBlock, startSlot) to (endBlock, endSlot) inclusive, lowers
		/// count and returns how many rows went.
		/// </summary>
		private int RemoveRange(int startBlock, int startSlot, int endBlock, int endSlot)
		{
			int removed = 0;
			if (startBlock == endBlock)
			{
				endSlot++;
				byte[] data = blocks[startBlock];
				// The whole block goes: later block references move down over it.
				if (startSlot == 0 && endSlot == data[0])
				{
					removed = data[0];
					Array.Copy(blocks, endBlock + 1, blocks, startBlock, lastBlock - endBlock);
					lastBlock--;
				}
				else
				{
					// Part of one block: later rows' bytes move down onto the removed ones, their
					// entries shift by the same distance, and the header entries close the gap.
					removed = endSlot - startSlot;
					int target = GetOffset(data, startSlot);
					int source = GetOffset(data, endSlot);
					Array.Copy(data, source, data, target, GetOffset(data, data[0]) - source);
					ShiftOffsets(data, endSlot, target - source);
					Array.Copy(data, endSlot * 3 + 1, data, startSlot * 3 + 1, (data[0] - endSlot) * 3);
					data[0] = (byte)(data[0] - removed);
				}
				count -= removed;
			}
			else
			{
				// Several blocks: the first block is cut to startSlot rows by lowering its count;
				// its bytes stay in the array.
				if (startSlot > 0)
				{
					byte[] first = blocks[startBlock];
					removed = first[0] - startSlot;
					first[0] = (byte)startSlot;
					startBlock++;
				}
				// The end block keeps its rows after endSlot, moved down to the payload start.
				if (endSlot < blocks[endBlock][0] - 1)
				{
					endSlot++;
					byte[] last = blocks[endBlock];
					removed += endSlot;
					int source = GetOffset(last, endSlot);
					Array.Copy(last, source, last, 97, GetOffset(last, last[0]) - source);
					ShiftOffsets(last, endSlot, 97 - source);
					Array.Copy(last, endSlot * 3 + 1, last, 1, (last[0] - endSlot) * 3);
					last[0] = (byte)(last[0] - endSlot);
				}
				else
				{
					// The end block goes whole.
					endBlock++;
				}
				// Blocks wholly inside the range are counted and their references dropped.
				if (startBlock < endBlock)
				{
					for (int i = startBlock; i < endBlock; i++)
					{
						removed += blocks[i][0];
					}
					Array.Copy(blocks, endBlock, blocks, startBlock, lastBlock - endBlock + 1);
					lastBlock -= endBlock - startBlock;
				}
				count -= removed;
			}
			return removed;
		}

		/// <summary>
		/// Removes the rows between two encoded indexes inclusive through RemoveRange and returns
		/// how many went; negative ends mean the first and last rows, and a reversed range removes
		/// nothing.
		/// </summary>
		public override int CountRange(int startIndex, int endIndex)
		{
			if (lastBlock < 0)
			{
				return 0;
			}
			int startBlock;
			if (startIndex < 0)
			{
				startBlock = 0;
				startIndex = 0;
			}
			else
			{
				startBlock = startIndex >> 5;
				startIndex &= 0x1F;
			}
			int endBlock;
			if (endIndex < 0)
			{
				endBlock = lastBlock;
				endIndex = blocks[lastBlock][0] - 1;
			}
			else
			{
				endBlock = endIndex >> 5;
				endIndex &= 0x1F;
			}
			if (startBlock <= endBlock && (startBlock != endBlock || startIndex <= endIndex))
			{
				return RemoveRange(startBlock, startIndex, endBlock, endIndex);
			}
			return 0;
		}

		/// <summary>
		/// Counts rows between two encoded indexes inclusive, negative ends meaning the first and
		/// last rows; with blocks of 20, 10 and 15 rows, (0, 5) to (2, 3) counts 15 + 10 + 4 = 29.
		/// </summary>
		public override int SpanLength(int startIndex, int endIndex)
		{
			int total = 0;
			if (startIndex < 0)
			{
				if (endIndex < 0)
				{
					return count;
				}
				startIndex = 0;
			}
			else
			{
				// Rows from the start slot to the end of its block; startIndex then becomes the
				// next block number.
				total = blocks[startIndex >> 5][0] - (startIndex & 0x1F);
				startIndex = (startIndex >> 5) + 1;
			}
			if (endIndex < 0)
			{
				if (startIndex == 0)
				{
					return count;
				}
				if (lastBlock < startIndex)
				{
					return total;
				}
				total += blocks[lastBlock][0];
				endIndex = lastBlock;
			}
			else
			{
				int endSlot = endIndex & 0x1F;
				endIndex >>= 5;
				if (endIndex < startIndex)
				{
					// Start and end in one block: subtract the rows past endSlot, so (0, 5) to (0,
					// 8) gives 15 - 12 + 1 = 4.
					return total - (blocks[endIndex][0] - endSlot) + 1;
				}
				total += endSlot + 1;
			}
			if (endIndex == startIndex)
			{
				return total;
			}
			while (startIndex < endIndex)
			{
				total += blocks[startIndex][0];
				startIndex++;
			}
			return total;
		}

		/// <summary>
		/// Adds delta to the key of every row from slot to the end of one block. GrowValue reports
		/// how many bytes a row's encoding changed: growth uses the row's slack first, then the
		/// space after the block end, then a copy 64 bytes longer, with later rows and entries
		/// moved by the growth so far. A shrinking encoding is shifted in place and the freed bytes
		/// stay as slack, so no entries change.
		/// </summary>
		private void AdjustBlock(int blockIndex, int slot, int delta)
		{
			byte[] data = blocks[blockIndex];
			if (delta > 0)
			{
				int rows = data[0];
				int end = GetOffset(data, rows);
				int growth = 0;
				// next walks the row starts; growth is the total shift already applied to later
				// rows.
				int next = GetOffset(data, slot);
				while (slot < rows)
				{
					slot++;
					int start = next;
					next = GetOffset(data, slot) + growth;
					int extra = PackedCellList.GrowValue(data, start, delta);
					if (extra > 0)
					{
						int used = PackedCellList.ComputeDataEnd(data, start, next);
						// Not enough slack in this row: the bytes from the next row on move up by
						// extra.
						if (next - used < extra)
						{
							if (data.Length - end >= extra)
							{
								Array.Copy(data, next, data, next + extra, end - next);
							}
							else
							{
								byte[] grown = new byte[data.Length + 64];
								blocks[blockIndex] = grown;
								Array.Copy(data, 0, grown, 0, used);
								Array.Copy(data, next, grown, next + extra, end - next);
								data = grown;
							}
							growth += extra;
							end += extra;
							next += extra;
							// Marks the new block end after the moved bytes.
							PackedCellList.TerminateBlock(data, end, data.Length);
						}
						PackedCellList.ShiftPayload(data, start, used, next, delta, extra);
					}
					// Once anything has moved, each following start entry is rewritten with the
					// shifted offset.
					if (growth > 0)
					{
						SetOffset(data, slot, next);
					}
				}
			}
			else if (delta < 0)
			{
				int rows = data[0];
				int next = GetOffset(data, slot);
				while (slot < rows)
				{
					slot++;
					int start = next;
					next = GetOffset(data, slot);
					int change = PackedCellList.GrowValue(data, start, delta);
					if (change < 0)
					{
						int used = PackedCellList.ComputeDataEnd(data, start, next);
						PackedCellList.ShiftPayload(data, start, used, next, delta, change);
					}
				}
			}
		}

		/// <summary>
		/// Drops the first rows rows of a block: lowers its count, moves the remaining entries to
		/// the front, copies length payload bytes from start to 97 and rebases the entries by 97 -
		/// start.
		/// </summary>
		private void TrimBlockHead(byte[] data, int rows, int start, int length)
		{
			data[0] = (byte)(data[0] - rows);
			Array.Copy(data, rows * 3 + 1, data, 1, data[0] * 3);
			Array.Copy(data, start, data, 97, length);
			ShiftOffsets(data, 1, 97 - start);
		}

		/// <summary>
		/// Adds shift to the keys of all rows from encoded index on and regroups rows by key
		/// window. A shift by a multiple of 32 moves whole windows, so only the block containing
		/// index may need splitting. Other shifts walk the blocks once: rows whose new key leaves a
		/// block's window are carried and merged with the next block's rows of the same window,
		/// building new arrays as needed.
		/// </summary>
		public override void InsertRange(int index, int shift)
		{
			if (shift == 0)
			{
				return;
			}
			int blockIndex = index >> 5;
			int slot = index & 0x1F;
			if (blockIndex > lastBlock)
			{
				return;
			}
			// An index past its block's rows starts at the next block.
			if (slot >= blocks[blockIndex][0])
			{
				blockIndex++;
				if (blockIndex > lastBlock)
				{
					return;
				}
				slot = 0;
			}
			if (shift % 32 == 0)
			{
				// Splitting at slot: rows from slot on go to a new block after this one, which
				// keeps its first slot rows; only the new block's keys shift.
				if (slot > 0)
				{
					byte[] source = blocks[blockIndex];
					blockIndex++;
					lastBlock++;
					if (lastBlock == blocks.Length)
					{
						byte[][] grownBlocks = new byte[lastBlock + DefaultBlockCapacity()][];
						Array.Copy(blocks, 0, grownBlocks, 0, blockIndex);
						Array.Copy(blocks, blockIndex, grownBlocks, blockIndex + 1, lastBlock - blockIndex);
						blocks = grownBlocks;
					}
					else
					{
						Array.Copy(blocks, blockIndex, blocks, blockIndex + 1, lastBlock - blockIndex);
					}
					// The new block holds the moved entries and bytes, rebased so its payload
					// starts at 97, sized exactly.
					int start = GetOffset(source, slot);
					int length = GetOffset(source, source[0]) - start;
					byte[] tail = new byte[97 + length];
					tail[0] = (byte)(source[0] - slot);
					Array.Copy(source, slot * 3 + 1, tail, 1, tail[0] * 3);
					Array.Copy(source, start, tail, 97, length);
					ShiftOffsets(tail, 1, 97 - start);
					blocks[blockIndex] = tail;
					// The old block keeps its array; lowering its count hides the moved rows.
					source[0] = (byte)slot;
					AdjustBlock(blockIndex, 0, shift);
					blockIndex++;
					if (blockIndex > lastBlock)
					{
						return;
					}
				}
				// Remaining blocks keep their rows and just have their keys shifted.
				while (blockIndex <= lastBlock)
				{
					AdjustBlock(blockIndex, 0, shift);
					blockIndex++;
				}
				return;
			}
			// carryRows and carrySize describe rows waiting to join the next block; limit is the
			// end of the current target window in old keys, so rows with an old key at or above it
			// leave that window.
			int splitStart = 0;
			int carryRows = 0;
			int carrySize = 0;
			int reserve = 0;
			int rowsInBlock = 0;
			int firstSlot = 0;
			int prevStart = 0;
			int limit;
			byte[] current;
			byte[] previous;
			if (shift > 0)
			{
				// Arrays built for a positive shift get 64 bytes of reserve for key encodings that
				// grow.
				reserve = 64;
				current = blocks[blockIndex];
				rowsInBlock = current[0];
				firstSlot = slot;
				if (slot > 0)
				{
					// Rows before slot keep their keys; a row from slot on stays while its shifted
					// key is below the window end. For window 64 to 95 and shift 5, limit is 96 -
					// 5 = 91.
					limit = AlignDown(PackedCellList.ReadCount(current, 97)) + 32 - shift;
					// A shift past the window end moves every row from slot on.
					if (limit < 0)
					{
						splitStart = GetOffset(current, slot);
					}
					else
					{
						while (slot < rowsInBlock)
						{
							splitStart = GetOffset(current, slot);
							if (PackedCellList.ReadCount(current, splitStart) >= limit)
							{
								break;
							}
							slot++;
						}
					}
					// Some rows leave: the block keeps the rows before the split in a new array,
					// and rows between firstSlot and the split are shifted in place.
					if (slot < rowsInBlock)
					{
						byte[] newBlock = new byte[splitStart + GetGrowth(slot, splitStart)];
						Array.Copy(current, 0, newBlock, 0, splitStart);
						newBlock[0] = (byte)slot;
						blocks[blockIndex] = newBlock;
						if (slot > firstSlot)
						{
							AdjustBlock(blockIndex, firstSlot, shift);
						}
						// The leaving rows start a new window whose limit follows from the first
						// leaving row's shifted key.
						limit = AlignDown(PackedCellList.ReadCount(current, splitStart) + shift) + 32 - shift;
						firstSlot = slot;
						prevStart = splitStart;
						while (slot < rowsInBlock)
						{
							splitStart = GetOffset(current, slot);
							if (PackedCellList.ReadCount(current, splitStart) >= limit)
							{
								break;
							}
							slot++;
						}
						// Rows of that window become a new block after the current one; any beyond
						// it are carried further.
						if (slot < rowsInBlock)
						{
							carryRows = rowsInBlock - slot;
							limit += 32;
							newBlock = new byte[splitStart - prevStart + 97 + reserve];
							newBlock[0] = (byte)(slot - firstSlot);
							Array.Copy(current, firstSlot * 3 + 1, newBlock, 1, newBlock[0] * 3);
							Array.Copy(current, prevStart, newBlock, 97, splitStart - prevStart);
							ShiftOffsets(newBlock, 1, 97 - prevStart);
							lastBlock++;
							blockIndex++;
							if (blocks.Length == lastBlock)
							{
								byte[][] grownBlocks = new byte[lastBlock + DefaultBlockCapacity()][];
								Array.Copy(blocks, 0, grownBlocks, 0, blockIndex);
								Array.Copy(blocks, blockIndex, grownBlocks, blockIndex + 1, lastBlock - blockIndex);
								blocks = grownBlocks;
							}
							else
							{
								Array.Copy(blocks, blockIndex, blocks, blockIndex + 1, lastBlock - blockIndex);
							}
							blocks[blockIndex] = newBlock;
							AdjustBlock(blockIndex, 0, shift);
						}
						// No second split: all rows from firstSlot are carried to merge with the
						// following block.
						if (slot == rowsInBlock)
						{
							slot = firstSlot;
							carryRows = rowsInBlock - slot;
							splitStart = prevStart;
						}
						carrySize = GetOffset(current, rowsInBlock) - splitStart;
					}
					else
					{
						// No row leaves the window: keys shift in place and limit moves to the
						// next window.
						AdjustBlock(blockIndex, firstSlot, shift);
						limit += 32;
					}
				}
				else
				{
					// From slot 0 every row shifts; the block is cut where shifted keys leave the
					// first row's new window. With first key 64 and shift 5, the new window is 64
					// to 95, so limit is 91 in old keys.
					limit = AlignDown(PackedCellList.ReadCount(current, 97) + shift) + 32 - shift;
					slot = 1;
					while (slot < rowsInBlock)
					{
						splitStart = GetOffset(current, slot);
						if (PackedCellList.ReadCount(current, splitStart) >= limit)
						{
							break;
						}
						slot++;
					}
					if (slot < rowsInBlock)
					{
						carryRows = rowsInBlock - slot;
						limit += 32;
						byte[] head = new byte[splitStart + reserve];
						Array.Copy(current, 0, head, 0, splitStart);
						head[0] = (byte)slot;
						blocks[blockIndex] = head;
					}
					// All rows stay in one window: the whole block becomes the carry and is taken
					// out of the list, for the loop to place again.
					if (slot == rowsInBlock)
					{
						slot = 0;
						splitStart = 97;
						carryRows = rowsInBlock;
						Array.Copy(blocks, blockIndex + 1, blocks, blockIndex, lastBlock - blockIndex);
						lastBlock--;
						blockIndex--;
					}
					carrySize = GetOffset(current, rowsInBlock) - splitStart;
				}
			}
			else
			{
				// Negative shift on the last block, past its first row or when it is block 0: keys
				// are lowered in place.
				if (blockIndex == lastBlock && (slot > 0 || blockIndex == 0))
				{
					AdjustBlock(blockIndex, slot, shift);
					return;
				}
				reserve = 0;
				// From the very first row: the whole first block is carried.
				if (blockIndex == 0 && slot == 0)
				{
					current = blocks[blockIndex];
					carryRows = current[0];
					splitStart = 97;
					carrySize = GetOffset(current, carryRows) - 97;
					limit = AlignDown(PackedCellList.ReadCount(current, 97)) + 32 - shift;
				}
				else
				{
					// Otherwise rows of the following block whose shifted key falls into the
					// previous block's window are moved into that block.
					if (slot == 0)
					{
						blockIndex--;
					}
					previous = blocks[blockIndex];
					// Rows of current with an old key below limit join previous; for previous
					// starting at key 64 and shift -5, limit is 96 + 5 = 101.
					limit = AlignDown(PackedCellList.ReadCount(previous, 97)) + 32 - shift;
					current = blocks[blockIndex + 1];
					rowsInBlock = current[0];
					firstSlot = slot;
					slot = 0;
					while (slot < rowsInBlock)
					{
						splitStart = GetOffset(current, slot);
						if (PackedCellList.ReadCount(current, splitStart) >= limit)
						{
							break;
						}
						slot++;
					}
					if (slot < rowsInBlock)
					{
						limit += 32;
					}
					// Some rows move: previous is enlarged when its array is too short, then their
					// entries and bytes are appended after its own.
					if (slot > 0)
					{
						int previousEnd = GetOffset(previous, previous[0]);
						if (slot == rowsInBlock)
						{
							splitStart = GetOffset(current, slot);
							carryRows = 0;
							carrySize = 0;
						}
						else
						{
							carryRows = rowsInBlock - slot;
							carrySize = GetOffset(current, rowsInBlock) - splitStart;
						}
						if (previous.Length < previousEnd + splitStart - 97)
						{
							byte[] enlarged = new byte[previousEnd + splitStart - 97];
							Array.Copy(previous, 0, enlarged, 0, previousEnd);
							previous = enlarged;
							blocks[blockIndex] = enlarged;
						}
						// Appended entries are rebased by previousEnd - 97 so they point into
						// previous's array.
						Array.Copy(current, 1, previous, previous[0] * 3 + 1, slot * 3);
						Array.Copy(current, 97, previous, previousEnd, splitStart - 97);
						previous[0] = (byte)(previous[0] + slot);
						ShiftOffsets(previous, previous[0] - slot + 1, previousEnd - 97);
						// Keys shift from firstSlot when index was inside previous, otherwise from
						// the first appended row.
						AdjustBlock(blockIndex, (firstSlot == 0) ? (previous[0] - slot) : firstSlot, shift);
						lastBlock--;
						// current was the last block: its remaining rows, if any, stay as the last
						// block with keys shifted.
						if (blockIndex == lastBlock)
						{
							if (carryRows > 0)
							{
								lastBlock++;
								TrimBlockHead(current, slot, splitStart, carrySize);
								AdjustBlock(lastBlock, 0, shift);
							}
							return;
						}
						Array.Copy(blocks, blockIndex + 2, blocks, blockIndex + 1, lastBlock - blockIndex);
					}
					else if (firstSlot > 0)
					{
						// No rows move across and index lies inside previous: keys shift there
						// only.
						AdjustBlock(blockIndex, firstSlot, shift);
					}
					else
					{
						// Index is at the start of current and none of its rows join previous: the
						// whole block is carried and taken out of the list.
						carryRows = rowsInBlock;
						carrySize = GetOffset(current, rowsInBlock) - 97;
						lastBlock--;
						Array.Copy(blocks, blockIndex + 2, blocks, blockIndex + 1, lastBlock - blockIndex);
					}
				}
			}
			// Main pass over the following blocks: each is split at limit, its rows below limit
			// merge with the carry into one new array, and the rest become the next carry.
			blockIndex++;
			for (; blockIndex <= lastBlock; blockIndex++)
			{
				previous = current;
				firstSlot = slot;
				prevStart = splitStart;
				current = blocks[blockIndex];
				rowsInBlock = current[0];
				slot = 0;
				while (slot < rowsInBlock)
				{
					splitStart = GetOffset(current, slot);
					if (PackedCellList.ReadCount(current, splitStart) >= limit)
					{
						break;
					}
					slot++;
				}
				// No row of current joins the carry: the carry, if any, becomes a block of its own
				// in previous's array, and current is then split against its own shifted window.
				if (slot == 0)
				{
					// The carry is all of previous, so that array is reused as it is.
					if (carryRows == previous[0])
					{
						blocks[blockIndex] = previous;
						AdjustBlock(blockIndex, 0, shift);
					}
					else if (carryRows > 0)
					{
						blocks[blockIndex] = previous;
						TrimBlockHead(previous, firstSlot, prevStart, carrySize);
						AdjustBlock(blockIndex, 0, shift);
					}
					// Splits current against its own shifted window; the first row always stays.
					limit = AlignDown(PackedCellList.ReadCount(current, 97) + shift) + 32 - shift;
					slot = 1;
					while (slot < rowsInBlock)
					{
						splitStart = GetOffset(current, slot);
						if (PackedCellList.ReadCount(current, splitStart) >= limit)
						{
							break;
						}
						slot++;
					}
					// The rows before the split form a new block inserted after position
					// blockIndex; the rest become the carry.
					if (slot < rowsInBlock)
					{
						carryRows = rowsInBlock - slot;
						limit += 32;
						carrySize = GetOffset(current, rowsInBlock) - splitStart;
						lastBlock++;
						blockIndex++;
						if (blocks.Length == lastBlock)
						{
							byte[][] grownBlocks = new byte[lastBlock + DefaultBlockCapacity()][];
							Array.Copy(blocks, 0, grownBlocks, 0, blockIndex);
							Array.Copy(blocks, blockIndex, grownBlocks, blockIndex + 1, lastBlock - blockIndex);
							blocks = grownBlocks;
						}
						else
						{
							Array.Copy(blocks, blockIndex, blocks, blockIndex + 1, lastBlock - blockIndex);
						}
						byte[] front = new byte[splitStart + reserve];
						blocks[blockIndex] = front;
						front[0] = (byte)slot;
						Array.Copy(current, 1, front, 1, slot * 3);
						Array.Copy(current, 97, front, 97, splitStart - 97);
						AdjustBlock(blockIndex, 0, shift);
					}
					// All of current fits one window: the whole block becomes the carry.
					if (slot == rowsInBlock)
					{
						slot = 0;
						carryRows = rowsInBlock;
						splitStart = 97;
						carrySize = GetOffset(current, rowsInBlock) - 97;
					}
				}
				else
				{
					// Every row of current joins: with no carry, current keeps its array and only
					// shifts.
					if (slot == rowsInBlock)
					{
						splitStart = GetOffset(current, rowsInBlock);
						if (carryRows == 0)
						{
							blocks[blockIndex] = current;
							AdjustBlock(blockIndex, 0, shift);
							limit += 32;
							continue;
						}
					}
					// Builds the merged block: carry entries and bytes first, rebased to 97, then
					// current's joining rows, rebased past the carry bytes.
					byte[] merged = new byte[carrySize + splitStart + reserve];
					if (carryRows > 0)
					{
						merged[0] = (byte)carryRows;
						Array.Copy(previous, firstSlot * 3 + 1, merged, 1, carryRows * 3);
						Array.Copy(previous, prevStart, merged, 97, carrySize);
						if (prevStart > 97)
						{
							ShiftOffsets(merged, 1, 97 - prevStart);
						}
					}
					merged[0] = (byte)(merged[0] + slot);
					Array.Copy(current, 1, merged, carryRows * 3 + 1, slot * 3);
					Array.Copy(current, 97, merged, 97 + carrySize, splitStart - 97);
					if (carryRows > 0)
					{
						ShiftOffsets(merged, carryRows + 1, carrySize);
					}
					blocks[blockIndex] = merged;
					AdjustBlock(blockIndex, 0, shift);
					limit += 32;
					// The rest of current becomes the next carry.
					if (rowsInBlock == slot)
					{
						carryRows = 0;
						carrySize = 0;
					}
					else
					{
						carryRows = rowsInBlock - slot;
						carrySize = GetOffset(current, rowsInBlock) - splitStart;
					}
				}
			}
			// A carry left after the last block becomes the final block, trimmed to the carried
			// rows.
			if (carryRows > 0)
			{
				if (slot > 0)
				{
					TrimBlockHead(current, slot, splitStart, carrySize);
				}
				if (blockIndex == blocks.Length)
				{
					byte[][] grownBlocks = new byte[blockIndex + DefaultBlockCapacity()][];
					Array.Copy(blocks, 0, grownBlocks, 0, blockIndex);
					blocks = grownBlocks;
				}
				blocks[blockIndex] = current;
				lastBlock = blockIndex;
				AdjustBlock(blockIndex, 0, shift);
			}
		}

		/// <summary>
		/// Drops all rows; a positive capacity replaces the pointer array with room for capacity /
		/// 32 + 1 blocks, at least 10.
		/// </summary>
		public override void Clear(int capacity)
		{
			if (capacity > 0)
			{
				blocks = new byte[Math.Max((capacity >> 5) + 1, 10)][];
			}
			lastBlock = -1;
			count = 0;
		}

		/// <summary>
		/// Shrinks the pointer array to lastBlock + 1 + extra slots when more than threshold slots,
		/// and more than extra, are spare, and returns whether it did. A threshold below -1 is a
		/// percentage of the array length: -11 means 10 percent. A threshold of -1 or a negative
		/// extra means DefaultBlockCapacity.
		/// </summary>
		public override bool ContainsRange(int threshold, int extra)
		{
			if (threshold < -1)
			{
				threshold = (int)((float)blocks.Length / 100f * (float)(-threshold - 1));
			}
			else if (threshold == -1)
			{
				threshold = DefaultBlockCapacity();
			}
			if (blocks.Length - lastBlock - 1 <= threshold)
			{
				return false;
			}
			if (extra < 0)
			{
				extra = DefaultBlockCapacity();
			}
			if (blocks.Length - lastBlock - 1 <= extra)
			{
				return false;
			}
			byte[][] trimmed = new byte[lastBlock + 1 + extra][];
			Array.Copy(blocks, 0, trimmed, 0, lastBlock + 1);
			blocks = trimmed;
			return true;
		}

		/// <summary>
		/// Compacts row slack in every block, then lets ContainsRange shrink the pointer array. In
		/// each block the first row with too much slack and every row after it are packed down,
		/// each left with gap bytes of slack, and the array is cut to the new end.
		/// </summary>
		public override void ShiftRange(int threshold, int extra, int minGap, int gap)
		{
			bool relative = false;
			float ratio = 0f;
			if (minGap > 0)
			{
				minGap = PackedCellList.ScaleBySeven(minGap);
			}
			else if (minGap == -1)
			{
				minGap = padding;
			}
			else if (minGap < -1)
			{
				// minGap below -1 switches to a ratio test: -21 gives 0.8, so a row is compacted
				// when it uses less than 80 percent of its range.
				relative = true;
				ratio = 1f + (float)(minGap + 1) / 100f;
			}
			if (gap < 0)
			{
				gap = padding;
			}
			else
			{
				gap = PackedCellList.ScaleBySeven(gap);
			}
			// In absolute mode the slack left per row never exceeds the slack that triggers
			// compaction.
			if (!relative && minGap < gap)
			{
				gap = minGap;
			}
			for (int i = 0; i <= lastBlock; i++)
			{
				byte[] data = blocks[i];
				byte rows = data[0];
				bool compacting = false;
				int end = 97;
				int target = 0;
				for (byte row = 0; row < rows; row = (byte)(row + 1))
				{
					int start = end;
					end = GetOffset(data, row + 1);
					int used = PackedCellList.ComputeDataEnd(data, start, end) - start;
					// Rows after the first compacted one move down to target, their start entries
					// follow, and target advances by their size plus gap.
					if (compacting)
					{
						Array.Copy(data, start, data, target, used);
						SetOffset(data, row, target);
						target += used + gap;
					}
					else if (relative)
					{
						if (used < (int)((float)(end - start) * ratio))
						{
							target = start + used + gap;
							compacting = true;
						}
					}
					else if (end - start - used > minGap)
					{
						// First row with more than minGap slack: its end is pulled in to its used
						// bytes plus gap.
						target = start + used + gap;
						compacting = true;
					}
				}
				// The final entry ends the last row, and the array is cut to that length.
				if (compacting)
				{
					SetOffset(data, rows, target);
					byte[] compacted = new byte[target];
					Array.Copy(data, 0, compacted, 0, target);
					blocks[i] = compacted;
				}
			}
			ContainsRange(threshold, extra);
		}

		/// <summary>
		/// Returns a caching row accessor for the three cached modes and a plain one for any other
		/// mode.
		/// </summary>
		public override IRowAccessor CreateRowEnumerator(Aspose.Cells.Cells cells, Aspose.Cells.RowCollection rows, EnumerationMode mode)
		{
			switch (mode)
			{
			default:
				return new RowAccessor(cells, rows);
			case EnumerationMode.Cached:
			case EnumerationMode.CachedLoadAll:
			case EnumerationMode.CachedLoadAllSkipEmpty:
				return new RowCache(cells, rows, mode);
			}
		}
	}
}

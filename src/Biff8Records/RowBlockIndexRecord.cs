/*
 * Writes a record with code 215 holding offsets as byte distances. The entry for index 0 is a
 * 32-bit distance from this record's position back to that offset. Entries from index 2 on are
 * 16-bit deltas from the previous offset.
 */
using System;
using System.Collections;
using BiffStreams;
namespace Biff8Records
{
	internal class RowBlockIndexRecord : RecordBase
	{
		private ArrayList cellOffsets;
		private long recordPosition;
		internal RowBlockIndexRecord() : base()
		{
			SetCode(215);
		}
		/// <summary>
		/// This must be called before WriteTo. Each element must be a boxed uint, or the unboxing
		/// cast throws.
		/// </summary>
		internal void SetCellOffsets(ArrayList offsets)
		{
			cellOffsets = offsets;
		}
		internal override void WriteTo(RecordWriter writer)
		{
			// The position is taken before anything is written, so it is the start of this record.
			recordPosition = writer.GetPosition();
			if (cellOffsets.Count > 0)
			{
				SetLength((short)(2 * cellOffsets.Count));
				writer.WriteInt16(GetCode());
				writer.WriteInt16(base.Length);
				int num = cellOffsets.Count;
				for (int i = 0; i < num; i++)
				{
					uint num2 = (uint)cellOffsets[i];
					if (i == 0)
					{
						writer.WriteUInt32((uint)((int)recordPosition - (int)num2));
					}
					else if (i > 1)
					{
						writer.WriteUInt16((ushort)((int)num2 - (int)(uint)cellOffsets[i - 1]));
					}
				}
			}
			else
			{
				// With no offsets, the record is written as length 4 followed by a single zero
				// Int32.
				writer.WriteInt16(GetCode());
				writer.WriteLowWord(4);
				writer.WriteInt32(0);
			}
		}
	}
}

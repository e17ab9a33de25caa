/*
 * Builds a fixed 8-byte record body: the first word sits at bytes 0–1, the second word at 2–3, the
 * first flag at byte 4 and the second flag at byte 6, while bytes 5 and 7 stay zero.
 */
using System;
using BiffStreams;

namespace Biff8Records
{
	internal class AnchorRecord : RecordBase
	{
		internal AnchorRecord()
		{
			base.SetCode(128);
			base.SetLength(8);
			this.recordData = new byte[8];
		}

		internal void SetSecondWord(ushort value)
		{
			Array.Copy(BitConverter.GetBytes(value), 0, this.recordData, 2, 2);
		}

		internal void SetSecondFlag(byte value)
		{
			this.recordData[6] = value;
		}

		internal void SetFirstWord(ushort value)
		{
			Array.Copy(BitConverter.GetBytes(value), 0, this.recordData, 0, 2);
		}

		internal void SetFirstFlag(byte value)
		{
			this.recordData[4] = value;
		}
	}
}

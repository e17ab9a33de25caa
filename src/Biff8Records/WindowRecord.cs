/*
 * Builds a 16-byte record with code 2188 that holds an index and a flag set only when disabled.
 */
using System;
using System.Text;

namespace Biff8Records
{
	internal class WindowRecord : RecordBase
	{
		internal WindowRecord(ushort index, bool enabled)
		{
			this.SetCode(2188);
			this.SetLength(16);
			this.recordData = new byte[(int)this.Length];
			// Bytes 0 and 1 repeat the code 2188 in little-endian order: 140 + 8*256.
			this.recordData[0] = 140;
			this.recordData[1] = 8;
			Array.Copy(BitConverter.GetBytes(index), 0, this.recordData, 2, 2);
			if (!enabled)
			{
				this.recordData[12] = 1;
			}
		}
	}
}

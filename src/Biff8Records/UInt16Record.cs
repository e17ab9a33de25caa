/*
 * Builds a two-byte record body holding value cast to ushort. Only the low 16 bits survive, so
 * 70000 becomes 4464.
 */
using System;
using System.Text;

namespace Biff8Records
{
	internal class UInt16Record : RecordBase
	{
        internal UInt16Record(int value) : base()
		{
			base.SetCode(4134);
			this.SetLength(2);
			this.recordData = new byte[2];
			Array.Copy(BitConverter.GetBytes((ushort)value), this.recordData, 2);
		}
	}
}

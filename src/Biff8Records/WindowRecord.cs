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
			this.byte_0 = new byte[(int)this.Length];
			this.byte_0[0] = 140;
			this.byte_0[1] = 8;
			Array.Copy(BitConverter.GetBytes(index), 0, this.byte_0, 2, 2);
			if (!enabled)
			{
				this.byte_0[12] = 1;
			}
		}
	}
}

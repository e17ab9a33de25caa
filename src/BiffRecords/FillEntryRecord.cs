using System;

namespace BiffRecords
{
	/// <summary>
	/// A fill of the styles part (45): the pattern, foreground and background colours (automatic) and no gradient.
	/// </summary>
	internal class FillEntryRecord : BinaryRecord
	{
		/// <summary>
		/// pattern: 0 none, 1 solid, 17 the 12.5% grey the format requires second.
		/// </summary>
		internal FillEntryRecord(int pattern)
		{
			this.Code = 45;
			this.ExtraBytes = new byte[68];
			Array.Copy(BitConverter.GetBytes(pattern), 0, this.ExtraBytes, 0, 4);
			this.ExtraBytes[5] = 64;
			this.ExtraBytes[13] = 65;
		}
	}
}

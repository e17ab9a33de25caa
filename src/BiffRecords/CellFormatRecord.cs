using System;

namespace BiffRecords
{
	/// <summary>
	/// A cell format of the styles part (47): its parent style format, number format, font, fill and
	/// border, bottom aligned and locked.
	/// </summary>
	internal class CellFormatRecord : BinaryRecord
	{
		/// <summary>
		/// A style format has no parent (parent 0xFFFF); a cell format names the number format it sets.
		/// </summary>
		internal CellFormatRecord(int parent, int numberFormat, int font, int fill)
		{
			this.Code = 47;
			this.ExtraBytes = new byte[16];
			Array.Copy(BitConverter.GetBytes((ushort)parent), 0, this.ExtraBytes, 0, 2);
			Array.Copy(BitConverter.GetBytes((ushort)numberFormat), 0, this.ExtraBytes, 2, 2);
			Array.Copy(BitConverter.GetBytes((ushort)font), 0, this.ExtraBytes, 4, 2);
			Array.Copy(BitConverter.GetBytes((ushort)fill), 0, this.ExtraBytes, 6, 2);
			Array.Copy(BitConverter.GetBytes((ushort)0x1010), 0, this.ExtraBytes, 12, 2);
			if (parent != 0xFFFF && numberFormat != 0)
			{
				this.ExtraBytes[14] = 1;
			}
		}
	}
}

using System;

namespace BiffRecords
{
	/// <summary>
	/// A fill of the styles part (45): the pattern, foreground (style's, or automatic without a
	/// style) and background colours (automatic) and no gradient.
	/// </summary>
	internal class FillEntryRecord : BinaryRecord
	{
		/// <summary>
		/// pattern: 0 none, 1 solid, 17 the 12.5% grey the format requires second.
		/// </summary>
		internal FillEntryRecord(int pattern, Aspose.Cells.Style style, Aspose.Cells.Workbook workbook)
		{
			this.Code = 45;
			this.ExtraBytes = new byte[68];
			Array.Copy(BitConverter.GetBytes(pattern), 0, this.ExtraBytes, 0, 4);
			this.ExtraBytes[5] = 64;
			if (style != null)
			{
				BinaryRecord.WriteColor(this.ExtraBytes, 4, style.ForeInternalColor, 64, workbook);
			}
			this.ExtraBytes[13] = 65;
		}
	}
}

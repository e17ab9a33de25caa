using System;
using Aspose.Cells;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// A font of the styles part (43): height in twips, style flags, weight, script, underline, colour and name.
	/// </summary>
	internal class FontEntryRecord : BinaryRecord
	{
		internal FontEntryRecord(Font font, Workbook workbook)
		{
			this.Code = 43;
			string name = font.Name ?? "";
			this.ExtraBytes = new byte[21 + 4 + name.Length * 2];
			Array.Copy(BitConverter.GetBytes((ushort)(font.DoubleSize * 20 + 0.5)), 0, this.ExtraBytes, 0, 2);
			int flags = (font.IsItalic ? 2 : 0) | (font.IsStrikeout ? 8 : 0);
			Array.Copy(BitConverter.GetBytes((ushort)flags), 0, this.ExtraBytes, 2, 2);
			Array.Copy(BitConverter.GetBytes((ushort)(font.IsBold ? 700 : 400)), 0, this.ExtraBytes, 4, 2);
			Array.Copy(BitConverter.GetBytes((ushort)(font.IsSuperscript ? 1 : (font.IsSubscript ? 2 : 0))), 0, this.ExtraBytes, 6, 2);
			this.ExtraBytes[8] = (byte)EnumConverter.GetUnderlineCode(font.Underline);
			this.ExtraBytes[9] = 2;
			BinaryRecord.WriteColor(this.ExtraBytes, 12, font.InternalColor, 64, workbook);
			RecordHelpers.WriteString(this.ExtraBytes, 21, name);
		}
	}
}

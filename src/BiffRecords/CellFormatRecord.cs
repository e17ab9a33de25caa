using System;
using Aspose.Cells;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// A cell format of the styles part (47): its parent style format, number format, font, fill and
	/// border, the alignment and protection of its style (bottom aligned and locked without one).
	/// </summary>
	internal class CellFormatRecord : BinaryRecord
	{
		/// <summary>
		/// A style format has no parent (parent 0xFFFF) and no style; a cell format marks the
		/// settings it gives.
		/// </summary>
		internal CellFormatRecord(int parent, int numberFormat, int font, int fill, Style style)
		{
			this.Code = 47;
			this.ExtraBytes = new byte[16];
			Array.Copy(BitConverter.GetBytes((ushort)parent), 0, this.ExtraBytes, 0, 2);
			Array.Copy(BitConverter.GetBytes((ushort)numberFormat), 0, this.ExtraBytes, 2, 2);
			Array.Copy(BitConverter.GetBytes((ushort)font), 0, this.ExtraBytes, 4, 2);
			Array.Copy(BitConverter.GetBytes((ushort)fill), 0, this.ExtraBytes, 6, 2);
			int flags = 0x1010;
			if (style != null)
			{
				// Angles below zero count on from 90: -45 is 135.
				this.ExtraBytes[10] = (byte)(style.RotationAngle < 0 ? 90 - style.RotationAngle : style.RotationAngle);
				this.ExtraBytes[11] = (byte)style.IndentLevel;
				flags = EnumConverter.GetHorizontalAlignmentCode(style.HorizontalAlignment) | EnumConverter.GetVerticalAlignmentCode(style.VerticalAlignment) << 3 | (style.IsTextWrapped ? 0x40 : 0) | (style.ShrinkToFit ? 0x100 : 0) | (style.IsLocked ? 0x1000 : 0) | (style.IsFormulaHidden ? 0x2000 : 0);
				bool aligned = (flags & 0xFFF) != 0x10 || this.ExtraBytes[10] != 0 || this.ExtraBytes[11] != 0;
				this.ExtraBytes[14] = (byte)((numberFormat != 0 ? 1 : 0) | (font != 0 ? 2 : 0) | (aligned ? 4 : 0) | (fill != 0 ? 16 : 0) | ((flags & 0x3000) != 0x1000 ? 32 : 0));
			}
			Array.Copy(BitConverter.GetBytes((ushort)flags), 0, this.ExtraBytes, 12, 2);
		}
	}
}

/*
 * Builds a 30-byte record body for an axis's tick marks and tick labels. The constructor fills in
 * defaults, and WriteTickMarksAndLabels then overwrites them from an Axis. Tick mark kinds go in
 * bytes 0 and 1, label position in byte 2, label color in bytes 3 to 6 and 26 to 27, rotation in
 * byte 28, and flag bits in bytes 24 and 25. Because the writer mostly clears or sets bits rather
 * than replacing bytes, it depends on the constructor's defaults already being in place.
 */
using System;
using Aspose.Cells;
using Aspose.Cells.Charts;
using App.Helpers;

namespace Biff8Records
{
	internal class AxisTickRecord : RecordBase
	{
		internal AxisTickRecord(FileFormatType fileFormatType) : base()
		{
			method_2(4126);
			this.fileFormatType_0 = fileFormatType;
			method_0(30);
			byte_0 = new byte[30];
			// Byte 24 starts at 35, which has bits 0, 1 and 5 set. Later code changes single bits
			// of it rather than replacing it.
			byte_0[26] = 77;
			byte_0[24] = 35;
			byte_0[0] = 1;
			byte_0[2] = 1;
			byte_0[3] = 1;
		}

		internal void WriteTickMarksAndLabels(Axis axis)
		{
			// Tick kinds are stored as None 0, Inside 1, Outside 2 and Cross 3. Any other value
			// keeps the constructor default: 1 for major, 0 for minor.
			switch (axis.MajorTickMark)
			{
				case TickMarkType.Cross:
					byte_0[0] = 3;
					break;
				case TickMarkType.Inside:
					byte_0[0] = 1;
					break;
				case TickMarkType.None:
					byte_0[0] = 0;
					break;
				case TickMarkType.Outside:
					byte_0[0] = 2;
					break;
			}
			switch (axis.MinorTickMark)
			{
				case TickMarkType.Cross:
					byte_0[1] = 3;
					break;
				case TickMarkType.Inside:
					byte_0[1] = 1;
					break;
				case TickMarkType.None:
					byte_0[1] = 0;
					break;
				case TickMarkType.Outside:
					byte_0[1] = 2;
					break;
			}
			// Label positions are stored as None 0, Low 1, High 2 and NextToAxis 3. Any other
			// value keeps the default of 1.
			switch (axis.TickLabelPosition)
			{
				case TickLabelPositionType.High:
					byte_0[2] = 2;
					break;
				case TickLabelPositionType.Low:
					byte_0[2] = 1;
					break;
				case TickLabelPositionType.NextToAxis:
					byte_0[2] = 3;
					break;
				case TickLabelPositionType.None:
					byte_0[2] = 0;
					break;
			}
			TickLabels tickLabels = axis.method_14();
			if (tickLabels != null)
			{
				Font font = tickLabels.method_0();
				// A font color is written only when its index is non-negative, is not 32767 or
				// 32759, and the color is not empty. Writing it also clears bit 0 of byte 24.
				if (font != null && font.ColorIndex >= 0 && font.ColorIndex != 32767 && font.ColorIndex != 32759 && !ColorHelper.IsEmpty(font.Color))
				{
					Array.Copy(BitConverter.GetBytes((ushort)font.ColorIndex), 0, byte_0, 26, 2);
					byte_0[3] = 1;
					byte_0[4] = font.Color.R;
					byte_0[5] = font.Color.G;
					byte_0[6] = font.Color.B;
					byte_0[24] = (byte)(byte_0[24] & 254);
				}
				// Rotation is stored only for angles from -90 to 90 or for 255. Negative angles
				// map above 90, so -45 becomes 135. When method_8 is true, 255 is stored instead.
				if ((tickLabels.RotationAngle >= -90 && tickLabels.RotationAngle <= 90) || tickLabels.RotationAngle == 255)
				{
					if (tickLabels.method_8())
					{
						byte_0[28] = 255;
					}
					else if (tickLabels.RotationAngle < 0)
					{
						byte_0[28] = (byte)(90 - tickLabels.RotationAngle);
					}
					else
					{
						byte_0[28] = (byte)tickLabels.RotationAngle;
					}
				}
				// Bits 2 and 3 of byte 24 follow the angle: 90 sets bit 3, -90 sets both, and 255
				// or a true method_8 sets bit 2. Bit 5 is cleared in every case except angle 0
				// with method_5 true.
				if (tickLabels.method_8())
				{
					byte_0[24] = (byte)(byte_0[24] | 4);
					byte_0[24] = (byte)(byte_0[24] & 223);
				}
				else
				{
					switch (tickLabels.RotationAngle)
					{
						case 0:
							byte_0[24] = (byte)(byte_0[24] & 243);
							if (!tickLabels.method_5())
							{
								byte_0[24] = (byte)(byte_0[24] & 223);
							}
							break;
						case -90:
							byte_0[24] = (byte)(byte_0[24] | 12);
							byte_0[24] = (byte)(byte_0[24] & 223);
							break;
						case 255:
							byte_0[24] = (byte)(byte_0[24] | 4);
							byte_0[24] = (byte)(byte_0[24] & 223);
							break;
						case 90:
							byte_0[24] = (byte)(byte_0[24] | 8);
							byte_0[24] = (byte)(byte_0[24] & 223);
							break;
						default:
							byte_0[24] = (byte)(byte_0[24] & 243);
							byte_0[24] = (byte)(byte_0[24] & 223);
							break;
					}
				}
				// Only LeftToRight (bit 6) and RightToLeft (bit 7) set anything in byte 25; other
				// directions leave it at zero.
				switch (tickLabels.TextDirection)
				{
					case TextDirectionType.LeftToRight:
						byte_0[25] = (byte)(byte_0[25] | 64);
						break;
					case TextDirectionType.RightToLeft:
						byte_0[25] = (byte)(byte_0[25] | 128);
						break;
				}
				// Both modes clear bit 1 of byte 24. Byte 3 becomes 2 for Opaque and 1 for
				// Transparent, replacing the 1 written with the font color.
				switch (tickLabels.BackgroundMode)
				{
					case BackgroundMode.Opaque:
						byte_0[24] = (byte)(byte_0[24] & 253);
						byte_0[3] = 2;
						break;
					case BackgroundMode.Transparent:
						byte_0[24] = (byte)(byte_0[24] & 253);
						byte_0[3] = 1;
						break;
				}
			}
		}
	}
}

/*
 * Builds a style record from the parts of a Style that are flagged as modified. SetStyle collects
 * one small byte array per property, each beginning with a two-byte property type and its total
 * size. It then sums their lengths and writes an 18-byte header, followed by the properties in the
 * order they were collected. The colour and border helpers build their bytes in recordData through
 * WriteColor. For that reason, recordData is allocated for the final record only after every
 * property exists.
 */
using System;
using System.Collections;
using Aspose.Cells;
using PivotTableWriting;
namespace Biff8Records
{
	internal class StyleRecord : RecordBase
	{
		private ArrayList properties;
		internal StyleRecord()
		{
			SetCode(2189);
		}
		internal void SetStyle(Style style, bool isExtended, Workbook workbook)
		{
			properties = new ArrayList();
			// Size of the fixed header ahead of the property list; each property's array length is
			// added below.
			int length = 18;
			Aspose.Cells.Font font;
			bool isModified;
			// Font attributes are considered only when a font exists and the font as a whole is
			// flagged; each attribute then also needs its own flag.
			if (style.GetFontOrNull() != null && style.IsModified(StyleModifyFlag.Font))
			{
				font = style.Font;
				isModified = style.IsModified(StyleModifyFlag.FontColor);
				if (isModified)
				{
					properties.Add(CreateColorProperty(5, font.InternalColor, font.ColorIndex, convert: false, workbook));
				}
				isModified = style.IsModified(StyleModifyFlag.FontName);
				if (isModified && font.Name != null)
				{
					properties.Add(CreateStringProperty(24, font.Name));
				}
				isModified = style.IsModified(StyleModifyFlag.FontWeight);
				if (isModified)
				{
					properties.Add(CreateUShortProperty(25, (ushort)font.Weight));
				}
				isModified = style.IsModified(StyleModifyFlag.FontUnderline);
				if (isModified)
				{
					properties.Add(CreateUShortProperty(26, (ushort)EnumConverter.GetUnderlineCode(font.Underline)));
				}
				isModified = style.IsModified(StyleModifyFlag.FontScript);
				if (isModified)
				{
					properties.Add(CreateUShortProperty(27, font.GetScriptKind()));
				}
				// The scheme property is added whenever a scheme type is set, with no modify flag
				// checked.
				if (style.Font.GetSchemeType() != null)
				{
					properties.Add(CreateByteProperty(37, EnumConverter.GetFontSchemeCode(style.Font.GetSchemeType())));
				}
				isModified = style.IsModified(StyleModifyFlag.FontItalic);
				if (isModified)
				{
					properties.Add(CreateBoolProperty(28, font.IsItalic));
				}
				isModified = style.IsModified(StyleModifyFlag.FontStrike);
				if (isModified)
				{
					properties.Add(CreateBoolProperty(29, font.IsStrikeout));
				}
				isModified = style.IsModified(StyleModifyFlag.FontFamily);
				if (isModified)
				{
					properties.Add(CreateByteProperty(35, font.GetFamily()));
				}
				isModified = style.IsModified(StyleModifyFlag.FontSize);
				if (isModified)
				{
					// Font size is stored as a four-byte value in twips.
					properties.Add(CreateIntProperty(36, font.GetSizeInTwips()));
				}
			}
			isModified = style.IsModified(StyleModifyFlag.NumberFormat);
			if (isModified)
			{
				int numberFormatIndex = style.GetNumberFormatIndex();
				// style.Custom must not be null here, because CreateStringProperty reads its
				// Length; the format string and its index are both written.
				properties.Add(CreateStringProperty(38, style.Custom));
				properties.Add(CreateUShortProperty(41, (ushort)numberFormatIndex));
			}
			// Fill properties sit behind one combined check, then pattern, foreground and
			// background are each added only if their own flag is set.
			isModified = style.IsModified(StyleModifyFlag.Pattern) || style.IsModified(StyleModifyFlag.ForegroundColor) || style.IsModified(StyleModifyFlag.BackgroundColor);
			if (isModified)
			{
				int pattern = EnumConverter.GetPatternCode(style.Pattern);
				isModified = style.IsModified(StyleModifyFlag.Pattern);
				if (isModified)
				{
					properties.Add(CreateByteProperty(0, (byte)pattern));
				}
				isModified = style.IsModified(StyleModifyFlag.ForegroundColor);
				if (isModified)
				{
					properties.Add(CreateColorProperty(1, style.ForeInternalColor, style.GetForegroundColorIndex(), convert: false, workbook));
				}
				isModified = style.IsModified(StyleModifyFlag.BackgroundColor);
				if (isModified)
				{
					properties.Add(CreateColorProperty(2, style.BackgroundInternalColor, style.GetBackgroundColorIndex(), convert: false, workbook));
				}
			}
			isModified = style.IsModified(StyleModifyFlag.TextDirection);
			if (isModified)
			{
				properties.Add(CreateByteProperty(15, (byte)EnumConverter.GetHorizontalAlignmentCode(style.HorizontalAlignment)));
				properties.Add(CreateByteProperty(16, (byte)EnumConverter.GetVerticalAlignmentCode(style.VerticalAlignment)));
				int rotation = style.RotationAngle;
				if (rotation < 0)
				{
					// Negative angles are stored above 90: −45 becomes 90 + 45 = 135.
					rotation = 90 - rotation;
				}
				properties.Add(CreateByteProperty(17, (byte)rotation));
				properties.Add(CreateUShortProperty(18, (ushort)style.IndentLevel));
				// Text direction values other than left-to-right and right-to-left add no
				// property.
				if (style.TextDirection == TextDirectionType.LeftToRight)
				{
					properties.Add(CreateByteProperty(19, 1));
				}
				else if (style.TextDirection == TextDirectionType.RightToLeft)
				{
					properties.Add(CreateByteProperty(19, 2));
				}
				properties.Add(CreateBoolProperty(20, style.IsTextWrapped));
				properties.Add(CreateBoolProperty(22, style.ShrinkToFit));
			}
			isModified = style.IsModified(StyleModifyFlag.Borders);
			if (isModified && style.GetBorders() != null)
			{
				// Each side is written only when its own flag is set, with property types 6, 7, 8,
				// 9, 13 and 14 for top, bottom, left, right, diagonal up and diagonal down.
				App.Conditional.BorderSet borderCollection = style.GetBorders();
				App.Conditional.BorderSide border = borderCollection[BorderType.TopBorder];
				isModified = style.IsModified(StyleModifyFlag.TopBorder);
				if (isModified)
				{
					properties.Add(CreateBorderProperty(6, BorderType.TopBorder, border, style, convert: false, workbook));
				}
				border = borderCollection[BorderType.BottomBorder];
				isModified = style.IsModified(StyleModifyFlag.BottomBorder);
				if (isModified)
				{
					properties.Add(CreateBorderProperty(7, BorderType.BottomBorder, border, style, convert: false, workbook));
				}
				border = borderCollection[BorderType.LeftBorder];
				isModified = style.IsModified(StyleModifyFlag.LeftBorder);
				if (isModified)
				{
					properties.Add(CreateBorderProperty(8, BorderType.LeftBorder, border, style, convert: false, workbook));
				}
				border = borderCollection[BorderType.RightBorder];
				isModified = style.IsModified(StyleModifyFlag.RightBorder);
				if (isModified)
				{
					properties.Add(CreateBorderProperty(9, BorderType.RightBorder, border, style, convert: false, workbook));
				}
				border = borderCollection[BorderType.DiagonalUp];
				isModified = style.IsModified(StyleModifyFlag.DiagonalUpBorder);
				if (isModified)
				{
					properties.Add(CreateBorderProperty(13, BorderType.DiagonalUp, border, style, convert: false, workbook));
				}
				border = borderCollection[BorderType.DiagonalDown];
				isModified = style.IsModified(StyleModifyFlag.DiagonalDownBorder);
				if (isModified)
				{
					properties.Add(CreateBorderProperty(14, BorderType.DiagonalDown, border, style, convert: false, workbook));
				}
			}
			isModified = style.IsModified(StyleModifyFlag.Locked);
			if (isModified)
			{
				// One Locked flag covers both the locked and the formula-hidden properties.
				properties.Add(CreateBoolProperty(43, style.IsLocked));
				properties.Add(CreateBoolProperty(44, style.IsFormulaHidden));
			}
			foreach (byte[] item in properties)
			{
				length += item.Length;
			}
			// This allocation must come after the property loop above, because the colour and
			// border helpers replace recordData while building their arrays.
			recordData = new byte[length];
			SetLength((short)length);
			recordData[0] = 141;
			recordData[1] = 8;
			if (isExtended)
			{
				recordData[12] |= 2;
			}
			recordData[12] = 3;
			// The property count goes in bytes 16 and 17, and the properties follow back to back
			// from offset 18.
			Array.Copy(BitConverter.GetBytes(properties.Count), 0, recordData, 16, 2);
			int offset = 18;
			foreach (byte[] item2 in properties)
			{
				Array.Copy(item2, 0, recordData, offset, item2.Length);
				offset += item2.Length;
			}
		}
		private byte[] CreateBoolProperty(int type, bool value)
		{
			return CreateByteProperty(type, (byte)(value ? 1u : 0u));
		}
		/// <summary>
		/// Five-byte property: type in bytes 0 and 1, total size in byte 2, byte 3 zero, and the
		/// value in byte 4; the ushort and int helpers use the same layout with 6 and 8 bytes.
		/// </summary>
		private byte[] CreateByteProperty(int type, byte value)
		{
			byte[] array = new byte[5];
			Array.Copy(BitConverter.GetBytes((ushort)type), 0, array, 0, 2);
			array[2] = 5;
			array[4] = value;
			return array;
		}
		private byte[] CreateUShortProperty(int type, ushort value)
		{
			byte[] array = new byte[6];
			Array.Copy(BitConverter.GetBytes((ushort)type), 0, array, 0, 2);
			array[2] = 6;
			Array.Copy(BitConverter.GetBytes(value), 0, array, 4, 2);
			return array;
		}
		private byte[] CreateIntProperty(int type, int value)
		{
			byte[] array = new byte[8];
			Array.Copy(BitConverter.GetBytes((ushort)type), 0, array, 0, 2);
			array[2] = 8;
			Array.Copy(BitConverter.GetBytes(value), 0, array, 4, 4);
			return array;
		}
		private byte[] CreateColorProperty(int type, InternalColor color, int colorIndex, bool convert, Workbook workbook)
		{
			// This writes into the record's own recordData field and returns it, so recordData holds the
			// last property built until SetStyle replaces it.
			recordData = new byte[12];
			Array.Copy(BitConverter.GetBytes((ushort)type), 0, recordData, 0, 2);
			recordData[2] = 12;
			// With convert set, only the marker in byte 4 is written and the remaining colour
			// bytes stay zero.
			if (convert)
			{
				recordData[4] = 4;
				return recordData;
			}
			WriteColor(recordData, 4, color, 64, workbook);
			return recordData;
		}
		/// <summary>
		/// Layout: type, total size, character count, then UTF-16 text; for "Arial" the array is 6
		/// + 5 × 2 = 16 bytes.
		/// </summary>
		private byte[] CreateStringProperty(int type, string value)
		{
			byte[] array = new byte[6 + value.Length * 2];
			Array.Copy(BitConverter.GetBytes((ushort)type), 0, array, 0, 2);
			Array.Copy(BitConverter.GetBytes((ushort)array.Length), 0, array, 2, 2);
			Array.Copy(BitConverter.GetBytes((ushort)value.Length), 0, array, 4, 2);
			byte[] bytes = System.Text.Encoding.Unicode.GetBytes(value);
			Array.Copy(bytes, 0, array, 6, bytes.Length);
			return array;
		}
		private byte[] CreateBorderProperty(int type, BorderType borderType, App.Conditional.BorderSide border, Style style, bool convert, Workbook workbook)
		{
			// Fourteen bytes: the colour block at 4 to 11 from WriteColor, then the line style
			// code in bytes 12 and 13.
			recordData = new byte[14];
			Array.Copy(BitConverter.GetBytes((ushort)type), 0, recordData, 0, 2);
			recordData[2] = 14;
			if (convert)
			{
				recordData[4] = 4;
			}
			else
			{
				WriteColor(recordData, 4, border.Color, 64, workbook);
			}
			int value = EnumConverter.GetBorderLineCode(border.LineType);
			Array.Copy(BitConverter.GetBytes((ushort)value), 0, recordData, 12, 2);
			return recordData;
		}
		/// <summary>
		/// The colour writes go to recordData rather than the buffer argument, so callers rely on
		/// recordData being the target array.
		/// </summary>
		internal void WriteColor(byte[] buffer, int offset, InternalColor color, int autoIndex, Workbook workbook)
		{
			if (color.IsAutomatic())
			{
				// An automatic colour writes 1 and the autoIndex value, leaving the tint and RGB
				// bytes zero.
				recordData[offset] = 1;
				Array.Copy(BitConverter.GetBytes((ushort)autoIndex), 0, recordData, offset + 1, 2);
				return;
			}
			// The type byte is the colour type code shifted left by one, plus 1 for every type
			// except RGB: RGB (2) gives 4, and Theme (3) gives 7.
			if (color.ColorType == ColorType.RGB)
			{
				recordData[offset] = (byte)(GetColorTypeCode(color.ColorType) << 1);
			}
			else
			{
				recordData[offset] = (byte)((GetColorTypeCode(color.ColorType) << 1) + 1);
			}
			recordData[offset + 1] = (byte)color.GetColorValue();
			// Tint is scaled to a signed 16-bit value: a tint of 0.5 gives 16383.5, which the cast
			// truncates to 16383.
			Array.Copy(BitConverter.GetBytes((short)(color.Tint * 32767.0)), 0, recordData, offset + 2, 2);
			int rgb = color.GetRgbValue(workbook);
			// Bits 16 to 23, 8 to 15 and 0 to 7 of the RGB value go to block bytes 4, 5 and 6,
			// followed by 255.
			recordData[offset + 4] = (byte)((rgb & 16711680) >> 16);
			recordData[offset + 5] = (byte)((rgb & 65280) >> 8);
			recordData[offset + 6] = (byte)(rgb & 255);
			recordData[offset + 7] = byte.MaxValue;
		}
		internal byte GetColorTypeCode(ColorType colorType)
		{
			switch (colorType)
			{
			case ColorType.Automatic:
				return 0;
			case ColorType.AutomaticIndex:
				return 4;
			case ColorType.RGB:
				return 2;
			case ColorType.IndexedColor:
				return 1;
			case ColorType.Theme:
				return 3;
			// Unlisted colour types fall back to 4, the same code as AutomaticIndex.
			default:
				return 4;
			}
		}
	}
}

/*
 * Serializes a style into one body: a six-byte header followed by a list of typed property
 * entries. SetStyle checks each modify flag and builds one entry per changed property through the
 * Write helpers. It then sums the entry sizes, allocates the body and copies the entries in order.
 * Each entry starts with a two-byte type code and its own total length, and its value starts at
 * offset 4. String entries differ: their length is two bytes wide and a character count sits
 * before the text.
 */
using System;
using Aspose.Cells;
using System.Collections;
using App.Records;
using App.Conditional;
using PivotTableWriting;

namespace BiffRecords
{
    /// <summary>
    /// Style record writer
    /// </summary>
    class StyleRecord : BinaryRecord
    {
        /// <summary>
        /// Holds the entries built by the latest SetStyle call, in write order. Each call replaces
        /// the list.
        /// </summary>
        private ArrayList arList;

        internal StyleRecord()
        {
            this.Code = 507;
        }

        internal void SetStyle(Style style, bool isBuiltIn,Workbook workbook)
        {
            arList = new ArrayList();
            // Starts at the six header bytes: flag bytes 0-1, two bytes left zero, and the entry
            // count at 4-5.
            int len =6;
            Font ft;
            // Font entries are written only when the style has its own font and the font flag is
            // set. Each font sub-property then needs its own flag as well.
            if(style.GetFontOrNull()!=null && style.IsModified(StyleModifyFlag.Font))
            {
                ft = style.Font;
                if(style.IsModified(StyleModifyFlag.FontColor))
                    arList.Add( WriteFontRecord(0x05,ft.InternalColor,ft.ColorIndex,false,workbook));
                
                if(style.IsModified(StyleModifyFlag.FontName)&&ft.Name!=null)
                    arList.Add(WriteString(0x0018,ft.Name));

                if(style.IsModified(StyleModifyFlag.FontWeight))
                    arList.Add(WriteUShort(0x0019,(ushort)ft.Weight));

                if(style.IsModified(StyleModifyFlag.FontUnderline))
                    arList.Add(WriteUShort(0x001A,(ushort)EnumConverter.GetUnderlineCode(ft.Underline)));

                if(style.IsModified(StyleModifyFlag.FontScript))
                    arList.Add(WriteUShort(0x001B,ft.GetScriptKind()));
                // The font scheme entry depends only on the font having a scheme type, not on any
                // modify flag.
                if(style.Font.GetSchemeType()!=null)
                    arList.Add(WriteByte(0x0025,EnumConverter.GetFontSchemeCode(style.Font.GetSchemeType())));

                if(style.IsModified(StyleModifyFlag.FontItalic))
                    arList.Add(WriteBoolean(0x001C,ft.IsItalic));

                if(style.IsModified(StyleModifyFlag.FontStrike))
                    arList.Add(WriteBoolean(0x1D,ft.IsStrikeout ));
                
                if(style.IsModified(StyleModifyFlag.FontFamily))
                    arList.Add(WriteByte(0x0023,ft.GetFamily()));

                if(style.IsModified(StyleModifyFlag.FontSize))
                    arList.Add(WriteInt(0x0024,ft.GetSizeInTwips()));

            }
            if(style.IsModified(StyleModifyFlag.NumberFormat))// NumberFormat
            {
                // The format index is stored as a two-byte value in entry 0x29, after the format
                // string entry.
                int nf = style.GetNumberFormatIndex();
                
                // The custom format string (empty for a built-in format) and the format index are
                // both written.
                arList.Add(WriteString(0x0026,style.Custom ?? ""));
                arList.Add(WriteUShort(0x0029,(ushort)nf));
            }
            // A gradient fill is written even when none of the three fill flags is set.
            if(style.IsModified(StyleModifyFlag.Pattern) ||style.IsModified(StyleModifyFlag.ForegroundColor) ||style.IsModified(StyleModifyFlag.BackgroundColor)||style.IsGradient)
            {
                if(style.IsGradient)
                {
                    FillStyle fill = FillStyle.Load(style);
                    GradientData g = fill.gr;
                    arList.Add(WriteGradient(0x0003,g));
                    if(g.stoppoints != null)//Stop point Color 
                    {
                        // Writes one 0x04 entry per stop, pairing stoppoints[i] with
                        // stopColors[i], so stopColors needs at least as many items as stoppoints.
                        int count = g.stoppoints.Length;
                        for(int i = 0;i<count;i++)
                            arList.Add(WriteGrad(0x0004,g.stoppoints[i],g.stopColors[i],workbook));
                    }
                }
                else
                {
                    // Pattern, foreground and background each need their own flag. A set
                    // foreground flag alone writes only the 0x01 entry.
                    int patternValue = EnumConverter.GetPatternCode(style.Pattern);
                    if(style.IsModified(StyleModifyFlag.Pattern)) // Pattern
                        arList.Add( WriteByte(0x0000,(byte)patternValue));
                    if(style.IsModified(StyleModifyFlag.ForegroundColor)) // Foreground
                        arList.Add( WriteFontRecord(0x0001,style.ForeInternalColor,style.GetForegroundColorIndex(),false,workbook));
                    if(style.IsModified(StyleModifyFlag.BackgroundColor))
                        arList.Add( WriteFontRecord(0x0002,style.BackgroundInternalColor,style.GetBackgroundColorIndex(),false,workbook));
                }
            }
            // All alignment entries (0x0F through 0x16) are written together under the
            // TextDirection flag.
            if(style.IsModified(StyleModifyFlag.TextDirection))
            {
                arList.Add(WriteByte(0x000F,(byte)EnumConverter.GetHorizontalAlignmentCode(style.HorizontalAlignment)));
                arList.Add(WriteByte(0x0010,(byte)EnumConverter.GetVerticalAlignmentCode(style.VerticalAlignment)));
                // Negative angles become 90 minus the angle, so -45 becomes 135. Non-negative
                // angles pass through unchanged, and the result is stored in one byte.
                int ang = style.RotationAngle;
                if(ang<0)
                    ang = 90-ang;

                arList.Add(WriteByte(0x0011,(byte)ang));
                arList.Add(WriteUShort(0x0012,(ushort)style.IndentLevel));
                // Left-to-right writes 1 and right-to-left writes 2. Any other direction writes no
                // 0x13 entry.
                if( style.TextDirection == TextDirectionType.LeftToRight )
                {
                    arList.Add(WriteByte(0x0013, 0x0001));
                }
                else if( style.TextDirection == TextDirectionType.RightToLeft)
                {
                    arList.Add(WriteByte(0x0013, 0x0002));
                }
                arList.Add(WriteBoolean(0x0014,style.IsTextWrapped));
                arList.Add(WriteBoolean(0x0016,style.ShrinkToFit));
            }
            // Each side is looked up, but it gets an entry only when its own side flag is set as
            // well as the Borders flag.
            if(style.IsModified(StyleModifyFlag.Borders) && style.GetBorders()!=null)
            {
                BorderSet bdc = style.GetBorders();
                BorderSide bd = bdc[BorderType.TopBorder];
                if(style.IsModified(StyleModifyFlag.TopBorder)) // TopBorder
                    arList.Add(WriteBordRecord(0x0006,BorderType.TopBorder,bd,style,false,workbook));
                bd = bdc[BorderType.BottomBorder];
                if(style.IsModified(StyleModifyFlag.BottomBorder))  // BottomBorder
                    arList.Add(WriteBordRecord(0x0007,BorderType.BottomBorder,bd,style,false,workbook));
                bd = bdc[BorderType.LeftBorder];
                if(style.IsModified(StyleModifyFlag.LeftBorder))  //LeftBorder
                    arList.Add(WriteBordRecord(0x0008,BorderType.LeftBorder,bd,style,false,workbook));
                bd = bdc[BorderType.RightBorder];
                if(style.IsModified(StyleModifyFlag.RightBorder))  // RightBorder
                    arList.Add(WriteBordRecord(0x0009,BorderType.RightBorder,bd,style,false,workbook));
                bd = bdc[BorderType.DiagonalUp];
                if(style.IsModified(StyleModifyFlag.DiagonalUpBorder)) // Diagonaol Up
                    arList.Add(WriteBordRecord(0x000D,BorderType.DiagonalUp,bd,style,false,workbook));
                bd = bdc[BorderType.DiagonalDown];
                if(style.IsModified(StyleModifyFlag.DiagonalDownBorder)) // Diagonal Down
                    arList.Add(WriteBordRecord(0x000E,BorderType.DiagonalDown,bd,style,false,workbook));
            }
            //Locked && HideForumula
            if(style.IsModified(StyleModifyFlag.Locked))
            {
                // Lock state and formula hiding are written as a pair under the Locked flag alone.
                arList.Add(WriteBoolean(0x002B,style.IsLocked));
                arList.Add(WriteBoolean(0x002C,style.IsFormulaHidden));

            }
            // For example, a style with only the Locked flag has two 5-byte entries, so the body
            // is 6 + 10 = 16 bytes.
            foreach(byte[] bss in arList)
                    len += bss.Length;

            // The body must be allocated only after every entry is built, because WriteFontRecord
            // and WriteBordRecord use ExtraBytes as their working array and would otherwise
            // overwrite it.
            this.ExtraBytes = new byte[len];

            if(isBuiltIn)
                this.ExtraBytes[0] =0x040;
            int outs = 2;
			
			// The top bit of byte 1 is set for styles that are not custom styles.
			if (!style.IsCustomStyle())
			{
				ExtraBytes[1] |= 128;
			}

            // Skips bytes 2-3, which stay zero, so the entry count lands at offset 4.
            outs+=2;
            Array.Copy(BitConverter.GetBytes(arList.Count), 0, this.ExtraBytes, outs, 2);
            outs+= 2;
            // Entries are copied in the order they were added, starting right after the header.
            foreach(byte[] bs in arList)
            {
                Array.Copy(bs, 0, this.ExtraBytes, outs, bs.Length);
                outs+= bs.Length;
            }

        }
        /// <summary>
        /// Builds a 22-byte gradient stop entry: the stop position as a double at 6, and the stop
        /// color at 14 with flag 0x40.
        /// </summary>
        byte[] WriteGrad(int type, double point, InternalColor color,Workbook workbook)
        {

            byte[] data = new byte[22];
            Array.Copy(BitConverter.GetBytes((ushort)type), 0, data, 0, 2);
            data[2] = (byte)data.Length;
            Array.Copy(BitConverter.GetBytes((double)point), 0, data, 6, 8);
            WriteColor(data, 14, color, 0x40, workbook);
            return data;
        }
        /// <summary>
        /// Builds a 48-byte gradient entry. Bytes 4-7 hold 1 for a "path" gradient, else 0, and
        /// five doubles follow from offset 8: shading, augment, x, y and bottom.
        /// </summary>
        byte[] WriteGradient(int type,GradientData gd)
        {
            byte[] ret =new byte[48];
            Array.Copy(BitConverter.GetBytes((ushort)type),0 , ret, 0,2);
            ret[2] = (byte)ret.Length;
            if(gd.type == "path")
                Array.Copy(BitConverter.GetBytes((int)1),0 , ret, 4, 4);

            Array.Copy(BitConverter.GetBytes((double)gd.shading), 0, ret, 8, 8);
            Array.Copy(BitConverter.GetBytes((double)gd.augment), 0, ret, 16, 8);
            Array.Copy(BitConverter.GetBytes((double)gd.x ), 0, ret, 24, 8);
            Array.Copy(BitConverter.GetBytes((double)gd.y ), 0, ret, 32, 8);
            Array.Copy(BitConverter.GetBytes((double)gd.bottom ), 0, ret, 40, 8);

            return ret;
        }

        /// <summary>
        /// Writes a one-byte entry with 1 for true and 0 for false.
        /// </summary>
        byte[] WriteBoolean(int type, bool vl)
        {

            return WriteByte(type,(byte)(vl==true?1:0));

        }

        /// <summary>
        /// Builds a 5-byte entry: type at 0, length 5 in byte 2, byte 3 zero, and the value at 4.
        /// </summary>
        byte[] WriteByte(int type,byte vl)
        {
            byte[] data = new byte[5];
            Array.Copy(BitConverter.GetBytes((ushort)type),0 , data,0,2);
            data[2] = (byte)data.Length;
            data[4] = vl;
            return data;

        }
        /// <summary>
        /// Builds a 6-byte entry with a two-byte value at offset 4.
        /// </summary>
        byte[] WriteUShort(int type, ushort vl)
        {
            byte[] data = new byte[6];
            Array.Copy(BitConverter.GetBytes((ushort)type),0 , data,0,2);
            data[2] = (byte)data.Length;
            Array.Copy(BitConverter.GetBytes((ushort)vl), 0, data, 4, 2);
            return data;               
        }

        /// <summary>
        /// Builds an 8-byte entry with a four-byte value at offset 4, used for the font size in
        /// twips.
        /// </summary>
        byte[] WriteInt(int type, int vl)
        {
            byte[] data = new byte[8];
            Array.Copy(BitConverter.GetBytes((ushort)type),0 , data,0,2);
            data[2] = (byte)data.Length;
            Array.Copy(BitConverter.GetBytes((int)vl), 0, data, 4, 4);
            return data;               
        }

        /// <summary>
        /// Builds a 12-byte color entry. When isAuto is set, byte 4 gets 0x04 and no color is
        /// written; otherwise the color fills bytes 4-11 with flag 0x40.
        /// </summary>
        byte[] WriteFontRecord(int type, InternalColor business, int number, bool isAuto, Workbook workbook)
        {

            ExtraBytes = new byte[12];
            Array.Copy(BitConverter.GetBytes((ushort)type),0 , ExtraBytes,0,2);
            ExtraBytes[2] = (byte)ExtraBytes.Length;
            
            if (isAuto)
            {

                ExtraBytes[4] = 0x04;
            }
            else
            {
                WriteColor(ExtraBytes, 4, business, 0x40, workbook);
            }
            return ExtraBytes;
        }

        /// <summary>
        /// Builds a string entry of 6 + 2 × length bytes, with the total length at 2-3, the
        /// character count at 4-5 and UTF-16 text from 6. For example, "Arial" gives 16 bytes. vl
        /// must not be null, which is why the callers check for null or substitute "".
        /// </summary>
        byte[] WriteString(int type, string vl)
        {
            byte[] data =new byte[6 + vl.Length*2];
            Array.Copy(BitConverter.GetBytes((ushort)type), 0, data, 0, 2);
            Array.Copy(BitConverter.GetBytes((ushort)data.Length), 0, data, 2, 2);
            Array.Copy(BitConverter.GetBytes((ushort)vl.Length), 0, data, 4, 2);
            byte[] byss = System.Text.Encoding.Unicode.GetBytes(vl);
            Array.Copy(byss, 0, data, 6, byss.Length);
            return data;                
        }

        /// <summary>
        /// Builds a 14-byte border entry: the side's color at 4 (or 0x04 when isAuto is set) and
        /// the line style code in bytes 12-13.
        /// </summary>
        byte[] WriteBordRecord(int type, BorderType idx, BorderSide bd,Style style,bool isAuto,Workbook workbook)
        {
            ExtraBytes = new byte[14];
            Array.Copy(BitConverter.GetBytes((ushort)type),0 , ExtraBytes,0,2);
            ExtraBytes[2] = (byte)ExtraBytes.Length;

            if (isAuto)
            {
                ExtraBytes[4] = 0x04;
            }
            else
            {
                WriteColor(ExtraBytes, 4, bd.Color,0x40, workbook);
            }
            int outvalue = EnumConverter.GetBorderLineCode(bd.LineType);
            Array.Copy(BitConverter.GetBytes((ushort)outvalue), 0, ExtraBytes, 12, 2);
            return ExtraBytes;
        }


    }



}

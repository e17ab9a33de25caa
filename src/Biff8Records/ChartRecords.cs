/*
 * Builds the fixed-layout byte payloads of several chart records from chart object-model values.
 * Each class sets its record id through method_2, sizes its payload through method_0 and fills
 * byte_0 at fixed offsets, writing multi-byte values with BitConverter in the machine's byte
 * order. DataLabelsRecord carries most of the logic. Its constructor writes defaults, then
 * WriteDataLabels, WriteTitle or WriteDisplayUnitLabel overwrite the layout bytes and OR in flag
 * bits, sharing WriteFrame, WriteFontColor and WriteBackgroundMode. Call order matters, because
 * later steps OR or mask bits on bytes that earlier steps reset to fixed bases. LabelTypeRecord,
 * LayoutRecord and DisplayUnitRecord allocate their buffer only in their setter, and each call
 * replaces it.
 */
using System;
using System.Text;
using System.Data;
using Aspose.Cells.Drawing;
using System.Security;
using Aspose.Cells;
using System.Drawing;
using Aspose.Cells.Charts;
using Aspose.Cells.Rendering;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Xml.Serialization;
using App.Formatting.Tokens;
using App.Helpers;
namespace Biff8Records
{
    /// <summary>
    /// Summary description for SeriesNameRecord.
    /// </summary>
    internal class SeriesNameRecord : RecordBase
    {
        /// <summary>
        /// The payload is a 4-byte header followed by the name as UTF-16 little-endian text, or the
        /// 4-byte header alone when the name is null or empty.
        /// </summary>
        internal SeriesNameRecord(FileFormatType fileFormatType, string seriesName)
        {
            this.method_2(0x100d);
            this.fileFormatType_0 = fileFormatType;
            if (((seriesName != null) && (seriesName != "")) && (seriesName != null))
            {
                // The character count is stored in the single byte at offset 2, so 255 characters
                // is the largest name accepted; 256 throws before any buffer is built.
                if (seriesName.Length > 0xff)
                {
                    throw new CellsException(ExceptionType.InvalidData, "Series name is too long.");
                }
                // Encoding.Unicode gives two bytes per UTF-16 code unit. For example, "Sales"
                // gives 10 bytes and a payload length of 14.
                byte[] bytes = Encoding.Unicode.GetBytes(seriesName);
                this.method_0((short) (4 + bytes.Length));
                this.byte_0 = new byte[(int) this.Length];
                // Byte 2 holds string.Length, which counts UTF-16 code units, so a surrogate pair
                // counts as two. Byte 3 is set to 1 next to it.
                this.byte_0[2] = (byte) seriesName.Length;
                this.byte_0[3] = 1;
                Array.Copy(bytes, 0, this.byte_0, 4, bytes.Length);
            }
            else
            {
                // An empty or null name yields four zero bytes with no text, and the character
                // count stays 0.
                this.method_0(4);
                this.byte_0 = new byte[4];
            }
        }
    }

    /// <summary>
    /// Summary description for DataLabelsRecord.
    /// </summary>
    internal class DataLabelsRecord : RecordBase
    {
        /// <summary>
        /// The constructor fills a 32-byte buffer with defaults that the Write methods later
        /// overwrite or OR into. Bytes 0 and 1 start at 2, which the alignment switches keep when
        /// the alignment matches none of their cases.
        /// </summary>
        internal DataLabelsRecord(FileFormatType fileFormatType)
        {
            this.method_2(0x1025);
            this.fileFormatType_0 = fileFormatType;
            this.method_0(0x20);
            this.byte_0 = new byte[(int) this.Length];
            this.byte_0[0] = 2;
            this.byte_0[1] = 2;
            // WriteFrame compares byte 2 with 1 to choose its first result value, and
            // WriteBackgroundMode changes it to 2 for opaque backgrounds.
            this.byte_0[2] = 1;
            this.byte_0[8] = 0xd6;
            this.byte_0[9] = 0xff;
            this.byte_0[10] = 0xff;
            this.byte_0[11] = 0xff;
            this.byte_0[12] = 0xba;
            this.byte_0[13] = 0xff;
            this.byte_0[14] = 0xff;
            this.byte_0[15] = 0xff;
            this.byte_0[0x18] = 0xb1;
            this.byte_0[0x1a] = 0x4d;
            this.byte_0[0x1c] = 80;
            this.byte_0[0x1d] = 0x1a;
        }

        /// <summary>
        /// Write DataLabels data.
        /// </summary>
        internal void WriteDataLabels(DataLabels dataLabels)
        {
            // WriteTextLayout, called next, sets byte 0x18 to 0x91 and bytes 0x1c and 0x1d to
            // fixed bases. Every flag set below is ORed onto or masked from those bases.
            this.byte_0[0x1c] = (byte) (this.byte_0[0x1c] | 0x80);
            this.byte_0[0x1d] = (byte) (this.byte_0[0x1d] | 0x3a);
            this.WriteTextLayout(dataLabels);
            // The owning object chooses the path. A trendline label takes only the layout and a
            // fixed 0x40 in byte 0x19, then returns before any content or position flags. A series
            // label also gets bit 0x10 in byte 0x18.
            object parent = dataLabels.method_77();
            if (parent is Trendline)
            {
                this.byte_0[0x19] = (byte) 0x40;
                return;
            }
            if (parent is Series)
            {
                this.byte_0[0x18] = (byte) (this.byte_0[0x18] | 0x10);
            }
            // Masking with 7 keeps only the low three bits, so bits 0x08 to 0x80 of byte 0x19 are
            // rebuilt from the Show* properties below.
            this.byte_0[0x19] = (byte) (this.byte_0[0x19] & 7);
            if (dataLabels.ShowPercentage)
            {
                this.byte_0[0x19] = (byte) (this.byte_0[0x19] | 0x10);
            }
            if (dataLabels.ShowValue)
            {
                this.byte_0[0x18] = (byte) (this.byte_0[0x18] | 4);
            }
            // The result of ChartCollection.smethod_15 for the chart type decides whether
            // ShowSeriesName or ShowCategoryName drives bit 0x40 of byte 0x19. Only one of the two
            // is consulted for a given chart.
            if (ChartCollection.smethod_15(dataLabels.Chart.Type))
            {
                if (dataLabels.ShowSeriesName)
                {
                    this.byte_0[0x19] = (byte) (this.byte_0[0x19] | 0x40);
                }
            }
            else if (dataLabels.ShowCategoryName)
            {
                this.byte_0[0x19] = (byte) (this.byte_0[0x19] | 0x40);
            }
            if (dataLabels.ShowBubbleSize)
            {
                this.byte_0[0x19] = (byte) (this.byte_0[0x19] | 0x20);
            }
            // Bit 0x08 is set only when percentage and category name are both shown, on top of
            // their own bits 0x10 and 0x40.
            if (dataLabels.ShowPercentage && dataLabels.ShowCategoryName)
            {
                this.byte_0[0x19] = (byte) (this.byte_0[0x19] | 8);
            }
            // When method_79 is true, the masks below leave at most one content choice. For
            // example, byte 0x19 = 0x78 with percentage shown becomes 0x78 & 0x13 = 0x10, and the
            // value bit 4 in byte 0x18 is cleared.
            if (dataLabels.method_79())
            {
                if (dataLabels.ShowPercentage)
                {
                    this.byte_0[0x19] = (byte) (this.byte_0[0x19] & 0x13);
                    this.byte_0[0x18] = (byte) (this.byte_0[0x18] & 0xfb);
                }
                else if (dataLabels.ShowBubbleSize)
                {
                    if (dataLabels.ShowValue)
                    {
                        // With both bubble size and value shown, masking with 15 drops bubble bit
                        // 0x20 and name bit 0x40, so the value bit in byte 0x18 is what remains.
                        this.byte_0[0x19] = (byte) (this.byte_0[0x19] & 15);
                    }
                    else if (dataLabels.ShowCategoryName)
                    {
                        // Mask 0x4f keeps category bit 0x40 and the low nibble but drops bubble
                        // bit 0x20. Mask 0x2f in the else branch keeps bubble bit 0x20 instead.
                        this.byte_0[0x19] = (byte) (this.byte_0[0x19] & 0x4f);
                    }
                    else
                    {
                        this.byte_0[0x19] = (byte) (this.byte_0[0x19] & 0x2f);
                    }
                }
                else if (dataLabels.ShowValue)
                {
                    // Without percentage or bubble size, showing the value clears bits 0x10 to
                    // 0x80 of byte 0x19, leaving the value bit in byte 0x18.
                    this.byte_0[0x19] = (byte) (this.byte_0[0x19] & 15);
                }
            }
            if (dataLabels.ShowLegendKey)
            {
                this.byte_0[0x18] = (byte) (this.byte_0[0x18] | 2);
            }
            // For a point label, labels is the DataLabels of the object returned by the point's
            // method_0. For any other owner it stays null.
            DataLabels labels = null;
            if (parent is ChartPoint)
            {
                labels = ((ChartPoint) parent).method_0().DataLabels;
            }
            // When bool_19 is set on these labels, the position comes from the point's related
            // labels, but only if that object's bool_19 is false. Otherwise no position bits are
            // written.
            if (dataLabels.bool_19)
            {
                if ((labels != null) && !labels.bool_19)
                {
                    this.WriteLabelPosition(labels);
                }
            }
            else
            {
                this.WriteLabelPosition(dataLabels);
            }
        }

        /// <summary>
        /// Write datalabel position.
        /// </summary>
        private void WriteLabelPosition(DataLabels dataLabels)
        {
            // Each position ORs a code from 1 to 10 into the low nibble of byte 0x1c, whose base
            // is 0x30. For example, BestFit gives 0x30 | 9 = 0x39. Positions with no case leave
            // the byte unchanged.
            switch (dataLabels.Position)
            {
                case LabelPositionType.Center:
                    this.byte_0[0x1c] = (byte) (this.byte_0[0x1c] | 3);
                    return;

                case LabelPositionType.InsideBase:
                    this.byte_0[0x1c] = (byte) (this.byte_0[0x1c] | 4);
                    return;

                case LabelPositionType.InsideEnd:
                    this.byte_0[0x1c] = (byte) (this.byte_0[0x1c] | 2);
                    return;

                case LabelPositionType.OutsideEnd:
                    this.byte_0[0x1c] = (byte) (this.byte_0[0x1c] | 1);
                    return;

                case LabelPositionType.Above:
                    this.byte_0[0x1c] = (byte) (this.byte_0[0x1c] | 5);
                    return;

                case LabelPositionType.Below:
                    this.byte_0[0x1c] = (byte) (this.byte_0[0x1c] | 6);
                    return;

                case LabelPositionType.Left:
                    this.byte_0[0x1c] = (byte) (this.byte_0[0x1c] | 7);
                    return;

                case LabelPositionType.Right:
                    this.byte_0[0x1c] = (byte) (this.byte_0[0x1c] | 8);
                    return;

                case LabelPositionType.BestFit:
                    this.byte_0[0x1c] = (byte) (this.byte_0[0x1c] | 9);
                    return;

                case LabelPositionType.Moved:
                    this.byte_0[0x1c] = (byte) (this.byte_0[0x1c] | 10);
                    return;
            }
        }

        /// <summary>
        /// Nothing is written when the font is null, its colour is empty, or ColorIndex is
        /// negative, 0x7fff or 0x7ff7. In that case the defaults in bytes 4 to 7 and 0x1a to 0x1b
        /// stay.
        /// </summary>
        internal void WriteFontColor(Aspose.Cells.Font font)
        {
            if ((font != null) && ((!ColorHelper.IsEmpty(font.Color) && (font.ColorIndex >= 0)) && ((font.ColorIndex != 0x7fff) && (font.ColorIndex != 0x7ff7))))
            {
                // Clearing bit 0x01 of byte 0x18 accompanies every explicit colour written below.
                this.byte_0[0x18] = (byte) (this.byte_0[0x18] & 0xfe);
                // The colour is packed as R + G*256 + B*65536. For example, R=0x12, G=0x34, B=0x56
                // gives 0x563412, stored at offset 4 as bytes 12 34 56 00 on a little-endian
                // machine.
                int blueGreen = (font.Color.B * 0x10000) + (font.Color.G * 0x100);
                int colorValue = blueGreen + font.Color.R;
                Array.Copy(BitConverter.GetBytes(colorValue), 0, this.byte_0, 4, 4);
                // ColorIndex is cast to ushort and stored at 0x1a, replacing the constructor's
                // default in that slot.
                Array.Copy(BitConverter.GetBytes((ushort) font.ColorIndex), 0, this.byte_0, 0x1a, 2);
            }
        }

        /// <summary>
        /// Shared by WriteDataLabels: it resets byte 0x18 to 0x91 and writes the alignment, the
        /// text-state flags, the frame colour and background, the rotation and the direction bytes,
        /// in that order.
        /// </summary>
        internal void WriteTextLayout(DataLabels dataLabels)
        {
            this.byte_0[0x18] = 0x91;
            // Alignment codes are Left=1, Center=2, Right=3, Justify=4 and Distributed=7. Any
            // other value leaves byte 0 as it was.
            switch (dataLabels.TextHorizontalAlignment)
            {
                case TextAlignmentType.Center:
                    this.byte_0[0] = 2;
                    break;

                case TextAlignmentType.Distributed:
                    this.byte_0[0] = 7;
                    break;

                case TextAlignmentType.Justify:
                    this.byte_0[0] = 4;
                    break;

                case TextAlignmentType.Left:
                    this.byte_0[0] = 1;
                    break;

                case TextAlignmentType.Right:
                    this.byte_0[0] = 3;
                    break;
            }
            switch (dataLabels.TextVerticalAlignment)
            {
                case TextAlignmentType.Top:
                    this.byte_0[1] = 1;
                    break;

                case TextAlignmentType.Bottom:
                    this.byte_0[1] = 3;
                    break;

                case TextAlignmentType.Center:
                    this.byte_0[1] = 2;
                    break;

                case TextAlignmentType.Justify:
                    this.byte_0[1] = 4;
                    break;

                case TextAlignmentType.Distributed:
                    this.byte_0[1] = 7;
                    break;
            }
            // Only the first matching state applies. Custom text from method_47 clears bit 0x10,
            // so 0x91 becomes 0x81. Deleted sets 0x40, giving 0xd1. Auto text sets 0x10, which the
            // 0x91 base already holds.
            if ((dataLabels.method_47() != null) && (dataLabels.method_47() != ""))
            {
                this.byte_0[0x18] = (byte) (this.byte_0[0x18] & 0xef);
            }
            else if (dataLabels.IsDeleted)
            {
                this.byte_0[0x18] = (byte) (this.byte_0[0x18] | 0x40);
            }
            else if (dataLabels.IsAutoText)
            {
                this.byte_0[0x18] = (byte) (this.byte_0[0x18] | 0x10);
            }
            // WriteFrame runs before rotation and direction are written here, so the array it
            // returns reflects the earlier bytes 30 and 0x1d. This caller discards that array.
            this.WriteFrame(dataLabels);
            // Byte 30 is 0xff when method_50 is true, otherwise the angle itself for zero and
            // above.
            if (dataLabels.method_50())
            {
                this.byte_0[30] = 0xff;
            }
            else if (dataLabels.RotationAngle >= 0)
            {
                this.byte_0[30] = (byte) dataLabels.RotationAngle;
            }
            else
            {
                // Negative angles are stored as 90 minus the angle. For example, -45 gives 135.
                // The byte cast keeps only the low eight bits, so an angle of 300 would store 44.
                this.byte_0[30] = (byte) (90 - dataLabels.RotationAngle);
            }
            // Bytes 0x1c and 0x1d are reset to 0x30 and 0x10 here. The position bits ORed in later
            // by WriteLabelPosition build on the 0x30 base.
            this.byte_0[0x1c] = 0x30;
            this.byte_0[0x1d] = 0x10;
            // LeftToRight gives 0x1d = 0x50 and RightToLeft gives 0x90. Any other direction leaves
            // 0x10.
            switch (dataLabels.TextDirection)
            {
                case TextDirectionType.LeftToRight:
                    this.byte_0[0x1d] = (byte) (this.byte_0[0x1d] | 0x40);
                    return;

                case TextDirectionType.RightToLeft:
                    this.byte_0[0x1d] = (byte) (this.byte_0[0x1d] | 0x80);
                    return;
            }
        }

        /// <summary>
        /// Title variant of the layout writer. It also writes the title's box as four 32-bit
        /// integers at offsets 8, 12, 16 and 20, and it calls WriteFrame before the text-state
        /// flags rather than after.
        /// </summary>
        internal void WriteTitle(Title title)
        {
            this.byte_0[0x18] = 0x91;
            // An explicit layout from method_33 is used as is. Without one, the chart is
            // calculated first so that X, Y, Width and Height are read after that calculation.
            if (title.method_33() != null)
            {
                LayoutPosition position = title.method_33();
                Array.Copy(BitConverter.GetBytes(position.int_0), 0, this.byte_0, 8, 4);
                Array.Copy(BitConverter.GetBytes(position.int_1), 0, this.byte_0, 12, 4);
                Array.Copy(BitConverter.GetBytes(position.int_2), 0, this.byte_0, 0x10, 4);
                Array.Copy(BitConverter.GetBytes(position.int_3), 0, this.byte_0, 20, 4);
            }
            else
            {
                title.Chart.Calculate(false, false);
                Array.Copy(BitConverter.GetBytes(title.X), 0, this.byte_0, 8, 4);
                Array.Copy(BitConverter.GetBytes(title.Y), 0, this.byte_0, 12, 4);
                Array.Copy(BitConverter.GetBytes(title.Width), 0, this.byte_0, 0x10, 4);
                Array.Copy(BitConverter.GetBytes(title.Height), 0, this.byte_0, 20, 4);
            }
            switch (title.TextHorizontalAlignment)
            {
                case TextAlignmentType.Center:
                    this.byte_0[0] = 2;
                    break;

                case TextAlignmentType.Distributed:
                    this.byte_0[0] = 7;
                    break;

                case TextAlignmentType.Justify:
                    this.byte_0[0] = 4;
                    break;

                case TextAlignmentType.Left:
                    this.byte_0[0] = 1;
                    break;

                case TextAlignmentType.Right:
                    this.byte_0[0] = 3;
                    break;
            }
            switch (title.TextVerticalAlignment)
            {
                case TextAlignmentType.Top:
                    this.byte_0[1] = 1;
                    break;

                case TextAlignmentType.Bottom:
                    this.byte_0[1] = 3;
                    break;

                case TextAlignmentType.Center:
                    this.byte_0[1] = 2;
                    break;

                case TextAlignmentType.Justify:
                    this.byte_0[1] = 4;
                    break;

                case TextAlignmentType.Distributed:
                    this.byte_0[1] = 7;
                    break;
            }
            this.WriteFrame(title);
            // Same precedence as for data labels: non-empty text clears bit 0x10, otherwise
            // deleted sets 0x40, otherwise auto text sets 0x10.
            if ((title.Text != null) && (title.Text != ""))
            {
                this.byte_0[0x18] = (byte) (this.byte_0[0x18] & 0xef);
            }
            else if (title.IsDeleted)
            {
                this.byte_0[0x18] = (byte) (this.byte_0[0x18] | 0x40);
            }
            else if (title.IsAutoText)
            {
                this.byte_0[0x18] = (byte) (this.byte_0[0x18] | 0x10);
            }
            // Same rotation mapping as for data labels, with method_48 selecting the 0xff value.
            if (title.method_48())
            {
                this.byte_0[30] = 0xff;
            }
            else if (title.RotationAngle >= 0)
            {
                this.byte_0[30] = (byte) title.RotationAngle;
            }
            else
            {
                this.byte_0[30] = (byte) (90 - title.RotationAngle);
            }
            this.byte_0[0x1c] = 0x30;
            // A title that is not auto-sized, or for which method_16 is false, gets 0x30 | 10 =
            // 0x3a in byte 0x1c.
            if (!title.method_16() || !title.IsAutoSize)
            {
                this.byte_0[0x1c] = (byte) (this.byte_0[0x1c] | 10);
            }
            this.byte_0[0x1d] = 0x10;
            switch (title.TextDirection)
            {
                case TextDirectionType.LeftToRight:
                    this.byte_0[0x1d] = (byte) (this.byte_0[0x1d] | 0x40);
                    return;

                case TextDirectionType.RightToLeft:
                    this.byte_0[0x1d] = (byte) (this.byte_0[0x1d] | 0x80);
                    return;
            }
        }

        /// <summary>
        /// Display-unit-label variant. The axis decides visibility: a hidden label sets bit 0x40 of
        /// byte 0x18, and a shown label with non-empty text clears bit 0x10. Unlike titles, no box
        /// coordinates are written.
        /// </summary>
        internal void WriteDisplayUnitLabel(Aspose.Cells.Charts.Axis axis, DisplayUnitLabel displayUnitLabel)
        {
            this.byte_0[0x18] = 0x91;
            switch (displayUnitLabel.TextHorizontalAlignment)
            {
                case TextAlignmentType.Center:
                    this.byte_0[0] = 2;
                    break;

                case TextAlignmentType.Distributed:
                    this.byte_0[0] = 7;
                    break;

                case TextAlignmentType.Justify:
                    this.byte_0[0] = 4;
                    break;

                case TextAlignmentType.Left:
                    this.byte_0[0] = 1;
                    break;

                case TextAlignmentType.Right:
                    this.byte_0[0] = 3;
                    break;
            }
            switch (displayUnitLabel.TextVerticalAlignment)
            {
                case TextAlignmentType.Top:
                    this.byte_0[1] = 1;
                    break;

                case TextAlignmentType.Bottom:
                    this.byte_0[1] = 3;
                    break;

                case TextAlignmentType.Center:
                    this.byte_0[1] = 2;
                    break;

                case TextAlignmentType.Justify:
                    this.byte_0[1] = 4;
                    break;

                case TextAlignmentType.Distributed:
                    this.byte_0[1] = 7;
                    break;
            }
            if (axis.IsDisplayUnitLabelShown)
            {
                if ((displayUnitLabel.Text != null) && (displayUnitLabel.Text != ""))
                {
                    this.byte_0[0x18] = (byte) (this.byte_0[0x18] & 0xef);
                }
            }
            else
            {
                this.byte_0[0x18] = (byte) (this.byte_0[0x18] | 0x40);
            }
            // WriteFrame runs after the visibility flags and before rotation, and its returned
            // array is not used here.
            this.WriteFrame(displayUnitLabel);
            if (displayUnitLabel.method_48())
            {
                this.byte_0[30] = 0xff;
            }
            else if (displayUnitLabel.RotationAngle >= 0)
            {
                this.byte_0[30] = (byte) displayUnitLabel.RotationAngle;
            }
            else
            {
                this.byte_0[30] = (byte) (90 - displayUnitLabel.RotationAngle);
            }
            // As for titles, byte 0x1c becomes 0x3a when the label is not auto-sized or method_16
            // is false, and 0x30 otherwise.
            this.byte_0[0x1c] = 0x30;
            if (!displayUnitLabel.method_16() || !displayUnitLabel.IsAutoSize)
            {
                this.byte_0[0x1c] = (byte) (this.byte_0[0x1c] | 10);
            }
            this.byte_0[0x1d] = 0x10;
            switch (displayUnitLabel.TextDirection)
            {
                case TextDirectionType.LeftToRight:
                    this.byte_0[0x1d] = (byte) (this.byte_0[0x1d] | 0x40);
                    return;

                case TextDirectionType.RightToLeft:
                    this.byte_0[0x1d] = (byte) (this.byte_0[0x1d] | 0x80);
                    return;
            }
        }

        /// <summary>
        /// Write chartframe.
        /// </summary>
        internal int[] WriteFrame(ChartFrame chartFrame)
        {
            // The font colour is written first, then the background mode, which may change byte 2.
            // The byte 2 test below therefore sees the background mode's effect.
            this.WriteFontColor(chartFrame.method_11());
            this.WriteBackgroundMode(chartFrame.BackgroundMode);
            int[] frameInfo = new int[5];
            // Byte 2 stays 1 from the constructor unless WriteBackgroundMode set it to 2 for an
            // opaque background. So Opaque yields 0x10d and every other mode yields 0x20d.
            if (this.byte_0[2] == 1)
            {
                frameInfo[0] = 0x20d;
            }
            else
            {
                frameInfo[0] = 0x10d;
            }
            // The remaining entries copy the current rotation, horizontal and vertical alignment
            // bytes and the high nibble of byte 0x1d. For example, 0x1d = 0x50 gives 5.
            frameInfo[1] = this.byte_0[30];
            frameInfo[2] = this.byte_0[0];
            frameInfo[3] = this.byte_0[1];
            frameInfo[4] = (this.byte_0[0x1d] & 240) >> 4;
            return frameInfo;
        }

        /// <summary>
        /// Both handled modes clear bit 0x80 of byte 0x18, so 0x91 becomes 0x11. Opaque also sets
        /// byte 2 to 2. Other modes leave both bytes unchanged.
        /// </summary>
        internal void WriteBackgroundMode(BackgroundMode backgroundMode)
        {
            switch (backgroundMode)
            {
                case BackgroundMode.Opaque:
                    this.byte_0[0x18] = (byte) (this.byte_0[0x18] & 0x7f);
                    this.byte_0[2] = 2;
                    return;

                case BackgroundMode.Transparent:
                    this.byte_0[0x18] = (byte) (this.byte_0[0x18] & 0x7f);
                    return;
            }
        }
    }

    /// <summary>
    /// Define ChartInfoRecord.
    /// </summary>
    internal class ChartInfoRecord : RecordBase
    {
        internal long FlagsValue;

        /// <summary>
        /// The 4-byte payload holds the chart flags in bytes 0 and 1 and the empty-cell mode in
        /// byte 2. Byte 3 is always zero.
        /// </summary>
        internal ChartInfoRecord(Aspose.Cells.Charts.Chart chart)
        {
            this.method_2(0x1044);
            this.method_0(4);
            this.byte_0 = new byte[4];
            // The flags start from chart.method_13. Bits 0x18 are added when the plot area is not
            // auto-sized or method_16 is false, and bit 0x01 is added when class1832_0 holds more
            // than one item. For example, 0x02 becomes 0x02 | 0x18 | 1 = 0x1b.
            int flags = chart.method_13();
            if (!chart.PlotArea.method_16() || !chart.PlotArea.IsAutoSize)
            {
                flags |= 0x18;
            }
            if (chart.class1832_0.Count > 1)
            {
                flags |= 1;
            }
            Array.Copy(BitConverter.GetBytes((ushort) flags), 0, this.byte_0, 0, 2);
            // The combined flags are passed back to the chart through method_14, cast to a byte,
            // so any bits above 0xff are dropped there but kept in the record.
            chart.method_14((byte) flags);
            // Zero maps to 1 and Interpolated to 2. Any other empty-cell type leaves byte 2 at 0.
            switch (chart.PlotEmptyCellsType)
            {
                case PlotEmptyCellsType.Zero:
                    this.byte_0[2] = 1;
                    return;

                case PlotEmptyCellsType.Interpolated:
                    this.byte_0[2] = 2;
                    return;
            }
        }

        /// <summary>
        /// Rebuilds the same 4 bytes from the chart's current state, with the same rules as the
        /// constructor, and again passes the flags to method_14. The length set in the constructor
        /// is left as it is.
        /// </summary>
        internal void UpdateFlags(Aspose.Cells.Charts.Chart chart)
        {
            this.byte_0 = new byte[4];
            int flags = chart.method_13();
            if (!chart.PlotArea.method_16() || !chart.PlotArea.IsAutoSize)
            {
                flags |= 0x18;
            }
            if (chart.class1832_0.Count > 1)
            {
                flags |= 1;
            }
            Array.Copy(BitConverter.GetBytes((ushort) flags), 0, this.byte_0, 0, 2);
            chart.method_14((byte) flags);
            switch (chart.PlotEmptyCellsType)
            {
                case PlotEmptyCellsType.Zero:
                    this.byte_0[2] = 1;
                    return;

                case PlotEmptyCellsType.Interpolated:
                    this.byte_0[2] = 2;
                    return;
            }
        }
    }

    /// <summary>
    /// Define AxisPositionRecord.
    /// </summary>
    internal class AxisPositionRecord : RecordBase
    {
        /// <summary>
        /// The 8-byte payload holds three 16-bit fields at offsets 2, 4 and 6 after a leading
        /// value, each defaulting to 1.
        /// </summary>
        internal AxisPositionRecord()
        {
            this.method_2(0x1020);
            this.method_0(8);
            this.byte_0 = new byte[8];
            this.byte_0[0] = 1;
            this.byte_0[2] = 1;
            this.byte_0[4] = 1;
            this.byte_0[6] = 1;
        }
        /// <summary>
        /// Zeroes every flag in byte 6, including the default bit 0x01 and any bits
        /// WriteAxisSpacing has ORed in. The arguments play no part in the result.
        /// </summary>
        internal void ResetCrossing(FileFormatType fileFormatType, int index)
        {
            this.byte_0[6] = 0;
        }

        internal void WriteAxisSpacing(Aspose.Cells.Charts.Axis axis)
        {
            // A crossing at the maximum sets bit 0x02 of byte 6.
            if (axis.CrossType == CrossType.Maximum)
            {
                this.byte_0[6] = (byte) (this.byte_0[6] | 2);
            }
            else if ((axis.CrossType == CrossType.Custom) && (axis.CategoryType != CategoryType.TimeScale))
            {
                Array.Copy(BitConverter.GetBytes((ushort) axis.CrossAt), this.byte_0, 2);
            }
            // Tick label spacing and tick mark spacing are cast to ushort, so values above 65535
            // keep only their low 16 bits.
            Array.Copy(BitConverter.GetBytes((ushort) axis.TickLabelSpacing), 0, this.byte_0, 2, 2);
            Array.Copy(BitConverter.GetBytes((ushort) axis.TickMarkSpacing), 0, this.byte_0, 4, 2);
            // Reversed plot order sets bit 0x04, and plotting between categories keeps bit 0x01.
            // For example, Maximum plus reversed order with the axis between categories gives 1 |
            // 2 | 4 = 7.
            if (axis.IsPlotOrderReversed)
            {
                this.byte_0[6] = (byte) (this.byte_0[6] | 4);
            }
            if (!axis.AxisBetweenCategories)
            {
                this.byte_0[6] = (byte) (this.byte_0[6] & 0xfe);
            }
        }
    }

    /// <summary>
    /// Define SeriesIndexRecord2.
    /// </summary>
    internal class SeriesIndexRecord2 : RecordBase
    {
        /// <summary>
        /// The six bytes start as zeros, and only the setters below give them values.
        /// </summary>
        internal SeriesIndexRecord2()
        {
            this.method_2(0x1027);
            this.method_0(6);
            this.byte_0 = new byte[6];
        }
        internal void SetLeadingByte(byte value)
        {
            this.byte_0[0] = value;
        }

        /// <summary>
        /// The code goes in byte 0, and the first and last bounds go as ushort at offsets 2 and 4.
        /// Byte 1 stays zero, and bounds above 65535 keep only their low 16 bits.
        /// </summary>
        internal void SetCodeAndBounds(byte code, int first, int last)
        {
            this.byte_0[0] = code;
            Array.Copy(BitConverter.GetBytes((ushort) first), 0, this.byte_0, 2, 2);
            Array.Copy(BitConverter.GetBytes((ushort) last), 0, this.byte_0, 4, 2);
        }
    }

    /// <summary>
    /// Define LabelTypeRecord.
    /// </summary>
    internal class LabelTypeRecord : RecordBase
    {
        /// <summary>
        /// Only the record id is set here. The payload size and buffer come from SetLabelType.
        /// </summary>
        internal LabelTypeRecord()
        {
            this.method_2(0x854);
        }
        /// <summary>
        /// Each call allocates a fresh 12-byte buffer, discarding any earlier contents.
        /// </summary>
        internal void SetLabelType(int labelType)
        {
            this.method_0(12);
            this.byte_0 = new byte[12];
            // Bytes 0x54 and 0x08 repeat the record id 0x854 passed to method_2, in little-endian
            // order.
            this.byte_0[0] = 0x54;
            this.byte_0[1] = 0x08;
            this.byte_0[4] = (byte) labelType;
            // The label type is stored as a byte at offset 4. Only type 17 also sets byte 8, to 9;
            // every other type leaves bytes 5 to 11 zero.
            switch (labelType)
            {
                case 17:
                    this.byte_0[8] = (byte) 9;
                    return;
            }
        }
    }

    /// <summary>
    /// Define LayoutRecord.
    /// </summary>
    internal class LayoutRecord : RecordBase
    {
        /// <summary>
        /// As with LabelTypeRecord, only the id is set here, and SetBounds builds the payload.
        /// </summary>
        internal LayoutRecord()
        {
            this.method_2(0x852);
        }
        /// <summary>
        /// Every call replaces the 12-byte buffer. Bytes 0 and 1 echo id 0x852, and x, y, width and
        /// height are stored as ushort at offsets 4, 6, 8 and 10.
        /// </summary>
        internal void SetBounds(int x, int y, int width, int height)
        {
            this.method_0(12);
            this.byte_0 = new byte[(int) this.Length];
            this.byte_0[0] = 0x52;
            this.byte_0[1] = 8;
            // Each cast keeps only the low 16 bits, so -1 is stored as 0xFFFF and 70000 as 4464.
            Array.Copy(BitConverter.GetBytes((ushort) x), 0, this.byte_0, 4, 2);
            Array.Copy(BitConverter.GetBytes((ushort) y), 0, this.byte_0, 6, 2);
            Array.Copy(BitConverter.GetBytes((ushort) width), 0, this.byte_0, 8, 2);
            Array.Copy(BitConverter.GetBytes((ushort) height), 0, this.byte_0, 10, 2);
        }
    }

    /// <summary>
    /// Define DisplayUnitRecord.
    /// </summary>
    internal class DisplayUnitRecord : RecordBase
    {
        /// <summary>
        /// Only the id is set here, and SetDisplayUnit builds the 16-byte payload.
        /// </summary>
        internal DisplayUnitRecord()
        {
            this.method_2(0x857);
        }
        /// <summary>
        /// Every call replaces the buffer. Bytes 0 and 1 echo id 0x857, bytes 12 and 13 are fixed,
        /// and byte 14 records whether the label is shown.
        /// </summary>
        internal void SetDisplayUnit(bool showLabel, DisplayUnitType displayUnitType)
        {
            this.method_0(0x10);
            this.byte_0 = new byte[0x10];
            this.byte_0[0] = 0x57;
            this.byte_0[1] = 8;
            // The enum value is cast to a byte, so values above 255 keep only their low eight
            // bits.
            this.byte_0[4] = (byte) displayUnitType;
            this.byte_0[12] = 0x59;
            this.byte_0[13] = 0x40;
            // A shown label stores 3 and a hidden one stores 1.
            if (showLabel)
            {
                this.byte_0[14] = 3;
            }
            else
            {
                this.byte_0[14] = 1;
            }
        }
    }
}

/*
 * Builds a 20-byte record body that places a chart element: mode bytes at 0 and 2, X and Y offsets
 * at 4 and 8, and width and height at 12 and 16. The constructor chooses byte 0, then one Write
 * method per element kind (chart frame, legend, title, data labels, display unit label) fills in
 * the numbers. When an element's position or size reads as zero or needs recomputing, these
 * methods call Chart.Calculate and read the values again. Title, data-label and unit-label offsets
 * taken from a calculated position are rescaled against the plot area size.
 */
using System;
using System.Text;
using Aspose.Cells.Charts;
using App.CellTools;

namespace Biff8Records
{
	internal class LabelPositionRecord : RecordBase
	{
        /// <summary>
        /// option selects 5 rather than 2 for byte 0. Byte 2 starts at 2, and within this file only
        /// WriteLegendPosition changes it.
        /// </summary>
        internal LabelPositionRecord(bool option) : base()
        {
            base.method_2(4175);
            this.method_0(20);
            byte_0 = new byte[20];
            if (option)
            {
                this.byte_0[0] = 5;
            }
            else
            {
                this.byte_0[0] = 2;
            }
            this.byte_0[2] = 2;
        }

        internal void WriteChartFrame(ChartFrame frame)
        {
            // A Width plus Height of zero triggers a chart calculation before the frame's values
            // are copied.
            if (frame.Width + frame.Height == 0)
            {
                frame.Chart.Calculate(false, false);
            }
            Array.Copy(BitConverter.GetBytes(frame.X), 0, this.byte_0, 4, 2);
            Array.Copy(BitConverter.GetBytes(frame.Y), 0, this.byte_0, 8, 4);
            Array.Copy(BitConverter.GetBytes(frame.Width), 0, this.byte_0, 12, 4);
            Array.Copy(BitConverter.GetBytes(frame.Height), 0, this.byte_0, 16, 4);
        }

        /// <summary>
        /// Legend X and Y are written as they are. Only a legend that is not auto-sized gets a
        /// size, scaled by the chart object's point size minus method_46 and method_48. For
        /// example, Width 1000, WidthPt 400 and method_46 of 10 give 1000/4000*400-10 = 90. That
        /// case also sets byte 2 to 1. The size is returned, or {0, 0} when the legend is
        /// auto-sized.
        /// </summary>
        internal int[] WriteLegendPosition(Legend legend)
        {
            int[] size = new int[2];
            Array.Copy(BitConverter.GetBytes(legend.X), 0, this.byte_0, 4, 4);
            Array.Copy(BitConverter.GetBytes(legend.Y), 0, this.byte_0, 8, 4);
            if (legend.IsAutoSize == false)
            {
                size[0] = (int)(legend.Width / 4000f * legend.Chart.ChartObject.WidthPt - legend.method_46());
                size[1] = (int)(legend.Height / 4000f * legend.Chart.ChartObject.HeightPt - legend.method_48());
                Array.Copy(BitConverter.GetBytes(size[0]), 0, this.byte_0, 12, 4);
                Array.Copy(BitConverter.GetBytes(size[1]), 0, this.byte_0, 16, 4);
                this.byte_0[2] = 1;
            }
            return size;
        }

        internal void WriteTitlePosition(Title title)
        {
            // For frame kinds const_3 and const_4, when method_1 or method_3 is true, the chart is
            // calculated and the offset becomes the position minus the default position. In all
            // other cases the stored OffsetX and OffsetY are written.
            if (title.method_7() == ChartFrameKind.const_3 && (title.method_1() || title.method_3()))
            {
                title.Chart.Calculate(false, false);
                int offsetX = title.X - title.DefaultX;
                int offsetY = title.Y - title.DefaultY;
                Array.Copy(BitConverter.GetBytes(offsetX), 0, this.byte_0, 4, 4);
                Array.Copy(BitConverter.GetBytes(offsetY), 0, this.byte_0, 8, 4);
            }
            else if (title.method_7() == ChartFrameKind.const_4 && (title.method_1() || title.method_3()) && title.axis_0 != null && title.axis_0 != null)
            {
                title.Chart.Calculate(false, false);
                int offsetX = title.X - title.DefaultX;
                int offsetY = title.Y - title.DefaultY;
                Axis axis = title.axis_0;
                // ChartObject.Width and the 4000 divisor cancel out, so relativeX is
                // offsetX*1000/PlotArea.Width. For example, an offset of 150 on a plot width of
                // 3000 gives 50. Adding 0.5 before the int cast rounds positive values half up.
                float scaledX = offsetX * axis.Chart.ChartObject.Width / 4000f;
                float scaledY = offsetY * axis.Chart.ChartObject.Height / 4000f;
                float plotWidth = axis.Chart.PlotArea.Width * axis.Chart.ChartObject.Width / 4000f;
                float plotHeight = axis.Chart.PlotArea.Height * axis.Chart.ChartObject.Height / 4000f;
                int relativeX = (int)(scaledX * 1000f / plotWidth + 0.5);
                int relativeY = (int)(scaledY * 1000f / plotHeight + 0.5);
                int outX = 0;
                int outY = 0;
                // The axis's method_0 kind decides the signs and whether X and Y are swapped:
                // const_0 negates Y, const_1 negates both, const_3 negates Y and swaps, and
                // const_2 only swaps. Any other kind writes zeros.
                if (axis.method_0() == TargetKind.const_0)
                {
                    relativeY = -relativeY;
                    outX = relativeX;
                    outY = relativeY;
                }
                else if (axis.method_0() == TargetKind.const_1)
                {
                    relativeX = -relativeX;
                    relativeY = -relativeY;
                    outX = relativeX;
                    outY = relativeY;
                }
                else if (axis.method_0() == TargetKind.const_3)
                {
                    relativeY = -relativeY;
                    outX = relativeY;
                    outY = relativeX;
                }
                else if (axis.method_0() == TargetKind.const_2)
                {
                    outX = relativeY;
                    outY = relativeX;
                }
                Array.Copy(BitConverter.GetBytes(outX), 0, this.byte_0, 4, 4);
                Array.Copy(BitConverter.GetBytes(outY), 0, this.byte_0, 8, 4);
            }
            else
            {
                Array.Copy(BitConverter.GetBytes(title.OffsetX), 0, this.byte_0, 4, 4);
                Array.Copy(BitConverter.GetBytes(title.OffsetY), 0, this.byte_0, 8, 4);
            }
            // A title with zero Width gets the fixed size 25 by 23 and skips the size lookup.
            if (title.Width == 0)
            {
                this.byte_0[12] = 25;
                this.byte_0[16] = 23;
                return;
            }
            // If method_39 or method_41 returns zero, the chart is calculated once and both are
            // read again. The data-label and unit-label writers use the same retry.
            int width = title.method_39();
            int height = title.method_41();
            if (width == 0 || height == 0)
            {
                title.Chart.Calculate(false, false);
                width = title.method_39();
                height = title.method_41();
            }
            Array.Copy(BitConverter.GetBytes(width), 0, this.byte_0, 12, 4);
            Array.Copy(BitConverter.GetBytes(height), 0, this.byte_0, 16, 4);
        }

        /// <summary>
        /// Uses the same relative-offset arithmetic as the title path, applied to the data labels'
        /// own chart.
        /// </summary>
        internal void WriteDataLabelsPosition(DataLabels dataLabels)
        {
            if (dataLabels.method_1() || dataLabels.method_3())
            {
                dataLabels.Chart.Calculate(false, false);
                int offsetX = dataLabels.X - dataLabels.DefaultX;
                int offsetY = dataLabels.Y - dataLabels.DefaultY;
                float scaledX = offsetX * dataLabels.Chart.ChartObject.Width / 4000f;
                float scaledY = offsetY * dataLabels.Chart.ChartObject.Height / 4000f;
                float plotWidth = dataLabels.Chart.PlotArea.Width * dataLabels.Chart.ChartObject.Width / 4000f;
                float plotHeight = dataLabels.Chart.PlotArea.Height * dataLabels.Chart.ChartObject.Height / 4000f;
                int relativeX = (int)(scaledX * 1000f / plotWidth + 0.5);
                int relativeY = (int)(scaledY * 1000f / plotHeight + 0.5);
                // Bar charts negate both relative offsets.
                if (dataLabels.Type == ChartType.Bar)
                {
                    relativeX = -relativeX;
                    relativeY = -relativeY;
                }
                Array.Copy(BitConverter.GetBytes(relativeX), 0, this.byte_0, 4, 4);
                Array.Copy(BitConverter.GetBytes(relativeY), 0, this.byte_0, 8, 4);
            }
            else
            {
                Array.Copy(BitConverter.GetBytes(dataLabels.OffsetX), 0, this.byte_0, 4, 4);
                Array.Copy(BitConverter.GetBytes(dataLabels.OffsetY), 0, this.byte_0, 8, 4);
            }
            int width = dataLabels.method_39();
            int height = dataLabels.method_41();
            if (width == 0 || height == 0)
            {
                dataLabels.Chart.Calculate(false, false);
                width = dataLabels.method_39();
                height = dataLabels.method_41();
            }
            // The size is read again at the point of writing, so any recalculation above is
            // reflected in the values stored.
            Array.Copy(BitConverter.GetBytes(dataLabels.method_39()), 0, this.byte_0, 12, 4);
            Array.Copy(BitConverter.GetBytes(dataLabels.method_41()), 0, this.byte_0, 16, 4);
        }

        internal void WriteDisplayUnitLabelPosition(DisplayUnitLabel unitLabel)
        {
            // Follows the data-label path, but the chart and plot sizes come from the axis
            // returned by method_45, and the signs are never changed.
            if (unitLabel.method_1() || unitLabel.method_3())
            {
                unitLabel.Chart.Calculate(false, false);
                int offsetX = unitLabel.X - unitLabel.DefaultX;
                int offsetY = unitLabel.Y - unitLabel.DefaultY;
                Axis axis = unitLabel.method_45();
                float scaledX = offsetX * axis.Chart.ChartObject.Width / 4000f;
                float scaledY = offsetY * axis.Chart.ChartObject.Height / 4000f;
                float plotWidth = axis.Chart.PlotArea.Width * axis.Chart.ChartObject.Width / 4000f;
                float plotHeight = axis.Chart.PlotArea.Height * axis.Chart.ChartObject.Height / 4000f;
                int relativeX = (int)(scaledX * 1000f / plotWidth + 0.5);
                int relativeY = (int)(scaledY * 1000f / plotHeight + 0.5);
                Array.Copy(BitConverter.GetBytes(relativeX), 0, this.byte_0, 4, 4);
                Array.Copy(BitConverter.GetBytes(relativeY), 0, this.byte_0, 8, 4);
            }
            else
            {
                Array.Copy(BitConverter.GetBytes(unitLabel.OffsetX), 0, this.byte_0, 4, 4);
                Array.Copy(BitConverter.GetBytes(unitLabel.OffsetY), 0, this.byte_0, 8, 4);
            }
            int width = unitLabel.method_39();
            int height = unitLabel.method_41();
            if (width == 0 || height == 0)
            {
                unitLabel.Chart.Calculate(false, false);
                width = unitLabel.method_39();
                height = unitLabel.method_41();
            }
            Array.Copy(BitConverter.GetBytes(unitLabel.method_39()), 0, this.byte_0, 12, 4);
            Array.Copy(BitConverter.GetBytes(unitLabel.method_41()), 0, this.byte_0, 16, 4);
        }
	}
}

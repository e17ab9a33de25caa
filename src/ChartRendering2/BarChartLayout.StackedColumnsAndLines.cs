/*
 * Lays out stacked column series and stacked line series inside a plot rectangle, drawing bars,
 * error bars, drop lines, high-low lines and up/down bars along the way, and returns a record for
 * each placed point. Each entry method picks the primary or secondary axis pair from the series'
 * AxisGroup. When the category axis has CategoryType const_2, it hands off to a date-based
 * variant. Otherwise it splits the plot width into equal category slots. A point's stacked total
 * is its own value plus the same-sign values of the series before it in the group's stack order at
 * the same index. Pixel heights are measured from the baseline, which is the Y where zero falls on
 * the value axis.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using App.DrawingSurfaces;
using App.Rendering;
using ns44;

namespace ChartRendering2
{
    internal partial struct BarChartLayout
    {
        /// <summary>
        /// Returns an ArrayList of object[5] records, one per placed bar: series Index, point
        /// index, the unclipped bar rectangle, the category axis, and a bool that is true when the
        /// bar sits above the baseline. The list is empty when the series is not among the group's
        /// ColumnStacked series. pointCount is the category count unless the axis flag bool_12
        /// replaces it.
        /// </summary>
        internal static System.Collections.ArrayList ComputeStackedColumnPoints(IGraphicsContext graphics, ChartSeries series, Rectangle plotArea, int pointCount)
        {
            ChartModel Chart = series.Chart;
            Aspose.Cells.Render.ChartTypeChart chartType = Aspose.Cells.Render.ChartTypeChart.ColumnStacked;

            // SeriesGroups serves three purposes: it counts the group's stacked column series
            // (method_14), lists them in stack order (method_19), and finds this series' place in
            // that order (method_21).
            SeriesCollection SeriesGroups = Chart.method_7();
            AxisGroup axisGroup = series.method_20();

            ChartAxis axis;
            ChartAxis axisY;
            int groupSeriesCount;
            // AxisGroup const_0 takes the axes from method_1 and method_9; any other group takes
            // them from method_2 and method_10. The series count is taken for the same group.
            if (axisGroup == AxisGroup.const_0)
            {
                axis = Chart.method_1();
                axisY = Chart.method_9();
                groupSeriesCount = SeriesGroups.method_14(AxisGroup.const_0, chartType);
            }
            else
            {
                axis = Chart.method_2();
                axisY = Chart.method_10();
                groupSeriesCount = SeriesGroups.method_14(AxisGroup.const_1, chartType);
            }
            // Date category axes place each bar by its date value rather than by its index, so
            // they use a separate routine.
            if (axis.CategoryType == AxisCategoryType.const_2)
                return BarChartLayout.ComputeStackedColumnPointsByDate(graphics, series, plotArea);
            float baseLineY = 0f;
            if (!axisY.IsPlotOrderReversed)
            {
                // Baseline Y is the plot top plus the share of the value range that lies above
                // zero. For example, MaxValue 100, MinValue -50, Height 300 and Y 10 give 10 +
                // 100/150*300 = 210.
                baseLineY = plotArea.Y + (float)axisY.MaxValue / (float)(axisY.MaxValue - axisY.MinValue) * plotArea.Height;
            }
            else
            {
                // With a reversed value axis, the same distance is measured up from the plot
                // bottom, so zero moves to the mirrored height.
                baseLineY = ((float)plotArea.Bottom - (float)axisY.MaxValue / (float)(axisY.MaxValue - axisY.MinValue) * plotArea.Height);
            }
            // Overlap and GapWidth are percentages turned into fractions, so Overlap 100 becomes 1
            // and GapWidth 150 becomes 1.5.
            float overlap = series.Overlap / 100f;
            float gapWidth = series.GapWidth / 100f;
            System.Collections.ArrayList result = new System.Collections.ArrayList();
            float categorySpan = 0f;
            int categoryCount = pointCount;
            // With bool_12 set, the axis MaxValue, truncated to int, overrides the passed point
            // count as the number of category slots.
            if (axis.bool_12)
                categoryCount = (int)axis.MaxValue;
            // When categories sit on tick marks (not between categories and no data table), the
            // width spans count-1 intervals. A single category would give zero, so it is forced to
            // 1, and bool_17 adds half a slot. For example, 5 categories across 400 px give 100 px
            // per slot here, or 80 px in the other branch.
            if (!(axis.AxisBetweenCategories || Chart.IsDataTableShown))
            {
                categorySpan = (float)(categoryCount - 1);
                if (categorySpan == 0f)
                    categorySpan = 1f;
                if (axis.bool_17)
                {
                    categorySpan += 0.5f;
                }
            }
            else
            {
                categorySpan = (float)categoryCount;
            }
            double categoryWidth = (double)plotArea.Width / (double)categorySpan;
            float offset = 0f;
            // stackedSeries holds the group's stacked column series in stack order. seriesPosition
            // is this series' index in that list, and -1 skips all work and returns the empty
            // list.
            System.Collections.IList stackedSeries = SeriesGroups.method_19(axisGroup, new Aspose.Cells.Render.ChartTypeChart[] { chartType });
            int seriesPosition = SeriesGroups.method_21(series, axisGroup, new Aspose.Cells.Render.ChartTypeChart[] { chartType });
            if (seriesPosition != -1)
            {
                int index = series.Index;
                DataPointCollection SeriesPoints = series.method_9();
                // seriesLines is passed by ref to AddSeriesLine for every point, so it carries
                // state from one category to the next.
                System.Collections.ArrayList seriesLines = new System.Collections.ArrayList();
                for (int j = 0; j < SeriesPoints.Count; j++)
                {
                    DataPoint chartPoint = SeriesPoints.method_1(j);
                    // Bar width divides the slot among n series, less the overlapped parts, plus
                    // one gap. For example, slot 100, n = 3, overlap 1 and gap 1.5 give 100/(3 - 2
                    // + 1.5) = 40.
                    float barWidth = (float)categoryWidth / ((float)groupSeriesCount - overlap * ((float)groupSeriesCount - 1f) + gapWidth);
                    float overlapWidth = barWidth * overlap;
                    float gapSize = barWidth * gapWidth;
                    // offset is the series' slot shift within its category, set afresh for every
                    // point processed in this loop.
                    offset = (float)(seriesPosition * (barWidth - overlapWidth));
                    // The bar's left edge relative to the plot left is slot start plus half the
                    // gap plus the series offset. For example, j = 2, slot 100, gap 60 (1.5*40)
                    // and offset 0 give 230. With overlap 1 the offset is 0 for every series, so
                    // stacked bars share the same X.
                    float barX = (float)(categoryWidth * (double)j + (double)gapSize / 2.0) + offset;
                    if (!(axis.AxisBetweenCategories || Chart.IsDataTableShown))
                    {
                        // Tick-mark categories are centred on the tick, so the whole slot shifts
                        // left by half a slot.
                        barX -= (float)(categoryWidth / 2.0);
                    }
                    if (axis.IsPlotOrderReversed)
                    {
                        // A reversed category axis mirrors from the right edge. barWidth is
                        // subtracted so that barX stays the rectangle's left edge.
                        barX = (float)plotArea.X + (float)plotArea.Width - barX - barWidth;
                    }
                    else
                    {
                        barX = (float)plotArea.X + barX;
                    }
                    // lineSegments receives this point's clipped rectangle and its above-baseline
                    // flag for AddSeriesLine. It stays empty when the point is null, falls outside
                    // the plot, or is too narrow.
                    System.Collections.ArrayList lineSegments = new System.Collections.ArrayList();
                    // A null point produces no bar and no record, but AddSeriesLine is still
                    // called below with an empty segment list.
                    if (chartPoint != null)
                    {
                        double value = chartPoint.YValue;
                        double stackedValue = value;

                        int k;
                        DataPoint chartPoint2;
                        double yValue;

                        // Non-negative values stack on the positive totals of earlier series, and
                        // negative values stack on their non-positive totals. For example, earlier
                        // values 10, -4 and 6 give 5 → 21 and -3 → -7. A zero value takes the
                        // positive branch.
                        if (value >= 0.0)
                        {
                            k = 0;
                            while (k < seriesPosition)
                            {
                                chartPoint2 = ((ChartSeries)stackedSeries[k]).method_9().method_1(j);
                                if (chartPoint2 != null)
                                {
                                    yValue = chartPoint2.YValue;
                                    if (yValue > 0.0)
                                    {
                                        stackedValue += yValue;
                                    }
                                }
                                k++;
                            }
                        }
                        else
                        {
                            int k2 = 0;
                            while (k2 < seriesPosition)
                            {
                                DataPoint chartPoint3 = ((ChartSeries)stackedSeries[k2]).method_9().method_1(j);
                                if (chartPoint3 != null)
                                {
                                    double yValue2 = chartPoint3.YValue;
                                    if (yValue2 <= 0.0)
                                    {
                                        stackedValue += yValue2;
                                    }
                                }
                                k2++;
                            }
                        }

                        // barHeight is the pixel length of this point's own value. stackTop is the
                        // pixel distance from the baseline to the far end of the stack. With range
                        // 150 and height 300, value 5 gives 10 px and stacked 21 gives 42 px.
                        float barHeight = (float)Math.Abs(value) / (float)(axisY.MaxValue - axisY.MinValue) * (float)plotArea.Height;
                        float stackTop = (float)Math.Abs(stackedValue) / (float)(axisY.MaxValue - axisY.MinValue) * (float)plotArea.Height;
                        bool isEmpty = false;
                        // A zero-height bar is not drawn further down, but it can still be
                        // recorded and still feed the series lines.
                        if (barHeight == 0f)
                        {
                            isEmpty = true;
                        }
                        ErrorBar errorBar = series.method_3();
                        // Error bars are placed only when the series has one whose DisplayType is
                        // not const_2. The anchor starts at the bar's horizontal centre on the
                        // baseline and is then moved to the end of the stack.
                        if (errorBar != null && errorBar.DisplayType != ErrorBarDisplayType2.const_2)
                        {
                            PointF point = new PointF();
                            point.X = barX + barWidth / 2f;
                            point.Y = baseLineY;
                            double minusValue = 0.0;
                            double plusValue = 0.0;
                            float minusLength = 0f;
                            float plusLength = 0f;
                            if (errorBar != null)
                            {
                                switch (errorBar.Type)
                                {
                                    case ErrorBarType2.const_0:
                                        // Type const_0 reads per-point amounts from the MinusValue
                                        // and PlusValue lists through method_2, and uses 0 once j
                                        // is past a list's end.
                                        minusValue = ((errorBar.MinusValue.Count > j) ? errorBar.method_2(errorBar.MinusValue[j]) : 0.0);
                                        plusValue = ((errorBar.PlusValue.Count > j) ? errorBar.method_2(errorBar.PlusValue[j]) : 0.0);
                                        break;
                                    case ErrorBarType2.const_1:
                                        // Type const_1 uses the same fixed Amount on both sides.
                                        minusValue = (plusValue = errorBar.Amount);
                                        break;
                                    case ErrorBarType2.const_2:
                                        // The percentage type scales with the point value. For
                                        // example, Amount 10 on a value of 50 gives minus 5 and
                                        // plus 5.
                                        minusValue = errorBar.Amount * value / 100.0;
                                        plusValue = minusValue;
                                        break;
                                }
                                // Error amounts are converted to pixels on the same scale as the
                                // bars: value divided by the axis range, times the plot height.
                                minusLength = (float)minusValue / (float)(axisY.MaxValue - axisY.MinValue) * (float)plotArea.Height;
                                plusLength = (float)plusValue / (float)(axisY.MaxValue - axisY.MinValue) * (float)plotArea.Height;
                                // On a normal axis, positive stacks grow upward, so Y decreases,
                                // and values at or below zero grow downward. A reversed axis swaps
                                // the two directions.
                                if (!axisY.IsPlotOrderReversed)
                                {
                                    if (value <= 0.0)
                                    {
                                        point.Y += stackTop;
                                    }
                                    else
                                    {
                                        point.Y -= stackTop;
                                    }
                                }
                                else if (value <= 0.0)
                                {
                                    point.Y -= stackTop;
                                }
                                else
                                {
                                    point.Y += stackTop;
                                }
                            }
                            // The anchor and both pixel lengths are handed to the error bar's
                            // method_0 for this point.
                            errorBar.method_0(point, minusLength, plusLength);
                        }
                        // Turns stackTop from a distance into the rectangle's top Y. A positive
                        // bar's top is the stack end. A negative bar's far end is baseline +
                        // stackTop, so its top is that minus barHeight. For example, baseline 210,
                        // stackTop 14 and barHeight 6 give a top of 218.
                        if (!axisY.IsPlotOrderReversed)
                        {
                            if (value < 0.0)
                            {
                                stackTop = baseLineY + stackTop - barHeight;
                            }
                            else
                            {
                                stackTop = baseLineY - stackTop;
                            }
                        }
                        else if (value < 0.0)
                        {
                            stackTop = baseLineY - stackTop;
                        }
                        else
                        {
                            stackTop = baseLineY + stackTop - barHeight;
                        }
                        if (chartPoint.method_4().IsVisible)
                        {
                            // When method_4 reports IsVisible, the height loses one pixel.
                            // Combined with the +1 below, the rectangle is then exactly barHeight
                            // tall instead of barHeight + 1.
                            barHeight--;
                        }

                        RectangleF barRect = new RectangleF(barX, stackTop, barWidth, barHeight + 1f);
                        // fullRect keeps the unclipped geometry for the record, while barRect is
                        // clipped for drawing and series lines.
                        RectangleF fullRect = new RectangleF(barRect.X, barRect.Y, barRect.Width, barRect.Height);
                        // The top is clipped to the plot. The bottom may overhang by up to one
                        // pixel before it is trimmed back to plotArea.Bottom.
                        if (barRect.Y < plotArea.Y)
                        {
                            barRect.Height -= plotArea.Y - barRect.Y;
                            barRect.Y = (float)plotArea.Y;
                        }
                        if (barRect.Bottom > plotArea.Bottom + 1)
                        {
                            barRect.Height -= barRect.Bottom - plotArea.Bottom;
                        }
                        // Bars entirely left or right of the plot are dropped completely: they are
                        // not drawn, not recorded and not added to series lines.
                        if (barRect.Right >= plotArea.X && barRect.Left <= (float)plotArea.Right)
                        {
                            if (barRect.X < (float)plotArea.X)
                            {
                                barRect.Width -= plotArea.X - barRect.X;
                                barRect.X = (float)plotArea.X;
                            }
                            else if (barRect.Right > (float)plotArea.Right)
                            {
                                barRect.Width -= barRect.Right - (float)plotArea.Right;
                            }
                            // Drops slivers left by horizontal clipping. For example, with
                            // barWidth 40 the clipped width must be at least 12 (12 + 1 ≥ 39/3).
                            if (barRect.Width + 1f >= (barWidth - 1f) / 3f)
                            {
                                if (!isEmpty)
                                {
                                    BarChartLayout.DrawDataPoint(graphics, chartPoint, barRect, baseLineY, axisY, plotArea);
                                }
                                object[] pointInfo = new object[5];
                                pointInfo[0] = index;
                                pointInfo[1] = j;
                                pointInfo[2] = fullRect;
                                pointInfo[3] = axis;
                                // The flag is true when the clipped bar's vertical midpoint lies
                                // above the baseline, or when the value is zero on a non-reversed
                                // value axis.
                                pointInfo[4] = ((barRect.Y + barRect.Height / 2f < baseLineY || (value == 0.0 && !axisY.IsPlotOrderReversed)) ? true : false);
                                // Points for which imethod_0 is true are still drawn, but they are
                                // left out of the result and the series lines.
                                if (!chartPoint.imethod_0())
                                {
                                    result.Add(pointInfo);
                                }
                                if (series.HasSeriesLines && !chartPoint.imethod_0())
                                {
                                    lineSegments.Add(barRect);
                                    lineSegments.Add(pointInfo[4]);
                                }
                            }
                        }
                    }
                    // This call runs once for every point index, even when lineSegments is empty.
                    BarChartLayout.AddSeriesLine(graphics, series, ref seriesLines, lineSegments);

                }
                return result;
            }
            return result;
        }
        /// <summary>
        /// Date-axis version of the column layout. It loops over the category dates, not over
        /// pointCount. Each bar's slot comes from smethod_30 applied to the base unit, the adjusted
        /// date and the axis minimum. It returns the same object[5] records as
        /// ComputeStackedColumnPoints.
        /// </summary>
        private static System.Collections.ArrayList ComputeStackedColumnPointsByDate(IGraphicsContext graphics, ChartSeries series, Rectangle plotArea)
        {

            ChartModel Chart = series.Chart;
            AxisGroup groupType = series.method_20();
            Aspose.Cells.Render.ChartTypeChart chartType = Aspose.Cells.Render.ChartTypeChart.ColumnStacked;
            SeriesCollection SeriesGroups = Chart.method_7();
            float overlap = series.Overlap / 100f;
            float gapWidth = series.GapWidth / 100f;

            ChartAxis axis;
            ChartAxis axisY;
            int groupSeriesCount;
            System.Collections.ArrayList dates;
            if (groupType == AxisGroup.const_0)
            {
                axis = Chart.method_1();
                axisY = Chart.method_9();
                groupSeriesCount = SeriesGroups.method_14(AxisGroup.const_0, chartType);
                // The date list comes from the category values (method_0 for the primary group,
                // method_2 for the secondary group) through smethod_79. Each element is later read
                // with int.Parse on its ToString, so a non-integer text throws FormatException.
                dates = SeriesValueHelper.smethod_79(Chart.method_7().method_0(), Chart.vmethod_0());
            }
            else
            {
                axis = Chart.method_2();
                axisY = Chart.method_10();
                groupSeriesCount = SeriesGroups.method_14(AxisGroup.const_1, chartType);
                dates = SeriesValueHelper.smethod_79(Chart.method_7().method_2(), Chart.vmethod_0());
            }
            float baseLineY = 0f;
            if (!axisY.IsPlotOrderReversed)
            {
                baseLineY = plotArea.Y + (float)axisY.MaxValue / (float)(axisY.MaxValue - axisY.MinValue) * plotArea.Height;
            }
            else
            {
                baseLineY = ((float)plotArea.Bottom - (float)axisY.MaxValue / (float)(axisY.MaxValue - axisY.MinValue) * plotArea.Height);
            }
            System.Collections.ArrayList result = new System.Collections.ArrayList();
            int dateCount = dates.Count;
            ScaleUnit baseUnitScale = axis.BaseUnitScale;
            // The axis minimum and maximum are truncated to int before they are used in the date
            // span calculations.
            int min = (int)axis.MinValue;
            int max = (int)axis.MaxValue;
            float categorySpan = 0f;
            // The slot count is the smethod_30 span between max and min, with the same zero and
            // bool_17 handling as the index version. The between-categories branch adds one extra
            // slot.
            if (!(axis.AxisBetweenCategories || Chart.IsDataTableShown))
            {
                categorySpan = (float)AxisScaleHelper2.smethod_30(baseUnitScale, max, min, Chart.vmethod_0());
                if (categorySpan == 0f)
                    categorySpan = 1f;
                if (axis.bool_17)
                {
                    categorySpan += 0.5f;
                }
            }
            else
            {
                categorySpan = (float)AxisScaleHelper2.smethod_30(baseUnitScale, max, min, Chart.vmethod_0()) + 1f;
            }
            double categoryWidth = (double)plotArea.Width / (double)categorySpan;
            System.Collections.ArrayList seriesLines = new System.Collections.ArrayList();
            // Point i is paired with date i, so the series point index and the date list must line
            // up.
            for (int i = 0; i < dateCount; i++)
            {
                DataPoint chartPoint = series.method_9().method_1(i);
                // The bar width uses the same formula as the index version. It is recomputed on
                // every iteration even though its inputs do not change inside the loop.
                float barWidth = (float)(categoryWidth / (double)(groupSeriesCount - overlap * (float)(groupSeriesCount - 1) + gapWidth));
                float overlapWidth = barWidth * overlap;
                float gapSize = barWidth * gapWidth;
                int date = int.Parse(dates[i].ToString());
                // The parsed date is first adjusted by smethod_33 for the base unit, and then
                // turned into a slot index relative to min by smethod_30.
                date = AxisScaleHelper2.smethod_33(baseUnitScale, date, Chart.vmethod_0());
                int dateIndex = AxisScaleHelper2.smethod_30(baseUnitScale, date, min, Chart.vmethod_0());
                float offsetX = (float)(categoryWidth * (double)dateIndex);
                if (!(axis.AxisBetweenCategories || Chart.IsDataTableShown))
                {
                    // Tick-mark layout centres the bar on its date tick by moving half a slot
                    // left.
                    offsetX -= (float)(categoryWidth / 2.0);
                }
                float barX = 0f;
                if (axis.IsPlotOrderReversed)
                {
                    // Unlike the index version, the gap and a one-pixel inset are added here. A
                    // reversed axis mirrors from the right edge and subtracts barWidth so barX
                    // stays the left edge.
                    barX = (float)plotArea.X + (float)plotArea.Width - offsetX - gapSize / 2f - barWidth - 1f;
                }
                else
                {
                    barX = (float)plotArea.X + offsetX + gapSize / 2f + 1f;
                }
                System.Collections.IList stackedSeries = SeriesGroups.method_19(groupType, new Aspose.Cells.Render.ChartTypeChart[] { chartType });
                // The stack list and position are looked up for every date. A position of -1
                // returns at once, which happens on the first iteration and leaves result empty.
                int seriesPosition = SeriesGroups.method_21(series, groupType, new Aspose.Cells.Render.ChartTypeChart[] { chartType });
                if (seriesPosition != -1)
                {
                    int index = series.Index;
                    if (axis.IsPlotOrderReversed)
                    {
                        // The series offset follows the axis direction, so on a reversed axis
                        // later series move left.
                        barX -= (float)((float)seriesPosition * (barWidth - overlapWidth));
                    }
                    else
                    {
                        barX += (float)((float)seriesPosition * (barWidth - overlapWidth));
                    }
                    System.Collections.ArrayList lineSegments = new System.Collections.ArrayList();
                    if (chartPoint != null)
                    {
                        double value = chartPoint.YValue;
                        double stackedValue = value;

                        int j;
                        DataPoint chartPoint2;
                        double yValue;
                        double yValue2;

                        // The same sign-split stacking as the index version, indexed by date
                        // position i.
                        if (value >= 0.0)
                        {
                            j = 0;
                            while (j < seriesPosition)
                            {
                                chartPoint2 = ((ChartSeries)stackedSeries[j]).method_9().method_1(i);
                                if (chartPoint2 != null)
                                {
                                    yValue = chartPoint2.YValue;
                                    if (yValue > 0.0)
                                    {
                                        stackedValue += yValue;
                                    }
                                }
                                j++;
                            }
                        }
                        else
                        {
                            int k = 0;
                            while (k < seriesPosition)
                            {
                                DataPoint chartPoint3 = ((ChartSeries)stackedSeries[k]).method_9().method_1(i);
                                if (chartPoint3 != null)
                                {
                                    yValue2 = chartPoint3.YValue;
                                    if (yValue2 <= 0.0)
                                    {
                                        stackedValue += yValue2;
                                    }
                                }
                                k++;
                            }
                        }

                        float barHeight = (float)Math.Abs(value) / (float)(axisY.MaxValue - axisY.MinValue) * plotArea.Height;
                        float stackTop = (float)Math.Abs(stackedValue) / (float)(axisY.MaxValue - axisY.MinValue) * plotArea.Height;
                        bool isEmpty = false;
                        if (barHeight == 0f)
                        {
                            isEmpty = true;
                        }
                        ErrorBar errorBar = series.method_3();
                        if (errorBar != null && errorBar.DisplayType != ErrorBarDisplayType2.const_2)
                        {
                            PointF point = new PointF();
                            point.X = barX + barWidth / 2f;
                            point.Y = baseLineY;
                            double minusValue = 0.0;
                            double plusValue = 0.0;
                            float minusLength = 0f;
                            float plusLength = 0f;
                            if (errorBar != null)
                            {
                                switch (errorBar.Type)
                                {
                                    case ErrorBarType2.const_0:
                                        minusValue = ((errorBar.MinusValue.Count > i) ? errorBar.method_2(errorBar.MinusValue[i]) : 0.0);
                                        plusValue = ((errorBar.PlusValue.Count > i) ? errorBar.method_2(errorBar.PlusValue[i]) : 0.0);
                                        break;
                                    case ErrorBarType2.const_1:
                                        minusValue = (plusValue = errorBar.Amount);
                                        break;
                                    case ErrorBarType2.const_2:
                                        minusValue = errorBar.Amount * value / 100.0;
                                        plusValue = minusValue;
                                        break;
                                }
                                minusLength = (float)minusValue / (float)(axisY.MaxValue - axisY.MinValue) * plotArea.Height;
                                plusLength = (float)plusValue / (float)(axisY.MaxValue - axisY.MinValue) * plotArea.Height;
                                if (!axisY.IsPlotOrderReversed)
                                {
                                    if (value <= 0.0)
                                    {
                                        point.Y += stackTop;
                                    }
                                    else
                                    {
                                        point.Y -= stackTop;
                                    }
                                }
                                else if (value <= 0.0)
                                {
                                    point.Y -= stackTop;
                                }
                                else
                                {
                                    point.Y += stackTop;
                                }
                            }
                            errorBar.method_0(point, minusLength, plusLength);
                        }
                        if (!axisY.IsPlotOrderReversed)
                        {
                            if (value < 0.0)
                            {
                                stackTop = baseLineY + stackTop - barHeight;
                            }
                            else
                            {
                                stackTop = baseLineY - stackTop;
                            }
                        }
                        else if (value < 0.0)
                        {
                            stackTop = baseLineY - stackTop;
                        }
                        else
                        {
                            stackTop = baseLineY + stackTop - barHeight;
                        }
                        // Same one-pixel height adjustment as the index version when method_4
                        // reports IsVisible.
                        if (chartPoint.method_4().IsVisible)
                        {
                            barHeight--;
                        }

                        RectangleF barRect = new RectangleF(barX, stackTop, barWidth, barHeight + 1f);
                        RectangleF fullRect = new RectangleF(barRect.X, barRect.Y, barRect.Width, barRect.Height);
                        if (barRect.Y < plotArea.Y)
                        {
                            barRect.Height -= plotArea.Y - barRect.Y;
                            barRect.Y = (float)plotArea.Y;
                        }
                        if (barRect.Bottom > plotArea.Bottom + 1)
                        {
                            barRect.Height -= barRect.Bottom - plotArea.Bottom;
                        }
                        // The same horizontal rejection, clipping and minimum-width rules as the
                        // index version apply here.
                        if (barRect.Right >= plotArea.X && barRect.Left <= (float)plotArea.Right)
                        {
                            if (barRect.X < (float)plotArea.X)
                            {
                                barRect.Width -= plotArea.X - barRect.X;
                                barRect.X = (float)plotArea.X;
                            }
                            else if (barRect.Right > (float)plotArea.Right)
                            {
                                barRect.Width -= barRect.Right - (float)plotArea.Right;
                            }
                            if (barRect.Width + 1f >= (barWidth - 1f) / 3f)
                            {
                                if (!isEmpty)
                                {
                                    BarChartLayout.DrawDataPoint(graphics, chartPoint, barRect, baseLineY, axisY, plotArea);
                                }
                                object[] pointInfo = new object[5];
                                pointInfo[0] = index;
                                pointInfo[1] = i;
                                pointInfo[2] = fullRect;
                                pointInfo[3] = axis;
                                pointInfo[4] = ((barRect.Y + barRect.Height / 2f < baseLineY || (value == 0.0 && !axisY.IsPlotOrderReversed)) ? true : false);
                                if (!chartPoint.imethod_0())
                                {
                                    result.Add(pointInfo);
                                }
                                // Here segments are added whenever HasSeriesLines is set, with no
                                // imethod_0 check.
                                if (series.HasSeriesLines)
                                {
                                    lineSegments.Add(barRect);
                                    lineSegments.Add(pointInfo[4]);
                                }
                            }
                        }
                    }
                    // Called once per date, sharing the seriesLines list across all dates by ref.
                    BarChartLayout.AddSeriesLine(graphics, series, ref seriesLines, lineSegments);
                }
                else
                {
                    return result;
                }
            }
            return result;
        }
        /// <summary>
        /// Lays out one LineStacked or LineStackedWithDataMarkers series and returns object[4]
        /// records (series Index, point index, PointF, category axis) for its points. When high-low
        /// lines (vmethod_0) or up/down bars are on, it also computes the points of every other
        /// series in the stack. That lets it find, for each category, the highest and lowest points
        /// and the first and last series. dropLineBottom is the Y where drop lines end.
        /// </summary>
        internal static System.Collections.ArrayList ComputeLinePoints(IGraphicsContext graphics, ChartSeries series, Rectangle plotArea, float dropLineBottom, int pointCount)
        {

            ChartModel Chart = series.Chart;
            Aspose.Cells.Render.ChartTypeChart[] chartType = new Aspose.Cells.Render.ChartTypeChart[2]
            {
                Aspose.Cells.Render.ChartTypeChart.LineStacked,
                Aspose.Cells.Render.ChartTypeChart.LineStackedWithDataMarkers
            };
            AxisGroup groupType = series.method_20();

            ChartAxis axis;
            ChartAxis axisY;
            if (groupType == AxisGroup.const_0)
            {
                axis = Chart.method_1();
                axisY = Chart.method_9();
            }
            else
            {
                axis = Chart.method_2();
                axisY = Chart.method_10();
            }
            // Date category axes go to LayoutStackedLineSeries instead.
            if (axis.CategoryType == AxisCategoryType.const_2)
                return BarChartLayout.LayoutStackedLineSeries(graphics, series, plotArea, dropLineBottom);
            float baseLineY = 0f;
            if (!axisY.IsPlotOrderReversed)
            {
                baseLineY = plotArea.Y + (float)axisY.MaxValue / (float)(axisY.MaxValue - axisY.MinValue) * plotArea.Height;
            }
            else
            {
                baseLineY = ((float)plotArea.Bottom - (float)axisY.MaxValue / (float)(axisY.MaxValue - axisY.MinValue) * plotArea.Height);
            }
            SeriesCollection SeriesGroups = Chart.method_7();
            float gapWidth = series.GapWidth / 100f;
            bool hasDropLines = series.HasDropLines;

            // These formats are fetched once. dropLines and highLowLines draw through method_7,
            // and upBars and downBars are passed to ArrangeLegend.
            BorderFormat dropLines = series.method_12();
            BorderFormat highLowLines = series.method_13();
            BarFormat upBars = series.method_15();
            BarFormat downBars = series.method_16();
            System.Collections.ArrayList result = new System.Collections.ArrayList();
            float categorySpan = 0f;
            int categoryCount = pointCount;
            if (axis.bool_12)
                categoryCount = (int)axis.MaxValue;
            // Category slots are sized exactly as in the column layout, so lines and columns in
            // the same plot share a category width.
            if (!(axis.AxisBetweenCategories || Chart.IsDataTableShown))
            {
                categorySpan = (float)(categoryCount - 1);
                if (categorySpan == 0f)
                    categorySpan = 1f;
                if (axis.bool_17)
                {
                    categorySpan += 0.5f;
                }
            }
            else
            {
                categorySpan = (float)categoryCount;
            }
            double categoryWidth = (double)plotArea.Width / (double)categorySpan;
            // seriesPointLists collects one list per processed series, in stack order.
            // errorBarPoints gathers only this series' points, with null kept for gaps.
            System.Collections.ArrayList seriesPointLists = new System.Collections.ArrayList();
            System.Collections.ArrayList errorBarPoints = new System.Collections.ArrayList();
            System.Collections.IList stackedSeries = SeriesGroups.method_19(groupType, chartType);
            for (int i = 0; i < stackedSeries.Count; i++)
            {
                ChartSeries otherSeries = (ChartSeries)stackedSeries[i];
                int seriesPosition = SeriesGroups.method_21(otherSeries, groupType, chartType);
                int index = otherSeries.Index;
                // When method_33 is true, only this series is laid out, and the high-low and
                // up/down pass below is skipped.
                if (!Chart.method_33() || otherSeries.Equals(series))
                {
                    // Other series in the stack are computed only when this series needs them for
                    // up/down bars or for vmethod_0.
                    if (series.HasUpDownBars || series.vmethod_0() || otherSeries.Equals(series))
                    {
                        System.Collections.ArrayList linePoints = new System.Collections.ArrayList();
                        DataPointCollection SeriesPoints = otherSeries.method_9();
                        for (int j = 0; j < pointCount; j++)
                        {
                            DataPoint chartPoint = SeriesPoints.method_1(j);
                            // Missing points, and points for which imethod_0 is true, add a null
                            // so that list index j still means category j across all series.
                            if (chartPoint != null && !chartPoint.imethod_0())
                            {
                                // X is the slot start plus one pixel, moved to the slot centre
                                // when categories sit between ticks. For example, slot 80 and j =
                                // 2 give 161, or 201 when centred.
                                double pointX = (float)categoryWidth * j + 1.0;
                                if (axis.AxisBetweenCategories || Chart.IsDataTableShown)
                                {
                                    pointX += (double)((float)(categoryWidth / 2.0));
                                }
                                if (axis.IsPlotOrderReversed)
                                {
                                    pointX = (float)plotArea.X + (float)plotArea.Width - (float)pointX;
                                }
                                else
                                {
                                    pointX = (float)plotArea.X + (float)pointX;
                                }
                                double value = chartPoint.YValue;
                                double stackedValue = value;

                                int k;
                                DataPoint chartPoint2;
                                double yValue;
                                double yValue2;

                                // Same sign-split stacking as the column layout, so a stacked line
                                // point lands on the top of the columns' stack for the same
                                // values.
                                if (value >= 0.0)
                                {
                                    k = 0;
                                    while (k < seriesPosition)
                                    {
                                        chartPoint2 = ((ChartSeries)stackedSeries[k]).method_9().method_1(j);
                                        if (chartPoint2 != null)
                                        {
                                            yValue = chartPoint2.YValue;
                                            if (yValue > 0.0)
                                            {
                                                stackedValue += yValue;
                                            }
                                        }
                                        k++;
                                    }
                                }
                                else
                                {
                                    int k2 = 0;
                                    while (k2 < seriesPosition)
                                    {
                                        DataPoint chartPoint3 = ((ChartSeries)stackedSeries[k2]).method_9().method_1(j);
                                        if (chartPoint3 != null)
                                        {
                                            yValue2 = chartPoint3.YValue;
                                            if (yValue2 <= 0.0)
                                            {
                                                stackedValue += yValue2;
                                            }
                                        }
                                        k2++;
                                    }
                                }
                                // pointY is first the pixel distance of the stacked total from the
                                // baseline. It is turned into a screen Y further down.
                                float pointY = (float)Math.Abs(stackedValue) / (float)(axisY.MaxValue - axisY.MinValue) * (float)plotArea.Height;
                                ErrorBar errorBar = series.method_3();
                                // Error bars are placed only for points of this series, never for
                                // the other stacked series computed alongside it.
                                if (errorBar != null && errorBar.DisplayType != ErrorBarDisplayType2.const_2 && otherSeries.Equals(series))
                                {
                                    PointF point = new PointF();
                                    point.X = (float)pointX;
                                    point.Y = baseLineY;
                                    double minusValue = 0.0;
                                    double plusValue = 0.0;
                                    float minusLength = 0f;
                                    float plusLength = 0f;
                                    if (errorBar != null)
                                    {
                                        switch (errorBar.Type)
                                        {
                                            case ErrorBarType2.const_0:
                                                minusValue = ((errorBar.MinusValue.Count > j) ? errorBar.method_2(errorBar.MinusValue[j]) : 0.0);
                                                plusValue = ((errorBar.PlusValue.Count > j) ? errorBar.method_2(errorBar.PlusValue[j]) : 0.0);
                                                break;
                                            case ErrorBarType2.const_1:
                                                minusValue = (plusValue = errorBar.Amount);
                                                break;
                                            case ErrorBarType2.const_2:
                                                minusValue = errorBar.Amount * value / 100.0;
                                                plusValue = minusValue;
                                                break;
                                        }
                                        minusLength = (float)minusValue / (float)(axisY.MaxValue - axisY.MinValue) * plotArea.Height;
                                        plusLength = (float)plusValue / (float)(axisY.MaxValue - axisY.MinValue) * plotArea.Height;
                                        // Here a zero value counts as upward, because the test is
                                        // value < 0, whereas the column layout uses <= 0 for the
                                        // error bar anchor.
                                        if (!axisY.IsPlotOrderReversed)
                                        {
                                            if (value < 0.0)
                                            {
                                                point.Y += pointY;
                                            }
                                            else
                                            {
                                                point.Y -= pointY;
                                            }
                                        }
                                        else if (value < 0.0)
                                        {
                                            point.Y -= pointY;
                                        }
                                        else
                                        {
                                            point.Y += pointY;
                                        }
                                    }
                                    errorBar.method_0(point, minusLength, plusLength);
                                }
                                // Converts the distance to a screen Y. There is no height to
                                // subtract because a line point is a single position.
                                if (!axisY.IsPlotOrderReversed)
                                {
                                    if (value < 0.0)
                                    {
                                        pointY = baseLineY + pointY;
                                    }
                                    else
                                    {
                                        pointY = baseLineY - pointY;
                                    }
                                }
                                else if (value < 0.0)
                                {
                                    pointY = baseLineY - pointY;
                                }
                                else
                                {
                                    pointY = baseLineY + pointY;
                                }
                                PointF linePoint = new PointF((float)pointX, pointY);
                                linePoints.Add(linePoint);
                                if (otherSeries.Equals(series))
                                {
                                    // The drop line runs straight down from the point to
                                    // dropLineBottom at the same X.
                                    if (hasDropLines)
                                    {
                                        dropLines.method_7((float)pointX, pointY, (float)pointX, dropLineBottom);
                                    }
                                    errorBarPoints.Add(linePoint);
                                    result.Add(new object[4]
                                    {
                                        index,
                                        j,
                                        linePoint,
                                        axis
                                    });
                                }
                            }
                            else
                            {
                                // The null placeholder is also mirrored into errorBarPoints, so
                                // error bar positions stay aligned with point indexes.
                                linePoints.Add(null);
                                if (otherSeries.Equals(series))
                                {
                                    errorBarPoints.Add(null);
                                }
                            }
                        }
                        // Only this series' own line is drawn. The count includes null
                        // placeholders, so two entries may still hold just one real point.
                        if (otherSeries.Equals(series) && linePoints.Count > 1)
                        {
                            BarChartLayout.DrawSeriesLines(graphics, series, linePoints, plotArea);
                        }
                        // The order of lists follows the stack order, so list 0 is the bottom
                        // series and the last list is the top one.
                        seriesPointLists.Add(linePoints);
                    }
                }
            }
            // For each category, gathers the extreme screen Ys across all processed series and the
            // Ys of the first and last lists. maxY is the largest pixel Y, which is the lowest
            // point on screen.
            if (!Chart.method_33())
            {
                for (int l = 0; l < pointCount; l++)
                {
                    bool hasMax = false;
                    bool hasMin = false;
                    float maxY = 0f;
                    float minY = 0f;
                    float currentX = 0f;
                    bool hasFirst = false;
                    bool hasLast = false;
                    float firstY = 0f;
                    float lastY = 0f;
                    for (int m = 0; m < seriesPointLists.Count; m++)
                    {
                        System.Collections.ArrayList pointList = (System.Collections.ArrayList)seriesPointLists[m];
                        if (pointList.Count > l && pointList[l] != null)
                        {
                            System.Drawing.PointF current = (PointF)pointList[l];
                            // currentX is taken from whichever list last had a value. Every series
                            // shares the same X for a category.
                            currentX = current.X;
                            // hasMin is set only by the second value found, so a high-low line
                            // needs values from at least two series in that category.
                            if (!hasMax)
                            {
                                maxY = current.Y;
                                hasMax = true;
                            }
                            else if (!hasMin)
                            {
                                if (maxY < current.Y)
                                {
                                    minY = maxY;
                                    maxY = current.Y;
                                    hasMin = true;
                                }
                                else
                                {
                                    minY = current.Y;
                                    hasMin = true;
                                }
                            }
                            else
                            {
                                if (maxY < current.Y)
                                {
                                    maxY = current.Y;
                                }
                                if (minY > current.Y)
                                {
                                    minY = current.Y;
                                }
                            }
                            // With a single list, m is always 0, so lastY is never set and no
                            // up/down bar is drawn. A missing value in the first or last list also
                            // suppresses the bar.
                            if (m == 0)
                            {
                                firstY = current.Y;
                                hasFirst = true;
                            }
                            else if (m == seriesPointLists.Count - 1)
                            {
                                lastY = current.Y;
                                hasLast = true;
                            }
                        }
                    }
                    if (series.vmethod_0()
                        && hasMax
                        && hasMin)
                    {
                        // The high-low line spans from the lowest to the highest point at the
                        // category's X.
                        highLowLines.method_7(currentX, maxY, currentX, minY);
                    }
                    if (series.HasUpDownBars
                        && hasFirst
                        && hasLast)
                    {
                        // The up/down bar width is the slot over (1 + gap), truncated to int. For
                        // example, slot 80 and gap 1.5 give 32.
                        int barWidth = (int)(categoryWidth / (1.0 + gapWidth));
                        RectangleF barRect = default(RectangleF);
                        // firstY <= lastY means the top series is at or below the bottom one on
                        // screen, so downBars is used. Otherwise upBars is used. For example,
                        // firstY 150 and lastY 120 give an upBars rectangle at Y 120 with height
                        // 30, centred on currentX.
                        if (firstY <= lastY)
                        {
                            barRect.Width = (float)barWidth;
                            barRect.Height = lastY - firstY;
                            barRect.X = currentX - barRect.Width / 2f;
                            barRect.Y = firstY;
                            BarChartLayout.ArrangeLegend(graphics, downBars, barRect);
                        }
                        else
                        {
                            barRect.Width = (float)barWidth;
                            barRect.Height = firstY - lastY;
                            barRect.X = currentX - barRect.Width / 2f;
                            barRect.Y = lastY;
                            BarChartLayout.ArrangeLegend(graphics, upBars, barRect);
                        }
                    }
                }
            }
            if (!Chart.method_33())
            {
                // Error bar positions are applied from this series' point list, with nulls kept
                // for gaps. This step is skipped when method_33 is true.
                ErrorBarLayout.ApplyPointLocations(graphics, series, errorBarPoints, plotArea);
            }
            return result;
        }
    }
}

/*
 * Lays out and draws clustered column bars for a single chart series, places their data labels,
 * and draws series lines as straight or curved runs. ComputeColumnLayouts turns the value-axis
 * range, plot area and the group's overlap and gap settings into one rectangle per data point.
 * When the category axis is a date scale it hands the work to ComputeBarLayouts instead. Each
 * visible bar is drawn through DrawDataPoint as it is laid out, and a five-slot object[] record is
 * returned for it. DrawBarLabels later reads those records by position and hands each one to
 * PositionLabel. DrawSeriesLines splits screen points into runs, and DrawPolyline further breaks
 * straight runs at sharp corners.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.Helpers;
using App.Rendering;
using App.DrawingSurfaces;
using Aspose.Cells.Render;
using ns44;

namespace ChartRendering2
{
    internal partial struct BarChartLayout
    {
        /// <summary>
        /// Returns one record per drawn or zero-height bar in point order, drawing each bar and any
        /// error bar along the way. The result is an empty list when the series is not among the
        /// group's Column series, which is when method_21 returns -1. Heights are divided by
        /// maxValue - minValue, and the width by categorySlots, so a flat axis range would produce
        /// infinite or NaN geometry.
        /// </summary>
        internal static ArrayList ComputeColumnLayouts(IGraphicsContext graphics, ChartSeries series, Rectangle plotArea, float baseline, double crossesAt, int categoryCount)
        {
            ChartModel chart = series.Chart;
            SeriesCollection seriesCollection = chart.method_7();
            AxisGroup axisGroup = series.method_20();
            ChartAxis categoryAxis;
            ChartAxis valueAxis;
            int groupSeriesCount;
            // The axis group selects both axes and the number of series that share the group; that
            // count sets how many bars divide each category slot.
            if (axisGroup == AxisGroup.Primary)
            {
                categoryAxis = chart.method_1();
                valueAxis = chart.method_9();
                groupSeriesCount = seriesCollection.method_12(AxisGroup.Primary);
            }
            else
            {
                categoryAxis = chart.method_2();
                valueAxis = chart.method_10();
                groupSeriesCount = seriesCollection.method_12(AxisGroup.Secondary);
            }
            // Date-scale axes place each bar by its category date rather than by its point index,
            // so the whole layout comes from ComputeBarLayouts.
            if (categoryAxis.CategoryType == AxisCategoryType.DateScale)
            {
                return ComputeBarLayouts(graphics, series, plotArea, baseline, crossesAt);
            }
            double maxValue = 0;
            // On a logarithmic axis, max, min and crossesAt all go through method_9, so the linear
            // height formula below works on transformed values; converting only some of them would
            // skew every height.
            if (valueAxis.IsLogarithmic)
            {
                maxValue = valueAxis.method_9(valueAxis.MaxValue);
            }
            else
            {
                maxValue = valueAxis.MaxValue;
            }
            double minValue = 0;
            if (valueAxis.IsLogarithmic)
            {
                minValue = valueAxis.method_9(valueAxis.MinValue);
            }
            else
            {
                minValue = valueAxis.MinValue;
            }
            if (valueAxis.IsLogarithmic)
            {
                crossesAt = valueAxis.method_9(crossesAt);
            }
            // These are the defaults when the group has no series to read settings from: no
            // overlap, and a gap equal to 1.5 bar widths.
            float overlap = 0f;
            float gapWidth = 1.5f;
            ChartSeries groupSeries = chart.method_7().method_11(axisGroup);
            if (groupSeries != null)
            {
                // Overlap and GapWidth are stored as percentages, so a GapWidth of 150 becomes 1.5
                // bar widths and an Overlap of 50 becomes 0.5.
                overlap = groupSeries.Overlap / 100f;
                gapWidth = groupSeries.GapWidth / 100f;
            }
            ArrayList layouts = new ArrayList();
            float categorySlots = 0f;
            int slotCount = categoryCount;
            // When bool_12 is set, the slot count comes from the category axis MaxValue instead of
            // the categoryCount argument.
            if (categoryAxis.bool_12)
            {
                slotCount = (int)categoryAxis.MaxValue;
            }
            // When bars sit on the tick marks instead of between them, and no data table is shown,
            // n categories span n-1 intervals. For example, 5 categories give 4 slots. A single
            // category gives 0 slots, which is forced to 1 so the width division below stays
            // finite. bool_17 adds half a slot.
            if (!categoryAxis.AxisBetweenCategories && !chart.IsDataTableShown)
            {
                categorySlots = slotCount - 1;
                if (categorySlots == 0f)
                {
                    categorySlots = 1f;
                }
                if (categoryAxis.bool_17)
                {
                    categorySlots += 0.5f;
                }
            }
            else
            {
                categorySlots = slotCount;
            }
            // Width of one category in pixels; for example, a 400-pixel plot with 4 slots gives
            // 100.
            double categoryWidth = (double)plotArea.Width / (double)categorySlots;
            // The series' position among the Column series of its axis group decides how far its
            // bar is shifted inside each cluster.
            int seriesGroupIndex = seriesCollection.method_21(series, axisGroup, new ChartTypeChart[] { ChartTypeChart.Column });
            if (seriesGroupIndex == -1)
            {
                return layouts;
            }
            int seriesIndex = series.Index;
            DataPointCollection dataPoints = series.method_9();
            for (int pointIndex = 0; pointIndex < dataPoints.Count; pointIndex++)
            {
                DataPoint dataPoint = dataPoints.method_1(pointIndex);
                // The category width is shared by n bars, less the overlapped parts, plus one gap.
                // For example, width 100, n=2, overlap 0 and gap 1.5 give 100/3.5 = 28.57 per bar
                // and a gap of 42.86. With overlap 0.5 the bar width is 100/3.0 = 33.33.
                float barWidth = (float)categoryWidth / (groupSeriesCount - overlap * (groupSeriesCount - 1) + gapWidth);
                float overlapWidth = barWidth * overlap;
                float gap = barWidth * gapWidth;
                // Each later series in the cluster moves right by one bar width less the overlap;
                // with 33.33 and overlap 0.5, each step is 16.67.
                float groupOffset = seriesGroupIndex * (barWidth - overlapWidth);
                // The offset is measured from the plot's left edge. In the no-overlap example,
                // point 1 of series index 1 starts at 100 + 21.43 + 28.57 = 150.
                float left = (float)categoryWidth * pointIndex + gap / 2f + groupOffset;
                if (!categoryAxis.AxisBetweenCategories && !chart.IsDataTableShown)
                {
                    // With bars on tick marks, the cluster is pulled back half a category so it
                    // centres on the tick instead of starting at it.
                    left -= (float)(categoryWidth / 2.0);
                }
                if (categoryAxis.IsPlotOrderReversed)
                {
                    // Reversed category order mirrors the offset inside the plot area; subtracting
                    // barWidth puts the bar's right edge on the mirrored point, not its left edge.
                    left = plotArea.X + plotArea.Width - left - barWidth;
                }
                else
                {
                    left = plotArea.X + left;
                }
                // Null points and points whose imethod_0 returns true get no bar, no error bar and
                // no record.
                if ((dataPoint != null) && !dataPoint.imethod_0())
                {
                    double yValue = dataPoint.YValue;
                    // The signed height is negative when yValue lies above crossesAt. For example,
                    // crossesAt 0, y 50, range 0..100 and height 200 give -100, which the code
                    // below turns into an upward bar on a non-reversed axis.
                    float barHeight = (float)(crossesAt - yValue) / (float)(maxValue - minValue) * plotArea.Height;
                    // Nonzero heights smaller than one pixel are raised to ±1 so tiny values stay
                    // visible; only an exact zero keeps height 0.
                    if (barHeight < 0f && barHeight > -1f)
                    {
                        barHeight = -1f;
                    }
                    if (barHeight > 0f && barHeight < 1f)
                    {
                        barHeight = 1f;
                    }
                    // A zero-height bar is not painted but still gets a layout record, so its
                    // label is still positioned.
                    bool zeroHeight = false;
                    if (barHeight == 0f)
                    {
                        zeroHeight = true;
                    }
                    ErrorBar errorBar = series.method_3();
                    // The error bar is drawn during layout, before DrawDataPoint paints this bar.
                    if ((errorBar != null) && (errorBar.DisplayType != ErrorBarDisplayType2.None))
                    {
                        // The origin starts at the bar's horizontal centre on the baseline and is
                        // moved to the bar's value end once barHeight is known.
                        PointF errorOrigin = new PointF(left + barWidth / 2f, baseline);
                        double minusAmount = 0;
                        double plusAmount = 0;
                        float minusLength = 0;
                        float plusLength = 0;
                        if (errorBar != null)
                        {
                            // Custom reads per-point values and uses 0 when a list is shorter than
                            // the point index. StandardError uses the fixed Amount on both sides.
                            // Any other type leaves both lengths at 0. For Percentage, an Amount
                            // of 10 on y 50 gives 5.
                            switch (errorBar.Type)
                            {
                                case ErrorBarType2.Custom:
                                    if (errorBar.MinusValue.Count > pointIndex)
                                    {
                                        minusAmount = errorBar.method_2(errorBar.MinusValue[pointIndex]);
                                    }
                                    else
                                    {
                                        minusAmount = 0.0;
                                    }
                                    if (errorBar.PlusValue.Count > pointIndex)
                                    {
                                        plusAmount = errorBar.method_2(errorBar.PlusValue[pointIndex]);
                                    }
                                    else
                                    {
                                        plusAmount = 0.0;
                                    }
                                    break;
                                case ErrorBarType2.StandardError:
                                    minusAmount = errorBar.Amount;
                                    plusAmount = minusAmount;
                                    break;
                                case ErrorBarType2.Percentage:
                                    // In percentage mode the minus amount scales with the point's
                                    // own value. The plus amount equals it.
                                    minusAmount = errorBar.Amount * yValue / 100.0;
                                    plusAmount = minusAmount;
                                    break;
                            }
                            // Amounts are scaled exactly like the bar height; for example, 5 over
                            // a range of 100 on a 200-pixel plot is 10 pixels.
                            minusLength = (float)minusAmount / (float)(maxValue - minValue) * plotArea.Height;
                            plusLength = (float)plusAmount / (float)(maxValue - minValue) * plotArea.Height;
                            // barHeight is still signed here, so on a non-reversed axis adding
                            // -100 lifts the origin from the baseline to the top of an upward bar.
                            if (!valueAxis.IsPlotOrderReversed)
                            {
                                errorOrigin.Y += barHeight;
                            }
                            else
                            {
                                errorOrigin.Y -= barHeight;
                            }
                        }
                        errorBar.method_0(errorOrigin, minusLength, plusLength);
                    }
                    // Normalises to a positive height and a top edge. On a normal axis, negative
                    // heights grow up from the baseline and positive ones grow down from it. On a
                    // reversed value axis, negative heights grow down and positive ones grow up.
                    float top = baseline;
                    if (!valueAxis.IsPlotOrderReversed)
                    {
                        if (barHeight < 0f)
                        {
                            barHeight = -barHeight;
                            top -= barHeight;
                        }
                    }
                    else if (barHeight < 0f)
                    {
                        barHeight = -barHeight;
                    }
                    else
                    {
                        top -= barHeight;
                    }
                    // The extra pixel of height is kept in both copies. fullBounds stays unclipped
                    // for label placement, while barBounds is trimmed to the plot area for
                    // painting.
                    RectangleF barBounds = new RectangleF(left, top, barWidth, barHeight + 1f);
                    RectangleF fullBounds = new RectangleF(barBounds.X, barBounds.Y, barBounds.Width, barBounds.Height);
                    // Vertical clipping clamps the top to the plot area. The bottom is cut back to
                    // the plot bottom only when it overshoots by more than one pixel.
                    if (barBounds.Y < plotArea.Y)
                    {
                        barBounds.Height -= plotArea.Y - barBounds.Y;
                        barBounds.Y = plotArea.Y;
                    }
                    if (barBounds.Bottom > (plotArea.Bottom + 1))
                    {
                        barBounds.Height -= barBounds.Bottom - plotArea.Bottom;
                    }
                    // Bars lying wholly left or right of the plot area are neither drawn nor
                    // recorded.
                    if ((barBounds.Right >= (float)plotArea.X) && (barBounds.Left <= (float)plotArea.Right))
                    {
                        // Only one horizontal side is trimmed: the left edge when it starts before
                        // the plot, otherwise the right edge.
                        if (barBounds.X < plotArea.X)
                        {
                            barBounds.Width -= plotArea.X - barBounds.X;
                            barBounds.X = plotArea.X;
                        }
                        else if (barBounds.Right > plotArea.Right)
                        {
                            barBounds.Width -= barBounds.Right - plotArea.Right;
                        }
                        // A bar trimmed to less than about a third of its width is dropped. For
                        // barWidth 28.57 the limit is 9.19, so the visible width must be at least
                        // 8.19.
                        if ((barBounds.Width + 1f) >= ((barWidth - 1f) / 3f))
                        {
                            if (!zeroHeight)
                            {
                                DrawDataPoint(graphics, dataPoint, barBounds, baseline, valueAxis, plotArea);
                            }
                            // The label goes above when the unclipped bar's vertical centre is
                            // above the baseline, meaning the bar grows upward. A zero value on a
                            // non-reversed axis also counts as above.
                            bool labelAbove = fullBounds.Y + (fullBounds.Height - 1f) / 2f < baseline
                                || (yValue == 0.0 && !valueAxis.IsPlotOrderReversed);
                            // DrawBarLabels reads these five slots by position and casts each one,
                            // so their order and types must not change.
                            layouts.Add(new object[]
                            {
                                seriesIndex,
                                pointIndex,
                                fullBounds,
                                categoryAxis,
                                labelAbove
                            });
                        }
                    }
                }
            }
            return layouts;
        }

        /// <summary>
        /// Passes bounds to method_1().method_9. If method_2() is visible, it narrows the width by
        /// half of that format's Width, but only when the width is larger than that half. It then
        /// enforces a minimum height of 1 pixel and passes the result to method_2().method_10.
        /// RectangleF is a struct, so the caller's rectangle is unchanged.
        /// </summary>
        private static void ArrangeLegend(IGraphicsContext graphics, BarFormat format, RectangleF bounds)
        {
            format.method_1().method_9(bounds);
            if (format.method_2().IsVisible)
            {
                if (bounds.Width > format.method_2().Width / 2f)
                {
                    bounds.Width -= format.method_2().Width / 2f;
                }
                if (bounds.Height < 1f)
                {
                    bounds.Height = 1f;
                }
                format.method_2().method_10(bounds);
            }
        }

        /// <summary>
        /// Date-scale counterpart of ComputeColumnLayouts. It iterates over the category dates and
        /// places each point at its date's distance from the axis minimum, as measured by
        /// AxisScaleHelper2.smethod_30, instead of at its index. Heights, error bars, clipping and
        /// records follow the same rules as the column path.
        /// </summary>
        private static ArrayList ComputeBarLayouts(IGraphicsContext graphics, ChartSeries series, Rectangle plotArea, float baseline, double crossesAt)
        {
            ChartModel chart = series.Chart;
            SeriesCollection seriesCollection = chart.method_7();
            AxisGroup axisGroup = series.method_20();
            float overlap = 0f;
            float gapWidth = 1.5f;
            ChartSeries groupSeries = chart.method_7().method_11(axisGroup);
            if (groupSeries != null)
            {
                overlap = groupSeries.Overlap / 100f;
                gapWidth = groupSeries.GapWidth / 100f;
            }
            ChartAxis categoryAxis;
            ChartAxis valueAxis;
            int groupSeriesCount;
            ArrayList categoryDates;
            if (axisGroup == AxisGroup.Primary)
            {
                categoryAxis = chart.method_1();
                valueAxis = chart.method_9();
                groupSeriesCount = seriesCollection.method_12(AxisGroup.Primary);
                // Category dates come from method_0 of the series collection for the primary group
                // and from method_2 for the secondary group.
                categoryDates = SeriesValueHelper.smethod_79(chart.method_7().method_0(), chart.vmethod_0());
            }
            else
            {
                categoryAxis = chart.method_2();
                valueAxis = chart.method_10();
                groupSeriesCount = seriesCollection.method_12(AxisGroup.Secondary);
                categoryDates = SeriesValueHelper.smethod_79(chart.method_7().method_2(), chart.vmethod_0());
            }
            double maxValue = 0;
            if (valueAxis.IsLogarithmic)
            {
                maxValue = valueAxis.method_9(valueAxis.MaxValue);
            }
            else
            {
                maxValue = valueAxis.MaxValue;
            }
            double minValue = 0;
            if (valueAxis.IsLogarithmic)
            {
                minValue = valueAxis.method_9(valueAxis.MinValue);
            }
            else
            {
                minValue = valueAxis.MinValue;
            }
            if (valueAxis.IsLogarithmic)
            {
                crossesAt = valueAxis.method_9(crossesAt);
            }
            ArrayList layouts = new ArrayList();
            int count = categoryDates.Count;
            ScaleUnit baseUnitScale = categoryAxis.BaseUnitScale;
            // The axis bounds are truncated to whole numbers because the date arithmetic below
            // works on ints.
            int minDate = (int)categoryAxis.MinValue;
            int maxDate = (int)categoryAxis.MaxValue;
            float categorySlots = 0f;
            // The slot count is the smethod_30 span from minDate to maxDate. A zero span is forced
            // to 1, and the between-categories case adds one slot so both end dates get room.
            if (!categoryAxis.AxisBetweenCategories && !chart.IsDataTableShown)
            {
                categorySlots = AxisScaleHelper2.smethod_30(baseUnitScale, maxDate, minDate, chart.vmethod_0());
                if (categorySlots == 0f)
                {
                    categorySlots = 1f;
                }
                if (categoryAxis.bool_17)
                {
                    categorySlots += 0.5f;
                }
            }
            else
            {
                categorySlots = AxisScaleHelper2.smethod_30(baseUnitScale, maxDate, minDate, chart.vmethod_0()) + 1;
            }
            double categoryWidth = (double)plotArea.Width / (double)categorySlots;
            for (int pointIndex = 0; pointIndex < count; pointIndex++)
            {
                DataPoint dataPoint = series.method_9().method_1(pointIndex);
                float barWidth = (float)(categoryWidth / (groupSeriesCount - overlap * (groupSeriesCount - 1) + gapWidth));
                float overlapWidth = barWidth * overlap;
                float gap = barWidth * gapWidth;
                // Each category entry is converted to text and parsed as an int, so a non-integer
                // entry throws FormatException here.
                int date = int.Parse(categoryDates[pointIndex].ToString());
                // The date is passed through smethod_33 with the axis base unit before its slot
                // index is measured from minDate.
                date = AxisScaleHelper2.smethod_33(baseUnitScale, date, chart.vmethod_0());
                int dateIndex = AxisScaleHelper2.smethod_30(baseUnitScale, date, minDate, chart.vmethod_0());
                // The slot index scales linearly; for example, index 3 with a 50-pixel category
                // width gives an offset of 150.
                float offset = (float)(categoryWidth * dateIndex);
                if (!categoryAxis.AxisBetweenCategories && !chart.IsDataTableShown)
                {
                    offset -= (float)(categoryWidth / 2.0);
                }
                float left = 0f;
                if (categoryAxis.IsPlotOrderReversed)
                {
                    // Unlike the column path, half the gap and a one-pixel nudge are applied here.
                    // The series offset is added afterwards with a sign that follows the plot
                    // direction.
                    left = plotArea.X + plotArea.Width - offset - gap / 2f - barWidth - 1f;
                }
                else
                {
                    left = plotArea.X + offset + gap / 2f + 1f;
                }
                // The lookup runs inside the loop, so a -1 returns the list while it is still
                // empty. With no category dates the loop never runs and an empty list is returned.
                int seriesGroupIndex = seriesCollection.method_21(series, axisGroup, new ChartTypeChart[] { ChartTypeChart.Column });
                if (seriesGroupIndex == -1)
                {
                    return layouts;
                }
                int seriesIndex = series.Index;
                if (categoryAxis.IsPlotOrderReversed)
                {
                    // In reversed order, later series in the cluster move left, matching the
                    // mirrored position computed above.
                    left -= seriesGroupIndex * (barWidth - overlapWidth);
                }
                else
                {
                    left += seriesGroupIndex * (barWidth - overlapWidth);
                }
                if ((dataPoint != null) && !dataPoint.imethod_0())
                {
                    double yValue = dataPoint.YValue;
                    // Same signed height as the column path: (crossesAt - y) over the range, times
                    // plot height, with sub-pixel heights raised to ±1.
                    float barHeight = (float)(crossesAt - yValue) / (float)(maxValue - minValue) * plotArea.Height;
                    if (barHeight < 0f && barHeight > -1f)
                    {
                        barHeight = -1f;
                    }
                    if (barHeight > 0f && barHeight < 1f)
                    {
                        barHeight = 1f;
                    }
                    bool zeroHeight = false;
                    if (barHeight == 0f)
                    {
                        zeroHeight = true;
                    }
                    ErrorBar errorBar = series.method_3();
                    if ((errorBar != null) && (errorBar.DisplayType != ErrorBarDisplayType2.None))
                    {
                        PointF errorOrigin = new PointF(left + barWidth / 2f, baseline);
                        double minusAmount = 0;
                        double plusAmount = 0;
                        float minusLength = 0;
                        float plusLength = 0;
                        if (errorBar != null)
                        {
                            switch (errorBar.Type)
                            {
                                case ErrorBarType2.Custom:
                                    if (errorBar.MinusValue.Count > pointIndex)
                                    {
                                        minusAmount = errorBar.method_2(errorBar.MinusValue[pointIndex]);
                                    }
                                    else
                                    {
                                        minusAmount = 0.0;
                                    }
                                    if (errorBar.PlusValue.Count > pointIndex)
                                    {
                                        plusAmount = errorBar.method_2(errorBar.PlusValue[pointIndex]);
                                    }
                                    else
                                    {
                                        plusAmount = 0.0;
                                    }
                                    break;
                                case ErrorBarType2.StandardError:
                                    minusAmount = errorBar.Amount;
                                    plusAmount = minusAmount;
                                    break;
                                case ErrorBarType2.Percentage:
                                    minusAmount = errorBar.Amount * yValue / 100.0;
                                    plusAmount = minusAmount;
                                    break;
                            }
                            minusLength = (float)minusAmount / (float)(maxValue - minValue) * plotArea.Height;
                            plusLength = (float)plusAmount / (float)(maxValue - minValue) * plotArea.Height;
                            if (!valueAxis.IsPlotOrderReversed)
                            {
                                errorOrigin.Y += barHeight;
                            }
                            else
                            {
                                errorOrigin.Y -= barHeight;
                            }
                        }
                        errorBar.method_0(errorOrigin, minusLength, plusLength);
                    }
                    float top = baseline;
                    if (!valueAxis.IsPlotOrderReversed)
                    {
                        if (barHeight < 0f)
                        {
                            barHeight = -barHeight;
                            top -= barHeight;
                        }
                    }
                    else if (barHeight < 0f)
                    {
                        barHeight = -barHeight;
                    }
                    else
                    {
                        top -= barHeight;
                    }
                    RectangleF barBounds = new RectangleF(left, top, barWidth, barHeight + 1f);
                    RectangleF fullBounds = new RectangleF(barBounds.X, barBounds.Y, barBounds.Width, barBounds.Height);
                    if (barBounds.Y < plotArea.Y)
                    {
                        barBounds.Height -= plotArea.Y - barBounds.Y;
                        barBounds.Y = plotArea.Y;
                    }
                    if (barBounds.Bottom > (plotArea.Bottom + 1))
                    {
                        barBounds.Height -= barBounds.Bottom - plotArea.Bottom;
                    }
                    if ((barBounds.Right >= (float)plotArea.X) && (barBounds.Left <= (float)plotArea.Right))
                    {
                        if (barBounds.X < plotArea.X)
                        {
                            barBounds.Width -= plotArea.X - barBounds.X;
                            barBounds.X = plotArea.X;
                        }
                        else if (barBounds.Right > plotArea.Right)
                        {
                            barBounds.Width -= barBounds.Right - plotArea.Right;
                        }
                        if ((barBounds.Width + 1f) >= ((barWidth - 1f) / 3f))
                        {
                            if (!zeroHeight)
                            {
                                DrawDataPoint(graphics, dataPoint, barBounds, baseline, valueAxis, plotArea);
                            }
                            // This path tests the clipped top edge against the baseline, whereas
                            // the column path tests the vertical centre of the unclipped bar.
                            bool labelAbove = barBounds.Y < baseline
                                || (yValue == 0.0 && !valueAxis.IsPlotOrderReversed);
                            layouts.Add(new object[]
                            {
                                seriesIndex,
                                pointIndex,
                                fullBounds,
                                categoryAxis,
                                labelAbove
                            });
                        }
                    }
                }
            }
            return layouts;
        }

        /// <summary>
        /// Paints one bar under a clip that extends one pixel past each edge of the plot area. The
        /// saved graphics state is handed back to imethod_43 at the end. The steps run in this
        /// order: method_10 when there is fill formatting or a visible border, then
        /// ApplyLabelDefaults, then the fill via method_9, then the border via method_10.
        /// </summary>
        private static void DrawDataPoint(IGraphicsContext graphics, DataPoint dataPoint, RectangleF bounds, float baseline, ChartAxis valueAxis, Rectangle plotArea)
        {
            Rectangle clip = new Rectangle(plotArea.X, plotArea.Y, plotArea.Width, plotArea.Height);
            // Inflate grows the rectangle on every side; a plot at (50,20) sized 400x300 becomes
            // (49,19) sized 402x302.
            clip.Inflate(1, 1);
            GraphicsState state = graphics.Save();
            graphics.imethod_45(clip);
            if (dataPoint.method_3().Formatting != FormattingMode.None || dataPoint.method_4().IsVisible)
            {
                RectangleF pointBounds = new RectangleF(bounds.X, bounds.Y,
                                    bounds.Width, bounds.Height);
                dataPoint.method_10(pointBounds);
            }
            ApplyLabelDefaults(dataPoint);

            if (dataPoint.method_3().Formatting != FormattingMode.None)
            {
                // bounds is a local copy, so cutting the overshoot below the plot only affects the
                // fill and border drawn here. The cut is skipped when the border's method_17
                // returns true.
                if (bounds.Bottom > plotArea.Bottom && !dataPoint.method_4().method_17())
                {
                    bounds.Height -= bounds.Bottom - plotArea.Bottom;
                }
                // For Color formatting with method_2 set, the point's YValue is passed to method_3
                // before the fill is painted.
                if (dataPoint.method_3().method_2() && dataPoint.method_3().method_1().FormattingType == FormattingMode.Color)
                {
                    dataPoint.method_3().method_1().method_1().method_3(dataPoint.YValue);
                }
                dataPoint.method_3().method_9(bounds);
            }
            dataPoint.method_4().method_10(bounds);
            graphics.imethod_43(state);
        }

        /// <summary>
        /// Changes colours only when fill method_17 is true, method_2 is false and fill formatting
        /// is not None. When chart imethod_9 is above 0x10, the background copies the foreground.
        /// Otherwise an empty background becomes white and a non-Custom border becomes black.
        /// </summary>
        internal static void ApplyLabelDefaults(DataPoint dataPoint)
        {
            BrushFactory fill = dataPoint.method_3();
            BorderFormat border = dataPoint.method_4();
            if (fill.method_17() && !fill.method_2() && fill.Formatting != FormattingMode.None)
            {
                if (dataPoint.Chart.imethod_9() > 0x10)
                {
                    fill.BackgroundColor = fill.ForegroundColor;
                }
                else
                {
                    if (fill.BackgroundColor.IsEmpty)
                    {
                        fill.BackgroundColor = System.Drawing.Color.White;
                    }
                    if (border.Formatting != FormattingMode.Custom)
                    {
                        border.Color = System.Drawing.Color.Black;
                    }
                }
            }
        }

        /// <summary>
        /// Walks the records made by the layout methods in order. The label width cap is 20% of the
        /// chart width, so a 600-pixel chart allows 120. A record of another shape throws
        /// InvalidCastException.
        /// </summary>
        internal static void DrawBarLabels(IGraphicsContext graphics, ChartModel chart, ArrayList layouts)
        {
            int index = 0;
            int lastIndex = layouts.Count - 1;
            while (index <= lastIndex)
            {
                object[] layout = (object[])layouts[index];
                int seriesIndex = (int)layout[0];
                int pointIndex = (int)layout[1];
                RectangleF barBounds = (RectangleF)layout[2];
                ChartAxis axis = (ChartAxis)layout[3];
                bool labelAbove = (bool)layout[4];
                int maxLabelWidth = (int)(chart.Width * 0.2f);
                PositionLabel(graphics, axis, seriesIndex, pointIndex, barBounds, labelAbove, maxLabelWidth);
                index++;
            }
        }

        /// <summary>
        /// Sizes the label with LabelLayout.smethod_0 and centres it horizontally on the bar; for
        /// example, bar x 100 and width 30 with a 20-wide label give x 105. It picks y from the
        /// resolved position and keeps Column labels against the bar. The label is drawn via
        /// smethod_1 only when its bottom-right corner lies inside the chart.
        /// </summary>
        private static void PositionLabel(IGraphicsContext graphics, ChartAxis axis, int seriesIndex, int pointIndex, RectangleF barBounds, bool labelAbove, int maxLabelWidth)
        {
            SeriesCollection seriesCollection = axis.Chart.method_7();
            DataPoint dataPoint = seriesCollection.method_9(seriesIndex).method_9().method_1(pointIndex);
            DataLabel dataLabel = dataPoint.method_6();
            SizeF labelSize = LabelLayout.smethod_0(graphics, axis, seriesCollection, seriesIndex, pointIndex, maxLabelWidth);
            float x = barBounds.X + (barBounds.Width / 2f) - labelSize.Width / 2f;
            float y = 0;

            LabelPosition position = dataLabel.vmethod_0();
            // Automatic positions are resolved from the series type through LabelLayout.smethod_9.
            if (position == LabelPosition.Automatic)
            {
                position = LabelLayout.smethod_9(seriesCollection.method_9(seriesIndex).Type);
            }

            switch (position)
            {
                // Any other position, including outside end, is handled here. For an upward bar
                // the label bottom sits 1 pixel above the bar top; otherwise the label top sits 5
                // pixels below the bar bottom.
                default:
                    if (labelAbove)
                    {
                        y = barBounds.Y - labelSize.Height;
                        y += -1;
                    }
                    else
                    {
                        y = barBounds.Y + barBounds.Height;
                        y += 5;
                    }
                    break;
                case LabelPosition.Center:
                    y = barBounds.Y + (barBounds.Height / 2f) - (labelSize.Height / 2f);
                    break;
                // The base of an upward bar is its bottom edge, so the label sits against the
                // bottom. For a downward bar it sits 5 pixels inside the top edge.
                case LabelPosition.InsideBase:
                    if (labelAbove)
                    {
                        y = (barBounds.Y + barBounds.Height) - labelSize.Height;
                        y += -1;
                    }
                    else
                    {
                        y = barBounds.Y;
                        y += 5;
                    }
                    break;
                // The end of an upward bar is its top edge, so the label sits 5 pixels below it.
                // For a downward bar it sits 1 pixel above the bottom edge.
                case LabelPosition.InsideEnd:
                    if (labelAbove)
                    {
                        y = barBounds.Y;
                        y += 5;
                    }
                    else
                    {
                        y = (barBounds.Y + barBounds.Height) - labelSize.Height;
                        y += -1;
                    }
                    break;
            }
            ChartSeries labelSeries = seriesCollection.method_9(seriesIndex);
            // For Column series an upward-bar label is pushed up until its bottom plus int_0 no
            // longer passes the bar bottom. For example, y 195, int_0 2, height 10 and bottom 200
            // give an excess of 7, so y becomes 188. Other labels are pulled down to the bar top
            // when they start above it.
            if (labelSeries.method_24(new ChartTypeChart[]
            {
                ChartTypeChart.Column
            }))
            {
                if (labelAbove)
                {
                    if (((y + LabelLayout.int_0) + labelSize.Height) > barBounds.Bottom)
                    {
                        y -= ((y + LabelLayout.int_0) + labelSize.Height) - barBounds.Bottom;
                    }
                }
                else if (y < barBounds.Y)
                {
                    y += barBounds.Y - y;
                }
            }
            // The position goes through smethod_8 and the size through smethod_6 before method_11
            // runs. The visibility test then reads rectangle_0, not the rectangle_1 set here.
            dataLabel.method_0().rectangle_1 = new Rectangle(ChartRendering.Helpers.MathHelper.smethod_8(x), ChartRendering.Helpers.MathHelper.smethod_8(y), ChartRendering.Helpers.MathHelper.smethod_6(labelSize.Width), ChartRendering.Helpers.MathHelper.smethod_6(labelSize.Height));
            dataLabel.method_0().method_11();
            bool outsideChart = false;
            PointF labelCorner = new PointF((float)(dataLabel.method_0().rectangle_0.X + dataLabel.method_0().rectangle_0.Width), (float)(dataLabel.method_0().rectangle_0.Y + dataLabel.method_0().rectangle_0.Height));
            // Only the bottom-right corner is tested, so a label whose top-left corner lies off
            // the chart can still be drawn.
            if (((((labelCorner.X < 0f) || (labelCorner.X > axis.Chart.Width)) || (labelCorner.Y < 0f)) || (labelCorner.Y > axis.Chart.Height)))
            {
                outsideChart = true;
            }

            if (!outsideChart)
            {
                LabelLayout.smethod_1(graphics, axis, seriesCollection, seriesIndex, pointIndex, dataLabel.method_0().rectangle_0);
            }
        }

        /// <summary>
        /// Reads the clip bounds before narrowing the clip to the plot area, then draws with
        /// anti-aliasing. The first pass gives each point's data point a zero-size rectangle at its
        /// location through method_10. Points whose coordinates divided by 10 fall outside the
        /// earlier clip are set to null. For example, (5000, 300) is tested as (500, 30) and is
        /// dropped when the clip is 400 wide.
        /// </summary>
        internal static void DrawSeriesLines(IGraphicsContext graphics, ChartSeries series, ArrayList points, Rectangle plotArea)
        {
            GraphicsState state = graphics.Save();
            RectangleF clipBounds = graphics.imethod_48();
            graphics.imethod_45(plotArea);
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            for (int index = 0; index < points.Count; index++)
            {
                if (points[index] != null)
                {
                    PointF location = (PointF)points[index];
                    DataPoint dataPoint = series.method_9().method_1(index);
                    if (dataPoint != null)
                    {
                        dataPoint.method_10(new RectangleF(location.X, location.Y, 0, 0));
                    }
                    if (IsOutsideRectangleF(new PointF(location.X / 10, location.Y / 10), clipBounds))
                    {
                        points[index] = null;
                    }
                }
            }
            // In smooth mode a run ends at a null data point, or at one where vmethod_1, imethod_6
            // or vmethod_0 returns true. Runs of two or more points go to DrawCurvedSeries. A
            // valid point whose location was nulled is skipped without ending the run.
            if (series.Smooth)
            {
                if (points.Count > 1)
                {
                    ArrayList segment = new ArrayList();
                    for (int index = 0; index < points.Count; index++)
                    {
                        DataPoint dataPoint = series.method_9().method_1(index);
                        // For Radar types the last index takes its flags from point 0.
                        if (index == (points.Count - 1))
                        {
                            ChartTypeChart chartType = series.Type;
                            if ((chartType == ChartTypeChart.Radar) || (chartType == ChartTypeChart.RadarWithDataMarkers))
                            {
                                dataPoint = series.method_9().method_1(0);
                            }
                        }
                        if (dataPoint == null)
                        {
                            if (segment.Count > 1)
                            {
                                DrawCurvedSeries(graphics, series, segment, plotArea);
                            }
                            segment.Clear();
                        }
                        else if (!dataPoint.vmethod_1() && !dataPoint.imethod_6() && !dataPoint.vmethod_0())
                        {
                            if (points[index] != null)
                            {
                                PointF currentLocation = (PointF)points[index];
                                if (segment.Count > 1)
                                {
                                    PointF lastLocation = (PointF)segment[segment.Count - 1];
                                    // A point within half a pixel of the previous one on both axes
                                    // flushes the run drawn so far and starts a new run at this
                                    // point, so the curve never receives two coincident points.
                                    if (Math.Abs(lastLocation.X - currentLocation.X) < 0.5f
                                        && Math.Abs(lastLocation.Y - currentLocation.Y) < 0.5f)
                                    {
                                        DrawCurvedSeries(graphics, series, segment, plotArea);
                                        segment.Clear();
                                        segment.Add(currentLocation);
                                        continue;
                                    }
                                }
                                segment.Add(currentLocation);
                            }
                        }
                        else
                        {
                            if (segment.Count > 1)
                            {
                                DrawCurvedSeries(graphics, series, segment, plotArea);
                            }
                            segment.Clear();
                        }
                    }
                    if (segment.Count > 1)
                    {
                        DrawCurvedSeries(graphics, series, segment, plotArea);
                    }
                }
            }
            else if (points.Count > 1)
            {
                ArrayList segment = new ArrayList();
                // The straight-line path first looks for a starting point. It must be a data point
                // that is null or has none of the three flags set, and whose location is null or
                // not left of x = 0. That point's data point becomes the format for the first run.
                object firstLocation = null;
                DataPoint segmentPoint = null;
                DataPoint candidate = null;
                bool foundStart = false;
                for (int index = 0; index < points.Count; index++)
                {
                    candidate = series.method_9().method_1(index);
                    if (candidate == null || (!candidate.vmethod_1() && !candidate.imethod_6() && !candidate.vmethod_0()))
                    {
                        firstLocation = points[index];
                        if (firstLocation == null || ((PointF)firstLocation).X >= 0f)
                        {
                            foundStart = true;
                            break;
                        }
                    }
                }
                if (foundStart)
                {
                    segmentPoint = candidate;
                    if (firstLocation != null)
                    {
                        segment.Add(firstLocation);
                    }
                }
                // Every index from 1 onwards is examined. A point with any flag set is passed over
                // without ending the current run, and a location with negative X is skipped as
                // well.
                for (int index = 1; index < points.Count; index++)
                {
                    object location = points[index];
                    DataPoint dataPoint = series.method_9().method_1(index);
                    if (index == (points.Count - 1))
                    {
                        ChartTypeChart chartType = series.Type;
                        if ((chartType == ChartTypeChart.Radar) || (chartType == ChartTypeChart.RadarWithDataMarkers))
                        {
                            dataPoint = series.method_9().method_1(0);
                        }
                    }
                    if (dataPoint == null ||
                        (!dataPoint.vmethod_1() && !dataPoint.imethod_6() && !dataPoint.vmethod_0()))
                    {
                        if (location != null)
                        {
                            if (((PointF)location).X < 0f)
                            {
                                continue;
                            }
                        }
                        if (dataPoint != null && location != null)
                        {
                            // When method_4().method_4 of the run's format point returns false for
                            // this point's method_4, the run is drawn in the old format. The new
                            // run restarts from the last vertex, so neighbouring runs share a
                            // point. For example, a run A-B followed by C draws A-B and continues
                            // with B-C.
                            if (segment.Count > 1 && !segmentPoint.method_4().method_4(dataPoint.method_4()))
                            {
                                PointF[] linePoints = ToPointArray(segment);
                                DrawPolyline(graphics, linePoints, segmentPoint);
                                segmentPoint = dataPoint;
                                PointF lastLocation = (PointF)segment[segment.Count - 1];
                                segment.Clear();
                                if (location != null)
                                {
                                    segment.Add(lastLocation);
                                    segment.Add(location);
                                    continue;
                                }
                            }
                            if (location != null)
                            {
                                segment.Add(location);
                            }
                            segmentPoint = dataPoint;
                        }
                        else
                        {
                            // A null data point or a null location ends the run. Runs of at least
                            // two points are drawn, and the format point becomes this possibly
                            // null point.
                            if (segment.Count > 1)
                            {
                                PointF[] linePoints = ToPointArray(segment);
                                DrawPolyline(graphics, linePoints, segmentPoint);
                            }
                            segment.Clear();
                            segmentPoint = dataPoint;
                        }
                    }
                }
                if (segment.Count > 1)
                {
                    PointF[] linePoints = ToPointArray(segment);
                    DrawPolyline(graphics, linePoints, segmentPoint);
                }
            }
            graphics.imethod_43(state);
        }

        /// <summary>
        /// Returns the angle at the vertex in radians, from the law of cosines. For example, (0,0),
        /// (1,0), (2,0) give a cosine of -1, which is π, a straight line; ending at (1,1) gives a
        /// cosine of 0, which is π/2. A zero-length side makes the quotient NaN or infinite.
        /// </summary>
        private static double ComputeAngle(PointF start, PointF vertex, PointF end)
        {
            double firstSide = Math.Sqrt(Math.Pow((double)(vertex.Y - start.Y), 2d) + Math.Pow((double)(vertex.X - start.X), 2d));
            double secondSide = Math.Sqrt(Math.Pow((double)(end.Y - vertex.Y), 2d) + Math.Pow((double)(end.X - vertex.X), 2d));
            double oppositeSide = Math.Sqrt(Math.Pow((double)(end.Y - start.Y), 2d) + Math.Pow((double)(end.X - start.X), 2d));
            double cosine = (Math.Pow(firstSide, 2d) + Math.Pow(secondSide, 2d) - Math.Pow(oppositeSide, 2d)) / (2d * firstSide * secondSide);
            return Math.Acos(cosine);
        }

        /// <summary>
        /// Needs at least two points; with exactly two it draws one line through border method_8.
        /// Otherwise it removes near-duplicates and walks the vertices. At each turn sharper than
        /// 30 degrees it flushes the run so far, draws the current leg on its own, and restarts
        /// from that leg. For example, (0,0)-(10,0)-(0,1) turns about 5.7 degrees at (10,0), so it
        /// splits there.
        /// </summary>
        private static void DrawPolyline(IGraphicsContext graphics, PointF[] points, DataPoint dataPoint)
        {
            if (points.Length < 3)
            {
                dataPoint.method_4().method_8(points[0], points[1]);
                return;
            }
            RemoveDuplicatePoints(ref points);
            ArrayList segment = new ArrayList();
            PointF previous = points[0];
            PointF current = points[1];
            segment.Add(previous);
            segment.Add(current);
            for (int index = 2; index < points.Length; index++)
            {
                PointF next = points[index];
                double angle = ComputeAngle(previous, current, next);
                angle = angle * 180d / Math.PI;
                // A solid border with a non-opaque colour never splits, so the whole run is drawn
                // as one path.
                if (dataPoint.Border.Formatting == FormattingMode.Solid)
                {
                    if (dataPoint.Border.Color.A != 255)
                    {
                        segment.Add(next);
                        previous = current;
                        current = next;
                        continue;
                    }
                }
                // A NaN angle fails this test, so that vertex is appended to the current run
                // instead of splitting it.
                if (angle < 30d)
                {
                    DrawPolylineSegment(graphics, segment, dataPoint);
                    dataPoint.method_4().method_8(current, next);
                    previous = current;
                    current = next;
                    segment.Clear();
                    segment.Add(previous);
                    segment.Add(current);
                }
                else
                {
                    segment.Add(next);
                    previous = current;
                    current = next;
                }
            }
            if (segment.Count > 1)
            {
                DrawPolylineSegment(graphics, segment, dataPoint);
            }
        }

        /// <summary>
        /// Two points are drawn as a single line via method_8. Longer runs become a GraphicsPath
        /// drawn by border method_11. The pen from method_12 is used only to read its width for the
        /// clip, and it is disposed along with both paths.
        /// </summary>
        private static void DrawPolylineSegment(IGraphicsContext graphics, ArrayList points, DataPoint dataPoint)
        {
            if (points.Count == 2)
            {
                dataPoint.method_4().method_8((PointF)points[0], (PointF)points[1]);
                return;
            }
            GraphicsPath graphicsPath = new GraphicsPath();
            PointF[] linePoints = ToPointArray(points);
            graphicsPath.AddLines(linePoints);
            GraphicsPath penPath = new GraphicsPath();
            penPath.AddLines(linePoints);
            Pen pen = dataPoint.method_4().method_12(penPath);
            GraphicsState graphicsState = null;
            bool clipped = false;
            // For a solid, non-opaque border, the clip is narrowed to the path bounds widened by
            // half the pen width and intersected with the current clip. For example, bounds
            // (10,10,100,50) with a 4-pixel pen become (8,8,104,54). The saved state is handed
            // back to imethod_43 afterwards.
            if (dataPoint.Border.Formatting == FormattingMode.Solid)
            {
                if (dataPoint.Border.Color.A != 255)
                {
                    RectangleF pathBounds = GraphicsPathHelper.smethod_1(graphicsPath);
                    graphicsState = graphics.Save();
                    RectangleF clipBounds = graphics.imethod_48();
                    pathBounds.Inflate(pen.Width / 2f, pen.Width / 2f);
                    graphics.imethod_46(IntersectRectangles(pathBounds, clipBounds));
                    clipped = true;
                }
            }
            dataPoint.method_4().method_11(graphicsPath);
            pen.Dispose();
            penPath.Dispose();
            graphicsPath.Dispose();
            if (clipped && (graphicsState != null))
            {
                graphics.imethod_43(graphicsState);
            }
        }

        /// <summary>
        /// Clamps each edge of first to second; for example, (0,0,10,10) and (5,5,10,10) give
        /// (5,5,5,5). Disjoint rectangles produce a negative width or height.
        /// </summary>
        private static RectangleF IntersectRectangles(RectangleF first, RectangleF second)
        {
            float x = first.Left;
            float y = first.Top;
            float right = first.Right;
            float bottom = first.Bottom;
            if (x < second.X)
            {
                x = second.X;
            }
            if (y < second.Y)
            {
                y = second.Y;
            }
            if (right > second.Right)
            {
                right = second.Right;
            }
            if (bottom > second.Bottom)
            {
                bottom = second.Bottom;
            }
            return new RectangleF(x, y, right - x, bottom - y);
        }

        /// <summary>
        /// Compares each point with the last kept point and marks it PointF.Empty when both
        /// coordinates differ by less than 1 pixel. It stops once only two points would remain. For
        /// example, (10,10), (10.5,10.2), (20,10) become (10,10), (20,10).
        /// </summary>
        private static void RemoveDuplicatePoints(ref PointF[] points)
        {
            PointF previous = PointF.Empty;
            if (points.Length > 0)
            {
                previous = points[0];
            }
            int removed = 0;
            for (int index = 1; index < points.Length; index++)
            {
                PointF current = points[index];
                if ((points.Length - removed) <= 2)
                {
                    break;
                }
                if ((Math.Abs(previous.X - current.X) < 1f) && (Math.Abs(previous.Y - current.Y) < 1f))
                {
                    points[index] = PointF.Empty;
                    removed++;
                }
                else
                {
                    previous = points[index];
                }
            }
            // Compaction keeps every entry that is not PointF.Empty, so a point that was already
            // at (0,0) is dropped along with the marked ones.
            if (removed > 0)
            {
                PointF[] result = new PointF[points.Length - removed];
                int next = 0;
                for (int index = 0; index < points.Length; index++)
                {
                    if (!points[index].IsEmpty)
                    {
                        result[next] = points[index];
                        next++;
                    }
                }
                points = result;
            }
        }

        /// <summary>
        /// Unboxes each entry as a PointF; a null entry throws NullReferenceException, and any
        /// other type throws InvalidCastException.
        /// </summary>
        internal static PointF[] ToPointArray(IList list)
        {
            PointF[] result = new PointF[list.Count];
            for (int index = 0; index < list.Count; index++)
            {
                result[index] = (PointF)list[index];
            }
            return result;
        }
    }
}

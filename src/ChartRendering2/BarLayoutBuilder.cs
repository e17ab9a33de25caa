/*
 * Lays out and draws horizontal bar charts, with two families of methods. The Build* methods work
 * in the flat plot rectangle. For clustered, stacked and 100%-stacked bars they size each point's
 * rectangle from the axis range, gap width and overlap, clip it, draw it through DrawBarPoint,
 * pass an origin and lengths to the series' error bar, and return object[4] entries that
 * DrawBarDataLabels later turns into label rectangles. The Draw*Columns methods work in the chart
 * area from method_13, which has a depth and the chart's elevation: they compute a start and
 * length along X, send each bar through DrawBarShape to DrawBoxBar or DrawRoundBar, and gather
 * label anchors that DrawShapeLabels draws after every bar. Each entry point hands off to a ByDate
 * twin when the category axis is a date axis, and that twin places categories by date slot instead
 * of by index.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using Aspose.Cells.Render;
using App.Rendering;
using App.DrawingSurfaces;
using ns44;
using ChartRendering.Helpers;

namespace ChartRendering2
{
    /// <summary>
    /// A struct with only static methods and no fields, so calls share nothing except the chart,
    /// series and point objects passed in. Drawing happens as a side effect of the layout methods,
    /// through the points' fill, border and error-bar objects.
    /// </summary>
    internal struct BarLayoutBuilder
    {
        /// <summary>
        /// Draws one clustered bar series and returns one object[4] for each bar kept after
        /// clipping: series index, point index, unclipped rectangle and a positive-side flag.
        /// baseLine is the X pixel where bars begin, and crossValue is the value at that pixel in
        /// axis units. categoryCount sets the number of slots but is ignored on a date axis. A
        /// series that is not among the group's bar series gives an empty list and draws nothing.
        /// </summary>
        internal static ArrayList BuildClusteredBarRects(IGraphicsContext graphics, ChartModel chart, ChartSeries series, Rectangle plotRect, float baseLine, double crossValue, int categoryCount)
        {
            // The series' axis group picks both the axes and the series count, so primary and
            // secondary bars are sized against separate series totals.
            AxisGroup axisGroup = series.method_20();
            ChartTypeChart chartType = ChartTypeChart.Bar;
            SeriesCollection seriesCollection = chart.method_7();
            ChartAxis categoryAxis;
            ChartAxis valueAxis;
            int seriesCount;
            if (axisGroup == AxisGroup.Primary)
            {
                categoryAxis = chart.method_1();
                valueAxis = chart.method_9();
                // seriesCount counts only Bar series in the same axis group. It sets how many bars
                // share one category slot.
                seriesCount = seriesCollection.method_14(AxisGroup.Primary, ChartTypeChart.Bar);
            }
            else
            {
                categoryAxis = chart.method_2();
                valueAxis = chart.method_10();
                seriesCount = seriesCollection.method_14(AxisGroup.Secondary, ChartTypeChart.Bar);
            }
            // A date category axis places bars by date slot, not by index. The ByDate variant
            // recomputes the axes and counts itself and does not use categoryCount.
            if (categoryAxis.CategoryType == AxisCategoryType.Date)
            {
                return BuildClusteredBarRectsByDate(graphics, chart, series, plotRect, baseLine, crossValue);
            }
            // On a logarithmic axis the max, min and crossing value are all passed through
            // method_9, so the bar length, the error bar lengths and the crossing position use the
            // same scale.
            double maxValue = valueAxis.IsLogarithmic ? valueAxis.method_9(valueAxis.MaxValue) : (double)valueAxis.MaxValue;
            // On a linear axis the raw MinValue and MaxValue are used as they are. Their
            // difference is the divisor for every pixel length below, so a zero range would make
            // every length non-finite.
            double minValue = valueAxis.IsLogarithmic ? valueAxis.method_9(valueAxis.MinValue) : (double)valueAxis.MinValue;
            crossValue = valueAxis.IsLogarithmic ? valueAxis.method_9(crossValue) : crossValue;
            // Overlap and GapWidth are stored as percentages and turned into fractions of one bar
            // height. A GapWidth of 150 becomes 1.5, and an Overlap of -20 becomes -0.2, which
            // widens the space between neighbouring bars.
            float overlap = series.Overlap / 100f;
            float gapWidth = series.GapWidth / 100f;
            ArrayList result = new ArrayList();
            int slotCount = 0;
            // With bars between tick marks, or a data table shown, each category gets its own
            // slot. Otherwise bars are centred on the tick marks, giving one slot fewer: 4
            // categories give 3 slots. One category would give 0, so it is raised to 1 to keep the
            // division below finite.
            if (categoryAxis.AxisBetweenCategories || chart.IsDataTableShown)
            {
                slotCount = categoryCount;
            }
            else
            {
                slotCount = categoryCount - 1;
                if (slotCount == 0)
                {
                    slotCount = 1;
                }
            }
            // slotHeight is the vertical pixel span of one category. Example: a plot 240 px high
            // with 4 slots gives 60 px each.
            double slotHeight = plotRect.Height / (double)slotCount;
            float offset = 0f;
            // seriesPosition is this series' place among the group's bar series and decides which
            // lane of the slot its bars take. It is checked once, before any point is drawn.
            int seriesPosition = seriesCollection.method_21(series, axisGroup, new ChartTypeChart[] { chartType });
            if (seriesPosition == -1)
            {
                return new ArrayList();
            }
            int seriesIndex = series.Index;
            DataPointCollection points = series.method_9();
            for (int i = 0; i < points.Count; i++)
            {
                DataPoint point = points.method_1(i);
                // The slot holds seriesCount bars, less the overlapped parts, plus one gap.
                // Example: slot 60, 2 series, overlap 0, gap 1.5 gives 60 / 3.5 ≈ 17.14 px per
                // bar. The gap is then ≈ 25.71 px, and two bars plus the gap fill the 60 px
                // exactly.
                float barHeight = (float)slotHeight / (seriesCount - overlap * (seriesCount - 1) + gapWidth);
                float overlapHeight = barHeight * overlap;
                float gapHeight = barHeight * gapWidth;
                // Each lane after the first moves by one bar height less the overlap. In the
                // example above, the second series (position 1) starts 17.14 px further along the
                // slot.
                offset = seriesPosition * (barHeight - overlapHeight);
                // top is first measured from the start of the plot, in slot units: slot i, half
                // the gap on the leading side, then the series lane.
                float top = (float)slotHeight * i + gapHeight / 2f + offset;
                // When bars sit on the tick marks, the bar group is moved back by half a slot so
                // that it is centred on the tick, not placed after it.
                if (!(categoryAxis.AxisBetweenCategories || chart.IsDataTableShown))
                {
                    top -= (float)(slotHeight / 2.0);
                }
                // In normal order the first category is drawn at the bottom, so the offset is
                // mirrored from the plot's bottom edge and the bar height is subtracted to get the
                // upper edge. In reversed order the offset is simply added to the plot's top.
                if (!categoryAxis.IsPlotOrderReversed)
                {
                    top = plotRect.Y + plotRect.Height - top - barHeight;
                }
                else
                {
                    top = plotRect.Y + top;
                }
                // Points that are null, or for which imethod_0 returns true, are skipped entirely:
                // no rectangle, no drawing and no label entry.
                if (point != null && !point.imethod_0())
                {
                    double value = point.YValue;
                    // The sign is crossValue minus value. A value above the crossing gives a
                    // negative length. Example: cross 0, value 50, range 200, width 400 gives -100
                    // px. The sign is kept until the error-bar origin has been placed.
                    float barLength = (float)(crossValue - value) / (float)(maxValue - minValue) * plotRect.Width;
                    // Any nonzero length under one pixel is pushed out to ±1 px, so a small but
                    // nonzero value still shows as a sliver. Only an exact zero stays zero.
                    if (barLength < 0f && barLength > -1f)
                    {
                        barLength = -1f;
                    }
                    if (barLength > 0f && barLength < 1f)
                    {
                        barLength = 1f;
                    }
                    bool isEmpty = false;
                    // A zero-length bar is not drawn, but it still yields a label entry below, so
                    // a zero value can carry a label.
                    if (barLength == 0f)
                    {
                        isEmpty = true;
                    }
                    ErrorBar errorBar = series.method_3();
                    // The error bar is anchored at the baseline, halfway down the bar. It is moved
                    // to the bar's far end only when an error bar exists.
                    PointF errorOrigin = new PointF(baseLine, top + barHeight / 2f);
                    double minusAmount = 0.0;
                    double plusAmount = 0.0;
                    float minusLength = 0f;
                    float plusLength = 0f;
                    if (errorBar != null)
                    {
                        switch (errorBar.Type)
                        {
                            case ErrorBarType2.Custom:
                                // Custom error amounts are read per point index. If the list is
                                // shorter than the point count, the missing side becomes 0, not an
                                // error.
                                minusAmount = (errorBar.MinusValue.Count > i) ? errorBar.method_2(errorBar.MinusValue[i]) : 0.0;
                                plusAmount = (errorBar.PlusValue.Count > i) ? errorBar.method_2(errorBar.PlusValue[i]) : 0.0;
                                break;
                            // A fixed error uses the same Amount on both sides for every point.
                            case ErrorBarType2.FixedValue:
                                minusAmount = errorBar.Amount;
                                plusAmount = minusAmount;
                                break;
                            // A percentage error is relative to the point's own value, the same on
                            // both sides of the bar end. Example: 10% of 50 gives minus 5 and plus 5.
                            case ErrorBarType2.Percentage:
                                minusAmount = errorBar.Amount * value / 100.0;
                                plusAmount = minusAmount;
                                break;
                        }
                        // Error amounts use the same pixels-per-unit scale as the bar. Example:
                        // amount 10, range 200, width 400 gives 20 px.
                        minusLength = (float)minusAmount / (float)(maxValue - minValue) * plotRect.Width;
                        plusLength = (float)plusAmount / (float)(maxValue - minValue) * plotRect.Width;
                        // The origin moves by the still-signed barLength, so it ends up at the
                        // bar's far end on whichever side of the baseline the bar lies. Taking the
                        // absolute value first would place the end on the wrong side for one of
                        // the two signs.
                        if (!valueAxis.IsPlotOrderReversed)
                        {
                            errorOrigin.X -= barLength;
                        }
                        else
                        {
                            errorOrigin.X += barLength;
                        }
                    }
                    errorBar.method_0(errorOrigin, minusLength, plusLength);
                    // The rectangle needs a left edge and a positive width. In normal order a
                    // negative length (value above the crossing) is flipped and starts at the
                    // baseline, running right. A positive length starts barLength left of the
                    // baseline. A reversed axis mirrors both cases.
                    float barStart = baseLine;
                    if (valueAxis.IsPlotOrderReversed)
                    {
                        if (barLength < 0f)
                        {
                            barLength = 0f - barLength;
                            barStart -= barLength;
                        }
                    }
                    else
                    {
                        if (barLength < 0f)
                        {
                            barLength = 0f - barLength;
                        }
                        else
                        {
                            barStart -= barLength;
                        }
                    }
                    RectangleF barRect = new RectangleF(barStart, top, barLength, barHeight);
                    // fullRect keeps the unclipped geometry. The label entry stores it, so labels
                    // are placed against the whole bar even when the drawn part is cut by the plot
                    // edges.
                    RectangleF fullRect = new RectangleF(barRect.X, barRect.Y, barRect.Width, barRect.Height);
                    // Horizontal clipping is done first. The right edge is trimmed only when it
                    // passes the plot by more than one pixel, and it is then trimmed to exactly
                    // the plot's right edge.
                    if (barRect.X < (float)plotRect.X)
                    {
                        barRect.Width -= plotRect.X - barRect.X;
                        barRect.X = plotRect.X;
                    }
                    if (barRect.Right > (float)(plotRect.Right + 1))
                    {
                        barRect.Width -= barRect.Right - plotRect.Right;
                    }
                    // Bars lying wholly above or below the plot are dropped with no label entry.
                    // Bars that overlap it are trimmed at whichever of the top or bottom edges
                    // they cross.
                    if (barRect.Bottom >= (float)plotRect.Y && barRect.Y <= (float)plotRect.Bottom)
                    {
                        if (barRect.Y < (float)plotRect.Y)
                        {
                            barRect.Height -= plotRect.Y - barRect.Y;
                            barRect.Y = plotRect.Y;
                        }
                        else if (barRect.Bottom > (float)plotRect.Bottom)
                        {
                            barRect.Height -= barRect.Bottom - plotRect.Bottom;
                        }
                        // A bar is kept only if clipping left about a third of its height.
                        // Example: barHeight 16 needs Height + 1 ≥ 5, so a remaining height of 4
                        // px passes and 3 px does not.
                        if (barRect.Height + 1f >= (barHeight - 1f) / 3f)
                        {
                            if (!isEmpty)
                            {
                                DrawBarPoint(graphics, point, barRect, baseLine, valueAxis, plotRect);
                            }
                            // Entry layout: [0] series index, [1] point index, [2] rectangle, [3]
                            // positive flag. DrawBarDataLabels casts the items back in this order
                            // and with these types.
                            object[] entry = new object[4];
                            bool isPositive;
                            // The bar's centre decides the side: a centre left of the baseline
                            // counts as negative. A zero value has no side of its own, so it
                            // follows the axis direction, positive unless the value axis is
                            // reversed.
                            if (fullRect.X + barLength / 2f < baseLine)
                                isPositive = false;
                            else if (value != 0.0)
                                isPositive = true;
                            else
                                isPositive = !valueAxis.IsPlotOrderReversed;
                            entry[0] = seriesIndex;
                            entry[1] = i;
                            entry[2] = fullRect;
                            entry[3] = isPositive;
                            result.Add(entry);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Draws one bar point with the graphics clip set to the plot rectangle grown by one pixel
        /// on each side, matching the one-pixel tolerance used when clipping the right edge. The
        /// graphics state is saved first and restored last, so the clip does not affect later
        /// drawing.
        /// </summary>
        private static void DrawBarPoint(IGraphicsContext graphics, DataPoint point, RectangleF barRect, float baseLine, ChartAxis valueAxis, Rectangle plotRect)
        {
            Rectangle clip = new Rectangle(plotRect.X, plotRect.Y, plotRect.Width, plotRect.Height);
            clip.Inflate(1, 1);
            GraphicsState state = graphics.Save();
            graphics.imethod_45(clip);
            // The point's fill is handed the rectangle when its Formatting value is nonzero or its
            // border is visible. With neither, this step is skipped.
            if ((int)point.method_3().Formatting != 0 || point.method_4().IsVisible)
            {
                point.method_10(new RectangleF(barRect.X, barRect.Y, barRect.Width, barRect.Height));
            }
            // Label defaults are applied for every drawn point, before the fill is rendered below.
            BarChartLayout.ApplyLabelDefaults(point);
            if ((int)point.method_3().Formatting != 0)
            {
                // For OutsideEnd formatting, and only when method_2 returns true, the point's own
                // YValue is passed down through method_3 after method_5(true), before the fill
                // draws the bar.
                if (point.method_3().method_2() && point.method_3().method_1().FormattingType == FormattingMode.OutsideEnd)
                {
                    point.method_3().method_1().method_1().method_5(true);
                    point.method_3().method_1().method_1().method_3(point.YValue);
                }
                point.method_3().method_9(barRect);
            }
            // The border is drawn after the fill so that it lies on top of it.
            point.method_4().method_10(barRect);
            graphics.imethod_43(state);
        }

        /// <summary>
        /// Turns the entries returned by the Build* methods into placed data labels. It must run
        /// after the build, because it reads back the rectangles and sides recorded there. Entries
        /// are processed in list order.
        /// </summary>
        internal static void DrawBarDataLabels(IGraphicsContext graphics, ChartModel chart, Rectangle plotRect, ArrayList labels)
        {
            // When MathHelper.smethod_10 returns true for the plot rectangle, no labels are placed
            // at all.
            if (MathHelper.smethod_10(plotRect))
            {
                return;
            }
            SeriesCollection seriesCollection = chart.method_7();
            for (int i = 0; i < labels.Count; i++)
            {
                object[] entry = (object[])labels[i];
                int seriesIndex = (int)entry[0];
                int pointIndex = (int)entry[1];
                RectangleF barRect = (RectangleF)entry[2];
                bool isPositive = (bool)entry[3];
                // Each entry looks its series up again by index, so it finds its axis group even
                // when series from both groups share one list.
                ChartSeries series = seriesCollection.method_9(seriesIndex);
                AxisGroup axisGroup = series.method_20();
                ChartAxis axis;
                if (axisGroup == AxisGroup.Primary)
                {
                    axis = chart.method_1();
                }
                else
                {
                    axis = chart.method_2();
                }
                // Only the plot width is passed on. It serves as the width limit when the label is
                // measured.
                DrawBarDataLabel(graphics, axis, seriesCollection, seriesIndex, pointIndex, barRect, isPositive, plotRect.Width);
            }
        }

        /// <summary>
        /// Places one data label beside, inside or centred on its bar. It measures the label, picks
        /// an X from the label position and the bar's side, keeps the label from crossing the bar's
        /// base edge, then draws it through LabelLayout.smethod_1. A label whose corner falls
        /// outside the chart is not drawn, except in the default position when the value is within
        /// the axis maximum.
        /// </summary>
        private static void DrawBarDataLabel(IGraphicsContext graphics, ChartAxis axis, SeriesCollection seriesCollection, int seriesIndex, int pointIndex, RectangleF barRect, bool isPositive, int plotWidth)
        {
            seriesCollection.method_9(seriesIndex);
            DataPoint point = seriesCollection.method_9(seriesIndex).method_9().method_1(pointIndex);
            DataLabel dataLabel = point.method_6();
            SizeF labelSize = LabelLayout.smethod_0(graphics, axis, seriesCollection, seriesIndex, pointIndex, plotWidth);
            float x = 0f;
            // Every label position centres the label vertically on the bar. Only X depends on the
            // position.
            float y = barRect.Y + (barRect.Height - labelSize.Height) / 2f;
            LabelPosition position = dataLabel.vmethod_0();
            // Auto is resolved from the series' chart type through LabelLayout.smethod_9 before
            // the switch, so the switch never sees Auto.
            if (position == LabelPosition.Auto)
            {
                position = LabelLayout.smethod_9(seriesCollection.method_9(seriesIndex).Type);
            }
            bool withinAxis = false;
            switch (position)
            {
                // Every position without its own case, including the resolved default, puts the
                // label outside the bar's end: 5 px right of the right edge for positive bars, or
                // with its right edge on the bar's left edge for negative bars.
                default:
                    // A value at or below the axis maximum marks the label as within the axis.
                    // Only this branch can set the flag, so for Center, InsideBase and InsideEnd
                    // the off-chart check below always applies.
                    if (point.YValue <= axis.method_26().MaxValue)
                    {
                        withinAxis = true;
                    }
                    if (isPositive)
                    {
                        x = barRect.X + barRect.Width;
                        x += 5f;
                    }
                    else
                    {
                        x = barRect.X - labelSize.Width;
                    }
                    break;
                case LabelPosition.Center:
                    // Centre: the label's midpoint lines up with the bar's midpoint. Example: bar
                    // at X 100, width 60, label width 20 gives x = 120.
                    x = barRect.X + (barRect.Width / 2f - labelSize.Width / 2f);
                    break;
                // InsideBase sits just inside the base, the end nearest X for positive bars, 5 px
                // in, and flush with the right edge for negative ones.
                case LabelPosition.InsideBase:
                    if (isPositive)
                    {
                        x = barRect.X;
                        x += 5f;
                    }
                    else
                    {
                        x = barRect.X + barRect.Width - labelSize.Width;
                    }
                    break;
                // InsideEnd mirrors InsideBase: the right edge less 1 px for positive bars, and 6
                // px in from the left for negative bars.
                case LabelPosition.InsideEnd:
                    if (isPositive)
                    {
                        x = barRect.X + barRect.Width - labelSize.Width;
                        x += -1f;
                    }
                    else
                    {
                        x = barRect.X;
                        x += 6f;
                    }
                    break;
            }
            // A final clamp keeps at least LabelLayout.int_0 pixels between the label and the
            // bar's base edge: the left edge for positive bars, the right edge for negative ones.
            // Example with int_0 = 3 and a positive bar at X 100: x = 101 becomes 103.
            if (isPositive)
            {
                if (x - LabelLayout.int_0 < barRect.X)
                {
                    x += barRect.X - (x - LabelLayout.int_0);
                }
            }
            else if (x + LabelLayout.int_0 + labelSize.Width > barRect.Right)
            {
                x -= x + LabelLayout.int_0 + labelSize.Width - barRect.Right;
            }
            // The position is rounded with smethod_8 and the size with smethod_6 before being
            // stored as rectangle_1. method_20 then receives the side and method_11 runs before
            // rectangle_0 is read.
            dataLabel.method_0().rectangle_1 = new Rectangle(MathHelper.smethod_8(x), MathHelper.smethod_8(y), MathHelper.smethod_6(labelSize.Width), MathHelper.smethod_6(labelSize.Height));
            dataLabel.method_0().method_20(isPositive);
            dataLabel.method_0().method_11();
            bool isOutside = false;
            // The off-chart test uses only the bottom-right corner of rectangle_0, compared with
            // the chart's own width and height, not the plot rectangle.
            PointF corner = new PointF((float)(dataLabel.method_0().rectangle_0.X + dataLabel.method_0().rectangle_0.Width), (float)(dataLabel.method_0().rectangle_0.Y + dataLabel.method_0().rectangle_0.Height));
            if (!withinAxis && (corner.X < 0f || corner.X > axis.Chart.Width || corner.Y < 0f || corner.Y > axis.Chart.Height))
            {
                isOutside = true;
            }
            if (!isOutside)
            {
                LabelLayout.smethod_1(graphics, axis, seriesCollection, seriesIndex, pointIndex, dataLabel.method_0().rectangle_0);
            }
        }

        /// <summary>
        /// Date-axis form of BuildClusteredBarRects. Categories are placed at slots worked out from
        /// their dates against the axis minimum, so gaps in the dates leave empty slots. The bar
        /// height, error bars and entry format match the index-based method. The differences are
        /// the clipping order, a positive flag taken from the clipped left edge, and a stored
        /// rectangle that is the clipped one.
        /// </summary>
        private static ArrayList BuildClusteredBarRectsByDate(IGraphicsContext graphics, ChartModel chart, ChartSeries series, Rectangle plotRect, float baseLine, double crossValue)
        {
            AxisGroup axisGroup = series.method_20();
            ChartTypeChart chartType = ChartTypeChart.Bar;
            SeriesCollection seriesCollection = chart.method_7();
            ChartAxis categoryAxis;
            ChartAxis valueAxis;
            int seriesCount;
            ArrayList categories;
            if (axisGroup == AxisGroup.Primary)
            {
                categoryAxis = chart.method_1();
                valueAxis = chart.method_9();
                seriesCount = seriesCollection.method_14(AxisGroup.Primary, ChartTypeChart.Bar);
                // Category values come from the primary or secondary category source through
                // SeriesValueHelper.smethod_79. Later each one is read with int.Parse on its text,
                // so every value must print as an integer.
                categories = SeriesValueHelper.smethod_79(chart.method_7().method_0(), chart.vmethod_0());
            }
            else
            {
                categoryAxis = chart.method_2();
                valueAxis = chart.method_10();
                seriesCount = seriesCollection.method_14(AxisGroup.Secondary, ChartTypeChart.Bar);
                categories = SeriesValueHelper.smethod_79(chart.method_7().method_2(), chart.vmethod_0());
            }
            double maxValue = valueAxis.IsLogarithmic ? valueAxis.method_9(valueAxis.MaxValue) : (double)valueAxis.MaxValue;
            double minValue = valueAxis.IsLogarithmic ? valueAxis.method_9(valueAxis.MinValue) : (double)valueAxis.MinValue;
            crossValue = valueAxis.IsLogarithmic ? valueAxis.method_9(crossValue) : crossValue;
            float overlap = series.Overlap / 100f;
            float gapWidth = series.GapWidth / 100f;
            ArrayList result = new ArrayList();
            int count = categories.Count;
            ScaleUnit baseUnit = categoryAxis.BaseUnitScale;
            // The axis bounds are cut to whole numbers before being used as dates.
            int minDate = (int)categoryAxis.MinValue;
            int maxDate = (int)categoryAxis.MaxValue;
            int slotCount = 0;
            // Slot count is the number of base units between the axis bounds, given by smethod_30,
            // plus one when bars sit between ticks. On ticks the +1 is dropped, and a result of 0
            // is raised to 1.
            if (categoryAxis.AxisBetweenCategories || chart.IsDataTableShown)
            {
                slotCount = AxisScaleHelper2.smethod_30(baseUnit, maxDate, minDate, chart.vmethod_0()) + 1;
            }
            else
            {
                slotCount = AxisScaleHelper2.smethod_30(baseUnit, maxDate, minDate, chart.vmethod_0());
                if (slotCount == 0)
                {
                    slotCount = 1;
                }
            }
            double slotHeight = plotRect.Height / (double)slotCount;
            // The loop runs over the category list, not the series' point count. A point index
            // with no point gives null from method_1 and is skipped further down.
            for (int i = 0; i < count; i++)
            {
                DataPoint point = series.method_9().method_1(i);
                float barHeight = (float)(slotHeight / (seriesCount - overlap * (seriesCount - 1) + gapWidth));
                float overlapHeight = barHeight * overlap;
                float gapHeight = barHeight * gapWidth;
                // A category whose text is not an integer makes int.Parse throw a FormatException,
                // which ends the whole layout.
                int date = int.Parse(categories[i].ToString());
                // The parsed date is first passed through smethod_33 with the base unit, then
                // turned into a slot index counted from the axis minimum.
                date = AxisScaleHelper2.smethod_33(baseUnit, date, chart.vmethod_0());
                int slot = AxisScaleHelper2.smethod_30(baseUnit, date, minDate, chart.vmethod_0());
                float slotOffset = (float)(slotHeight * slot);
                if (!(categoryAxis.AxisBetweenCategories || chart.IsDataTableShown))
                {
                    slotOffset -= (float)(slotHeight / 2.0);
                }
                float top = 0f;
                // This gives the same placement as the index-based method written in absolute
                // pixels: reversed order counts down from the plot's top, and normal order counts
                // up from its bottom edge, less one bar height.
                if (categoryAxis.IsPlotOrderReversed)
                {
                    top = (float)(plotRect.Y + slotOffset + gapHeight / 2f);
                }
                else
                {
                    top = plotRect.Y + plotRect.Height - barHeight - slotOffset - gapHeight / 2f;
                }
                // seriesPosition is looked up on each category. A -1 ends the method on the first
                // category, dropping anything already added.
                int seriesPosition = seriesCollection.method_21(series, axisGroup, new ChartTypeChart[] { chartType });
                if (seriesPosition == -1)
                {
                    return new ArrayList();
                }
                int seriesIndex = series.Index;
                // The lane offset moves with the category direction: down the plot in reversed
                // order and up it in normal order.
                if (categoryAxis.IsPlotOrderReversed)
                {
                    top += seriesPosition * (barHeight - overlapHeight);
                }
                else
                {
                    top -= seriesPosition * (barHeight - overlapHeight);
                }
                if (point != null && !point.imethod_0())
                {
                    double value = point.YValue;
                    // Lengths, the one-pixel minimum and the zero-length test follow the
                    // index-based method exactly: the sign is crossValue minus value, in the same
                    // axis units.
                    float barLength = (float)(crossValue - value) / (float)(maxValue - minValue) * plotRect.Width;
                    if (barLength < 0f && barLength > -1f)
                    {
                        barLength = -1f;
                    }
                    if (barLength > 0f && barLength < 1f)
                    {
                        barLength = 1f;
                    }
                    bool isEmpty = false;
                    if (barLength == 0f)
                    {
                        isEmpty = true;
                    }
                    float barStart = baseLine;
                    ErrorBar errorBar = series.method_3();
                    PointF errorOrigin = new PointF(baseLine, top + barHeight / 2f);
                    double minusAmount = 0.0;
                    double plusAmount = 0.0;
                    float minusLength = 0f;
                    float plusLength = 0f;
                    if (errorBar != null)
                    {
                        switch (errorBar.Type)
                        {
                            case ErrorBarType2.Custom:
                                minusAmount = (errorBar.MinusValue.Count > i) ? errorBar.method_2(errorBar.MinusValue[i]) : 0.0;
                                plusAmount = (errorBar.PlusValue.Count > i) ? errorBar.method_2(errorBar.PlusValue[i]) : 0.0;
                                break;
                            case ErrorBarType2.FixedValue:
                                minusAmount = errorBar.Amount;
                                plusAmount = minusAmount;
                                break;
                            case ErrorBarType2.Percentage:
                                minusAmount = errorBar.Amount * value / 100.0;
                                plusAmount = minusAmount;
                                break;
                        }
                        // Error lengths are scaled with the same divisor as the bar. The origin
                        // moves by the signed bar length before the sign is dropped below.
                        minusLength = (float)minusAmount / (float)(maxValue - minValue) * plotRect.Width;
                        plusLength = (float)plusAmount / (float)(maxValue - minValue) * plotRect.Width;
                        if (!valueAxis.IsPlotOrderReversed)
                        {
                            errorOrigin.X -= barLength;
                        }
                        else
                        {
                            errorOrigin.X += barLength;
                        }
                    }
                    errorBar.method_0(errorOrigin, minusLength, plusLength);
                    // The same rule as the index-based method: normal order starts above-crossing
                    // bars at the baseline and others barLength to its left, and reversed order
                    // mirrors this.
                    if (!valueAxis.IsPlotOrderReversed)
                    {
                        if (barLength < 0f)
                        {
                            barLength = 0f - barLength;
                        }
                        else
                        {
                            barStart -= barLength;
                        }
                    }
                    else if (barLength < 0f)
                    {
                        barLength = 0f - barLength;
                        barStart -= barLength;
                    }
                    RectangleF barRect = new RectangleF(barStart, top, barLength, barHeight);
                    // Vertical trimming happens first and always, with a one-pixel tolerance at
                    // the bottom. Horizontal overlap then decides whether the bar is kept at all.
                    if (barRect.Y < (float)plotRect.Y)
                    {
                        barRect.Height -= plotRect.Y - barRect.Y;
                        barRect.Y = plotRect.Y;
                    }
                    if (barRect.Bottom > (float)(plotRect.Bottom + 1))
                    {
                        barRect.Height -= barRect.Bottom - plotRect.Bottom;
                    }
                    if (barRect.Right >= (float)plotRect.X && barRect.Left <= (float)plotRect.Right)
                    {
                        if (barRect.X < (float)plotRect.X)
                        {
                            barRect.Width -= plotRect.X - barRect.X;
                            barRect.X = plotRect.X;
                        }
                        else if (barRect.Right > (float)plotRect.Right)
                        {
                            barRect.Width -= barRect.Right - plotRect.Right;
                        }
                        // The same one-third height rule as the index-based method decides whether
                        // a bar is drawn and listed.
                        if (barRect.Height + 1f >= (barHeight - 1f) / 3f)
                        {
                            if (!isEmpty)
                            {
                                DrawBarPoint(graphics, point, barRect, baseLine, valueAxis, plotRect);
                            }
                            object[] entry = new object[4];
                            bool isPositive;
                            // Here the side comes from the clipped left edge, not from the bar's
                            // centre. Any bar starting left of the baseline counts as negative.
                            if (barRect.X < baseLine)
                                isPositive = false;
                            else if (value != 0.0)
                                isPositive = true;
                            else
                                isPositive = !valueAxis.IsPlotOrderReversed;
                            entry[0] = seriesIndex;
                            entry[1] = i;
                            // The clipped rectangle is stored, so labels are placed against the
                            // visible part of the bar.
                            entry[2] = barRect;
                            entry[3] = isPositive;
                            result.Add(entry);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Draws one stacked bar series. Each segment starts where the earlier series in the same
        /// group left off on the same side of zero. Returns object[4] entries only for nonzero
        /// segments that survive clipping. When the series has series lines, it also joins
        /// consecutive categories' segments through DrawSeriesLine.
        /// </summary>
        internal static ArrayList BuildStackedBarRects(IGraphicsContext graphics, ChartModel chart, ChartSeries series, Rectangle plotRect, int categoryCount)
        {
            AxisGroup axisGroup = series.method_20();
            ChartTypeChart chartType = ChartTypeChart.BarStacked;
            SeriesCollection seriesCollection = chart.method_7();
            ChartAxis categoryAxis;
            ChartAxis valueAxis;
            int seriesCount;
            if (axisGroup == AxisGroup.Primary)
            {
                categoryAxis = chart.method_1();
                valueAxis = chart.method_9();
                seriesCount = seriesCollection.method_14(AxisGroup.Primary, chartType);
            }
            else
            {
                categoryAxis = chart.method_2();
                valueAxis = chart.method_10();
                seriesCount = seriesCollection.method_14(AxisGroup.Secondary, chartType);
            }
            // The baseline is the pixel where zero lies on the value axis. Example: min -50, max
            // 150, plot X 0 and width 400: normal order gives 400 - 150/200·400 = 100, and
            // reversed order gives 0 + 300 = 300.
            float baseLine = 0f;
            if (valueAxis.IsPlotOrderReversed)
            {
                baseLine = plotRect.X + (float)valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * plotRect.Width;
            }
            else
            {
                baseLine = plotRect.Right - (float)valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * plotRect.Width;
            }
            if (categoryAxis.CategoryType == AxisCategoryType.Date)
            {
                // The baseline computed here is passed on, so the date variant shares the same
                // zero position.
                return BuildStackedBarRectsByDate(graphics, chart, series, plotRect, baseLine);
            }
            float overlap = series.Overlap / 100f;
            float gapWidth = series.GapWidth / 100f;
            ArrayList result = new ArrayList();
            int slotCount = 0;
            if (categoryAxis.AxisBetweenCategories || chart.IsDataTableShown)
            {
                slotCount = categoryCount;
            }
            else
            {
                slotCount = categoryCount - 1;
                if (slotCount == 0)
                {
                    slotCount = 1;
                }
            }
            double slotHeight = plotRect.Height / (double)slotCount;
            float offset = 0f;
            // stackedSeries lists the group's stacked-bar series in the order that method_21
            // counts positions, so index j below is the j-th series stacked before this one.
            IList stackedSeries = seriesCollection.method_19(axisGroup, new ChartTypeChart[] { chartType });
            int seriesPosition = seriesCollection.method_21(series, axisGroup, new ChartTypeChart[] { chartType });
            if (seriesPosition == -1)
            {
                return new ArrayList();
            }
            int seriesIndex = series.Index;
            DataPointCollection points = series.method_9();
            // previousLine carries the last recorded segment across categories. DrawSeriesLine
            // replaces it by reference.
            ArrayList previousLine = new ArrayList();
            for (int i = 0; i < points.Count; i++)
            {
                DataPoint point = points.method_1(i);
                float barHeight = (float)slotHeight / (seriesCount - overlap * (seriesCount - 1) + gapWidth);
                float overlapHeight = barHeight * overlap;
                float gapHeight = barHeight * gapWidth;
                offset = seriesPosition * (barHeight - overlapHeight);
                float top = (float)slotHeight * i + gapHeight / 2f + offset;
                if (!(categoryAxis.AxisBetweenCategories || chart.IsDataTableShown))
                {
                    top -= (float)(slotHeight / 2.0);
                }
                if (!categoryAxis.IsPlotOrderReversed)
                {
                    top = plotRect.Y + plotRect.Height - top - barHeight;
                }
                else
                {
                    top = plotRect.Y + top;
                }
                // currentLine starts empty for each category and stays empty unless a segment is
                // kept and the series has series lines.
                ArrayList currentLine = new ArrayList();
                if (point != null)
                {
                    double value = point.YValue;
                    double stackedValue = value;
                    // A value of zero or more stacks on the positive side and adds only earlier
                    // positive values. A negative value adds only earlier values of zero or less.
                    // Example: earlier 30, -5 and 20, this value 10: stackedValue = 60, while a
                    // value of -8 would give -13.
                    if (value >= 0.0)
                    {
                        for (int j = 0; j < seriesPosition; j++)
                        {
                            DataPoint other = ((ChartSeries)stackedSeries[j]).method_9().method_1(i);
                            if (other != null)
                            {
                                double otherValue = other.YValue;
                                if (otherValue > 0.0)
                                {
                                    stackedValue += otherValue;
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int k = 0; k < seriesPosition; k++)
                        {
                            DataPoint other = ((ChartSeries)stackedSeries[k]).method_9().method_1(i);
                            if (other != null)
                            {
                                double otherValue = other.YValue;
                                if (otherValue <= 0.0)
                                {
                                    stackedValue += otherValue;
                                }
                            }
                        }
                    }
                    // barLength is this segment's own size and stackOffset is the distance from
                    // the baseline to the outer end of the whole stack so far, both in pixels.
                    // Example: range 200, width 400 (2 px per unit), value 10, stackedValue 60
                    // gives 20 px and 120 px.
                    float barLength = (float)Math.Abs(value) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * plotRect.Width;
                    float stackOffset = (float)Math.Abs(stackedValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * plotRect.Width;
                    bool isEmpty = false;
                    // Zero-length segments are neither drawn nor listed, but they can still be
                    // recorded for series lines.
                    if (barLength == 0f)
                    {
                        isEmpty = true;
                    }
                    ErrorBar errorBar = series.method_3();
                    PointF errorOrigin = new PointF(baseLine, top + barHeight / 2f);
                    double minusAmount = 0.0;
                    double plusAmount = 0.0;
                    float minusLength = 0f;
                    float plusLength = 0f;
                    if (errorBar != null)
                    {
                        switch (errorBar.Type)
                        {
                            case ErrorBarType2.Custom:
                                minusAmount = (errorBar.MinusValue.Count > i) ? errorBar.method_2(errorBar.MinusValue[i]) : 0.0;
                                plusAmount = (errorBar.PlusValue.Count > i) ? errorBar.method_2(errorBar.PlusValue[i]) : 0.0;
                                break;
                            case ErrorBarType2.FixedValue:
                                minusAmount = errorBar.Amount;
                                plusAmount = minusAmount;
                                break;
                            case ErrorBarType2.Percentage:
                                minusAmount = errorBar.Amount * value / 100.0;
                                plusAmount = minusAmount;
                                break;
                        }
                        minusLength = (float)minusAmount / (float)(valueAxis.MaxValue - valueAxis.MinValue) * plotRect.Width;
                        plusLength = (float)plusAmount / (float)(valueAxis.MaxValue - valueAxis.MinValue) * plotRect.Width;
                        // The error origin goes to the stack's outer end: right of the baseline
                        // for positive values in normal order and left for values of zero or less,
                        // mirrored when the axis is reversed.
                        if (!valueAxis.IsPlotOrderReversed)
                        {
                            if (value <= 0.0)
                            {
                                errorOrigin.X -= stackOffset;
                            }
                            else
                            {
                                errorOrigin.X += stackOffset;
                            }
                        }
                        else if (value <= 0.0)
                        {
                            errorOrigin.X += stackOffset;
                        }
                        else
                        {
                            errorOrigin.X -= stackOffset;
                        }
                    }
                    errorBar.method_0(errorOrigin, minusLength, plusLength);
                    // The segment's left edge is worked out from its outer end. In normal order a
                    // positive segment ends at baseLine + stackOffset, so it starts barLength
                    // before that; a negative one starts at baseLine - stackOffset. Example:
                    // baseline 100, offset 120, length 20 gives a start of 200.
                    if (!valueAxis.IsPlotOrderReversed)
                    {
                        if (value >= 0.0)
                        {
                            stackOffset = baseLine + stackOffset - barLength;
                        }
                        else
                        {
                            stackOffset = baseLine - stackOffset;
                        }
                    }
                    else if (value >= 0.0)
                    {
                        stackOffset = baseLine - stackOffset;
                    }
                    else
                    {
                        stackOffset = baseLine + stackOffset - barLength;
                    }
                    RectangleF barRect = new RectangleF(stackOffset, top, barLength, barHeight);
                    // Clipping follows the index-based clustered method: horizontal trimming with
                    // a one-pixel right tolerance, a vertical overlap test, then the one-third
                    // height rule.
                    if (barRect.X < (float)plotRect.X)
                    {
                        barRect.Width -= plotRect.X - barRect.X;
                        barRect.X = plotRect.X;
                    }
                    if (barRect.Right > (float)(plotRect.Right + 1))
                    {
                        barRect.Width -= barRect.Right - plotRect.Right;
                    }
                    if (barRect.Bottom >= (float)plotRect.Y && barRect.Y <= (float)plotRect.Bottom)
                    {
                        if (barRect.Y < (float)plotRect.Y)
                        {
                            barRect.Height -= plotRect.Y - barRect.Y;
                            barRect.Y = plotRect.Y;
                        }
                        else if (barRect.Bottom > (float)plotRect.Bottom)
                        {
                            barRect.Height -= barRect.Bottom - plotRect.Bottom;
                        }
                        if (barRect.Height + 1f >= (barHeight - 1f) / 3f)
                        {
                            if (!isEmpty)
                            {
                                DrawBarPoint(graphics, point, barRect, baseLine, valueAxis, plotRect);
                            }
                            object[] entry = new object[4];
                            bool isPositive;
                            // The side is taken from the clipped bar's centre. A zero value falls
                            // back to the axis direction.
                            if (barRect.X + barRect.Width / 2f < baseLine)
                                isPositive = false;
                            else if (value != 0.0)
                                isPositive = true;
                            else
                                isPositive = !valueAxis.IsPlotOrderReversed;
                            entry[0] = seriesIndex;
                            entry[1] = i;
                            entry[2] = barRect;
                            entry[3] = isPositive;
                            // Only nonzero segments get a label entry, unlike the clustered
                            // methods, which list zero-length bars too.
                            if (!isEmpty)
                            {
                                result.Add(entry);
                            }
                            // A series line needs the clipped rectangle and its side, stored as
                            // two items that DrawSeriesLine reads back by position.
                            if (series.HasSeriesLines)
                            {
                                currentLine.Add(barRect);
                                currentLine.Add(isPositive);
                            }
                        }
                    }
                }
                // Runs for every category, even one whose point was null, so the chain of previous
                // segments is kept up to date in category order.
                DrawSeriesLine(graphics, series, ref previousLine, currentLine);
            }
            return result;
        }

        /// <summary>
        /// Draws one connector from the previous recorded segment to the current one, then makes
        /// the current one the previous. Both lists hold [rectangle, positive flag]. The ref
        /// parameter lets the method replace the caller's previous-segment list.
        /// </summary>
        private static void DrawSeriesLine(IGraphicsContext graphics, ChartSeries series, ref ArrayList previousBar, ArrayList currentBar)
        {
            // Nothing is drawn until two segments exist. An empty current list also leaves the
            // previous one in place, so a missing category is bridged from the last segment
            // recorded.
            if (previousBar.Count > 0 && currentBar.Count > 0)
            {
                if (series.HasSeriesLines)
                {
                    RectangleF previousRect = (RectangleF)previousBar[0];
                    bool previousPositive = (bool)previousBar[1];
                    RectangleF currentRect = (RectangleF)currentBar[0];
                    bool currentPositive = (bool)currentBar[1];
                    PointF start;
                    PointF end;
                    // When the previous segment lies higher (smaller Y), the line runs from its
                    // lower edge to the current segment's upper edge. Otherwise it runs from the
                    // previous upper edge to the current lower edge, so it always spans the gap
                    // between the facing edges.
                    if (previousRect.Y < currentRect.Y)
                    {
                        // The X end is the segment's right edge for a positive segment and its
                        // left edge for a negative one.
                        if (previousPositive)
                        {
                            start = new PointF(previousRect.Right, previousRect.Bottom);
                        }
                        else
                        {
                            start = new PointF(previousRect.Left, previousRect.Bottom);
                        }
                        if (currentPositive)
                        {
                            end = new PointF(currentRect.Right, currentRect.Top);
                        }
                        else
                        {
                            end = new PointF(currentRect.Left, currentRect.Top);
                        }
                    }
                    else
                    {
                        if (previousPositive)
                        {
                            start = new PointF(previousRect.Right, previousRect.Top);
                        }
                        else
                        {
                            start = new PointF(previousRect.Left, previousRect.Top);
                        }
                        if (currentPositive)
                        {
                            end = new PointF(currentRect.Right, currentRect.Bottom);
                        }
                        else
                        {
                            end = new PointF(currentRect.Left, currentRect.Bottom);
                        }
                    }
                    // The connector is drawn through the series' method_17 object, not straight
                    // onto the graphics context.
                    series.method_17().method_8(start, end);
                }
            }
            // Only a non-empty list replaces the previous one. This is what lets a skipped
            // category be bridged.
            if (currentBar.Count > 0)
            {
                previousBar = currentBar;
            }
        }

        /// <summary>
        /// Date-axis form of BuildStackedBarRects. Slots and placement follow
        /// BuildClusteredBarRectsByDate and the stacking follows BuildStackedBarRects. The baseline
        /// comes from the caller.
        /// </summary>
        private static ArrayList BuildStackedBarRectsByDate(IGraphicsContext graphics, ChartModel chart, ChartSeries series, Rectangle plotRect, float baseLine)
        {
            AxisGroup axisGroup = series.method_20();
            ChartTypeChart chartType = ChartTypeChart.BarStacked;
            SeriesCollection seriesCollection = chart.method_7();
            ChartAxis categoryAxis;
            ChartAxis valueAxis;
            int seriesCount;
            ArrayList categories;
            if (axisGroup == AxisGroup.Primary)
            {
                categoryAxis = chart.method_1();
                valueAxis = chart.method_9();
                seriesCount = seriesCollection.method_14(AxisGroup.Primary, chartType);
                categories = SeriesValueHelper.smethod_79(chart.method_7().method_0(), chart.vmethod_0());
            }
            else
            {
                categoryAxis = chart.method_2();
                valueAxis = chart.method_10();
                seriesCount = seriesCollection.method_14(AxisGroup.Secondary, chartType);
                categories = SeriesValueHelper.smethod_79(chart.method_7().method_2(), chart.vmethod_0());
            }
            float overlap = series.Overlap / 100f;
            float gapWidth = series.GapWidth / 100f;
            ArrayList result = new ArrayList();
            int count = categories.Count;
            ScaleUnit baseUnit = categoryAxis.BaseUnitScale;
            int minDate = (int)categoryAxis.MinValue;
            int maxDate = (int)categoryAxis.MaxValue;
            int slotCount = 0;
            if (categoryAxis.AxisBetweenCategories || chart.IsDataTableShown)
            {
                slotCount = AxisScaleHelper2.smethod_30(baseUnit, maxDate, minDate, chart.vmethod_0()) + 1;
            }
            else
            {
                slotCount = AxisScaleHelper2.smethod_30(baseUnit, maxDate, minDate, chart.vmethod_0());
                if (slotCount == 0)
                {
                    slotCount = 1;
                }
            }
            double slotHeight = plotRect.Height / (double)slotCount;
            ArrayList previousLine = new ArrayList();
            for (int i = 0; i < count; i++)
            {
                DataPoint point = series.method_9().method_1(i);
                float barHeight = (float)(slotHeight / (seriesCount - overlap * (seriesCount - 1) + gapWidth));
                float overlapHeight = barHeight * overlap;
                float gapHeight = barHeight * gapWidth;
                int date = int.Parse(categories[i].ToString());
                date = AxisScaleHelper2.smethod_33(baseUnit, date, chart.vmethod_0());
                int slot = AxisScaleHelper2.smethod_30(baseUnit, date, minDate, chart.vmethod_0());
                float slotOffset = (float)(slotHeight * slot);
                if (!(categoryAxis.AxisBetweenCategories || chart.IsDataTableShown))
                {
                    slotOffset -= (float)(slotHeight / 2.0);
                }
                float top = 0f;
                if (categoryAxis.IsPlotOrderReversed)
                {
                    top = (float)(plotRect.Y + slotOffset + gapHeight / 2f);
                }
                else
                {
                    top = plotRect.Y + plotRect.Height - barHeight - slotOffset - gapHeight / 2f;
                }
                // The stacked list and position are looked up again on each category. A -1 returns
                // an empty list on the first pass.
                IList stackedSeries = seriesCollection.method_19(axisGroup, new ChartTypeChart[] { chartType });
                int seriesPosition = seriesCollection.method_21(series, axisGroup, new ChartTypeChart[] { chartType });
                if (seriesPosition == -1)
                {
                    return new ArrayList();
                }
                int seriesIndex = series.Index;
                if (categoryAxis.IsPlotOrderReversed)
                {
                    top += seriesPosition * (barHeight - overlapHeight);
                }
                else
                {
                    top -= seriesPosition * (barHeight - overlapHeight);
                }
                ArrayList currentLine = new ArrayList();
                if (point != null)
                {
                    double value = point.YValue;
                    double stackedValue = value;
                    // Same-sign stacking as in the index-based method: positive values add earlier
                    // positives, and other values add earlier values of zero or less.
                    if (value >= 0.0)
                    {
                        for (int j = 0; j < seriesPosition; j++)
                        {
                            DataPoint other = ((ChartSeries)stackedSeries[j]).method_9().method_1(i);
                            if (other != null)
                            {
                                double otherValue = other.YValue;
                                if (otherValue > 0.0)
                                {
                                    stackedValue += otherValue;
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int k = 0; k < seriesPosition; k++)
                        {
                            DataPoint other = ((ChartSeries)stackedSeries[k]).method_9().method_1(i);
                            if (other != null)
                            {
                                double otherValue = other.YValue;
                                if (otherValue <= 0.0)
                                {
                                    stackedValue += otherValue;
                                }
                            }
                        }
                    }
                    float barLength = (float)Math.Abs(value) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * plotRect.Width;
                    float stackOffset = (float)Math.Abs(stackedValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * plotRect.Width;
                    bool isEmpty = false;
                    if (barLength == 0f)
                    {
                        isEmpty = true;
                    }
                    ErrorBar errorBar = series.method_3();
                    PointF errorOrigin = new PointF(baseLine, top + barHeight / 2f);
                    double minusAmount = 0.0;
                    double plusAmount = 0.0;
                    float minusLength = 0f;
                    float plusLength = 0f;
                    if (errorBar != null)
                    {
                        switch (errorBar.Type)
                        {
                            case ErrorBarType2.Custom:
                                minusAmount = (errorBar.MinusValue.Count > i) ? errorBar.method_2(errorBar.MinusValue[i]) : 0.0;
                                plusAmount = (errorBar.PlusValue.Count > i) ? errorBar.method_2(errorBar.PlusValue[i]) : 0.0;
                                break;
                            case ErrorBarType2.FixedValue:
                                minusAmount = errorBar.Amount;
                                plusAmount = minusAmount;
                                break;
                            case ErrorBarType2.Percentage:
                                minusAmount = errorBar.Amount * value / 100.0;
                                plusAmount = minusAmount;
                                break;
                        }
                        minusLength = (float)minusAmount / (float)(valueAxis.MaxValue - valueAxis.MinValue) * plotRect.Width;
                        plusLength = (float)plusAmount / (float)(valueAxis.MaxValue - valueAxis.MinValue) * plotRect.Width;
                        if (!valueAxis.IsPlotOrderReversed)
                        {
                            if (value <= 0.0)
                            {
                                errorOrigin.X -= stackOffset;
                            }
                            else
                            {
                                errorOrigin.X += stackOffset;
                            }
                        }
                        else if (value <= 0.0)
                        {
                            errorOrigin.X += stackOffset;
                        }
                        else
                        {
                            errorOrigin.X -= stackOffset;
                        }
                    }
                    errorBar.method_0(errorOrigin, minusLength, plusLength);
                    if (!valueAxis.IsPlotOrderReversed)
                    {
                        if (value >= 0.0)
                        {
                            stackOffset = baseLine + stackOffset - barLength;
                        }
                        else
                        {
                            stackOffset = baseLine - stackOffset;
                        }
                    }
                    else if (value >= 0.0)
                    {
                        stackOffset = baseLine - stackOffset;
                    }
                    else
                    {
                        stackOffset = baseLine + stackOffset - barLength;
                    }
                    RectangleF barRect = new RectangleF(stackOffset, top, barLength, barHeight);
                    // Date-variant clipping: vertical trimming first, then a horizontal overlap
                    // test and trimming, then the one-third height rule.
                    if (barRect.Y < (float)plotRect.Y)
                    {
                        barRect.Height -= plotRect.Y - barRect.Y;
                        barRect.Y = plotRect.Y;
                    }
                    if (barRect.Bottom > (float)(plotRect.Bottom + 1))
                    {
                        barRect.Height -= barRect.Bottom - plotRect.Bottom;
                    }
                    if (barRect.Right >= (float)plotRect.X && barRect.Left <= (float)plotRect.Right)
                    {
                        if (barRect.X < (float)plotRect.X)
                        {
                            barRect.Width -= plotRect.X - barRect.X;
                            barRect.X = plotRect.X;
                        }
                        else if (barRect.Right > (float)plotRect.Right)
                        {
                            barRect.Width -= barRect.Right - plotRect.Right;
                        }
                        if (barRect.Height + 1f >= (barHeight - 1f) / 3f)
                        {
                            if (!isEmpty)
                            {
                                DrawBarPoint(graphics, point, barRect, baseLine, valueAxis, plotRect);
                            }
                            object[] entry = new object[4];
                            bool isPositive;
                            // Unlike BuildClusteredBarRectsByDate, the side here comes from the
                            // clipped bar's centre, as in the other stacked methods.
                            if (barRect.X + barRect.Width / 2f < baseLine)
                                isPositive = false;
                            else if (value != 0.0)
                                isPositive = true;
                            else
                                isPositive = !valueAxis.IsPlotOrderReversed;
                            entry[0] = seriesIndex;
                            entry[1] = i;
                            entry[2] = barRect;
                            entry[3] = isPositive;
                            if (!isEmpty)
                            {
                                result.Add(entry);
                            }
                            if (series.HasSeriesLines)
                            {
                                currentLine.Add(barRect);
                                currentLine.Add(isPositive);
                            }
                        }
                    }
                }
                DrawSeriesLine(graphics, series, ref previousLine, currentLine);
            }
            return result;
        }

        /// <summary>
        /// Draws one 100%-stacked bar series. Values are the same as in BuildStackedBarRects but
        /// are rescaled so that each category's absolute values add up to 100 axis units. A
        /// category whose values are all zero or missing is skipped.
        /// </summary>
        internal static ArrayList BuildPercentStackedBarRects(IGraphicsContext graphics, ChartModel chart, ChartSeries series, Rectangle plotRect, int categoryCount)
        {
            AxisGroup axisGroup = series.method_20();
            ChartTypeChart chartType = ChartTypeChart.Bar100PercentStacked;
            SeriesCollection seriesCollection = chart.method_7();
            ChartAxis categoryAxis;
            ChartAxis valueAxis;
            int seriesCount;
            if (axisGroup == AxisGroup.Primary)
            {
                categoryAxis = chart.method_1();
                valueAxis = chart.method_9();
                seriesCount = seriesCollection.method_14(AxisGroup.Primary, chartType);
            }
            else
            {
                categoryAxis = chart.method_2();
                valueAxis = chart.method_10();
                seriesCount = seriesCollection.method_14(AxisGroup.Secondary, chartType);
            }
            // Same zero-position formula as BuildStackedBarRects.
            float baseLine = 0f;
            if (valueAxis.IsPlotOrderReversed)
            {
                baseLine = plotRect.X + (float)valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * plotRect.Width;
            }
            else
            {
                baseLine = plotRect.Right - (float)valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * plotRect.Width;
            }
            if (categoryAxis.CategoryType == AxisCategoryType.Date)
            {
                return BuildPercentStackedBarRectsByDate(graphics, chart, series, plotRect, baseLine);
            }
            float overlap = series.Overlap / 100f;
            float gapWidth = series.GapWidth / 100f;
            ArrayList result = new ArrayList();
            int slotCount = 0;
            if (categoryAxis.AxisBetweenCategories || chart.IsDataTableShown)
            {
                slotCount = categoryCount;
            }
            else
            {
                slotCount = categoryCount - 1;
                if (slotCount == 0)
                {
                    slotCount = 1;
                }
            }
            double slotHeight = plotRect.Height / (double)slotCount;
            float offset = 0f;
            IList stackedSeries = seriesCollection.method_19(axisGroup, new ChartTypeChart[] { chartType });
            int seriesPosition = seriesCollection.method_21(series, axisGroup, new ChartTypeChart[] { chartType });
            if (seriesPosition == -1)
            {
                return new ArrayList();
            }
            int seriesIndex = series.Index;
            DataPointCollection points = series.method_9();
            ArrayList previousLine = new ArrayList();
            for (int i = 0; i < points.Count; i++)
            {
                DataPoint point = points.method_1(i);
                float barHeight = (float)slotHeight / (seriesCount - overlap * (seriesCount - 1) + gapWidth);
                float overlapHeight = barHeight * overlap;
                float gapHeight = barHeight * gapWidth;
                offset = seriesPosition * (barHeight - overlapHeight);
                float top = (float)slotHeight * i + gapHeight / 2f + offset;
                if (!(categoryAxis.AxisBetweenCategories || chart.IsDataTableShown))
                {
                    top -= (float)(slotHeight / 2.0);
                }
                if (!categoryAxis.IsPlotOrderReversed)
                {
                    top = plotRect.Y + plotRect.Height - top - barHeight;
                }
                else
                {
                    top = plotRect.Y + top;
                }
                ArrayList currentLine = new ArrayList();
                if (point != null)
                {
                    double value = point.YValue;
                    double stackedValue = value;
                    // total collects the absolute values of every stacked series at this category,
                    // including this series and the ones after it, so positive and negative
                    // segments share one 100.
                    double total = 0.0;
                    if (value >= 0.0)
                    {
                        for (int j = 0; j < seriesPosition; j++)
                        {
                            DataPoint other = ((ChartSeries)stackedSeries[j]).method_9().method_1(i);
                            if (other != null)
                            {
                                double otherValue = other.YValue;
                                if (otherValue > 0.0)
                                {
                                    stackedValue += otherValue;
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int k = 0; k < seriesPosition; k++)
                        {
                            DataPoint other = ((ChartSeries)stackedSeries[k]).method_9().method_1(i);
                            if (other != null)
                            {
                                double otherValue = other.YValue;
                                if (otherValue <= 0.0)
                                {
                                    stackedValue += otherValue;
                                }
                            }
                        }
                    }
                    // Null points add nothing. Negative values count by their size, so 30, 10 and
                    // -10 give a total of 50.
                    for (int l = 0; l < stackedSeries.Count; l++)
                    {
                        DataPoint other = ((ChartSeries)stackedSeries[l]).method_9().method_1(i);
                        if (other != null)
                        {
                            double otherValue = other.YValue;
                            total += Math.Abs(otherValue);
                        }
                    }
                    // With a zero total the category is skipped with continue. That also skips
                    // DrawSeriesLine, so the previous segment carries over to the next category.
                    if (total == 0.0)
                    {
                        continue;
                    }
                    // Both lengths are turned to percent of the total before the axis scale is
                    // applied. Example: values 30, 10, -10, this series second (10): total 50, own
                    // 20 units, stack 80 units. With range 100 and width 400 that is 80 px and 320
                    // px, so the segment starts at baseLine + 240.
                    float barLength = (float)Math.Abs(value) * 100f / (float)total / (float)(valueAxis.MaxValue - valueAxis.MinValue) * plotRect.Width;
                    float stackOffset = (float)Math.Abs(stackedValue) * 100f / (float)total / (float)(valueAxis.MaxValue - valueAxis.MinValue) * plotRect.Width;
                    bool isEmpty = false;
                    if (barLength == 0f)
                    {
                        isEmpty = true;
                    }
                    ErrorBar errorBar = series.method_3();
                    PointF errorOrigin = new PointF(baseLine, top + barHeight / 2f);
                    double minusAmount = 0.0;
                    double plusAmount = 0.0;
                    float minusLength = 0f;
                    float plusLength = 0f;
                    if (errorBar != null)
                    {
                        switch (errorBar.Type)
                        {
                            case ErrorBarType2.Custom:
                                minusAmount = (errorBar.MinusValue.Count > i) ? errorBar.method_2(errorBar.MinusValue[i]) : 0.0;
                                plusAmount = (errorBar.PlusValue.Count > i) ? errorBar.method_2(errorBar.PlusValue[i]) : 0.0;
                                break;
                            case ErrorBarType2.FixedValue:
                                minusAmount = errorBar.Amount;
                                plusAmount = minusAmount;
                                break;
                            case ErrorBarType2.Percentage:
                                minusAmount = errorBar.Amount * value / 100.0;
                                plusAmount = minusAmount;
                                break;
                        }
                        // Error amounts are turned to percent of the same total, so they match the
                        // bar's rescaled units. Example: fixed 5 with total 50 becomes 10 units.
                        plusAmount = plusAmount * 100.0 / total;
                        minusAmount = minusAmount * 100.0 / total;
                        minusLength = (float)minusAmount / (float)(valueAxis.MaxValue - valueAxis.MinValue) * plotRect.Width;
                        plusLength = (float)plusAmount / (float)(valueAxis.MaxValue - valueAxis.MinValue) * plotRect.Width;
                        if (!valueAxis.IsPlotOrderReversed)
                        {
                            if (value <= 0.0)
                            {
                                errorOrigin.X -= stackOffset;
                            }
                            else
                            {
                                errorOrigin.X += stackOffset;
                            }
                        }
                        else if (value <= 0.0)
                        {
                            errorOrigin.X += stackOffset;
                        }
                        else
                        {
                            errorOrigin.X -= stackOffset;
                        }
                    }
                    errorBar.method_0(errorOrigin, minusLength, plusLength);
                    if (!valueAxis.IsPlotOrderReversed)
                    {
                        if (value >= 0.0)
                        {
                            stackOffset = baseLine + stackOffset - barLength;
                        }
                        else
                        {
                            stackOffset = baseLine - stackOffset;
                        }
                    }
                    else if (value >= 0.0)
                    {
                        stackOffset = baseLine - stackOffset;
                    }
                    else
                    {
                        stackOffset = baseLine + stackOffset - barLength;
                    }
                    RectangleF barRect = new RectangleF(stackOffset, top, barLength, barHeight);
                    // Clipping and the kept-bar rules follow BuildStackedBarRects.
                    if (barRect.X < (float)plotRect.X)
                    {
                        barRect.Width -= plotRect.X - barRect.X;
                        barRect.X = plotRect.X;
                    }
                    if (barRect.Right > (float)(plotRect.Right + 1))
                    {
                        barRect.Width -= barRect.Right - plotRect.Right;
                    }
                    if (barRect.Bottom >= (float)plotRect.Y && barRect.Y <= (float)plotRect.Bottom)
                    {
                        if (barRect.Y < (float)plotRect.Y)
                        {
                            barRect.Height -= plotRect.Y - barRect.Y;
                            barRect.Y = plotRect.Y;
                        }
                        else if (barRect.Bottom > (float)plotRect.Bottom)
                        {
                            barRect.Height -= barRect.Bottom - plotRect.Bottom;
                        }
                        if (barRect.Height + 1f >= (barHeight - 1f) / 3f)
                        {
                            if (!isEmpty)
                            {
                                DrawBarPoint(graphics, point, barRect, baseLine, valueAxis, plotRect);
                            }
                            object[] entry = new object[4];
                            bool isPositive;
                            if (barRect.X + barRect.Width / 2f < baseLine)
                                isPositive = false;
                            else if (value != 0.0)
                                isPositive = true;
                            else
                                isPositive = !valueAxis.IsPlotOrderReversed;
                            entry[0] = seriesIndex;
                            entry[1] = i;
                            entry[2] = barRect;
                            entry[3] = isPositive;
                            // Zero-length segments are neither drawn nor listed, as in the plain
                            // stacked method.
                            if (!isEmpty)
                            {
                                result.Add(entry);
                            }
                            if (series.HasSeriesLines)
                            {
                                currentLine.Add(barRect);
                                currentLine.Add(isPositive);
                            }
                        }
                    }
                }
                DrawSeriesLine(graphics, series, ref previousLine, currentLine);
            }
            return result;
        }

        /// <summary>
        /// Date-axis form of BuildPercentStackedBarRects: date slots as in the other ByDate
        /// methods, percent scaling as in the index-based percent method.
        /// </summary>
        private static ArrayList BuildPercentStackedBarRectsByDate(IGraphicsContext graphics, ChartModel chart, ChartSeries series, Rectangle plotRect, float baseLine)
        {
            AxisGroup axisGroup = series.method_20();
            ChartTypeChart chartType = ChartTypeChart.Bar100PercentStacked;
            SeriesCollection seriesCollection = chart.method_7();
            ChartAxis categoryAxis;
            ChartAxis valueAxis;
            int seriesCount;
            ArrayList categories;
            if (axisGroup == AxisGroup.Primary)
            {
                categoryAxis = chart.method_1();
                valueAxis = chart.method_9();
                seriesCount = seriesCollection.method_14(AxisGroup.Primary, chartType);
                categories = SeriesValueHelper.smethod_79(chart.method_7().method_0(), chart.vmethod_0());
            }
            else
            {
                categoryAxis = chart.method_2();
                valueAxis = chart.method_10();
                seriesCount = seriesCollection.method_14(AxisGroup.Secondary, chartType);
                categories = SeriesValueHelper.smethod_79(chart.method_7().method_2(), chart.vmethod_0());
            }
            float overlap = series.Overlap / 100f;
            float gapWidth = series.GapWidth / 100f;
            ArrayList result = new ArrayList();
            int count = categories.Count;
            ScaleUnit baseUnit = categoryAxis.BaseUnitScale;
            int minDate = (int)categoryAxis.MinValue;
            int maxDate = (int)categoryAxis.MaxValue;
            int slotCount = 0;
            if (categoryAxis.AxisBetweenCategories || chart.IsDataTableShown)
            {
                slotCount = AxisScaleHelper2.smethod_30(baseUnit, maxDate, minDate, chart.vmethod_0()) + 1;
            }
            else
            {
                slotCount = AxisScaleHelper2.smethod_30(baseUnit, maxDate, minDate, chart.vmethod_0());
                if (slotCount == 0)
                {
                    slotCount = 1;
                }
            }
            double slotHeight = plotRect.Height / (double)slotCount;
            ArrayList previousLine = new ArrayList();
            for (int i = 0; i < count; i++)
            {
                DataPoint point = series.method_9().method_1(i);
                float barHeight = (float)(slotHeight / (seriesCount - overlap * (seriesCount - 1) + gapWidth));
                float overlapHeight = barHeight * overlap;
                float gapHeight = barHeight * gapWidth;
                int date = int.Parse(categories[i].ToString());
                date = AxisScaleHelper2.smethod_33(baseUnit, date, chart.vmethod_0());
                int slot = AxisScaleHelper2.smethod_30(baseUnit, date, minDate, chart.vmethod_0());
                float slotOffset = (float)(slotHeight * slot);
                if (!(categoryAxis.AxisBetweenCategories || chart.IsDataTableShown))
                {
                    slotOffset -= (float)(slotHeight / 2.0);
                }
                float top = 0f;
                if (categoryAxis.IsPlotOrderReversed)
                {
                    top = (float)(plotRect.Y + slotOffset + gapHeight / 2f);
                }
                else
                {
                    top = plotRect.Y + plotRect.Height - barHeight - slotOffset - gapHeight / 2f;
                }
                IList stackedSeries = seriesCollection.method_19(axisGroup, new ChartTypeChart[] { chartType });
                int seriesPosition = seriesCollection.method_21(series, axisGroup, new ChartTypeChart[] { chartType });
                if (seriesPosition == -1)
                {
                    return new ArrayList();
                }
                int seriesIndex = series.Index;
                if (categoryAxis.IsPlotOrderReversed)
                {
                    top += seriesPosition * (barHeight - overlapHeight);
                }
                else
                {
                    top -= seriesPosition * (barHeight - overlapHeight);
                }
                ArrayList currentLine = new ArrayList();
                if (point != null)
                {
                    double value = point.YValue;
                    double stackedValue = value;
                    double total = 0.0;
                    if (value >= 0.0)
                    {
                        for (int j = 0; j < seriesPosition; j++)
                        {
                            DataPoint other = ((ChartSeries)stackedSeries[j]).method_9().method_1(i);
                            if (other != null)
                            {
                                double otherValue = other.YValue;
                                if (otherValue > 0.0)
                                {
                                    stackedValue += otherValue;
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int k = 0; k < seriesPosition; k++)
                        {
                            DataPoint other = ((ChartSeries)stackedSeries[k]).method_9().method_1(i);
                            if (other != null)
                            {
                                double otherValue = other.YValue;
                                if (otherValue <= 0.0)
                                {
                                    stackedValue += otherValue;
                                }
                            }
                        }
                    }
                    // The total again sums absolute values across all stacked series at this
                    // category index.
                    for (int l = 0; l < stackedSeries.Count; l++)
                    {
                        DataPoint other = ((ChartSeries)stackedSeries[l]).method_9().method_1(i);
                        if (other != null)
                        {
                            double otherValue = other.YValue;
                            total += Math.Abs(otherValue);
                        }
                    }
                    // A zero total skips the category, including its series-line step.
                    if (total == 0.0)
                    {
                        continue;
                    }
                    float barLength = (float)Math.Abs(value) * 100f / (float)total / (float)(valueAxis.MaxValue - valueAxis.MinValue) * plotRect.Width;
                    float stackOffset = (float)Math.Abs(stackedValue) * 100f / (float)total / (float)(valueAxis.MaxValue - valueAxis.MinValue) * plotRect.Width;
                    bool isEmpty = false;
                    if (barLength == 0f)
                    {
                        isEmpty = true;
                    }
                    ErrorBar errorBar = series.method_3();
                    PointF errorOrigin = new PointF(baseLine, top + barHeight / 2f);
                    double minusAmount = 0.0;
                    double plusAmount = 0.0;
                    float minusLength = 0f;
                    float plusLength = 0f;
                    if (errorBar != null)
                    {
                        switch (errorBar.Type)
                        {
                            case ErrorBarType2.Custom:
                                minusAmount = (errorBar.MinusValue.Count > i) ? errorBar.method_2(errorBar.MinusValue[i]) : 0.0;
                                plusAmount = (errorBar.PlusValue.Count > i) ? errorBar.method_2(errorBar.PlusValue[i]) : 0.0;
                                break;
                            case ErrorBarType2.FixedValue:
                                minusAmount = errorBar.Amount;
                                plusAmount = minusAmount;
                                break;
                            case ErrorBarType2.Percentage:
                                minusAmount = errorBar.Amount * value / 100.0;
                                plusAmount = minusAmount;
                                break;
                        }
                        // Error amounts are rescaled to percent of the category total before being
                        // scaled to pixels.
                        plusAmount = plusAmount * 100.0 / total;
                        minusAmount = minusAmount * 100.0 / total;
                        minusLength = (float)minusAmount / (float)(valueAxis.MaxValue - valueAxis.MinValue) * plotRect.Width;
                        plusLength = (float)plusAmount / (float)(valueAxis.MaxValue - valueAxis.MinValue) * plotRect.Width;
                        if (!valueAxis.IsPlotOrderReversed)
                        {
                            if (value <= 0.0)
                            {
                                errorOrigin.X -= stackOffset;
                            }
                            else
                            {
                                errorOrigin.X += stackOffset;
                            }
                        }
                        else if (value <= 0.0)
                        {
                            errorOrigin.X += stackOffset;
                        }
                        else
                        {
                            errorOrigin.X -= stackOffset;
                        }
                    }
                    errorBar.method_0(errorOrigin, minusLength, plusLength);
                    if (!valueAxis.IsPlotOrderReversed)
                    {
                        if (value >= 0.0)
                        {
                            stackOffset = baseLine + stackOffset - barLength;
                        }
                        else
                        {
                            stackOffset = baseLine - stackOffset;
                        }
                    }
                    else if (value >= 0.0)
                    {
                        stackOffset = baseLine - stackOffset;
                    }
                    else
                    {
                        stackOffset = baseLine + stackOffset - barLength;
                    }
                    RectangleF barRect = new RectangleF(stackOffset, top, barLength, barHeight);
                    // Vertical trimming first, then a horizontal overlap test, as in the other
                    // date variants.
                    if (barRect.Y < (float)plotRect.Y)
                    {
                        barRect.Height -= plotRect.Y - barRect.Y;
                        barRect.Y = plotRect.Y;
                    }
                    if (barRect.Bottom > (float)(plotRect.Bottom + 1))
                    {
                        barRect.Height -= barRect.Bottom - plotRect.Bottom;
                    }
                    if (barRect.Right >= (float)plotRect.X && barRect.Left <= (float)plotRect.Right)
                    {
                        if (barRect.X < (float)plotRect.X)
                        {
                            barRect.Width -= plotRect.X - barRect.X;
                            barRect.X = plotRect.X;
                        }
                        else if (barRect.Right > (float)plotRect.Right)
                        {
                            barRect.Width -= barRect.Right - plotRect.Right;
                        }
                        if (barRect.Height + 1f >= (barHeight - 1f) / 3f)
                        {
                            if (!isEmpty)
                            {
                                DrawBarPoint(graphics, point, barRect, baseLine, valueAxis, plotRect);
                            }
                            object[] entry = new object[4];
                            bool isPositive;
                            if (barRect.X + barRect.Width / 2f < baseLine)
                                isPositive = false;
                            else if (value != 0.0)
                                isPositive = true;
                            else
                                isPositive = !valueAxis.IsPlotOrderReversed;
                            entry[0] = seriesIndex;
                            entry[1] = i;
                            entry[2] = barRect;
                            entry[3] = isPositive;
                            if (!isEmpty)
                            {
                                result.Add(entry);
                            }
                            if (series.HasSeriesLines)
                            {
                                currentLine.Add(barRect);
                                currentLine.Add(isPositive);
                            }
                        }
                    }
                }
                DrawSeriesLine(graphics, series, ref previousLine, currentLine);
            }
            return result;
        }

        /// <summary>
        /// Draws clustered bars with depth in the chart area from method_13. Every series is drawn,
        /// not just one, whatever its axis group or type, and only the primary axes are read. Each
        /// bar goes through DrawBarShape, and its label anchor is gathered and drawn after all
        /// bars.
        /// </summary>
        internal static void DrawClusteredColumns(IGraphicsContext graphics, ChartModel chart, float baseLine, double crossValue, int categoryCount)
        {
            SeriesCollection seriesCollection = chart.method_7();
            int count = seriesCollection.Count;
            ChartAxis valueAxis = chart.method_9();
            ChartAxis categoryAxis = chart.method_1();
            if (categoryAxis.CategoryType == AxisCategoryType.Date)
            {
                DrawClusteredColumnsByDate(graphics, chart, baseLine, crossValue);
                return;
            }
            ArrayList labels = new ArrayList();
            // slotHeight divides the chart area's height among the categories. The bar thickness
            // comes from the area's method_4, given the category count and the total series count,
            // and the gap is the chart-wide GapWidth percentage of one bar. Example: bar 20 px
            // with GapWidth 150 gives a gap of 30 px.
            float slotHeight = chart.method_13().Height / categoryCount;
            float barHeight = chart.method_13().method_4(true, categoryCount, count);
            float depth = chart.method_13().method_5();
            float gap = barHeight * chart.GapWidth / 100f;
            for (int i = 0; i < categoryCount; i++)
            {
                // The series list is fetched again for each category. When the category axis is
                // reversed it is reversed too, so lane order flips along with category order.
                ArrayList seriesList = seriesCollection.method_16();
                if (categoryAxis.IsPlotOrderReversed)
                {
                    seriesList.Reverse();
                }
                for (int j = 0; j < seriesList.Count; j++)
                {
                    ChartSeries current = (ChartSeries)seriesList[j];
                    int seriesIndex = current.Index;
                    // Lane j lies j bar heights further along. The offset is subtracted from the
                    // area's Y, so categories and lanes move toward smaller Y.
                    float seriesOffset = j * barHeight;
                    float top = slotHeight * i + gap / 2f + seriesOffset;
                    top = chart.method_13().Y - top;
                    DataPointCollection points = current.method_9();
                    int pointIndex = i;
                    // With a reversed category axis the point index counts down from the end,
                    // while the slot still counts up. Example: 5 categories, slot 0 shows point 4.
                    if (categoryAxis.IsPlotOrderReversed)
                    {
                        pointIndex = categoryCount - 1 - pointIndex;
                    }
                    DataPoint point = points.method_1(pointIndex);
                    if (point != null && !point.imethod_0())
                    {
                        // The point value first passes through the value axis's method_21, and is
                        // then measured from crossValue.
                        double value = valueAxis.method_21(point.YValue);
                        float barLength = (float)(value - crossValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.method_13().Width;
                        // A reversed value axis flips the length's sign, so DrawBarShape runs the
                        // bar the other way from the baseline.
                        if (valueAxis.IsPlotOrderReversed)
                        {
                            barLength = 0f - barLength;
                        }
                        // NaN stands for no stack. For clustered bars only the box and round
                        // shapes that use the plain scales (1.0, or 0 at the end) work with it.
                        DrawBarShape(graphics, point, chart, top, barHeight, depth, baseLine, barLength, double.NaN);
                        PointF labelPoint = GetClusteredLabelPoint(chart, top, barHeight, depth, baseLine, barLength);
                        object[] entry = new object[3];
                        entry[0] = seriesIndex;
                        entry[1] = pointIndex;
                        entry[2] = labelPoint;
                        labels.Add(entry);
                    }
                }
            }
            // Labels are drawn once every bar is done, so they lie on top of all bodies.
            DrawShapeLabels(graphics, chart, labels);
        }

        /// <summary>
        /// Date-axis form of DrawClusteredColumns. Slots span the axis date range plus one, and
        /// each category's slot comes from its parsed date. Series lanes are stacked by subtracting
        /// one bar height per series, and the series list is never reversed.
        /// </summary>
        private static void DrawClusteredColumnsByDate(IGraphicsContext graphics, ChartModel chart, float baseLine, double crossValue)
        {
            SeriesCollection seriesCollection = chart.method_7();
            ChartArea plotArea = chart.method_13();
            int count = seriesCollection.Count;
            ChartAxis valueAxis = chart.method_9();
            ChartAxis categoryAxis = chart.method_1();
            ArrayList labels = new ArrayList();
            int maxDate = (int)categoryAxis.MaxValue;
            int minDate = (int)categoryAxis.MinValue;
            ScaleUnit baseUnit = categoryAxis.BaseUnitScale;
            // Slot count is smethod_30 of the axis bounds plus one. Bar thickness uses that slot
            // count in place of the category count.
            int slotCount = AxisScaleHelper2.smethod_30(baseUnit, maxDate, minDate, chart.vmethod_0()) + 1;
            float slotHeight = plotArea.Height / slotCount;
            float barHeight = chart.method_13().method_4(true, slotCount, count);
            float depth = chart.method_13().method_5();
            float gap = barHeight * chart.GapWidth / 100f;
            ArrayList categories = SeriesValueHelper.smethod_79(chart.method_7().method_0(), chart.vmethod_0());
            int categoryCount = categories.Count;
            for (int i = 0; i < categoryCount; i++)
            {
                int date = int.Parse(categories[i].ToString());
                date = AxisScaleHelper2.smethod_33(baseUnit, date, chart.vmethod_0());
                int slot = AxisScaleHelper2.smethod_30(baseUnit, date, (int)categoryAxis.MinValue, chart.vmethod_0());
                float slotOffset = (float)(slotHeight * slot);
                // top starts one bar height past the group's start, and each series subtracts a
                // bar height before drawing. So series 0 lands at area.Y - slotOffset - gap/2,
                // matching lane 0 of the index-based method.
                float top = slotOffset + gap / 2f;
                top = chart.method_13().Y - top + barHeight;
                IList seriesList = seriesCollection.method_16();
                for (int j = 0; j < seriesList.Count; j++)
                {
                    ChartSeries current = (ChartSeries)seriesList[j];
                    int seriesIndex = current.Index;
                    top -= barHeight;
                    DataPointCollection points = current.method_9();
                    // The point index reverses with the axis, but the slot still comes from
                    // category i's date, so in reversed order the values shown in a slot belong to
                    // the mirrored category.
                    int pointIndex = i;
                    if (categoryAxis.IsPlotOrderReversed)
                    {
                        pointIndex = categoryCount - 1 - pointIndex;
                    }
                    DataPoint point = points.method_1(pointIndex);
                    if (point != null && !point.imethod_0())
                    {
                        double value = valueAxis.method_21(point.YValue);
                        float barLength = (float)(value - crossValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.method_13().Width;
                        if (valueAxis.IsPlotOrderReversed)
                        {
                            barLength = 0f - barLength;
                        }
                        DrawBarShape(graphics, point, chart, top, barHeight, depth, baseLine, barLength, double.NaN);
                        PointF labelPoint = GetClusteredLabelPoint(chart, top, barHeight, depth, baseLine, barLength);
                        object[] entry = new object[3];
                        entry[0] = seriesIndex;
                        entry[1] = pointIndex;
                        entry[2] = labelPoint;
                        labels.Add(entry);
                    }
                }
            }
            DrawShapeLabels(graphics, chart, labels);
        }

        /// <summary>
        /// Draws stacked bars with depth for every series. Within each category, segments are
        /// collected, sorted by end position with InsertSortedBar and then drawn, so the drawing
        /// order follows the sort. Labels are drawn after all categories.
        /// </summary>
        internal static void DrawStackedColumns(IGraphicsContext graphics, ChartModel chart, double crossValue, int categoryCount)
        {
            SeriesCollection seriesCollection = chart.method_7();
            ChartAxis valueAxis = chart.method_9();
            ChartAxis categoryAxis = chart.method_1();
            float baseLine = 0f;
            // The baseline is the pixel of zero. Example: X 50, width 400, min -50, max 150:
            // normal order gives 50 + 50/200·400 = 150, and reversed order gives 50 + 150/200·400
            // = 350.
            if (chart.method_9().IsPlotOrderReversed)
            {
                baseLine = chart.method_13().X + (float)Math.Abs(valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue)) * chart.method_13().Width;
            }
            else
            {
                baseLine = chart.method_13().X + (float)Math.Abs(valueAxis.MinValue / (float)(valueAxis.MaxValue - valueAxis.MinValue)) * chart.method_13().Width;
            }
            if (categoryAxis.CategoryType == AxisCategoryType.Date)
            {
                DrawStackedColumnsByDate(graphics, chart, baseLine, crossValue);
                return;
            }
            ArrayList labels = new ArrayList();
            float slotHeight = chart.method_13().Height / categoryCount;
            // Stacked bars use one lane per slot, so method_4 is given a series count of 1.
            float barHeight = chart.method_13().method_4(true, categoryCount, 1);
            float depth = chart.method_13().method_5();
            float gap = barHeight * chart.GapWidth / 100f;
            for (int i = 0; i < categoryCount; i++)
            {
                // sortedBars holds one category's segments. It is emptied after they are drawn, so
                // sorting never mixes categories.
                ArrayList sortedBars = new ArrayList();
                IList seriesList = seriesCollection.method_16();
                for (int j = 0; j < seriesList.Count; j++)
                {
                    ChartSeries current = (ChartSeries)seriesList[j];
                    int seriesIndex = current.Index;
                    // Every series in a category shares the same top, since stacked segments lie
                    // in one lane.
                    float top = slotHeight * i + gap / 2f;
                    top = chart.method_13().Y - top;
                    DataPointCollection points = current.method_9();
                    int pointIndex = i;
                    if (categoryAxis.IsPlotOrderReversed)
                    {
                        pointIndex = categoryCount - 1 - pointIndex;
                    }
                    DataPoint point = points.method_1(pointIndex);
                    int position = j;
                    if (point != null && !point.imethod_0())
                    {
                        double value = point.YValue;
                        double stackedValue;
                        // PathHelper.smethod_5 decides whether the point is drawn, and sets value
                        // and stackedValue by reference from the series list, position and axis
                        // bounds. The code below treats stackedValue as the stack's running end
                        // including this point, since the segment begins stackLength - barLength
                        // from the baseline.
                        if (PathHelper.smethod_5(ref value, out stackedValue, seriesList, position, pointIndex, valueAxis.MaxValue, valueAxis.MinValue))
                        {
                            float barLength = (float)value / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.method_13().Width;
                            float stackLength = (float)stackedValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.method_13().Width;
                            float barStart;
                            // A reversed axis mirrors the start to the left of the baseline and
                            // makes the length negative, so barEnd lies left of barStart.
                            if (valueAxis.IsPlotOrderReversed)
                            {
                                barStart = baseLine - (stackLength - barLength);
                                barLength = 0f - barLength;
                            }
                            else
                            {
                                barStart = baseLine + (stackLength - barLength);
                            }
                            // Both ends are clamped to the area's X range and the length is taken
                            // again from the clamped ends. Example: area X 50, width 400, start
                            // 430, end 480 gives end 450 and length 20. A segment wholly outside
                            // ends with length 0.
                            float barEnd = barStart + barLength;
                            if (barStart < (float)chart.method_13().X)
                            {
                                barStart = (float)chart.method_13().X;
                            }
                            if (barStart > (float)(chart.method_13().X + chart.method_13().Width))
                            {
                                barStart = (float)(chart.method_13().X + chart.method_13().Width);
                            }
                            if (barEnd < (float)chart.method_13().X)
                            {
                                barEnd = (float)chart.method_13().X;
                            }
                            if (barEnd > (float)(chart.method_13().X + chart.method_13().Width))
                            {
                                barEnd = (float)(chart.method_13().X + chart.method_13().Width);
                            }
                            barLength = barEnd - barStart;
                            // Bar layout for sorting and drawing: [0] point, [1] top, [2] start,
                            // [3] length, [4] stackedValue, read back by DrawBarShape's arguments
                            // in this order.
                            object[] bar = new object[5];
                            bar[0] = point;
                            bar[1] = top;
                            bar[2] = barStart;
                            bar[3] = barLength;
                            bar[4] = stackedValue;
                            InsertSortedBar(value, bar, sortedBars, valueAxis);
                            // The label anchor is worked out from the clamped start and length, so
                            // it stays on the visible part.
                            PointF labelPoint = GetStackedLabelPoint(chart, top, barHeight, depth, barStart, barLength);
                            object[] entry = new object[3];
                            entry[0] = seriesIndex;
                            entry[1] = pointIndex;
                            entry[2] = labelPoint;
                            labels.Add(entry);
                        }
                    }
                }
                // Segments are drawn in sorted order, lowest end X first, so later segments in the
                // list paint over earlier ones where they meet.
                for (int k = 0; k < sortedBars.Count; k++)
                {
                    object[] bar = (object[])sortedBars[k];
                    DataPoint barPoint = (DataPoint)bar[0];
                    DrawBarShape(graphics, barPoint, chart, (float)bar[1], barHeight, depth, (float)bar[2], (float)bar[3], (double)bar[4]);
                }
                sortedBars.Clear();
            }
            DrawShapeLabels(graphics, chart, labels);
        }

        /// <summary>
        /// Date-axis form of DrawStackedColumns: the same stacking, clamping and sorting, with each
        /// category's lane placed by the slot of its parsed date.
        /// </summary>
        private static void DrawStackedColumnsByDate(IGraphicsContext graphics, ChartModel chart, float baseLine, double crossValue)
        {
            SeriesCollection seriesCollection = chart.method_7();
            ChartAxis valueAxis = chart.method_9();
            ChartAxis categoryAxis = chart.method_1();
            ArrayList labels = new ArrayList();
            int maxDate = (int)categoryAxis.MaxValue;
            int minDate = (int)categoryAxis.MinValue;
            ScaleUnit baseUnit = categoryAxis.BaseUnitScale;
            int slotCount = AxisScaleHelper2.smethod_30(baseUnit, maxDate, minDate, chart.vmethod_0()) + 1;
            float slotHeight = chart.method_13().Height / slotCount;
            float barHeight = chart.method_13().method_4(true, slotCount, 1);
            float depth = chart.method_13().method_5();
            float gap = barHeight * chart.GapWidth / 100f;
            ArrayList categories = SeriesValueHelper.smethod_79(chart.method_7().method_0(), chart.vmethod_0());
            int count = categories.Count;
            for (int i = 0; i < count; i++)
            {
                ArrayList sortedBars = new ArrayList();
                int date = int.Parse(categories[i].ToString());
                date = AxisScaleHelper2.smethod_33(baseUnit, date, chart.vmethod_0());
                int slot = AxisScaleHelper2.smethod_30(baseUnit, date, (int)categoryAxis.MinValue, chart.vmethod_0());
                float slotOffset = (float)(slotHeight * slot);
                float top = slotOffset + gap / 2f;
                top = chart.method_13().Y - top;
                IList seriesList = seriesCollection.method_16();
                for (int j = 0; j < seriesList.Count; j++)
                {
                    ChartSeries current = (ChartSeries)seriesList[j];
                    int seriesIndex = current.Index;
                    DataPointCollection points = current.method_9();
                    int pointIndex = i;
                    if (categoryAxis.IsPlotOrderReversed)
                    {
                        // The reversed point index counts from the category list's length, while
                        // the slot still comes from category i's date.
                        pointIndex = count - 1 - pointIndex;
                    }
                    DataPoint point = points.method_1(pointIndex);
                    int position = j;
                    if (point != null && !point.imethod_0())
                    {
                        double value = point.YValue;
                        double stackedValue;
                        // The same smethod_5 stacking call as the index-based method, using the
                        // whole series list for this category.
                        if (PathHelper.smethod_5(ref value, out stackedValue, seriesList, position, pointIndex, valueAxis.MaxValue, valueAxis.MinValue))
                        {
                            float barLength = (float)value / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.method_13().Width;
                            float stackLength = (float)stackedValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.method_13().Width;
                            float barStart;
                            if (valueAxis.IsPlotOrderReversed)
                            {
                                barStart = baseLine - (stackLength - barLength);
                                barLength = 0f - barLength;
                            }
                            else
                            {
                                barStart = baseLine + (stackLength - barLength);
                            }
                            float barEnd = barStart + barLength;
                            if (barStart < (float)chart.method_13().X)
                            {
                                barStart = (float)chart.method_13().X;
                            }
                            if (barStart > (float)(chart.method_13().X + chart.method_13().Width))
                            {
                                barStart = (float)(chart.method_13().X + chart.method_13().Width);
                            }
                            if (barEnd < (float)chart.method_13().X)
                            {
                                barEnd = (float)chart.method_13().X;
                            }
                            if (barEnd > (float)(chart.method_13().X + chart.method_13().Width))
                            {
                                barEnd = (float)(chart.method_13().X + chart.method_13().Width);
                            }
                            barLength = barEnd - barStart;
                            object[] bar = new object[5];
                            bar[0] = point;
                            bar[1] = top;
                            bar[2] = barStart;
                            bar[3] = barLength;
                            bar[4] = stackedValue;
                            InsertSortedBar(value, bar, sortedBars, valueAxis);
                            PointF labelPoint = GetStackedLabelPoint(chart, top, barHeight, depth, barStart, barLength);
                            object[] entry = new object[3];
                            entry[0] = seriesIndex;
                            entry[1] = pointIndex;
                            entry[2] = labelPoint;
                            labels.Add(entry);
                        }
                    }
                }
                for (int k = 0; k < sortedBars.Count; k++)
                {
                    object[] bar = (object[])sortedBars[k];
                    DataPoint barPoint = (DataPoint)bar[0];
                    DrawBarShape(graphics, barPoint, chart, (float)bar[1], barHeight, depth, (float)bar[2], (float)bar[3], (double)bar[4]);
                }
                sortedBars.Clear();
            }
            DrawShapeLabels(graphics, chart, labels);
        }

        /// <summary>
        /// Draws 100%-stacked bars with depth for every series. PathHelper.smethod_6 gives each
        /// category's total and smethod_7 the point's value and running stack end. Lengths are
        /// rescaled to percent of the total before the axis scale, then clamped, sorted and drawn
        /// as in DrawStackedColumns.
        /// </summary>
        internal static void DrawPercentStackedColumns(IGraphicsContext graphics, ChartModel chart, double crossValue, int categoryCount)
        {
            SeriesCollection seriesCollection = chart.method_7();
            ChartAxis valueAxis = chart.method_9();
            ChartAxis categoryAxis = chart.method_1();
            float baseLine = 0f;
            if (chart.method_9().IsPlotOrderReversed)
            {
                baseLine = chart.method_13().X + (float)Math.Abs(valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue)) * chart.method_13().Width;
            }
            else
            {
                // In normal order the baseline is measured back from the area's right edge. When
                // the axis range runs from zero or below to zero or above, this gives the same
                // pixel as DrawStackedColumns' X + |Min|/range·Width. Example: min 0, max 100 puts
                // it at X.
                baseLine = chart.method_13().X + chart.method_13().Width - (float)Math.Abs(valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue)) * chart.method_13().Width;
            }
            if (categoryAxis.CategoryType == AxisCategoryType.Date)
            {
                DrawPercentStackedColumnsByDate(graphics, chart, baseLine, crossValue);
                return;
            }
            ArrayList labels = new ArrayList();
            float slotHeight = chart.method_13().Height / categoryCount;
            float barHeight = chart.method_13().method_4(true, categoryCount, 1);
            float depth = chart.method_13().method_5();
            float gap = barHeight * chart.GapWidth / 100f;
            for (int i = 0; i < categoryCount; i++)
            {
                ArrayList sortedBars = new ArrayList();
                IList seriesList = seriesCollection.method_16();
                for (int j = 0; j < seriesList.Count; j++)
                {
                    ChartSeries current = (ChartSeries)seriesList[j];
                    int seriesIndex = current.Index;
                    float top = slotHeight * i + gap / 2f;
                    top = chart.method_13().Y - top;
                    DataPointCollection points = current.method_9();
                    int pointIndex = i;
                    if (categoryAxis.IsPlotOrderReversed)
                    {
                        pointIndex = categoryCount - 1 - pointIndex;
                    }
                    DataPoint point = points.method_1(pointIndex);
                    int position = j;
                    if (point != null && !point.imethod_0())
                    {
                        // A category total of 0 skips the point, so nothing is divided by zero
                        // below.
                        double total = PathHelper.smethod_6(seriesList, pointIndex);
                        if (total != 0.0)
                        {
                            double value = point.YValue;
                            double stackedValue;
                            if (PathHelper.smethod_7(ref value, out stackedValue, seriesList, position, pointIndex, valueAxis, total))
                            {
                                // Lengths are in percent of the total. Example: value 25, total
                                // 50, range 100, width 400 gives 50 percent, which is 200 px.
                                float barLength = (float)value * 100f / (float)total / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.method_13().Width;
                                float stackLength = (float)stackedValue * 100f / (float)total / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.method_13().Width;
                                float barStart;
                                if (valueAxis.IsPlotOrderReversed)
                                {
                                    barStart = baseLine - (stackLength - barLength);
                                    barLength = 0f - barLength;
                                }
                                else
                                {
                                    barStart = baseLine + (stackLength - barLength);
                                }
                                float barEnd = barStart + barLength;
                                if (barStart < (float)chart.method_13().X)
                                {
                                    barStart = (float)chart.method_13().X;
                                }
                                if (barStart > (float)(chart.method_13().X + chart.method_13().Width))
                                {
                                    barStart = (float)(chart.method_13().X + chart.method_13().Width);
                                }
                                if (barEnd < (float)chart.method_13().X)
                                {
                                    barEnd = (float)chart.method_13().X;
                                }
                                if (barEnd > (float)(chart.method_13().X + chart.method_13().Width))
                                {
                                    barEnd = (float)(chart.method_13().X + chart.method_13().Width);
                                }
                                barLength = barEnd - barStart;
                                object[] bar = new object[5];
                                bar[0] = point;
                                bar[1] = top;
                                bar[2] = barStart;
                                bar[3] = barLength;
                                bar[4] = stackedValue;
                                InsertSortedBar(value, bar, sortedBars, valueAxis);
                                PointF labelPoint = GetStackedLabelPoint(chart, top, barHeight, depth, barStart, barLength);
                                object[] entry = new object[3];
                                entry[0] = seriesIndex;
                                entry[1] = pointIndex;
                                entry[2] = labelPoint;
                                labels.Add(entry);
                            }
                        }
                    }
                }
                for (int k = 0; k < sortedBars.Count; k++)
                {
                    object[] bar = (object[])sortedBars[k];
                    DataPoint barPoint = (DataPoint)bar[0];
                    DrawBarShape(graphics, barPoint, chart, (float)bar[1], barHeight, depth, (float)bar[2], (float)bar[3], (double)bar[4]);
                }
                sortedBars.Clear();
            }
            DrawShapeLabels(graphics, chart, labels);
        }

        /// <summary>
        /// Date-axis form of DrawPercentStackedColumns: date slots, a zero-total skip for each
        /// point, percent scaling, clamping and sorted drawing for each category.
        /// </summary>
        private static void DrawPercentStackedColumnsByDate(IGraphicsContext graphics, ChartModel chart, float baseLine, double crossValue)
        {
            SeriesCollection seriesCollection = chart.method_7();
            ChartAxis valueAxis = chart.method_9();
            ChartAxis categoryAxis = chart.method_1();
            ArrayList labels = new ArrayList();
            int maxDate = (int)categoryAxis.MaxValue;
            int minDate = (int)categoryAxis.MinValue;
            ScaleUnit baseUnit = categoryAxis.BaseUnitScale;
            int slotCount = AxisScaleHelper2.smethod_30(baseUnit, maxDate, minDate, chart.vmethod_0()) + 1;
            float slotHeight = chart.method_13().Height / slotCount;
            float barHeight = chart.method_13().method_4(true, slotCount, 1);
            float depth = chart.method_13().method_5();
            float gap = barHeight * chart.GapWidth / 100f;
            ArrayList categories = SeriesValueHelper.smethod_79(chart.method_7().method_0(), chart.vmethod_0());
            int count = categories.Count;
            for (int i = 0; i < count; i++)
            {
                ArrayList sortedBars = new ArrayList();
                int date = int.Parse(categories[i].ToString());
                date = AxisScaleHelper2.smethod_33(baseUnit, date, chart.vmethod_0());
                int slot = AxisScaleHelper2.smethod_30(baseUnit, date, (int)categoryAxis.MinValue, chart.vmethod_0());
                float slotOffset = (float)(slotHeight * slot);
                float top = slotOffset + gap / 2f;
                top = chart.method_13().Y - top;
                IList seriesList = seriesCollection.method_16();
                for (int j = 0; j < seriesList.Count; j++)
                {
                    ChartSeries current = (ChartSeries)seriesList[j];
                    int seriesIndex = current.Index;
                    DataPointCollection points = current.method_9();
                    int pointIndex = i;
                    if (categoryAxis.IsPlotOrderReversed)
                    {
                        pointIndex = count - 1 - pointIndex;
                    }
                    DataPoint point = points.method_1(pointIndex);
                    int position = j;
                    if (point != null && !point.imethod_0())
                    {
                        // smethod_6 works out the total for this point index across the whole
                        // series list. A zero total skips this point.
                        double total = PathHelper.smethod_6(seriesList, pointIndex);
                        if (total != 0.0)
                        {
                            double value = point.YValue;
                            double stackedValue;
                            if (PathHelper.smethod_7(ref value, out stackedValue, seriesList, position, pointIndex, valueAxis, total))
                            {
                                float barLength = (float)value * 100f / (float)total / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.method_13().Width;
                                float stackLength = (float)stackedValue * 100f / (float)total / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.method_13().Width;
                                float barStart;
                                if (valueAxis.IsPlotOrderReversed)
                                {
                                    barStart = baseLine - (stackLength - barLength);
                                    barLength = 0f - barLength;
                                }
                                else
                                {
                                    barStart = baseLine + (stackLength - barLength);
                                }
                                float barEnd = barStart + barLength;
                                if (barStart < (float)chart.method_13().X)
                                {
                                    barStart = (float)chart.method_13().X;
                                }
                                if (barStart > (float)(chart.method_13().X + chart.method_13().Width))
                                {
                                    barStart = (float)(chart.method_13().X + chart.method_13().Width);
                                }
                                if (barEnd < (float)chart.method_13().X)
                                {
                                    barEnd = (float)chart.method_13().X;
                                }
                                if (barEnd > (float)(chart.method_13().X + chart.method_13().Width))
                                {
                                    barEnd = (float)(chart.method_13().X + chart.method_13().Width);
                                }
                                barLength = barEnd - barStart;
                                object[] bar = new object[5];
                                bar[0] = point;
                                bar[1] = top;
                                bar[2] = barStart;
                                bar[3] = barLength;
                                bar[4] = stackedValue;
                                InsertSortedBar(value, bar, sortedBars, valueAxis);
                                PointF labelPoint = GetStackedLabelPoint(chart, top, barHeight, depth, barStart, barLength);
                                object[] entry = new object[3];
                                entry[0] = seriesIndex;
                                entry[1] = pointIndex;
                                entry[2] = labelPoint;
                                labels.Add(entry);
                            }
                        }
                    }
                }
                for (int k = 0; k < sortedBars.Count; k++)
                {
                    object[] bar = (object[])sortedBars[k];
                    DataPoint barPoint = (DataPoint)bar[0];
                    DrawBarShape(graphics, barPoint, chart, (float)bar[1], barHeight, depth, (float)bar[2], (float)bar[3], (double)bar[4]);
                }
                sortedBars.Clear();
            }
            DrawShapeLabels(graphics, chart, labels);
        }

        /// <summary>
        /// Inserts a segment into one category's list, kept in rising order of its end X (start +
        /// length). Example: ends 100 and 200 with a new end of 150 go in at index 1, and a new end
        /// of 250 is appended. The draw order follows this list.
        /// </summary>
        private static void InsertSortedBar(double value, object[] bar, ArrayList sortedBars, ChartAxis valueAxis)
        {
            float end = (float)bar[2] + (float)bar[3];
            // An empty list takes the first segment as it is.
            if (sortedBars.Count == 0)
            {
                sortedBars.Add(bar);
                return;
            }
            for (int i = 0; i < sortedBars.Count; i++)
            {
                object[] existing = (object[])sortedBars[i];
                float existingEnd = (float)existing[2] + (float)existing[3];
                // The segment goes in before the first segment whose end is larger.
                if (end < existingEnd)
                {
                    sortedBars.Insert(i, bar);
                    return;
                }
                // On an equal end, the value's sign and the axis direction decide. In normal order
                // a negative segment goes before the existing one and any other after it. In
                // reversed order a positive segment goes before.
                if (end == existingEnd)
                {
                    if (valueAxis.IsPlotOrderReversed)
                    {
                        if (value > 0.0)
                        {
                            sortedBars.Insert(i, bar);
                            return;
                        }
                        sortedBars.Insert(i + 1, bar);
                        return;
                    }
                    else
                    {
                        if (value < 0.0)
                        {
                            sortedBars.Insert(i, bar);
                            return;
                        }
                        sortedBars.Insert(i + 1, bar);
                        return;
                    }
                }
                // Reaching the last item without inserting means the new end is the largest, so it
                // is appended. The early returns keep the loop from seeing the list grow.
                if (i == sortedBars.Count - 1)
                {
                    sortedBars.Add(bar);
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the label anchor for a clustered bar with depth: the X of the bar's end face and
        /// a Y halfway up the bar and its depth. Points at or before the area's centre value
        /// (method_3) use corner indices 0 or 3 with a distance of twice the gap to the centre.
        /// Points past it use 1 or 2, the same split DrawBoxBar uses.
        /// </summary>
        private static PointF GetClusteredLabelPoint(ChartModel chart, float top, float barHeight, float depth, float start, float length)
        {
            float end = start + length;
            float center = chart.method_13().method_3();
            // A bar running right-to-left (start > end) takes corner 0 on this side and 1 on the
            // far side. A bar running left-to-right takes 3 and 2.
            if (end <= center)
            {
                float distance = 2f * (center - end);
                int corner;
                if (start > end)
                {
                    corner = 0;
                }
                else
                {
                    corner = 3;
                }
                PointF endPoint = BarChartLayout.GetCornerPoint(chart, top, distance, depth, corner);
                PointF referencePoint = BarChartLayout.GetCornerPoint(chart, top, 1f, depth, 0);
                // The vertical offset adds the depth's projected rise. Example: depth 20 at
                // elevation 30 gives 20·sin 30° = 10. With a bar of 16 the anchor Y is the
                // reference Y minus 13.
                float depthOffset = depth * (float)Math.Sin(chart.Elevation * Math.PI / 180.0);
                return new PointF(endPoint.X, referencePoint.Y - (barHeight + depthOffset) / 2f);
            }
            int farCorner;
            if (start > end)
            {
                farCorner = 1;
            }
            else
            {
                farCorner = 2;
            }
            float farDistance = 2f * (end - center);
            PointF farPoint = BarChartLayout.GetCornerPoint(chart, top, farDistance, depth, farCorner);
            PointF baseReference = BarChartLayout.GetCornerPoint(chart, top, 1f, depth, 0);
            float farDepthOffset = depth * (float)Math.Sin(chart.Elevation * Math.PI / 180.0);
            return new PointF(farPoint.X, baseReference.Y - (barHeight + farDepthOffset) / 2f);
        }

        /// <summary>
        /// Returns the label anchor for a stacked segment with depth: the segment's midpoint, moved
        /// half a bar height, projected with corner 0 at or before the centre value and corner 1
        /// past it.
        /// </summary>
        private static PointF GetStackedLabelPoint(ChartModel chart, float top, float barHeight, float depth, float start, float length)
        {
            // start becomes the midpoint. Example: start 100, length 40 gives 120.
            start += length / 2f;
            float center = chart.method_13().method_3();
            if (start <= center)
            {
                float distance = 2f * (center - start);
                return BarChartLayout.GetCornerPoint(chart, top - barHeight / 2f, distance, depth, 0);
            }
            float farDistance = 2f * (start - center);
            return BarChartLayout.GetCornerPoint(chart, top - barHeight / 2f, farDistance, depth, 1);
        }

        /// <summary>
        /// Draws the labels gathered by the Draw*Columns methods. Each entry holds [series index,
        /// point index, anchor point]. Each label is measured against the primary category axis and
        /// the area width, then centred on its anchor.
        /// </summary>
        private static void DrawShapeLabels(IGraphicsContext graphics, ChartModel chart, ArrayList labels)
        {
            SeriesCollection seriesCollection = chart.method_7();
            for (int i = 0; i < labels.Count; i++)
            {
                object[] entry = (object[])labels[i];
                int seriesIndex = (int)entry[0];
                int pointIndex = (int)entry[1];
                PointF labelPoint = (PointF)entry[2];
                seriesCollection.method_9(seriesIndex).method_2();
                SizeF labelSize = LabelLayout.smethod_0(graphics, chart.method_1(), seriesCollection, seriesIndex, pointIndex, (int)chart.method_13().Width);
                // The label is centred on the anchor: a 40×12 label at (200, 80) gives the
                // rectangle (180, 74, 40, 12).
                RectangleF labelRect = new RectangleF(labelPoint.X - labelSize.Width / 2f, labelPoint.Y - labelSize.Height / 2f, labelSize.Width, labelSize.Height);
                LabelLayout.smethod_2(graphics, chart.method_1(), seriesCollection, seriesIndex, pointIndex, labelRect);
            }
        }

        /// <summary>
        /// Chooses the body for one bar with depth from its series' BarShape, and works out how
        /// much the cross-section shrinks at the start and end faces. Scale 1 keeps the full bar
        /// height and depth, and 0 brings that face to a point. Any shape not listed draws nothing.
        /// </summary>
        private static void DrawBarShape(IGraphicsContext graphics, DataPoint point, ChartModel chart, float top, float barHeight, float depth, float start, float length, double stackedValue)
        {
            ChartSeries series = point.method_1().method_0();
            double endScale = 1.0;
            double startScale = 1.0;
            switch (series.BarShape)
            {
                default:
                    return;
                case BarShape.Rectangle2:
                    DrawBoxBar(graphics, point, chart, top, barHeight, depth, start, length, (float)endScale, (float)startScale);
                    return;
                case BarShape.Stacked:
                    // When neither method_29 nor method_31 holds, the bar tapers from full size at
                    // its start to nothing at its end.
                    if (!series.method_29() && !series.method_31())
                    {
                        endScale = 0.0;
                    }
                    else
                    {
                        double positiveTotal;
                        double negativeTotal;
                        // With a stack, the taper runs over the whole stack on the point's side of
                        // zero, so segments join into one shape. Example: positive total 100,
                        // earlier segments 40, this 30, so stackedValue 70: endScale = 30/100 =
                        // 0.3 and startScale = 60/100 = 0.6. A zero total keeps both at 1.
                        BarChartLayout.SumPointValues(series.NSeries, point.Index, out positiveTotal, out negativeTotal);
                        if (point.YValue > 0.0)
                        {
                            endScale = positiveTotal == 0.0 ? 1.0 : (positiveTotal - stackedValue) / positiveTotal;
                            startScale = positiveTotal == 0.0 ? 1.0 : (positiveTotal - (stackedValue - point.YValue)) / positiveTotal;
                        }
                        else
                        {
                            endScale = negativeTotal == 0.0 ? 1.0 : (negativeTotal - stackedValue) / negativeTotal;
                            startScale = negativeTotal == 0.0 ? 1.0 : (negativeTotal - (stackedValue - point.YValue)) / negativeTotal;
                        }
                    }
                    DrawBoxBar(graphics, point, chart, top, barHeight, depth, start, length, (float)endScale, (float)startScale);
                    return;
                case BarShape.StackedPercent:
                    // When method_29 holds, the taper is measured against the stack extremes from
                    // GetStackedExtremes, not the sums. Otherwise method_31 falls back to the
                    // sums, and failing both, only the end shrinks, by CalculateValueRatio.
                    if (series.method_29())
                    {
                        double maxStack;
                        double minStack;
                        BarChartLayout.GetStackedExtremes(series.NSeries, point.Index, out maxStack, out minStack);
                        if (point.YValue > 0.0)
                        {
                            endScale = maxStack == 0.0 ? 1.0 : (maxStack - stackedValue) / maxStack;
                            startScale = maxStack == 0.0 ? 1.0 : (maxStack - (stackedValue - point.YValue)) / maxStack;
                        }
                        else
                        {
                            endScale = minStack == 0.0 ? 1.0 : (minStack - stackedValue) / minStack;
                            startScale = minStack == 0.0 ? 1.0 : (minStack - (stackedValue - point.YValue)) / minStack;
                        }
                    }
                    else if (series.method_31())
                    {
                        double positiveTotal;
                        double negativeTotal;
                        BarChartLayout.SumPointValues(series.NSeries, point.Index, out positiveTotal, out negativeTotal);
                        if (point.YValue > 0.0)
                        {
                            endScale = positiveTotal == 0.0 ? 1.0 : (positiveTotal - stackedValue) / positiveTotal;
                            startScale = positiveTotal == 0.0 ? 1.0 : (positiveTotal - (stackedValue - point.YValue)) / positiveTotal;
                        }
                        else
                        {
                            endScale = negativeTotal == 0.0 ? 1.0 : (negativeTotal - stackedValue) / negativeTotal;
                            startScale = negativeTotal == 0.0 ? 1.0 : (negativeTotal - (stackedValue - point.YValue)) / negativeTotal;
                        }
                    }
                    else
                    {
                        endScale = (float)BarChartLayout.CalculateValueRatio(point);
                        startScale = 1.0;
                    }
                    DrawBoxBar(graphics, point, chart, top, barHeight, depth, start, length, (float)endScale, (float)startScale);
                    return;
                // Pyramid2 passes the default scales of 1 at both ends to the round body, so its
                // cross-section does not taper.
                case BarShape.Pyramid2:
                    DrawRoundBar(graphics, point, chart, top, barHeight, depth, start, length, (float)endScale, (float)startScale);
                    return;
                // Cone2 uses the same taper rules as Stacked, applied to the round body.
                case BarShape.Cone2:
                    if (!series.method_29() && !series.method_31())
                    {
                        endScale = 0.0;
                    }
                    else
                    {
                        double positiveTotal;
                        double negativeTotal;
                        BarChartLayout.SumPointValues(series.NSeries, point.Index, out positiveTotal, out negativeTotal);
                        if (point.YValue > 0.0)
                        {
                            endScale = positiveTotal == 0.0 ? 1.0 : (positiveTotal - stackedValue) / positiveTotal;
                            startScale = positiveTotal == 0.0 ? 1.0 : (positiveTotal - (stackedValue - point.YValue)) / positiveTotal;
                        }
                        else
                        {
                            endScale = negativeTotal == 0.0 ? 1.0 : (negativeTotal - stackedValue) / negativeTotal;
                            startScale = negativeTotal == 0.0 ? 1.0 : (negativeTotal - (stackedValue - point.YValue)) / negativeTotal;
                        }
                    }
                    DrawRoundBar(graphics, point, chart, top, barHeight, depth, start, length, (float)endScale, (float)startScale);
                    return;
                // ConePercent uses the same rules as StackedPercent, applied to the round body.
                case BarShape.ConePercent:
                    if (series.method_29())
                    {
                        double maxStack;
                        double minStack;
                        BarChartLayout.GetStackedExtremes(series.NSeries, point.Index, out maxStack, out minStack);
                        if (point.YValue > 0.0)
                        {
                            endScale = maxStack == 0.0 ? 1.0 : (maxStack - stackedValue) / maxStack;
                            startScale = maxStack == 0.0 ? 1.0 : (maxStack - (stackedValue - point.YValue)) / maxStack;
                        }
                        else
                        {
                            endScale = minStack == 0.0 ? 1.0 : (minStack - stackedValue) / minStack;
                            startScale = minStack == 0.0 ? 1.0 : (minStack - (stackedValue - point.YValue)) / minStack;
                        }
                    }
                    else if (series.method_31())
                    {
                        double positiveTotal;
                        double negativeTotal;
                        BarChartLayout.SumPointValues(series.NSeries, point.Index, out positiveTotal, out negativeTotal);
                        if (point.YValue > 0.0)
                        {
                            endScale = positiveTotal == 0.0 ? 1.0 : (positiveTotal - stackedValue) / positiveTotal;
                            startScale = positiveTotal == 0.0 ? 1.0 : (positiveTotal - (stackedValue - point.YValue)) / positiveTotal;
                        }
                        else
                        {
                            endScale = negativeTotal == 0.0 ? 1.0 : (negativeTotal - stackedValue) / negativeTotal;
                            startScale = negativeTotal == 0.0 ? 1.0 : (negativeTotal - (stackedValue - point.YValue)) / negativeTotal;
                        }
                    }
                    else
                    {
                        endScale = (float)BarChartLayout.CalculateValueRatio(point);
                        startScale = 1.0;
                    }
                    DrawRoundBar(graphics, point, chart, top, barHeight, depth, start, length, (float)endScale, (float)startScale);
                    return;
            }
        }

        /// <summary>
        /// Draws a box bar with depth from eight projected corners. Indices 0 and 1 lie on one
        /// lower edge at the start and end, 3 and 2 on the other, and 4–7 are those four raised by
        /// the scaled height. The front and top faces are drawn when the length is nonzero,
        /// followed by the end face that is visible given the length's sign.
        /// </summary>
        private static void DrawBoxBar(IGraphicsContext graphics, DataPoint point, ChartModel chart, float top, float barHeight, float depth, float start, float length, float endScale, float startScale)
        {
            BrushFactory fill = point.method_3();
            BorderFormat border = point.method_4();
            PointF[] corners = new PointF[8];
            float center = chart.method_13().method_3();
            float position = start;
            int farOffset = 3;
            // The start face is scaled by startScale and centred on the full bar's middle.
            // Example: bar 20 at scale 0.5 gives height 10 and scaledTop = top - 5, spanning top-5
            // to top-15 around the same middle at top-10.
            float scaledDepth = depth * startScale;
            float scaledHeight = barHeight * startScale;
            float scaledTop = top - barHeight * (1f - startScale) / 2f;
            // Pass 0 works on the start with startScale and fills corners 0 and 3. Pass 1 works on
            // the end with endScale and fills 1 and 2. The farOffset change from 3 to 1 at the end
            // of pass 0 is what picks those indices.
            for (int i = 0; i < 2; i++)
            {
                float distance;
                // At or before the centre value the corners come from indices 0 and 3, past it
                // from 1 and 2, at twice the distance from the centre. The upper corners copy X
                // and subtract the scaled height from Y.
                if (position <= center)
                {
                    distance = 2f * (center - position);
                    corners[i] = BarChartLayout.GetCornerPoint(chart, scaledTop, distance, scaledDepth, 0);
                    corners[i + 4].X = corners[i].X;
                    corners[i + 4].Y = corners[i].Y - scaledHeight;
                    corners[i + farOffset] = BarChartLayout.GetCornerPoint(chart, scaledTop, distance, scaledDepth, 3);
                    corners[i + farOffset + 4].X = corners[i + farOffset].X;
                    corners[i + farOffset + 4].Y = corners[i + farOffset].Y - scaledHeight;
                }
                else
                {
                    distance = 2f * (position - center);
                    corners[i] = BarChartLayout.GetCornerPoint(chart, scaledTop, distance, scaledDepth, 1);
                    corners[i + 4].X = corners[i].X;
                    corners[i + 4].Y = corners[i].Y - scaledHeight;
                    corners[i + farOffset] = BarChartLayout.GetCornerPoint(chart, scaledTop, distance, scaledDepth, 2);
                    corners[i + farOffset + 4].X = corners[i + farOffset].X;
                    corners[i + farOffset + 4].Y = corners[i + farOffset].Y - scaledHeight;
                }
                farOffset = 1;
                position += length;
                // The end pass's top, depth and height use endScale, so a tapered shape shrinks
                // toward its far face.
                scaledTop = top - barHeight * (1f - endScale) / 2f;
                scaledDepth = depth * endScale;
                scaledHeight = barHeight * endScale;
            }
            // The lower four corners are appended to the point's arrayList_0 and the upper four to
            // arrayList_1, even when the length is zero and no face is filled.
            point.arrayList_0.Add(new PointF(corners[0].X, corners[0].Y));
            point.arrayList_0.Add(new PointF(corners[1].X, corners[1].Y));
            point.arrayList_0.Add(new PointF(corners[2].X, corners[2].Y));
            point.arrayList_0.Add(new PointF(corners[3].X, corners[3].Y));
            point.arrayList_1.Add(new PointF(corners[4].X, corners[4].Y));
            point.arrayList_1.Add(new PointF(corners[5].X, corners[5].Y));
            point.arrayList_1.Add(new PointF(corners[6].X, corners[6].Y));
            point.arrayList_1.Add(new PointF(corners[7].X, corners[7].Y));
            // The front face (0,1,5,4) is filled with method_10. The top face (4,5,6,7) goes
            // through method_11 with the factor 0.6666667. Both get borders.
            if (length != 0f)
            {
                GraphicsPath frontPath = new GraphicsPath();
                frontPath.AddPolygon(new PointF[]
                {
                    corners[0],
                    corners[1],
                    corners[5],
                    corners[4]
                });
                fill.method_10(frontPath);
                GraphicsPath topPath = new GraphicsPath();
                topPath.AddPolygon(new PointF[]
                {
                    corners[4],
                    corners[5],
                    corners[6],
                    corners[7]
                });
                fill.method_11(topPath, 0.6666667f);
                border.method_11(frontPath);
                border.method_11(topPath);
            }
            // Only one end face is drawn: the face at the end (1,2,6,5) with factor 0.5 for a
            // positive length, and the face at the start (0,3,7,4) with factor 0 for a negative
            // one.
            if (length > 0f)
            {
                GraphicsPath endPath = new GraphicsPath();
                endPath.AddPolygon(new PointF[]
                {
                    corners[1],
                    corners[2],
                    corners[6],
                    corners[5]
                });
                fill.method_11(endPath, 0.5f);
                border.method_11(endPath);
            }
            else if (length < 0f)
            {
                GraphicsPath startPath = new GraphicsPath();
                startPath.AddPolygon(new PointF[]
                {
                    corners[0],
                    corners[3],
                    corners[7],
                    corners[4]
                });
                fill.method_11(startPath, 0f);
                border.method_11(startPath);
            }
            else
            {
                // A zero-length bar draws only the start face, with factor 0.5, as a flat
                // cross-section.
                GraphicsPath flatPath = new GraphicsPath();
                flatPath.AddPolygon(new PointF[]
                {
                    corners[0],
                    corners[3],
                    corners[7],
                    corners[4]
                });
                fill.method_11(flatPath, 0.5f);
                border.method_11(flatPath);
            }
        }

        /// <summary>
        /// Draws a round bar with depth. It samples the start and end cross-sections as rings keyed
        /// by whole degrees 0–360, stores them on the point, and fills side strips between the
        /// rings in steps. It then draws the visible end cap or straight lines across the rings,
        /// plus the two silhouette lines along the bar.
        /// </summary>
        private static void DrawRoundBar(IGraphicsContext graphics, DataPoint point, ChartModel chart, float top, float barHeight, float depth, float start, float length, float endScale, float startScale)
        {
            BrushFactory fill = point.method_3();
            float position = start;
            float center = chart.method_13().method_3();
            Hashtable startRing = new Hashtable();
            Hashtable endRing = new Hashtable();
            // middle is the bar's centre line. The rings reach barHeight·scale/2 on either side of
            // it.
            float middle = top - barHeight / 2f;
            // One quarter of the angles is enough: each i gives four mirrored keys, 180∓i with
            // corners 0 or 1 and i or 360-i with corners 3 or 2. The four ranges together give
            // keys 0 to 360 inclusive, 361 entries.
            for (int i = 0; i <= 90; i++)
            {
                double radians = i * Math.PI / 180.0;
                float ringDepth = (float)(depth * startScale * Math.Cos(radians));
                float upper = (float)(middle - barHeight * startScale / 2f * Math.Sin(radians));
                float lower = (float)(middle + barHeight * startScale / 2f * Math.Sin(radians));
                float distance;
                if (position <= center)
                {
                    distance = 2f * (center - position);
                    // The ContainsKey checks skip keys met twice: 180 when i = 0, and 90 and 270
                    // when i = 90. At those keys the first point added stays.
                    if (!startRing.ContainsKey(180 - i))
                    {
                        startRing.Add(180 - i, BarChartLayout.GetCornerPoint(chart, upper, distance, ringDepth, 0));
                    }
                    if (!startRing.ContainsKey(180 + i))
                    {
                        startRing.Add(180 + i, BarChartLayout.GetCornerPoint(chart, lower, distance, ringDepth, 0));
                    }
                    if (!startRing.ContainsKey(i))
                    {
                        startRing.Add(i, BarChartLayout.GetCornerPoint(chart, upper, distance, ringDepth, 3));
                    }
                    if (!startRing.ContainsKey(360 - i))
                    {
                        startRing.Add(360 - i, BarChartLayout.GetCornerPoint(chart, lower, distance, ringDepth, 3));
                    }
                }
                else
                {
                    distance = 2f * (position - center);
                    if (!startRing.ContainsKey(180 - i))
                    {
                        startRing.Add(180 - i, BarChartLayout.GetCornerPoint(chart, upper, distance, ringDepth, 1));
                    }
                    if (!startRing.ContainsKey(180 + i))
                    {
                        startRing.Add(180 + i, BarChartLayout.GetCornerPoint(chart, lower, distance, ringDepth, 1));
                    }
                    if (!startRing.ContainsKey(i))
                    {
                        startRing.Add(i, BarChartLayout.GetCornerPoint(chart, upper, distance, ringDepth, 2));
                    }
                    if (!startRing.ContainsKey(360 - i))
                    {
                        startRing.Add(360 - i, BarChartLayout.GetCornerPoint(chart, lower, distance, ringDepth, 2));
                    }
                }
                // The end ring uses the same angles at position + length, scaled by endScale. The
                // centre-value test is made again, since the end may lie on the other side of the
                // centre.
                float endPosition = position + length;
                float endDepth = (float)(depth * endScale * Math.Cos(radians));
                upper = (float)(middle - barHeight * endScale / 2f * Math.Sin(radians));
                lower = (float)(middle + barHeight * endScale / 2f * Math.Sin(radians));
                if (endPosition <= center)
                {
                    distance = 2f * (center - endPosition);
                    if (!endRing.ContainsKey(180 - i))
                    {
                        endRing.Add(180 - i, BarChartLayout.GetCornerPoint(chart, upper, distance, endDepth, 0));
                    }
                    if (!endRing.ContainsKey(180 + i))
                    {
                        endRing.Add(180 + i, BarChartLayout.GetCornerPoint(chart, lower, distance, endDepth, 0));
                    }
                    if (!endRing.ContainsKey(i))
                    {
                        endRing.Add(i, BarChartLayout.GetCornerPoint(chart, upper, distance, endDepth, 3));
                    }
                    if (!endRing.ContainsKey(360 - i))
                    {
                        endRing.Add(360 - i, BarChartLayout.GetCornerPoint(chart, lower, distance, endDepth, 3));
                    }
                }
                else
                {
                    distance = 2f * (endPosition - center);
                    if (!endRing.ContainsKey(180 - i))
                    {
                        endRing.Add(180 - i, BarChartLayout.GetCornerPoint(chart, upper, distance, endDepth, 1));
                    }
                    if (!endRing.ContainsKey(180 + i))
                    {
                        endRing.Add(180 + i, BarChartLayout.GetCornerPoint(chart, lower, distance, endDepth, 1));
                    }
                    if (!endRing.ContainsKey(i))
                    {
                        endRing.Add(i, BarChartLayout.GetCornerPoint(chart, upper, distance, endDepth, 2));
                    }
                    if (!endRing.ContainsKey(360 - i))
                    {
                        endRing.Add(360 - i, BarChartLayout.GetCornerPoint(chart, lower, distance, endDepth, 2));
                    }
                }
            }
            // Keys 0–359 are copied out in angle order: the start ring to arrayList_1 and the end
            // ring to arrayList_0. Key 360 is left out because it matches key 0's position.
            for (int j = 0; j < 360; j++)
            {
                point.arrayList_1.Add(startRing[j]);
                point.arrayList_0.Add(endRing[j]);
            }
            PointF startMax;
            PointF startMin;
            int startMaxAngle;
            int startMinAngle;
            // The points with the largest and smallest Y on each ring bound the side surface and
            // give the silhouette lines.
            FindExtremePoints(startRing, out startMax, out startMin, out startMaxAngle, out startMinAngle);
            PointF endMax;
            PointF endMin;
            int endMaxAngle;
            int endMinAngle;
            FindExtremePoints(endRing, out endMax, out endMin, out endMaxAngle, out endMinAngle);
            // Side strips are filled only for a nonzero length. They sweep the angles from 90 -
            // elevation to 270 - elevation, which turns the visible half of the ring toward the
            // chart's elevation.
            if (length != 0f)
            {
                int firstAngle = 90;
                int lastAngle = 270;
                float shade = 0.5f;
                int elevation = chart.Elevation;
                float step = 7.5f;
                float angle = 90 - elevation;
                while (angle <= lastAngle - elevation)
                {
                    int key = (int)(angle % 360f);
                    PointF startFrom = (PointF)startRing[key];
                    PointF endFrom = (PointF)endRing[key];
                    // The first strip starts from the smallest-Y points, not from the ring key, so
                    // the sweep begins exactly at the edge of the shape.
                    if (angle == firstAngle - elevation)
                    {
                        startFrom = startMin;
                        endFrom = endMin;
                    }
                    float span = step;
                    // Some strips cover two steps (15°): at 30° past 90 when elevation is 30 or
                    // less, at 75°, and at 120° when elevation is over 30.
                    if (angle - firstAngle == 30f && elevation <= 30 || (angle - firstAngle == 75f || (angle - firstAngle == 120f && elevation > 30)))
                    {
                        span = 2f * step;
                    }
                    // When elevation is not a multiple of 7.5 the first strip is shortened to the
                    // remainder, so later strips land on multiples of 7.5. Example: elevation 20
                    // starts at 70 with a 5° strip, then 75, 82.5, 90, and so on.
                    if (angle == firstAngle - elevation && elevation % step != 0f)
                    {
                        span = elevation % step;
                    }
                    int nextKey;
                    // The strip's far key is clamped to 270 - elevation, and a strip reaching that
                    // angle ends on the largest-Y points, closing the sweep at the shape's other
                    // edge.
                    if (angle + span > lastAngle - elevation)
                    {
                        nextKey = (lastAngle - elevation) % 360;
                    }
                    else
                    {
                        nextKey = (int)((angle + span) % 360f);
                    }
                    PointF startTo = (PointF)startRing[nextKey];
                    PointF endTo = (PointF)endRing[nextKey];
                    if (angle + span >= lastAngle - elevation)
                    {
                        startTo = startMax;
                        endTo = endMax;
                    }
                    GraphicsPath sidePath = new GraphicsPath();
                    sidePath.AddLine(startFrom, startTo);
                    sidePath.AddLine(startTo, endTo);
                    sidePath.AddLine(endTo, endFrom);
                    sidePath.AddLine(endFrom, startFrom);
                    // The shading factor peaks at exactly 1 and falls off linearly, at 0.5 per
                    // 180°. For elevation 0–30 the peak is 30° past 90: 0.9166667 + 30/360 = 1.
                    // Above 30 it is 120° past 90: 0.6666667 + 120/360 = 1. Negative elevations
                    // use the second pair of formulas.
                    if (elevation >= 0 && elevation <= 30)
                    {
                        if (angle - firstAngle <= 30f)
                        {
                            shade = 0.9166667f + 0.5f * ((angle - firstAngle) / 180f);
                        }
                        else
                        {
                            shade = 1.0833334f - 0.5f * ((angle - firstAngle) / 180f);
                        }
                    }
                    else if (angle - firstAngle <= 120f)
                    {
                        shade = 0.6666667f + 0.5f * ((angle - firstAngle) / 180f);
                    }
                    else
                    {
                        shade = 1.3333334f - 0.5f * ((angle - firstAngle) / 180f);
                    }
                    // A factor of exactly 1 is lowered by 1/90, so method_11 never receives 1 from
                    // the side strips.
                    if (shade == 1f)
                    {
                        shade -= 0.011111111f;
                    }
                    fill.method_11(sidePath, shade);
                    // The two steps together move the angle on by span. A doubled or shortened
                    // strip therefore moves the next strip by that same amount.
                    angle += span - step;
                    angle += step;
                }
            }
            BorderFormat border = point.method_4();
            // Both arrays take the full 361 ring points, keys 0 to 360. AddCurve then runs a
            // smooth curve through them in angle order.
            PointF[] startCurve = new PointF[startRing.Count];
            PointF[] endCurve = new PointF[endRing.Count];
            for (int m = 0; m <= 360; m++)
            {
                startCurve[m] = (PointF)startRing[m];
                endCurve[m] = (PointF)endRing[m];
            }
            GraphicsPath startPath = new GraphicsPath();
            startPath.AddCurve(startCurve);
            GraphicsPath endPath = new GraphicsPath();
            endPath.AddCurve(endCurve);
            // With a nonzero rotation, the cap facing the length's direction is filled and
            // outlined: the end ring with factor 0.7 for positive lengths, the start ring with
            // factor 0 for negative ones, and the start ring with factor 0.7 for zero. smethod_66
            // is then given the start ring's extreme angles.
            if (chart.Rotation != 0)
            {
                if (length > 0f)
                {
                    fill.method_11(endPath, 0.7f);
                    border.method_11(endPath);
                    BarChartLayout.smethod_66(graphics, point, startMaxAngle, startMinAngle, startRing);
                }
                else if (length < 0f)
                {
                    fill.method_11(startPath, 0f);
                    border.method_11(startPath);
                    BarChartLayout.smethod_66(graphics, point, startMaxAngle, startMinAngle, endRing);
                }
                else
                {
                    fill.method_11(startPath, 0.7f);
                    border.method_11(startPath);
                }
            }
            else
            {
                // With zero rotation no cap is filled. Each ring is drawn as a straight border
                // line from its smallest-Y point to its largest-Y point.
                border.method_7(startMin.X, startMin.Y, startMax.X, startMax.Y);
                border.method_7(endMin.X, endMin.Y, endMax.X, endMax.Y);
            }
            // Two lines join the matching extreme points of the start and end rings, outlining the
            // bar's sides whenever it has length.
            if (length != 0f)
            {
                border.method_7(startMin.X, startMin.Y, endMin.X, endMin.Y);
                border.method_7(startMax.X, startMax.Y, endMax.X, endMax.Y);
            }
        }

        /// <summary>
        /// Scans the ring once and returns its smallest-Y and largest-Y points with their angle
        /// keys. The scan follows hashtable order, so when several points tie on Y, which key is
        /// returned depends on that order, not on the angle.
        /// </summary>
        private static void FindExtremePoints(Hashtable htPoint, out PointF max, out PointF min, out int maxAngle, out int minAngle)
        {
            max = PointF.Empty;
            min = PointF.Empty;
            maxAngle = 0;
            minAngle = 0;
            IDictionaryEnumerator enumerator = htPoint.GetEnumerator();
            while (enumerator.MoveNext())
            {
                PointF pointF = (PointF)enumerator.Value;
                // PointF.Empty is the starting value and is treated as not set, so the first point
                // scanned always sets both results.
                if (max == PointF.Empty || pointF.Y > max.Y)
                {
                    max = pointF;
                    maxAngle = (int)enumerator.Key;
                }
                if (min == PointF.Empty || pointF.Y < min.Y)
                {
                    min = pointF;
                    minAngle = (int)enumerator.Key;
                }
            }
        }
    }
}

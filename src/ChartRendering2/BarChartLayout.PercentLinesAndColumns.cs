/*
 * Lays out 100%-stacked line series and column series by turning axis ranges and plot rectangles
 * into pixel positions. For a line series, each point's share of its category total is computed
 * and turned into a line point. The same pass produces drop-line segments, error-bar positions and
 * label descriptors. A second pass over all collected point lists then sets high-low lines and
 * up/down bars. The column methods work out bar positions and heights, pass each bar to
 * ComputeBarShapeScale, and queue label points for PositionDataLabels. Each public entry point
 * hands category axes of CategoryType const_2 to a date variant that places items by date slot
 * instead of by index.
 */
namespace ChartRendering2
{
    using Aspose.Cells.Render;
    using App.Rendering;
    using App.DrawingSurfaces;
    using ns44;
    using ChartRendering.Helpers;
    using System.Collections;
    using System.Drawing;

    internal partial struct BarChartLayout
    {
        /// <summary>
        /// Lays out one 100%-stacked line series and returns its label descriptors. Each descriptor
        /// is an object[] of {series index, category index, line point, category axis}, one per
        /// point of `series` whose category total is nonzero. Points are read for indexes 0 to
        /// categoryCount-1. Other series stacked with it are read as well, because their values set
        /// the stacking and the category totals.
        /// </summary>
        internal static ArrayList LayoutPercentStackedLine(IGraphicsContext graphics, ChartSeries series, Rectangle plotArea, float dropLineBottom, int categoryCount)
        {
            ChartModel chart = series.Chart;

            // Both 100%-stacked line kinds are listed, so series of either kind on the same axis
            // group stack together and count toward the same totals.
            ChartTypeChart[] chartTypes = new ChartTypeChart[2]
            {
                ChartTypeChart.Line100PercentStacked,
                ChartTypeChart.Line100PercentStackedWithDataMarkers
            };

            AxisGroup axisGroup = series.method_20();
            ChartAxis categoryAxis;
            ChartAxis valueAxis;
            // AxisGroup.const_0 takes its axes from chart.method_1 and chart.method_9, and any
            // other group takes them from method_2 and method_10. The date variant makes the same
            // choice, so both variants scale against the same axes.
            if (axisGroup == AxisGroup.const_0)
            {
                categoryAxis = chart.method_1();
                valueAxis = chart.method_9();
            }
            else
            {
                categoryAxis = chart.method_2();
                valueAxis = chart.method_10();
            }

            // When the category axis has CategoryType const_2, the whole layout is done by
            // LayoutDateAxisPercentStackedLine and none of the code below runs.
            if (categoryAxis.CategoryType == AxisCategoryType.const_2)
            {
                return LayoutDateAxisPercentStackedLine(graphics, series, plotArea, dropLineBottom);
            }

            // zeroY is the pixel y of value 0. Its distance from the plot top is Max/(Max-Min) of
            // the height. For example, Min -100, Max 100, Y 20 and Height 200 give 20 + 0.5*200 =
            // 120. On a reversed value axis the same distance is measured up from plotArea.Bottom.
            float zeroY = 0f;
            if (!valueAxis.IsPlotOrderReversed)
            {
                zeroY = plotArea.Y + (float)valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height;
            }
            else
            {
                zeroY = plotArea.Bottom - (float)valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height;
            }

            SeriesCollection allSeries = chart.method_7();
            // GapWidth is a percentage, so 150 gives a ratio of 1.5. The ratio is used only for
            // the up/down bar width.
            float gapRatio = (float)series.GapWidth / 100f;
            bool hasDropLines = series.HasDropLines;
            BorderFormat dropLines = series.method_12();
            BorderFormat highLowLines = series.method_13();
            BarFormat upBars = series.method_15();
            BarFormat downBars = series.method_16();
            ArrayList labelInfos = new ArrayList();
            float categorySlots = 0f;
            int slotCount = categoryCount;
            // When categoryAxis.bool_12 is set, the slot count comes from the axis maximum,
            // truncated to int, instead of from categoryCount. Points are still read only for
            // categoryCount categories.
            if (categoryAxis.bool_12)
            {
                slotCount = (int)categoryAxis.MaxValue;
            }

            // When points sit on tick marks (not between categories and no data table), n
            // categories span n-1 intervals, so the first and last points land on the plot edges.
            // For example, 5 categories on a width of 400 give 4 slots of 100. A single category
            // would give 0 slots, so it is clamped to 1 to avoid dividing by zero. bool_17 adds
            // half a slot. Otherwise each category gets a full slot.
            if (!categoryAxis.AxisBetweenCategories && !chart.IsDataTableShown)
            {
                categorySlots = (float)(slotCount - 1);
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
                categorySlots = (float)slotCount;
            }

            // categoryWidth is the pixel distance between adjacent categories. The up/down bar
            // width is also based on it.
            double categoryWidth = (double)plotArea.Width / (double)categorySlots;
            // seriesPoints gets one point list per processed series, in stackedSeries order, for
            // the category pass at the end. ownPoints holds only `series`' points and nulls, in
            // category order, for ErrorBarLayout.
            ArrayList seriesPoints = new ArrayList();
            ArrayList ownPoints = new ArrayList();
            // Stacking order is the order of this list. Values from entries before a series' stack
            // position are added beneath it, and every entry counts toward a category's total.
            IList stackedSeries = allSeries.method_19(axisGroup, chartTypes);
            for (int i = 0; i < stackedSeries.Count; i++)
            {
                ChartSeries current;
                current = (ChartSeries)stackedSeries[i];
                // When chart.method_33() is true, only `series` itself is built. The high-low and
                // up/down pass at the end and the error-bar placement are also skipped.
                if (!chart.method_33() || current.Equals(series))
                {
                    // Points of other series are needed only for high-low lines
                    // (series.vmethod_0()) and up/down bars. Without either, only `series`' own
                    // list is built.
                    if (series.HasUpDownBars || series.vmethod_0() || current.Equals(series))
                    {
                        // stackPosition bounds the loops below: values at stackedSeries indexes 0
                        // to stackPosition-1 are stacked beneath `current`.
                        int stackPosition = allSeries.method_21(current, axisGroup, chartTypes);
                        int seriesIndex = current.Index;
                        ArrayList linePoints = new ArrayList();
                        DataPointCollection points = current.method_9();
                        // Every category adds exactly one entry, a point or a null, to linePoints,
                        // and for `series` also to ownPoints. List index j therefore stays equal
                        // to the category index.
                        for (int j = 0; j < categoryCount; j++)
                        {
                            DataPoint point = points.method_1(j);
                            // Points that are missing, or for which imethod_0() is true, become
                            // null entries and get no drop line or label.
                            if (point != null && !point.imethod_0())
                            {
                                // x is measured from the plot's left edge: j category widths plus
                                // one. Points between categories move by half a width to the slot
                                // centre. For example, a width of 100 and j = 2 give 201, or 251
                                // when centred. On a reversed category axis the same distance is
                                // taken from the right edge.
                                double position = (float)categoryWidth * (float)j + 1f;
                                if (categoryAxis.AxisBetweenCategories || chart.IsDataTableShown)
                                {
                                    position += (float)(categoryWidth / 2.0);
                                }

                                if (categoryAxis.IsPlotOrderReversed)
                                {
                                    position = (float)plotArea.X + (float)plotArea.Width - position;
                                }
                                else
                                {
                                    position = plotArea.X + position;
                                }

                                // stackedValue is this value plus every same-sign value beneath
                                // it. Non-negative values add only positive lower values, and
                                // negative values add lower values that are zero or less. For
                                // example, with values 30, 50 and -20 in stack order, the second
                                // series gets 80 and the third keeps -20.
                                double value = point.YValue;
                                double stackedValue = value;
                                double absoluteTotal = 0.0;
                                if (value >= 0.0)
                                {
                                    for (int k = 0; k < stackPosition; k++)
                                    {
                                        DataPoint lower = ((ChartSeries)stackedSeries[k]).method_9().method_1(j);
                                        if (lower != null)
                                        {
                                            double lowerValue = lower.YValue;
                                            if (lowerValue > 0.0)
                                            {
                                                stackedValue += lowerValue;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    for (int m = 0; m < stackPosition; m++)
                                    {
                                        DataPoint lower = ((ChartSeries)stackedSeries[m]).method_9().method_1(j);
                                        if (lower != null)
                                        {
                                            double lowerValue = lower.YValue;
                                            if (lowerValue <= 0.0)
                                            {
                                                stackedValue += lowerValue;
                                            }
                                        }
                                    }
                                }

                                // The total runs over every stacked series, including those above
                                // this one, so the share is of the whole category. For 30, 50 and
                                // -20 it is 100. Points are checked only for null here, so points
                                // with imethod_0() true still count toward this total and toward
                                // stackedValue.
                                for (int n = 0; n < stackedSeries.Count; n++)
                                {
                                    DataPoint other = ((ChartSeries)stackedSeries[n]).method_9().method_1(j);
                                    if (other != null)
                                    {
                                        double otherValue = other.YValue;
                                        absoluteTotal += System.Math.Abs(otherValue);
                                    }
                                }

                                // A category whose values are all zero or missing has no share to
                                // plot, so no point, label or drop line is produced; a null
                                // placeholder is added instead.
                                if (absoluteTotal != 0.0)
                                {
                                    // offset is the pixel distance from zeroY: the percent share
                                    // divided by the axis range and multiplied by the height. For
                                    // example, 80 of 100 is 80 percent, and on a 0–100 axis with
                                    // height 200 it gives 160 px.
                                    float offset = (float)System.Math.Abs(stackedValue) * 100f / (float)absoluteTotal / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height;
                                    // Error bars are placed only for `series` and only when
                                    // DisplayType is not const_2. This block must run before
                                    // offset becomes an absolute y (the step right after this
                                    // block), because errorPoint adds the still-relative offset to
                                    // zeroY.
                                    ErrorBar errorBar = series.method_3();
                                    if (errorBar != null && errorBar.DisplayType != ErrorBarDisplayType2.const_2 && current.Equals(series))
                                    {
                                        PointF errorPoint = new PointF((float)position, zeroY);
                                        double minusAmount = 0.0;
                                        double plusAmount = 0.0;
                                        float minusHeight = 0f;
                                        float plusHeight = 0f;
                                        if (errorBar != null)
                                        {
                                            switch (errorBar.Type)
                                            {
                                                case ErrorBarType2.const_0:
                                                    {
                                                        double amount;
                                                        // Type const_0 reads per-point minus and plus
                                                        // entries at index j and converts them through
                                                        // errorBar.method_2. Categories beyond either list's
                                                        // length get 0 for that side.
                                                        amount = (errorBar.MinusValue.Count <= j) ? 0.0 : errorBar.method_2(errorBar.MinusValue[j]);
                                                        minusAmount = amount;
                                                        amount = (errorBar.PlusValue.Count <= j) ? 0.0 : errorBar.method_2(errorBar.PlusValue[j]);
                                                        plusAmount = amount;
                                                        break;
                                                    }

                                                case ErrorBarType2.const_1:
                                                    minusAmount = errorBar.Amount;
                                                    plusAmount = minusAmount;
                                                    break;
                                                case ErrorBarType2.const_2:
                                                    // Here the amount is a percentage of the point's own
                                                    // value. For example, Amount 10 on a value of 40
                                                    // gives minus 4 and plus 4.
                                                    minusAmount = errorBar.Amount * value / 100.0;
                                                    plusAmount = minusAmount;
                                                    break;
                                            }

                                            // Amounts are turned into percent of the category
                                            // total, then into pixels with the same scale as
                                            // offset. For example, 5 on a total of 100 is 5
                                            // percent, which is 10 px on a 0–100 axis 200 px tall.
                                            plusAmount = plusAmount * 100.0 / absoluteTotal;
                                            minusAmount = minusAmount * 100.0 / absoluteTotal;
                                            minusHeight = (float)minusAmount / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height;
                                            plusHeight = (float)plusAmount / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height;
                                            // errorPoint moves from zeroY by offset: subtracted
                                            // for non-negative values and added for negative ones,
                                            // and flipped on a reversed value axis. It ends at the
                                            // same y as the line point.
                                            if (!valueAxis.IsPlotOrderReversed)
                                            {
                                                if (value < 0.0)
                                                {
                                                    errorPoint.Y += offset;
                                                }
                                                else
                                                {
                                                    errorPoint.Y -= offset;
                                                }
                                            }
                                            else if (value < 0.0)
                                            {
                                                errorPoint.Y -= offset;
                                            }
                                            else
                                            {
                                                errorPoint.Y += offset;
                                            }
                                        }

                                        if (current.Equals(series))
                                        {
                                            // errorBar.method_0 receives the point's position and
                                            // the minus and plus lengths in pixels.
                                            errorBar.method_0(errorPoint, minusHeight, plusHeight);
                                        }
                                    }

                                    // offset is turned in place into an absolute y with the same
                                    // sign rule as the error point. After this step it no longer
                                    // holds a distance.
                                    if (!valueAxis.IsPlotOrderReversed)
                                    {
                                        if (value < 0.0)
                                        {
                                            offset = zeroY + offset;
                                        }
                                        else
                                        {
                                            offset = zeroY - offset;
                                        }
                                    }
                                    else if (value < 0.0)
                                    {
                                        offset = zeroY - offset;
                                    }
                                    else
                                    {
                                        offset = zeroY + offset;
                                    }

                                    PointF linePoint = new PointF((float)position, (float)offset);
                                    // linePoints gets a point only when absoluteTotal is nonzero;
                                    // a zero-total category adds a null placeholder instead, so
                                    // the list index stays equal to the category index.
                                    linePoints.Add(linePoint);
                                    // Only `series` gets a drop-line segment (from the point
                                    // straight down to dropLineBottom at the same x), an ownPoints
                                    // entry and a label descriptor.
                                    if (current.Equals(series))
                                    {
                                        if (hasDropLines)
                                        {
                                            dropLines.method_7((float)position, (float)offset, (float)position, dropLineBottom);
                                        }

                                        ownPoints.Add(linePoint);
                                        // Label descriptors for line series carry the category
                                        // axis as their fourth element, where the column layouts
                                        // carry a flag.
                                        object[] labelInfo = new object[4]
                                        {
                                            seriesIndex,
                                            j,
                                            linePoint,
                                            categoryAxis
                                        };
                                        labelInfos.Add(labelInfo);
                                    }
                                }
                                else
                                {
                                    linePoints.Add(null);
                                    if (current.Equals(series))
                                    {
                                        ownPoints.Add(null);
                                    }
                                }
                            }
                            else
                            {
                                // A missing or imethod_0 point also leaves a null in both lists,
                                // which keeps the category pass aligned by index.
                                linePoints.Add(null);
                                if (current.Equals(series))
                                {
                                    ownPoints.Add(null);
                                }
                            }
                        }

                        // Only `series`' own list goes to DrawSeriesLines. Lists of other series
                        // serve only the category pass below.
                        if (current.Equals(series))
                        {
                            DrawSeriesLines(graphics, current, linePoints, plotArea);
                        }

                        seriesPoints.Add(linePoints);
                    }
                }
            }

            // For each category, this pass scans every collected list for the largest and smallest
            // y. It also takes the y in the first list and the y in the last list.
            if (!chart.method_33())
            {
                for (int category = 0; category < categoryCount; category++)
                {
                    // A high-low line needs two points. The first point sets maxY, the second
                    // sorts the pair, and later points widen it. For example, ys of 50, 90 and 70
                    // end as max 90 and min 50.
                    bool hasFirst = false;
                    bool hasSecond = false;
                    float maxY = 0f;
                    float minY = 0f;
                    float pointX = 0f;
                    bool hasStart = false;
                    bool hasEnd = false;
                    float startY = 0f;
                    float endY = 0f;
                    for (int s = 0; s < seriesPoints.Count; s++)
                    {
                        ArrayList linePoints = (ArrayList)seriesPoints[s];
                        if (linePoints.Count > category && linePoints[category] != null)
                        {
                            PointF linePoint = (PointF)linePoints[category];
                            // x depends only on the category index, so every list's point in a
                            // category shares this x.
                            pointX = linePoint.X;
                            if (!hasFirst)
                            {
                                maxY = linePoint.Y;
                                hasFirst = true;
                            }
                            else if (!hasSecond)
                            {
                                if (maxY < linePoint.Y)
                                {
                                    minY = maxY;
                                    maxY = linePoint.Y;
                                    hasSecond = true;
                                }
                                else
                                {
                                    minY = linePoint.Y;
                                    hasSecond = true;
                                }
                            }
                            else
                            {
                                if (maxY < linePoint.Y)
                                {
                                    maxY = linePoint.Y;
                                }

                                if (minY > linePoint.Y)
                                {
                                    minY = linePoint.Y;
                                }
                            }

                            // startY comes from seriesPoints[0] and endY from the last list. With
                            // a single list the s == 0 branch always wins, so hasEnd stays false
                            // and no up/down bar is made. A null in the first or last list also
                            // suppresses the bar.
                            if (s == 0)
                            {
                                startY = linePoint.Y;
                                hasStart = true;
                            }
                            else if (s == seriesPoints.Count - 1)
                            {
                                endY = linePoint.Y;
                                hasEnd = true;
                            }
                        }
                    }

                    // The high-low segment joins maxY and minY at the category's x. It is produced
                    // only when series.vmethod_0() is true and at least two points exist.
                    if (series.vmethod_0() && hasFirst && hasSecond)
                    {
                        highLowLines.method_7(pointX, maxY, pointX, minY);
                    }

                    // Bar width is categoryWidth/(1+gapRatio), truncated to int. For example, a
                    // width of 100 with GapWidth 150 gives 100/2.5 = 40.
                    if (series.HasUpDownBars && hasStart && hasEnd)
                    {
                        int barWidth = (int)(categoryWidth / (1f + gapRatio));
                        RectangleF barRect = default(RectangleF);
                        // The rectangle always spans from the smaller y to the larger one and is
                        // centred on pointX. startY ≤ endY uses downBars, otherwise upBars. For
                        // example, startY 120 and endY 80 give upBars with Y 80 and Height 40.
                        if (startY <= endY)
                        {
                            barRect.Width = barWidth;
                            barRect.Height = endY - startY;
                            barRect.X = pointX - barRect.Width / 2f;
                            barRect.Y = startY;
                            ArrangeLegend(graphics, downBars, barRect);
                        }
                        else
                        {
                            barRect.Width = barWidth;
                            barRect.Height = startY - endY;
                            barRect.X = pointX - barRect.Width / 2f;
                            barRect.Y = endY;
                            ArrangeLegend(graphics, upBars, barRect);
                        }
                    }
                }
            }

            if (!chart.method_33())
            {
                // ownPoints is in category order with nulls for gaps, matching the index j that
                // was used for the error-bar values.
                ErrorBarLayout.ApplyPointLocations(graphics, series, ownPoints, plotArea);
            }

            return labelInfos;
        }

        /// <summary>
        /// Date-axis form of the 100%-stacked line layout. Stacking, shares, error bars, drop lines
        /// and the category pass follow the index form. x comes from each category's date slot, and
        /// the loop runs over the category date list rather than a passed count.
        /// </summary>
        private static ArrayList LayoutDateAxisPercentStackedLine(IGraphicsContext graphics, ChartSeries series, Rectangle plotArea, float dropLineBottom)
        {
            ChartModel chart = series.Chart;

            ChartTypeChart[] chartTypes = new ChartTypeChart[2]
            {
                ChartTypeChart.Line100PercentStacked,
                ChartTypeChart.Line100PercentStackedWithDataMarkers
            };

            AxisGroup axisGroup = series.method_20();
            SeriesCollection allSeries = chart.method_7();
            float gapRatio = (float)series.GapWidth / 100f;
            ChartAxis categoryAxis;
            ChartAxis valueAxis;
            ArrayList categoryDates;
            if (axisGroup == AxisGroup.const_0)
            {
                categoryAxis = chart.method_1();
                valueAxis = chart.method_9();
                // categoryDates comes from smethod_79 over the series collection picked by axis
                // group. Its count sets the number of categories. Each entry must parse as an int
                // at the point loop, or int.Parse throws FormatException.
                categoryDates = SeriesValueHelper.smethod_79(chart.method_7().method_0(), chart.vmethod_0());
            }
            else
            {
                categoryAxis = chart.method_2();
                valueAxis = chart.method_10();
                categoryDates = SeriesValueHelper.smethod_79(chart.method_7().method_2(), chart.vmethod_0());
            }

            float zeroY = 0f;
            if (!valueAxis.IsPlotOrderReversed)
            {
                zeroY = plotArea.Y + (float)valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height;
            }
            else
            {
                zeroY = plotArea.Bottom - (float)valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height;
            }

            bool hasDropLines = series.HasDropLines;
            BorderFormat dropLines = series.method_12();
            BorderFormat highLowLines = series.method_13();
            BarFormat upBars = series.method_15();
            BarFormat downBars = series.method_16();
            int dateCount = categoryDates.Count;
            ScaleUnit baseUnitScale = categoryAxis.BaseUnitScale;
            // The axis minimum and maximum are truncated to int, and smethod_30 turns them into
            // slot counts in baseUnitScale.
            int valStart = (int)categoryAxis.MinValue;
            int valEnd = (int)categoryAxis.MaxValue;
            float categorySlots = 0f;
            // Slot count follows the index form. Tick-mark placement uses smethod_30 of the end
            // and start, clamped to 1 and raised by half with bool_17. Between-categories
            // placement adds one whole slot.
            if (!categoryAxis.AxisBetweenCategories && !chart.IsDataTableShown)
            {
                categorySlots = AxisScaleHelper2.smethod_30(baseUnitScale, valEnd, valStart, chart.vmethod_0());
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
                categorySlots = (float)(AxisScaleHelper2.smethod_30(baseUnitScale, valEnd, valStart, chart.vmethod_0()) + 1);
            }

            double categoryWidth = (double)plotArea.Width / (double)categorySlots;
            // majorUnitWidth is reassigned for every valid point. Up/down bars in every category
            // use the value left by the last valid point of the last processed series.
            float majorUnitWidth = 0f;
            ArrayList labelInfos = new ArrayList();
            ArrayList seriesPoints = new ArrayList();
            ArrayList ownPoints = new ArrayList();
            IList stackedSeries = allSeries.method_19(axisGroup, chartTypes);
            for (int i = 0; i < stackedSeries.Count; i++)
            {
                ChartSeries current;
                current = (ChartSeries)stackedSeries[i];
                if (!chart.method_33() || current.Equals(series))
                {
                    if (series.HasUpDownBars || series.vmethod_0() || current.Equals(series))
                    {
                        int stackPosition = allSeries.method_21(current, axisGroup, chartTypes);
                        int seriesIndex = current.Index;
                        ArrayList linePoints = new ArrayList();
                        for (int j = 0; j < dateCount; j++)
                        {
                            DataPoint point = current.method_9().method_1(j);
                            if (point != null && !point.imethod_0())
                            {
                                // The date is normalised by smethod_33, and its slot is counted
                                // from valStart by smethod_30. x is slot * categoryWidth, with no
                                // one-unit shift, plus half a width when between categories.
                                int date = int.Parse(categoryDates[j].ToString());
                                date = AxisScaleHelper2.smethod_33(baseUnitScale, date, chart.vmethod_0());
                                int slot = AxisScaleHelper2.smethod_30(baseUnitScale, date, valStart, chart.vmethod_0());
                                float offsetX = (float)(categoryWidth * (double)slot);
                                // majorUnitWidth is categoryWidth times the smethod_30 count
                                // between this date and the date returned by smethod_32 for the
                                // axis major unit.
                                majorUnitWidth = (float)(categoryWidth * (double)AxisScaleHelper2.smethod_30(baseUnitScale, AxisScaleHelper2.smethod_32(categoryAxis.BaseUnitScale, categoryAxis.MajorUnitScale, (int)categoryAxis.MajorUnit, date, chart.vmethod_0()), date, chart.vmethod_0()));
                                if (categoryAxis.AxisBetweenCategories || chart.IsDataTableShown)
                                {
                                    offsetX += (float)(categoryWidth / 2.0);
                                }

                                float position = 0f;
                                if (categoryAxis.IsPlotOrderReversed)
                                {
                                    position = (float)plotArea.X + (float)plotArea.Width - offsetX;
                                }
                                else
                                {
                                    position = plotArea.X + offsetX;
                                }

                                double value = point.YValue;
                                double stackedValue = value;
                                double absoluteTotal = 0.0;
                                // Stacking uses the same sign rule as the index form. For example,
                                // values 30, 50 and -20 give 80 for the second series and -20 for
                                // the third.
                                if (value >= 0.0)
                                {
                                    for (int k = 0; k < stackPosition; k++)
                                    {
                                        DataPoint lower = ((ChartSeries)stackedSeries[k]).method_9().method_1(j);
                                        if (lower != null)
                                        {
                                            double lowerValue = lower.YValue;
                                            if (lowerValue > 0.0)
                                            {
                                                stackedValue += lowerValue;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    for (int m = 0; m < stackPosition; m++)
                                    {
                                        DataPoint lower = ((ChartSeries)stackedSeries[m]).method_9().method_1(j);
                                        if (lower != null)
                                        {
                                            double lowerValue = lower.YValue;
                                            if (lowerValue <= 0.0)
                                            {
                                                stackedValue += lowerValue;
                                            }
                                        }
                                    }
                                }

                                for (int n = 0; n < stackedSeries.Count; n++)
                                {
                                    DataPoint other = ((ChartSeries)stackedSeries[n]).method_9().method_1(j);
                                    if (other != null)
                                    {
                                        double otherValue = other.YValue;
                                        absoluteTotal += System.Math.Abs(otherValue);
                                    }
                                }

                                if (absoluteTotal != 0.0)
                                {
                                    float offset = (float)System.Math.Abs(stackedValue) * 100f / (float)absoluteTotal / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height;
                                    ErrorBar errorBar = series.method_3();
                                    // The error-bar block matches the index form. Amounts become
                                    // percent of the total, then pixels, and errorPoint moves from
                                    // zeroY by the still-relative offset.
                                    if (errorBar != null && errorBar.DisplayType != ErrorBarDisplayType2.const_2 && current.Equals(series))
                                    {
                                        PointF errorPoint = new PointF(position, zeroY);
                                        double minusAmount = 0.0;
                                        double plusAmount = 0.0;
                                        float minusHeight = 0f;
                                        float plusHeight = 0f;
                                        switch (errorBar.Type)
                                        {
                                            case ErrorBarType2.const_0:
                                                {
                                                    double amount = (errorBar.MinusValue.Count <= j) ? 0.0 : errorBar.method_2(errorBar.MinusValue[j]);
                                                    minusAmount = amount;
                                                    amount = ((errorBar.PlusValue.Count <= j) ? 0.0 : errorBar.method_2(errorBar.PlusValue[j]));
                                                    plusAmount = amount;
                                                    break;
                                                }

                                            case ErrorBarType2.const_1:
                                                minusAmount = errorBar.Amount;
                                                plusAmount = minusAmount;
                                                break;
                                            case ErrorBarType2.const_2:
                                                minusAmount = errorBar.Amount * value / 100.0;
                                                plusAmount = minusAmount;
                                                break;
                                        }

                                        plusAmount = plusAmount * 100.0 / absoluteTotal;
                                        minusAmount = minusAmount * 100.0 / absoluteTotal;
                                        minusHeight = (float)minusAmount / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height;
                                        plusHeight = (float)plusAmount / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height;
                                        if (!valueAxis.IsPlotOrderReversed)
                                        {
                                            if (value < 0.0)
                                            {
                                                errorPoint.Y += offset;
                                            }
                                            else
                                            {
                                                errorPoint.Y -= offset;
                                            }
                                        }
                                        else if (value < 0.0)
                                        {
                                            errorPoint.Y -= offset;
                                        }
                                        else
                                        {
                                            errorPoint.Y += offset;
                                        }

                                        errorBar.method_0(errorPoint, minusHeight, plusHeight);
                                    }

                                    if (!valueAxis.IsPlotOrderReversed)
                                    {
                                        if (value < 0.0)
                                        {
                                            offset = zeroY + offset;
                                        }
                                        else
                                        {
                                            offset = zeroY - offset;
                                        }
                                    }
                                    else if (value < 0.0)
                                    {
                                        offset = zeroY - offset;
                                    }
                                    else
                                    {
                                        offset = zeroY + offset;
                                    }

                                    PointF linePoint = new PointF(position, offset);
                                    // The first point is appended, and later points are placed by
                                    // InsertPointSorted using the reversed flag. List position is
                                    // therefore set by that helper rather than by j, and the
                                    // category pass reads entries by list position.
                                    if (linePoints.Count == 0)
                                    {
                                        linePoints.Add(linePoint);
                                    }
                                    else
                                    {
                                        InsertPointSorted(linePoint, linePoints, categoryAxis.IsPlotOrderReversed);
                                    }

                                    if (current.Equals(series))
                                    {
                                        if (hasDropLines)
                                        {
                                            dropLines.method_7(position, offset, position, dropLineBottom);
                                        }

                                        ownPoints.Add(linePoint);
                                        object[] labelInfo = new object[4]
                                        {
                                            seriesIndex,
                                            j,
                                            linePoint,
                                            categoryAxis
                                        };
                                        labelInfos.Add(labelInfo);
                                    }
                                }
                                else
                                {
                                    // On a reversed category axis a gap's null goes to the front
                                    // of linePoints, otherwise to the end.
                                    if (categoryAxis.IsPlotOrderReversed)
                                    {
                                        linePoints.Insert(0, null);
                                    }
                                    else
                                    {
                                        linePoints.Add(null);
                                    }

                                    if (current.Equals(series))
                                    {
                                        // ownPoints is always appended, so it stays in data order
                                        // j whatever order linePoints takes.
                                        ownPoints.Add(null);
                                    }
                                }
                            }
                            else
                            {
                                if (categoryAxis.IsPlotOrderReversed)
                                {
                                    linePoints.Insert(0, null);
                                }
                                else
                                {
                                    linePoints.Add(null);
                                }

                                if (current.Equals(series))
                                {
                                    ownPoints.Add(null);
                                }
                            }
                        }

                        if (current.Equals(series))
                        {
                            DrawSeriesLines(graphics, current, linePoints, plotArea);
                        }

                        seriesPoints.Add(linePoints);
                    }
                }
            }

            if (!chart.method_33())
            {
                // The category pass covers dateCount positions and otherwise follows the index
                // form's max/min and first/last tracking.
                for (int category = 0; category < dateCount; category++)
                {
                    bool hasFirst = false;
                    bool hasSecond = false;
                    float maxY = 0f;
                    float minY = 0f;
                    float pointX = 0f;
                    bool hasStart = false;
                    bool hasEnd = false;
                    float startY = 0f;
                    float endY = 0f;
                    for (int s = 0; s < seriesPoints.Count; s++)
                    {
                        ArrayList linePoints = (ArrayList)seriesPoints[s];
                        if (linePoints.Count > category && linePoints[category] != null)
                        {
                            PointF linePoint = (PointF)linePoints[category];
                            pointX = linePoint.X;
                            if (!hasFirst)
                            {
                                maxY = linePoint.Y;
                                hasFirst = true;
                            }
                            else if (!hasSecond)
                            {
                                if (maxY < linePoint.Y)
                                {
                                    minY = maxY;
                                    maxY = linePoint.Y;
                                    hasSecond = true;
                                }
                                else
                                {
                                    minY = linePoint.Y;
                                    hasSecond = true;
                                }
                            }
                            else
                            {
                                if (maxY < linePoint.Y)
                                {
                                    maxY = linePoint.Y;
                                }

                                if (minY > linePoint.Y)
                                {
                                    minY = linePoint.Y;
                                }
                            }

                            if (s == 0)
                            {
                                startY = linePoint.Y;
                                hasStart = true;
                            }
                            else if (s == seriesPoints.Count - 1)
                            {
                                endY = linePoint.Y;
                                hasEnd = true;
                            }
                        }
                    }

                    if (series.vmethod_0() && hasFirst && hasSecond)
                    {
                        highLowLines.method_7(pointX, maxY, pointX, minY);
                    }

                    // Categories without up/down bars, or without a point in both the first and
                    // the last list, stop here after their high-low line.
                    if (!series.HasUpDownBars || !hasStart || !hasEnd)
                    {
                        continue;
                    }

                    // Width comes from majorUnitWidth rather than categoryWidth. For example, 60
                    // with a gapRatio of 0.5 gives 40.
                    int barWidth = (int)(majorUnitWidth / (1f + gapRatio));
                    RectangleF barRect = default(RectangleF);
                    if (startY <= endY)
                    {
                        barRect.Width = barWidth;
                        barRect.Height = endY - startY;
                        barRect.X = pointX - barRect.Width / 2f;
                        barRect.Y = startY;
                        ArrangeLegend(graphics, downBars, barRect);
                    }
                    else
                    {
                        barRect.Width = barWidth;
                        barRect.Height = startY - endY;
                        barRect.X = pointX - barRect.Width / 2f;
                        barRect.Y = endY;
                        ArrangeLegend(graphics, upBars, barRect);
                    }
                }
            }

            if (!chart.method_33())
            {
                ErrorBarLayout.ApplyPointLocations(graphics, series, ownPoints, plotArea);
            }

            return labelInfos;
        }

        /// <summary>
        /// Lays out side-by-side columns on the first pair of axes. Each series' bar takes its own
        /// slot in the category, its height comes from the value axis scale, and it goes through
        /// ComputeBarShapeScale. Outside label points for all categories are collected and handed
        /// to PositionDataLabels once.
        /// </summary>
        internal static void LayoutColumnSeries(IGraphicsContext graphics, ChartModel chart, float baseLineY, double baseValue, int categoryCount)
        {
            SeriesCollection allSeries = chart.method_7();
            int seriesCount = allSeries.Count;
            ChartAxis valueAxis = chart.method_9();
            ChartAxis categoryAxis = chart.method_1();
            if (categoryAxis.CategoryType == AxisCategoryType.const_2)
            {
                LayoutDateAxisColumnSeries(graphics, chart, baseLineY, baseValue);
                return;
            }

            ArrayList labelInfos = new ArrayList();
            float categoryWidth = (float)chart.method_13().Width / (float)categoryCount;
            // The bar width comes from method_4 using both the category count and the series
            // count, so each series gets a slot within the category.
            float barWidth = chart.method_13().method_4(false, categoryCount, seriesCount);
            float depth = chart.method_13().method_5();
            // The gap is a fraction of one bar width: a width of 20 with GapWidth 150 gives 30.
            // Half of the gap goes before the first bar.
            float gapWidth = barWidth * (float)chart.GapWidth / 100f;
            for (int i = 0; i < categoryCount; i++)
            {
                int category = i;
                // A rotation over 180 visits categories, and series at the nested loop, in
                // reverse. Positions do not change because x uses the category and seriesPosition.
                // Only the order of ComputeBarShapeScale calls and label descriptors changes.
                if (chart.Rotation > 180)
                {
                    category = categoryCount - 1 - i;
                }

                IList orderedSeries = allSeries.method_16();
                double shapeScale = 1.0;
                for (int j = 0; j < orderedSeries.Count; j++)
                {
                    int seriesPosition = j;
                    if (chart.Rotation > 180)
                    {
                        seriesPosition = orderedSeries.Count - 1 - j;
                    }

                    ChartSeries current = (ChartSeries)orderedSeries[seriesPosition];
                    int seriesIndex = current.Index;
                    float barOffset = (float)seriesPosition * barWidth;
                    // For example, a category width of 100, a gap of 30 and a bar width of 20
                    // place series position 1 of category 2 at 200 + 15 + 20 = 235, before the
                    // plot X is added.
                    float barX = categoryWidth * (float)category + gapWidth / 2f + barOffset;
                    barX = chart.method_13().X + barX;
                    DataPointCollection points = current.method_9();
                    int pointIndex = category;
                    // A reversed category axis mirrors the data index. With 5 categories, slot 0
                    // shows point 4.
                    if (categoryAxis.IsPlotOrderReversed)
                    {
                        pointIndex = categoryCount - 1 - category;
                    }

                    DataPoint point = points.method_1(pointIndex);
                    // Missing or imethod_0 points get no bar and no label descriptor.
                    if (point == null || point.imethod_0())
                    {
                        continue;
                    }

                    // The value passes through valueAxis.method_21 and is combined with baseValue
                    // by smethod_23. The result is scaled by axis range to pixels, and the sign
                    // flips on a reversed value axis.
                    double scaledValue = valueAxis.method_21(point.YValue);
                    float barHeight = (float)MathHelper.smethod_23(baseValue, scaledValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)chart.method_13().Height;
                    if (valueAxis.IsPlotOrderReversed)
                    {
                        barHeight = 0f - barHeight;
                    }

                    // shapeScale starts at 1.0 for each category and is passed by ref through
                    // every bar in it, so one bar's call can affect the next. NaN is passed for
                    // the stacked-top argument.
                    ComputeBarShapeScale(graphics, point, chart, barX, barWidth, depth, baseLineY, barHeight, double.NaN, ref shapeScale);
                    // labelAbove is true when smethod_23(barHeight, 0) is zero or negative. Here a
                    // zero-height bar counts as above.
                    bool labelAbove = MathHelper.smethod_23(barHeight, 0.0) <= 0.0;

                    PointF labelPoint = GetOutsideLabelPoint(chart, barX, barWidth, depth, baseLineY, barHeight, labelAbove);
                    // Column label descriptors are {series index, point index, label point,
                    // labelAbove}.
                    object[] labelInfo = new object[4]
                    {
                        seriesIndex,
                        pointIndex,
                        labelPoint,
                        labelAbove
                    };
                    labelInfos.Add(labelInfo);
                }
            }

            PositionDataLabels(graphics, chart, labelInfos);
        }

        /// <summary>
        /// Date-axis form of the side-by-side column layout. Categories are placed by their date
        /// slot between the axis minimum and maximum instead of by index, and dates come from the
        /// first series collection only.
        /// </summary>
        private static void LayoutDateAxisColumnSeries(IGraphicsContext graphics, ChartModel chart, float baseLineY, double baseValue)
        {
            SeriesCollection allSeries = chart.method_7();
            int seriesCount = allSeries.Count;
            ChartAxis valueAxis = chart.method_9();
            ChartAxis categoryAxis = chart.method_1();
            ArrayList labelInfos = new ArrayList();
            int maxDate = (int)categoryAxis.MaxValue;
            int minDate = (int)categoryAxis.MinValue;
            ScaleUnit baseUnitScale = categoryAxis.BaseUnitScale;
            // Slot count is smethod_30 of the truncated axis max and min, plus one. Category width
            // and bar width are both based on slots rather than on the number of dates.
            int slotCount = AxisScaleHelper2.smethod_30(baseUnitScale, maxDate, minDate, chart.vmethod_0()) + 1;
            float slotWidth = (float)chart.method_13().Width / (float)slotCount;
            float barWidth = chart.method_13().method_4(false, slotCount, seriesCount);
            float depth = chart.method_13().method_5();
            float gapWidth = barWidth * (float)chart.GapWidth / 100f;
            // Every entry must parse as an int when read, or int.Parse throws FormatException.
            ArrayList categoryDates = SeriesValueHelper.smethod_79(chart.method_7().method_0(), chart.vmethod_0());
            int dateCount = categoryDates.Count;
            for (int i = 0; i < dateCount; i++)
            {
                int category = i;
                if (chart.Rotation > 180)
                {
                    category = dateCount - 1 - i;
                }

                // The date is read at the index of the drawn point; a reversed axis mirrors its
                // slot.
                int date = int.Parse(categoryDates[categoryAxis.IsPlotOrderReversed ? (dateCount - 1 - category) : category].ToString());
                date = AxisScaleHelper2.smethod_33(baseUnitScale, date, chart.vmethod_0());
                // The slot is measured from the axis minimum. On a reversed axis it is mirrored,
                // so with 10 slots slot 2 becomes 7.
                int slot = AxisScaleHelper2.smethod_30(baseUnitScale, date, (int)categoryAxis.MinValue, chart.vmethod_0());
                if (categoryAxis.IsPlotOrderReversed)
                {
                    slot = slotCount - 1 - slot;
                }
                // categoryX already includes the plot X and half the gap, so each bar only adds
                // its series offset.
                float categoryX = (float)(slotWidth * (float)slot);
                categoryX += chart.method_13().X + gapWidth / 2f;
                IList orderedSeries = allSeries.method_16();
                double shapeScale = 1.0;
                for (int j = 0; j < orderedSeries.Count; j++)
                {
                    int seriesPosition = j;
                    if (chart.Rotation > 180)
                    {
                        seriesPosition = orderedSeries.Count - 1 - j;
                    }

                    ChartSeries current = (ChartSeries)orderedSeries[seriesPosition];
                    int seriesIndex = current.Index;
                    float barOffset = (float)seriesPosition * barWidth;
                    float barX = categoryX + barOffset;
                    DataPointCollection points = current.method_9();
                    int pointIndex = category;
                    if (categoryAxis.IsPlotOrderReversed)
                    {
                        pointIndex = dateCount - 1 - category;
                    }

                    DataPoint point = points.method_1(pointIndex);
                    if (point == null || point.imethod_0())
                    {
                        continue;
                    }

                    double scaledValue = valueAxis.method_21(point.YValue);
                    float barHeight = (float)MathHelper.smethod_23(baseValue, scaledValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)chart.method_13().Height;
                    if (valueAxis.IsPlotOrderReversed)
                    {
                        barHeight = 0f - barHeight;
                    }

                    // shapeScale is shared across bars of one date category, as in the index form.
                    ComputeBarShapeScale(graphics, point, chart, barX, barWidth, depth, baseLineY, barHeight, double.NaN, ref shapeScale);
                    // The comparison is strict here, so a zero-height bar gets labelAbove false.
                    bool labelAbove = MathHelper.smethod_23(barHeight, 0.0) < 0.0;

                    PointF labelPoint = GetOutsideLabelPoint(chart, barX, barWidth, depth, baseLineY, barHeight, labelAbove);
                    object[] labelInfo = new object[4]
                    {
                        seriesIndex,
                        pointIndex,
                        labelPoint,
                        labelAbove
                    };
                    labelInfos.Add(labelInfo);
                }
            }

            PositionDataLabels(graphics, chart, labelInfos);
        }

        /// <summary>
        /// Lays out stacked columns. Every series in a category shares one bar slot, and each bar's
        /// top and height come from its stacked top and are clamped to the plot. Shape scaling runs
        /// per category in InsertLabelByPosition order, and labels are positioned per category.
        /// </summary>
        internal static void LayoutStackedColumnSeries(IGraphicsContext graphics, ChartModel chart, double baseValue, int categoryCount)
        {
            SeriesCollection allSeries = chart.method_7();
            ChartAxis valueAxis = chart.method_9();
            ChartAxis categoryAxis = chart.method_1();
            ArrayList orderedSeries = allSeries.method_16();
            // Mode 1 puts the baseline at the axis minimum and mode 2 at the maximum. Any other
            // value leaves it at 0.
            int baseMode = SeriesValueHelper.smethod_40(orderedSeries);
            double baseLineValue = 0.0;
            switch (baseMode)
            {
                case 1:
                    baseLineValue = valueAxis.MinValue;
                    break;
                case 2:
                    baseLineValue = valueAxis.MaxValue;
                    break;
            }

            float baseY = 0f;
            // baseY is the pixel y of the baseline, measured from method_13().Y toward Y - Height.
            // For example, Min -50, Max 50, baseline 0 and Height 200 give Y - 100. On a reversed
            // value axis the distance is measured from the maximum.
            baseY = ((!chart.method_9().IsPlotOrderReversed) ? (chart.method_13().Y - (float)System.Math.Abs((valueAxis.MinValue - baseLineValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue)) * (float)chart.method_13().Height) : (chart.method_13().Y - (float)System.Math.Abs((valueAxis.MaxValue - baseLineValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue)) * (float)chart.method_13().Height));
            if (categoryAxis.CategoryType == AxisCategoryType.const_2)
            {
                // The date-axis form receives the baseline y, mode and value already computed
                // above.
                DrawStackedColumns(graphics, chart, baseY, baseValue, baseMode, baseLineValue);
                return;
            }

            ArrayList labelInfos = new ArrayList();
            float categoryWidth = (float)chart.method_13().Width / (float)categoryCount;
            // A series count of 1 is passed because stacked bars share one slot.
            float barWidth = chart.method_13().method_4(false, categoryCount, 1);
            float depth = chart.method_13().method_5();
            float gapWidth = barWidth * (float)chart.GapWidth / 100f;
            for (int i = 0; i < categoryCount; i++)
            {
                int category = i;
                if (chart.Rotation > 180)
                {
                    category = categoryCount - 1 - i;
                }

                // No series offset is added: every series in a category shares this x.
                float barX = chart.method_13().X + categoryWidth * (float)category + gapWidth / 2f;
                ArrayList bars = new ArrayList();
                for (int j = 0; j < orderedSeries.Count; j++)
                {
                    ChartSeries current = (ChartSeries)orderedSeries[j];
                    int seriesIndex = current.Index;
                    DataPointCollection points = current.method_9();
                    int pointIndex = category;
                    if (categoryAxis.IsPlotOrderReversed)
                    {
                        pointIndex = categoryCount - 1 - category;
                    }

                    DataPoint point = points.method_1(pointIndex);
                    int seriesPosition = j;
                    if (point == null || point.imethod_0())
                    {
                        continue;
                    }

                    double value = point.YValue;
                    double stackTop;
                    // smethod_5 can change value through ref and yields stackTop. When it returns
                    // false the point gets no bar and no label.
                    if (PathHelper.smethod_5(ref value, out stackTop, orderedSeries, seriesPosition, pointIndex, valueAxis.MaxValue, valueAxis.MinValue))
                    {
                        // Only the first series has the baseline subtracted, since later segments
                        // stack on top of it.
                        if (baseMode == 1 && j == 0)
                        {
                            value -= baseLineValue;
                        }
                        else if (baseMode == 2 && j == 0)
                        {
                            value -= baseLineValue;
                        }

                        // For example, value 20, stackTop 60, baseline 0, range 100 and height 200
                        // give barHeight 40 and stackHeight 120.
                        float barHeight = (float)value / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)chart.method_13().Height;
                        float stackHeight = (float)(stackTop - baseLineValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)chart.method_13().Height;
                        float barTop;
                        if (valueAxis.IsPlotOrderReversed)
                        {
                            barTop = baseY + (stackHeight - barHeight);
                        }
                        else
                        {
                            // With baseY 300 and the example heights, barTop is 300 - 80 = 220 and
                            // barHeight becomes -40, so barBottom is 180.
                            barTop = baseY - (stackHeight - barHeight);
                            barHeight = (0f - barHeight);
                        }

                        float barBottom = barTop + barHeight;
                        // Both ends are clamped to between Y - Height and Y, so bars running
                        // beyond the axis range are cut at the plot edge.
                        if (barTop > chart.method_13().Y)
                        {
                            barTop = chart.method_13().Y;
                        }

                        if (barTop < chart.method_13().Y - chart.method_13().Height)
                        {
                            barTop = chart.method_13().Y - chart.method_13().Height;
                        }

                        if (barBottom > chart.method_13().Y)
                        {
                            barBottom = chart.method_13().Y;
                        }

                        if (barBottom < chart.method_13().Y - chart.method_13().Height)
                        {
                            barBottom = chart.method_13().Y - chart.method_13().Height;
                        }

                        // Height is recomputed from the clamped ends, so its sign matches the
                        // orientation chosen above.
                        barHeight = barBottom - barTop;
                        // barInfo holds {point, x, top, height, stackTop}. The shape-scale loop
                        // reads it back by these positions and casts.
                        object[] barInfo = new object[5]
                        {
                            point,
                            barX,
                            barTop,
                            barHeight,
                            stackTop
                        };
                        // InsertLabelByPosition places barInfo in `bars` using value and the value
                        // axis. That order decides the order of ComputeBarShapeScale calls.
                        InsertLabelByPosition(value, barInfo, bars, valueAxis);
                        // The label point uses the clamped top and height.
                        PointF labelPoint = GetRotatedLabelPoint(chart, barX, barWidth, depth, barTop, barHeight);
                        object[] labelInfo = new object[3]
                        {
                            seriesIndex,
                            pointIndex,
                            labelPoint
                        };
                        labelInfos.Add(labelInfo);
                    }
                }

                // shapeScale restarts at 1.0 each category and is passed by ref through its bars
                // in `bars` order.
                double shapeScale = 1.0;
                for (int k = 0; k < bars.Count; k++)
                {
                    object[] barInfo = (object[])bars[k];
                    DataPoint barPoint = (DataPoint)barInfo[0];
                    ComputeBarShapeScale(graphics, barPoint, chart, (float)barInfo[1], barWidth, depth, (float)barInfo[2], (float)barInfo[3], (double)barInfo[4], ref shapeScale);
                }

                bars.Clear();
                // Labels are positioned once per category, and the list is then emptied so the
                // next category starts fresh.
                PositionDataLabels(graphics, chart, labelInfos);
                labelInfos.Clear();
            }
        }
    }
}

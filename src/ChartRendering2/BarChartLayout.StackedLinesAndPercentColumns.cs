/*
 * Lays out stacked line series and 100%-stacked column series on a plot rectangle, and calls the
 * drawing helpers for lines, bars, error bars, drop lines, high-low lines, up/down bars and series
 * lines. Each layout method first picks the primary or secondary pair of axes from the series'
 * axis group. It then finds the pixel Y of value zero, divides the plot width into category units,
 * and walks the data points. For each point it forms a cumulative value from earlier series of the
 * same chart type on the same side of zero. It returns object arrays describing each laid-out
 * point (series index, point index, position or rectangle, category-direction axis, and for
 * columns an above-zero flag). LayoutPercentStackedSeries hands off to LayoutStackedSeriesBars
 * when the horizontal axis has category type const_2. Both column methods link neighbouring bars
 * through AddSeriesLine, which carries the previous bar in a list passed by ref.
 */
namespace ChartRendering2
{
    using App.Rendering;
    using App.DrawingSurfaces;
    using Aspose.Cells.Render;
    using ns44;
    using System;
    using System.Collections;
    using System.Drawing;

    internal partial struct BarChartLayout
    {
        /// <summary>
        /// Computes the pixel points of a stacked line series and returns one {series index, point
        /// index, PointF, horizontal axis} array per plotted point of this series. When method_33
        /// is false, it also gathers points from the other stacked-line series in the same axis
        /// group, so high-low lines and up/down bars can span across series. dropLineEndY is the Y
        /// where every drop line of this series ends.
        /// </summary>
        private static ArrayList LayoutStackedLineSeries(IGraphicsContext graphics, ChartSeries series, Rectangle plotArea, float dropLineEndY)
        {
            ChartModel objChart = series.Chart;
            // Both stacked-line variants are treated as one stack, so a series with markers and
            // one without add onto each other.
            ChartTypeChart[] charts = new ChartTypeChart[] { ChartTypeChart.LineStacked, ChartTypeChart.LineStackedWithDataMarkers };
            AxisGroup axisGroup = series.method_20();
            SeriesCollection seriesCollection = objChart.method_7();
            int count = seriesCollection.Count;
            float gapRatio = ((float) series.GapWidth) / 100f;
            ChartAxis objValueAxis = null;
            ChartAxis axis = null;
            ArrayList selectedIndex = null;
            // Group const_0 uses method_1 for horizontal placement, method_9 for the vertical
            // scale and category entries from method_7().method_0(); any other group uses
            // method_2, method_10 and method_2(). selectedIndex holds one entry per category, and
            // its Count sets how many categories are walked.
            if (axisGroup == AxisGroup.const_0)
            {
                objValueAxis = objChart.method_1();
                axis = objChart.method_9();
                selectedIndex = SeriesValueHelper.smethod_79(objChart.method_7().method_0(), objChart.vmethod_0());
            }
            else
            {
                objValueAxis = objChart.method_2();
                axis = objChart.method_10();
                selectedIndex = SeriesValueHelper.smethod_79(objChart.method_7().method_2(), objChart.vmethod_0());
            }
            float zeroY = 0f;
            // zeroY is the pixel row of value 0, lying MaxValue/(MaxValue-MinValue) of the height
            // below the top. Example: Min -20, Max 80, Y 10, Height 200 gives 10 + 0.8*200 = 170.
            // With reversed order the same distance is measured up from the bottom.
            if (!axis.IsPlotOrderReversed)
            {
                zeroY = (plotArea.Y + ((((float) axis.MaxValue) / ((float) (axis.MaxValue - axis.MinValue))) * plotArea.Height));
            }
            else
            {
                zeroY = (plotArea.Bottom - ((((float) axis.MaxValue) / ((float) (axis.MaxValue - axis.MinValue))) * plotArea.Height));
            }
            double axisMin = axis.MinValue;
            double axisMax = axis.MaxValue;
            bool hasDropLines = series.HasDropLines;
            // method_12 supplies the drop-line border and method_13 the border used for lines
            // between the highest and lowest point of a category. method_16 is the bar format for
            // up/down bars whose first-series Y is at or above the last, and method_15 is the
            // format for the opposite case.
            BorderFormat objDropLines = series.method_12();
            BorderFormat linesObj = series.method_13();
            BarFormat format = series.method_15();
            BarFormat formatUp = series.method_16();
            int categoryCount = selectedIndex.Count;
            ScaleUnit baseUnitScale = objValueAxis.BaseUnitScale;
            // The horizontal axis bounds are truncated to int before they go to AxisScaleHelper2,
            // so fractional bounds lose their fraction.
            int minValue = (int) objValueAxis.MinValue;
            int maxValue = (int) objValueAxis.MaxValue;
            float unitCount = 0f;
            // When categories sit on tick marks (not between categories and no data table), the
            // width spans the number of units smethod_30 returns for max and min. A zero count
            // becomes 1 so unitWidth stays finite, and bool_17 adds half a unit. Otherwise one
            // extra unit is added so every category gets a full slot.
            if (!objValueAxis.AxisBetweenCategories && !objChart.IsDataTableShown)
            {
                unitCount = AxisScaleHelper2.smethod_30(baseUnitScale, maxValue, minValue, objChart.vmethod_0());
                if (unitCount == 0f)
                {
                    unitCount = 1f;
                }
                if (objValueAxis.bool_17)
                {
                    unitCount += 0.5f;
                }
            }
            else
            {
                unitCount = AxisScaleHelper2.smethod_30(baseUnitScale, maxValue, minValue, objChart.vmethod_0()) + 1;
            }
            // Example: with smethod_30 returning 4 in the between-categories case, unitCount is 5,
            // and a 500-pixel plot gives unitWidth 100.
            double unitWidth = ((double) plotArea.Width) / ((double) unitCount);
            // Overwritten for every plotted point, so the up/down bar width below uses the value
            // from the last point processed.
            float majorUnitWidth = 0f;
            ArrayList result = new ArrayList();
            ArrayList seriesPoints = new ArrayList();
            ArrayList ownPoints = new ArrayList();
            // stackedSeries is the ordered stack for this axis group. A series' position in it,
            // from method_21, decides which earlier series feed its cumulative value.
            IList stackedSeries = seriesCollection.method_19(axisGroup, charts);
            for (int k = 0; k < stackedSeries.Count; k++)
            {
                ChartSeries objS = (ChartSeries) stackedSeries[k];
                // With method_33 true, only this series is laid out; otherwise every series in the
                // stack is visited.
                if (!objChart.method_33() || objS.Equals(series))
                {
                    // Other series are only processed when up/down bars or vmethod_0 need their
                    // points for the per-category spans; this series is always processed here.
                    if (series.HasUpDownBars || (series.vmethod_0() || objS.Equals(series)))
                    {
                        int stackPosition = seriesCollection.method_21(objS, axisGroup, charts);
                        int seriesIndex = objS.Index;
                        ArrayList points = new ArrayList();
                        // Builds one list per visited series, with null slots for missing points,
                        // and advances m in category order.
                        for (int m = 0; m < categoryCount; m++)
                        {
                            DataPoint point = objS.method_9().method_1(m);
                            // A null point, or one whose imethod_0 is true, is not plotted and
                            // only leaves a null slot further down.
                            if ((point != null) && !point.imethod_0())
                            {
                                int other;
                                // int.Parse throws if the category entry's text is not an integer.
                                // smethod_33 normalises the value, and smethod_30 then gives its
                                // distance from the axis minimum in units.
                                int categoryValue = int.Parse(selectedIndex[m].ToString());
                                categoryValue = AxisScaleHelper2.smethod_33(baseUnitScale, categoryValue, objChart.vmethod_0());
                                int unitOffset = AxisScaleHelper2.smethod_30(baseUnitScale, categoryValue, minValue, objChart.vmethod_0());
                                float offset = (float) (unitWidth * unitOffset);
                                // The width of one major unit at this category, in pixels, is kept
                                // for sizing up/down bars.
                                majorUnitWidth = (float) (unitWidth * AxisScaleHelper2.smethod_30(baseUnitScale, AxisScaleHelper2.smethod_32(objValueAxis.BaseUnitScale, objValueAxis.MajorUnitScale, (int) objValueAxis.MajorUnit, categoryValue, objChart.vmethod_0()), categoryValue, objChart.vmethod_0()));
                                // Between-category placement centres the point in its slot.
                                // Example: unitWidth 100 and unitOffset 2 give offset 250.
                                if (objValueAxis.AxisBetweenCategories || objChart.IsDataTableShown)
                                {
                                    offset += (float) (unitWidth / 2.0);
                                }
                                float x = 0f;
                                // Reversed category order measures the offset leftward from the
                                // right edge.
                                if (objValueAxis.IsPlotOrderReversed)
                                {
                                    x = (plotArea.X + plotArea.Width) - offset;
                                }
                                else
                                {
                                    x = plotArea.X + offset;
                                }
                                // Negative values add only earlier values that are zero or below,
                                // while zero and positive values add only earlier positive values.
                                // This keeps the positive and negative stacks apart. Example:
                                // earlier series 3 and -2 with current 4 give 7; with current -1
                                // they give -3.
                                double value = point.YValue;
                                double stackedValue = value;
                                if (value < 0.0)
                                {
                                    for (other = 0; other < stackPosition; other++)
                                    {
                                        DataPoint point2 = ((ChartSeries) stackedSeries[other]).method_9().method_1(m);
                                        if (point2 != null)
                                        {
                                            double otherValue = point2.YValue;
                                            if (otherValue <= 0.0)
                                            {
                                                stackedValue += otherValue;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    for (other = 0; other < stackPosition; other++)
                                    {
                                        DataPoint point3 = ((ChartSeries) stackedSeries[other]).method_9().method_1(m);
                                        if (point3 != null)
                                        {
                                            double otherValue = point3.YValue;
                                            if (otherValue > 0.0)
                                            {
                                                stackedValue += otherValue;
                                            }
                                        }
                                    }
                                }
                                // pointY is first a distance in pixels from zeroY. Example:
                                // stacked value 7, axis range 100 and height 200 give 14 pixels.
                                float pointY = (((float) Math.Abs(stackedValue)) / ((float) (axis.MaxValue - axis.MinValue))) * plotArea.Height;
                                ErrorBar objTrendLine = series.method_3();
                                // Error bars are placed only when their DisplayType is not const_2
                                // and only for the series being laid out. They are anchored at
                                // this point's x and start from the zero line.
                                if ((objTrendLine != null) && (objTrendLine.DisplayType != ErrorBarDisplayType2.const_2))
                                {
                                    if (objS.Equals(series))
                                    {
                                        PointF location = new PointF((float) x, zeroY);
                                        double minusValue = 0.0;
                                        double plusValue = 0.0;
                                        float minusHeight = 0f;
                                        float plusHeight = 0f;
                                        if (objTrendLine != null)
                                        {
                                            // For const_0, per-point minus and plus values are
                                            // converted by method_2, falling back to 0 past the
                                            // end of either list. For const_1, Amount is used for
                                            // both sides. For const_2, Amount is a percentage of
                                            // the point's own value, not the stacked value;
                                            // example: Amount 10 and value 40 give 4. Any other
                                            // type leaves both at 0.
                                            switch (objTrendLine.Type)
                                            {
                                                case ErrorBarType2.const_0:
                                                {
                                                    minusValue = (objTrendLine.MinusValue.Count > m) ? objTrendLine.method_2(objTrendLine.MinusValue[m]) : 0.0;
                                                    plusValue = (objTrendLine.PlusValue.Count > m) ? objTrendLine.method_2(objTrendLine.PlusValue[m]) : 0.0;
                                                    break;
                                                }
                                                case ErrorBarType2.const_1:
                                                    minusValue = objTrendLine.Amount;
                                                    plusValue = minusValue;
                                                    break;

                                                case ErrorBarType2.const_2:
                                                {
                                                    // The percentage case sets plus equal to minus.
                                                    minusValue = (objTrendLine.Amount * value) / 100.0;
                                                    plusValue = minusValue;
                                                    break;
                                                }
                                            }
                                            // Error amounts are scaled to pixels with the same
                                            // factor as pointY.
                                            minusHeight = (((float) minusValue) / ((float) (axis.MaxValue - axis.MinValue))) * plotArea.Height;
                                            plusHeight = (((float) plusValue) / ((float) (axis.MaxValue - axis.MinValue))) * plotArea.Height;
                                            // The anchor moves from the zero line to the stacked
                                            // end: upward for non-negative values in normal order,
                                            // downward in reversed order. The direction follows
                                            // the point's own sign, not the sign of the cumulative
                                            // value.
                                            if (!axis.IsPlotOrderReversed)
                                            {
                                                if (value < 0.0)
                                                {
                                                    location.Y += pointY;
                                                }
                                                else
                                                {
                                                    location.Y -= pointY;
                                                }
                                            }
                                            else if (value < 0.0)
                                            {
                                                location.Y -= pointY;
                                            }
                                            else
                                            {
                                                location.Y += pointY;
                                            }
                                        }
                                        if (objS.Equals(series))
                                        {
                                            // method_0 receives the anchor and the two heights in
                                            // pixels.
                                            objTrendLine.method_0(location, minusHeight, plusHeight);
                                        }
                                    }
                                }
                                // Turns the distance into an absolute Y on the same side of zero
                                // as the point's own value. Example: zeroY 170 and 14 pixels give
                                // 156 for a positive value in normal order.
                                if (!axis.IsPlotOrderReversed)
                                {
                                    if (value < 0.0)
                                    {
                                        pointY = zeroY + pointY;
                                    }
                                    else
                                    {
                                        pointY = zeroY - pointY;
                                    }
                                }
                                else if (value < 0.0)
                                {
                                    pointY = zeroY - pointY;
                                }
                                else
                                {
                                    pointY = zeroY + pointY;
                                }
                                PointF linePoint = new PointF(x, pointY);
                                // Later points go through InsertPointSorted, which is given the
                                // reversed flag; the first point goes straight in.
                                if (points.Count == 0)
                                {
                                    points.Add(linePoint);
                                }
                                else
                                {
                                    InsertPointSorted(linePoint, points, objValueAxis.IsPlotOrderReversed);
                                }
                                // Only this series gets drop lines, running from its point down to
                                // dropLineEndY. Only its points enter ownPoints and the returned
                                // list.
                                if (objS.Equals(series))
                                {
                                    if (hasDropLines)
                                    {
                                        objDropLines.method_7(x, pointY, x, dropLineEndY);
                                    }
                                    ownPoints.Add(linePoint);
                                    object[] values = new object[] { seriesIndex, m, linePoint, objValueAxis };
                                    result.Add(values);
                                }
                                // Skips the null-slot handling below, which applies only to
                                // unplotted points.
                                continue;
                            }
                            // An unplotted point adds a null slot: at the front when category
                            // order is reversed, at the end otherwise. ownPoints instead always
                            // appends, so it stays in category order.
                            if (objValueAxis.IsPlotOrderReversed)
                            {
                                points.Insert(0, null);
                            }
                            else
                            {
                                points.Add(null);
                            }
                            if (objS.Equals(series))
                            {
                                ownPoints.Add(null);
                            }
                        }
                        if (objS.Equals(series))
                        {
                            // Only this series' line is drawn, from its list with any null slots
                            // kept. The other lists are gathered only for the span calculations.
                            DrawSeriesLines(graphics, objS, points, plotArea);
                        }
                        // seriesPoints keeps the lists in stack order, so index 0 is the first
                        // stacked series and the last index is the top one.
                        seriesPoints.Add(points);
                    }
                }
            }
            // Per-category spans need points from several series, so they are skipped when
            // method_33 limits layout to this series.
            if (!objChart.method_33())
            {
                for (int n = 0; n < categoryCount; n++)
                {
                    bool hasMax = false;
                    bool hasMin = false;
                    float maxY = 0f;
                    float minY = 0f;
                    float pointX = 0f;
                    bool hasFirst = false;
                    bool hasLast = false;
                    float firstY = 0f;
                    float lastY = 0f;
                    // Collects the largest and smallest Y among the nth points of every list, and
                    // takes pointX from the last non-null one. Screen Y grows downward, so maxY is
                    // the lowest point on screen. Example: Ys 150, 120, 160 give maxY 160 and minY
                    // 120.
                    for (int listIndex = 0; listIndex < seriesPoints.Count; listIndex++)
                    {
                        ArrayList seriesLine = (ArrayList) seriesPoints[listIndex];
                        if ((seriesLine.Count > n) && (seriesLine[n] != null))
                        {
                            PointF current = (PointF) seriesLine[n];
                            pointX = current.X;
                            if (!hasMax)
                            {
                                maxY = current.Y;
                                hasMax = true;
                            }
                            else if (!hasMin)
                            {
                                // The second point decides which of the first two values is the
                                // maximum; after that both bounds only widen.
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
                            // firstY comes only from the first list and lastY only from the final
                            // list. With a single list, index 0 is also the final index, but the
                            // first branch wins, so hasLast stays false and no up/down bar is
                            // drawn.
                            if (listIndex == 0)
                            {
                                firstY = current.Y;
                                hasFirst = true;
                            }
                            else if (listIndex == (seriesPoints.Count - 1))
                            {
                                lastY = current.Y;
                                hasLast = true;
                            }
                        }
                    }
                    // A high-low line needs at least two points in the category and runs
                    // vertically at pointX from maxY to minY.
                    if (series.vmethod_0() && hasMax)
                    {
                        if (hasMin)
                        {
                            linesObj.method_7(pointX, maxY, pointX, minY);
                        }
                    }
                    if (series.HasUpDownBars && hasFirst)
                    {
                        if (hasLast)
                        {
                            // The up/down bar width is the major unit width shrunk by the gap,
                            // then truncated. Example: majorUnitWidth 100 and GapWidth 150 give
                            // 100 / 2.5 = 40.
                            int barWidth = (int) (majorUnitWidth / (1f + gapRatio));
                            RectangleF barRectangle = new RectangleF();
                            // The bar spans vertically between the first and last series and is
                            // centred on pointX. If the first series is at or above the last on
                            // screen, formatUp is used; otherwise format is used.
                            if (firstY <= lastY)
                            {
                                barRectangle.Width = (float) barWidth;
                                barRectangle.Height = lastY - firstY;
                                barRectangle.X = pointX - (barRectangle.Width / 2f);
                                barRectangle.Y = firstY;
                                ArrangeLegend(graphics, formatUp, barRectangle);
                            }
                            else
                            {
                                barRectangle.Width = (float) barWidth;
                                barRectangle.Height = firstY - lastY;
                                barRectangle.X = pointX - (barRectangle.Width / 2f);
                                barRectangle.Y = lastY;
                                ArrangeLegend(graphics, format, barRectangle);
                            }
                        }
                    }
                }
            }
            // ownPoints, including its null slots, is passed to ErrorBarLayout along with the plot
            // area.
            if (!objChart.method_33())
            {
                ErrorBarLayout.ApplyPointLocations(graphics, series, ownPoints, plotArea);
            }
            return result;
        }

        /// <summary>
        /// Lays out and draws one 100%-stacked column series, where each bar's height is its share
        /// of the absolute total of all such series at that category. It returns {series index,
        /// point index, unclipped rectangle, horizontal axis, above-zero flag} for each drawn bar
        /// whose point has imethod_0 false. categoryCount sets the number of category slots unless
        /// bool_12 overrides it.
        /// </summary>
        internal static ArrayList LayoutPercentStackedSeries(IGraphicsContext graphics, ChartSeries series, Rectangle plotArea, int categoryCount)
        {
            ChartModel objChart = series.Chart;
            AxisGroup axisGroup = series.method_20();
            // Only Column100PercentStacked series on the same axis group share the stack and the
            // per-category total.
            ChartTypeChart charts = ChartTypeChart.Column100PercentStacked;
            SeriesCollection seriesCollection = objChart.method_7();
            _ = seriesCollection.Count;
            ChartAxis objValueAxis = null;
            ChartAxis axis = null;
            int count = 0;
            if (axisGroup == AxisGroup.const_0)
            {
                objValueAxis = objChart.method_1();
                axis = objChart.method_9();
                // count is the number of bar slots that share a category when sizing bars.
                count = seriesCollection.method_14(AxisGroup.const_0, charts);
            }
            else
            {
                objValueAxis = objChart.method_2();
                axis = objChart.method_10();
                count = seriesCollection.method_14(AxisGroup.const_1, charts);
            }
            // A horizontal axis of category type const_2 is laid out from parsed category values
            // in LayoutStackedSeriesBars instead of from point indexes.
            if (objValueAxis.CategoryType == AxisCategoryType.const_2)
            {
                return LayoutStackedSeriesBars(graphics, series, plotArea);
            }
            float zeroY = 0f;
            if (!axis.IsPlotOrderReversed)
            {
                zeroY = (plotArea.Y + ((((float) axis.MaxValue) / ((float) (axis.MaxValue - axis.MinValue))) * plotArea.Height));
            }
            else
            {
                zeroY = (plotArea.Bottom - ((((float) axis.MaxValue) / ((float) (axis.MaxValue - axis.MinValue))) * plotArea.Height));
            }
            // Overlap and GapWidth are percentages turned into fractions of one bar width.
            float overlap = ((float) series.Overlap) / 100f;
            float gapWidth = ((float) series.GapWidth) / 100f;
            ArrayList result = new ArrayList();
            float unitCount = 0f;
            int categories = categoryCount;
            // With bool_12 set, the horizontal axis MaxValue, truncated to int, replaces the
            // passed category count.
            if (objValueAxis.bool_12)
            {
                categories = (int) objValueAxis.MaxValue;
            }
            // On tick marks, n categories span n-1 units, with 1 unit for a single category and an
            // extra half unit when bool_17 is set. Between categories, each category takes one
            // full unit.
            if (!objValueAxis.AxisBetweenCategories && !objChart.IsDataTableShown)
            {
                unitCount = categories - 1;
                if (unitCount == 0f)
                {
                    unitCount = 1f;
                }
                if (objValueAxis.bool_17)
                {
                    unitCount += 0.5f;
                }
            }
            else
            {
                unitCount = categories;
            }
            double categoryWidth = ((double) plotArea.Width) / ((double) unitCount);
            float barOffset = 0f;
            IList groupSeries = seriesCollection.method_19(axisGroup, new ChartTypeChart[] { charts });
            // A series missing from the group (position -1) gets an empty result and nothing is
            // drawn.
            int sharedIndex = seriesCollection.method_21(series, axisGroup, new ChartTypeChart[] { charts });
            if (sharedIndex == -1)
            {
                return result;
            }
            int index = series.Index;
            DataPointCollection pointsCollection = series.method_9();
            ArrayList previousBar = new ArrayList();
            // Walks the points of this series only; i is both the point index and the category
            // slot.
            for (int i = 0; i < pointsCollection.Count; i++)
            {
                DataPoint point = pointsCollection.method_1(i);
                // The category width is shared by count bars (reduced by their overlaps) plus one
                // gap. Example: width 120, count 3, Overlap 100 and GapWidth 150 give 120 / (3 - 2
                // + 1.5) = 48.
                float barWidth = ((float) categoryWidth) / ((count - (overlap * (count - 1))) + gapWidth);
                float overlapWidth = barWidth * overlap;
                float gapSpace = barWidth * gapWidth;
                // Each later series in the stack is shifted by one non-overlapped bar width. With
                // full overlap this is 0, so all series share one column.
                barOffset = sharedIndex * (barWidth - overlapWidth);
                // The bar starts half a gap into its category slot. Example: i 2, width 120 and
                // gap 72 give 240 + 36 + 0 = 276.
                float x = ((((float) categoryWidth) * i) + (gapSpace / 2f)) + barOffset;
                // On tick-mark placement, the slot is pulled back half a category so the bar
                // centres on the tick.
                if (!objValueAxis.AxisBetweenCategories && !objChart.IsDataTableShown)
                {
                    x -= (float) (categoryWidth / 2.0);
                }
                // In reversed order x mirrors from the right edge, and the bar width is subtracted
                // so that x stays the bar's left edge.
                if (objValueAxis.IsPlotOrderReversed)
                {
                    x = ((plotArea.X + plotArea.Width) - x) - barWidth;
                }
                else
                {
                    x = plotArea.X + x;
                }
                ArrayList currentBar = new ArrayList();
                if (point != null)
                {
                    double value = point.YValue;
                    double stackedValue = value;
                    double total = 0.0;
                    int other;
                    // Same-sign stacking as in the line layout: non-negative values add earlier
                    // positives, and negative values add earlier values at or below zero.
                    if (value >= 0.0)
                    {
                        for (other = 0; other < sharedIndex; other++)
                        {
                            DataPoint point2 = ((ChartSeries) groupSeries[other]).method_9().method_1(i);
                            if (point2 != null)
                            {
                                double otherValue = point2.YValue;
                                if (otherValue > 0.0)
                                {
                                    stackedValue += otherValue;
                                }
                            }
                        }
                    }
                    else
                    {
                        for (other = 0; other < sharedIndex; other++)
                        {
                            DataPoint point3 = ((ChartSeries) groupSeries[other]).method_9().method_1(i);
                            if (point3 != null)
                            {
                                double otherValue = point3.YValue;
                                if (otherValue <= 0.0)
                                {
                                    stackedValue += otherValue;
                                }
                            }
                        }
                    }
                    // total sums the absolute values of every series in the group at this
                    // category, this one included, so negative bars take a share too.
                    for (int j = 0; j < groupSeries.Count; j++)
                    {
                        DataPoint point4 = ((ChartSeries) groupSeries[j]).method_9().method_1(i);
                        if (point4 != null)
                        {
                            double otherValue = point4.YValue;
                            total += Math.Abs(otherValue);
                        }
                    }
                    // A zero total leaves no bar for this category, so currentBar stays empty and
                    // the series line bridges past it.
                    if ((total != 0.0) && (total != 0.0))
                    {
                        // The heights are percentages of total scaled by the axis range. Example:
                        // values 20, 30, 50 with this series 30 at position 1, range 0..100 and
                        // height 200 give barHeight 60 and stackTop (distance to stacked 50) 100.
                        float barHeight = (((((float) Math.Abs(value)) * 100f) / ((float) total)) / ((float) (axis.MaxValue - axis.MinValue))) * plotArea.Height;
                        float stackTop = (((((float) Math.Abs(stackedValue)) * 100f) / ((float) total)) / ((float) (axis.MaxValue - axis.MinValue))) * plotArea.Height;
                        bool skipDraw = false;
                        // A zero-height bar is still clipped and reported below; only the
                        // DrawDataPoint call is skipped.
                        if (barHeight == 0f)
                        {
                            skipDraw = true;
                        }
                        ErrorBar objTrendLine = series.method_3();
                        // Error bars here are anchored at the bar's horizontal centre and use the
                        // same three amount types as the line layout, but are then converted to
                        // percent of the category total.
                        if ((objTrendLine != null) && (objTrendLine.DisplayType != ErrorBarDisplayType2.const_2))
                        {
                            PointF location = new PointF((x + (barWidth / 2f)), zeroY);
                            double minusValue = 0.0;
                            double plusValue = 0.0;
                            float minusHeight = 0f;
                            float plusHeight = 0f;
                            if (objTrendLine != null)
                            {
                                switch (objTrendLine.Type)
                                {
                                    case ErrorBarType2.const_0:
                                    {
                                        minusValue = (objTrendLine.MinusValue.Count > i) ? objTrendLine.method_2(objTrendLine.MinusValue[i]) : 0.0;
                                        plusValue = (objTrendLine.PlusValue.Count > i) ? objTrendLine.method_2(objTrendLine.PlusValue[i]) : 0.0;
                                        break;
                                    }
                                    case ErrorBarType2.const_1:
                                        minusValue = objTrendLine.Amount;
                                        plusValue = minusValue;
                                        break;

                                    case ErrorBarType2.const_2:
                                    {
                                        minusValue = (objTrendLine.Amount * value) / 100.0;
                                        plusValue = minusValue;
                                        break;
                                    }
                                }
                                plusValue = (plusValue * 100.0) / total;
                                minusValue = (minusValue * 100.0) / total;
                                minusHeight = (((float) minusValue) / ((float) (axis.MaxValue - axis.MinValue))) * plotArea.Height;
                                plusHeight = (((float) plusValue) / ((float) (axis.MaxValue - axis.MinValue))) * plotArea.Height;
                                // This branch treats value 0 like a negative value, moving the
                                // anchor downward in normal order, while the bar placement below
                                // treats 0 as positive.
                                if (!axis.IsPlotOrderReversed)
                                {
                                    if (value <= 0.0)
                                    {
                                        location.Y += stackTop;
                                    }
                                    else
                                    {
                                        location.Y -= stackTop;
                                    }
                                }
                                else if (value <= 0.0)
                                {
                                    location.Y -= stackTop;
                                }
                                else
                                {
                                    location.Y += stackTop;
                                }
                            }
                            objTrendLine.method_0(location, minusHeight, plusHeight);
                        }
                        // Converts stackTop from a distance into the rectangle's top Y. A positive
                        // bar in normal order has its top at the stack end; a negative one ends at
                        // zeroY+stackTop and reaches barHeight upward from there. Example: zeroY
                        // 210, stackTop 100 and barHeight 60 give a positive bar from 110 to 170.
                        if (!axis.IsPlotOrderReversed)
                        {
                            if (value < 0.0)
                            {
                                stackTop = (zeroY + stackTop) - barHeight;
                            }
                            else
                            {
                                stackTop = zeroY - stackTop;
                            }
                        }
                        else if (value < 0.0)
                        {
                            stackTop = zeroY - stackTop;
                        }
                        else
                        {
                            stackTop = (zeroY + stackTop) - barHeight;
                        }
                        // The rectangle is barHeight + 1 tall, or exactly barHeight when method_4
                        // of the point reports IsVisible.
                        if (point.method_4().IsVisible)
                        {
                            barHeight--;
                        }
                        RectangleF bounds = new RectangleF(x, stackTop, barWidth, barHeight + 1f);
                        // rect keeps the unclipped rectangle for the result, while bounds is
                        // clipped to the plot area for drawing and series lines.
                        RectangleF rect = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
                        if (bounds.Y < plotArea.Y)
                        {
                            bounds.Height -= plotArea.Y - bounds.Y;
                            bounds.Y = plotArea.Y;
                        }
                        // A bottom overrun of up to one pixel is tolerated; beyond that the bar is
                        // cut back to the plot's bottom exactly.
                        if (bounds.Bottom > (plotArea.Bottom + 1))
                        {
                            bounds.Height -= bounds.Bottom - plotArea.Bottom;
                        }
                        // Bars lying wholly outside horizontally are dropped. Otherwise only the
                        // left or the right overrun is trimmed, not both.
                        if ((bounds.Right >= plotArea.X) && (bounds.Left <= plotArea.Right))
                        {
                            if (bounds.X < plotArea.X)
                            {
                                bounds.Width -= plotArea.X - bounds.X;
                                bounds.X = plotArea.X;
                            }
                            else if (bounds.Right > plotArea.Right)
                            {
                                bounds.Width -= bounds.Right - plotArea.Right;
                            }
                            // Bars clipped to under about a third of their width are neither drawn
                            // nor reported. Example: barWidth 48 needs a visible width of at least
                            // 14.67 (47/3 - 1).
                            if ((bounds.Width + 1f) >= ((barWidth - 1f) / 3f))
                            {
                                if (!skipDraw)
                                {
                                    DrawDataPoint(graphics, point, bounds, zeroY, axis, plotArea);
                                }
                                object[] objArray;
                                bool isAbove;
                                // isAbove is true when the bar's centre is above the zero line. A
                                // zero value with normal order also counts as above, which decides
                                // whether series lines attach to the top or bottom edge.
                                if ((bounds.Y + (bounds.Height / 2f)) < zeroY)
                                {
                                    isAbove = true;
                                }
                                else
                                {
                                    if (value != 0.0)
                                    {
                                        isAbove = false;
                                    }
                                    else if (axis.IsPlotOrderReversed)
                                    {
                                        isAbove = false;
                                    }
                                    else
                                    {
                                        isAbove = true;
                                    }
                                }
                                (objArray = new object[5])[0] = index;
                                objArray[1] = i;
                                objArray[2] = rect;
                                objArray[3] = objValueAxis;
                                objArray[4] = isAbove;
                                // Points whose imethod_0 is true are still drawn and linked by
                                // series lines but left out of the result.
                                if (!point.imethod_0())
                                {
                                    result.Add(objArray);
                                }
                                if (series.HasSeriesLines)
                                {
                                    currentBar.Add(bounds);
                                    currentBar.Add(isAbove);
                                }
                            }
                        }
                    }
                }
                // Called for every point, even one without a bar, so the previous bar is kept
                // until the next category that has one.
                AddSeriesLine(graphics, series, ref previousBar, currentBar);
            }
            return result;
        }

        /// <summary>
        /// Draws a series line from the previous bar to the current one through
        /// method_17().method_8 (end point first, then start point), when both exist and the series
        /// has series lines. Each list holds a clipped rectangle followed by its isAbove flag.
        /// previousBar is replaced only when the current list is non-empty, so a category with no
        /// bar is bridged.
        /// </summary>
        private static void AddSeriesLine(IGraphicsContext graphics, ChartSeries series, ref ArrayList previousBar, ArrayList currentBar)
        {
            if (((previousBar.Count > 0) && (currentBar.Count > 0)) && series.HasSeriesLines)
            {
                RectangleF bounds = (RectangleF) previousBar[0];
                bool previousAbove = (bool) previousBar[1];
                RectangleF current = (RectangleF) currentBar[0];
                bool currentAbove = (bool) currentBar[1];
                PointF empty = PointF.Empty;
                PointF endPoint = PointF.Empty;
                // When the previous bar is left of the current one, the line runs from its right
                // edge to the current bar's left edge; otherwise the sides swap. Each end uses the
                // top corner for a bar above zero and the bottom corner for one below.
                if (bounds.X < current.X)
                {
                    if (previousAbove)
                    {
                        empty = new PointF(bounds.Right, bounds.Top);
                    }
                    else
                    {
                        empty = new PointF(bounds.Right, bounds.Bottom);
                    }
                    if (currentAbove)
                    {
                        endPoint = new PointF(current.Left, current.Top);
                    }
                    else
                    {
                        endPoint = new PointF(current.Left, current.Bottom);
                    }
                }
                else
                {
                    if (previousAbove)
                    {
                        empty = new PointF(bounds.Left, bounds.Top);
                    }
                    else
                    {
                        empty = new PointF(bounds.Left, bounds.Bottom);
                    }
                    if (currentAbove)
                    {
                        endPoint = new PointF(current.Right, current.Top);
                    }
                    else
                    {
                        endPoint = new PointF(current.Right, current.Bottom);
                    }
                }
                series.method_17().method_8(endPoint, empty);
            }
            if (currentBar.Count > 0)
            {
                previousBar = currentBar;
            }
        }

        /// <summary>
        /// Same 100%-stacked column layout as LayoutPercentStackedSeries, but the horizontal
        /// position comes from each category entry parsed as an int and measured in axis units from
        /// the axis minimum. It walks selectedIndex.Count categories, asks the series for the point
        /// at each index, and returns the same five-element arrays, keyed by series.Index.
        /// </summary>
        private static ArrayList LayoutStackedSeriesBars(IGraphicsContext graphics, ChartSeries series, Rectangle plotArea)
        {
            ChartModel objChart = series.Chart;
            AxisGroup axisGroup = series.method_20();
            ChartTypeChart charts = ChartTypeChart.Column100PercentStacked;
            SeriesCollection seriesCollection = objChart.method_7();
            _ = seriesCollection.Count;
            SeriesCollection groupCollection = objChart.method_7();
            float overlap = ((float) series.Overlap) / 100f;
            float gapWidth = ((float) series.GapWidth) / 100f;
            ChartAxis objValueAxis = null;
            ChartAxis axis = null;
            int groupSeriesCount = 0;
            ArrayList selectedIndex = null;
            if (axisGroup == AxisGroup.const_0)
            {
                objValueAxis = objChart.method_1();
                axis = objChart.method_9();
                // groupSeriesCount is the number of bar slots per category, as count is in the
                // percent layout.
                groupSeriesCount = groupCollection.method_14(AxisGroup.const_0, charts);
                selectedIndex = SeriesValueHelper.smethod_79(objChart.method_7().method_0(), objChart.vmethod_0());
            }
            else
            {
                objValueAxis = objChart.method_2();
                axis = objChart.method_10();
                groupSeriesCount = groupCollection.method_14(AxisGroup.const_1, charts);
                selectedIndex = SeriesValueHelper.smethod_79(objChart.method_7().method_2(), objChart.vmethod_0());
            }
            float zeroY = 0f;
            if (!axis.IsPlotOrderReversed)
            {
                zeroY = (plotArea.Y + ((((float) axis.MaxValue) / ((float) (axis.MaxValue - axis.MinValue))) * plotArea.Height));
            }
            else
            {
                zeroY = (plotArea.Bottom - ((((float) axis.MaxValue) / ((float) (axis.MaxValue - axis.MinValue))) * plotArea.Height));
            }
            double axisMin = axis.MinValue;
            double axisMax = axis.MaxValue;
            ArrayList list = new ArrayList();
            int categoryCount = selectedIndex.Count;
            ScaleUnit baseUnitScale = objValueAxis.BaseUnitScale;
            int minValue = (int) objValueAxis.MinValue;
            int maxValue = (int) objValueAxis.MaxValue;
            float unitCount = 0f;
            // Units across the plot are counted exactly as in the stacked line layout, so both
            // chart types share one horizontal scale.
            if (!objValueAxis.AxisBetweenCategories && !objChart.IsDataTableShown)
            {
                unitCount = AxisScaleHelper2.smethod_30(baseUnitScale, maxValue, minValue, objChart.vmethod_0());
                if (unitCount == 0f)
                {
                    unitCount = 1f;
                }
                if (objValueAxis.bool_17)
                {
                    unitCount += 0.5f;
                }
            }
            else
            {
                unitCount = AxisScaleHelper2.smethod_30(baseUnitScale, maxValue, minValue, objChart.vmethod_0()) + 1;
            }
            double unitWidth = ((double) plotArea.Width) / ((double) unitCount);
            ArrayList previousBar = new ArrayList();
            for (int i = 0; i < categoryCount; i++)
            {
                int categoryValue;
                DataPoint point = series.method_9().method_1(i);
                // Same bar-sharing formula as the percent layout, applied to one axis unit.
                // Example: unitWidth 100, 2 series, Overlap 0 and GapWidth 100 give 100 / 3 ≈
                // 33.3.
                float barWidth = (float) (unitWidth / (groupSeriesCount - (overlap * (groupSeriesCount - 1)) + gapWidth));
                float overlapWidth = barWidth * overlap;
                float gapSpace = barWidth * gapWidth;
                // int.Parse throws if the entry's text is not an integer; the parsed value is
                // normalised by smethod_33 and turned into a unit offset by smethod_30.
                categoryValue = int.Parse(selectedIndex[i].ToString());
                categoryValue = AxisScaleHelper2.smethod_33(baseUnitScale, categoryValue, objChart.vmethod_0());
                int unitOffset = AxisScaleHelper2.smethod_30(baseUnitScale, categoryValue, minValue, objChart.vmethod_0());
                float offset = (float) (unitWidth * unitOffset);
                // On tick-mark placement, the bar's slot starts half a unit before its tick so the
                // bars centre on it.
                if (!objValueAxis.AxisBetweenCategories && !objChart.IsDataTableShown)
                {
                    offset -= (float) (unitWidth / 2.0);
                }
                float x = 0f;
                // In reversed order x is measured leftward from the right edge, and half a gap,
                // the bar width and one pixel are subtracted. Otherwise half a gap and one pixel
                // are added after the offset.
                if (objValueAxis.IsPlotOrderReversed)
                {
                    x = plotArea.X + plotArea.Width;
                    x = (((x - offset) - (gapSpace / 2f)) - barWidth) - 1f;
                }
                else
                {
                    x = plotArea.X + offset;
                    x = ((x + (gapSpace / 2f)) + 1f);
                }
                IList groupSeries = seriesCollection.method_19(axisGroup, new ChartTypeChart[] {charts});
                int index = seriesCollection.method_21(series, axisGroup, new ChartTypeChart[] {charts});
                // Returning on -1 inside the loop gives back whatever was already collected; at
                // the first category that is an empty list.
                if (index == -1)
                {
                    return list;
                }
                int seriesIndex = series.Index;
                // The stack position shifts the bar by one non-overlapped width, leftward when
                // reversed.
                if (objValueAxis.IsPlotOrderReversed)
                {
                    x -= index * (barWidth - overlapWidth);
                }
                else
                {
                    x += index * (barWidth - overlapWidth);
                }
                ArrayList currentBar = new ArrayList();
                if (point != null)
                {
                    double value = point.YValue;
                    double stackedValue = value;
                    double total = 0.0;
                    int other;
                    // Same-sign cumulative value and absolute category total as in
                    // LayoutPercentStackedSeries, from the same ordered group list.
                    if (value >= 0.0)
                    {
                        for (other = 0; other < index; other++)
                        {
                            DataPoint point2 = ((ChartSeries) groupSeries[other]).method_9().method_1(i);
                            if (point2 != null)
                            {
                                double otherValue = point2.YValue;
                                if (otherValue > 0.0)
                                {
                                    stackedValue += otherValue;
                                }
                            }
                        }
                    }
                    else
                    {
                        for (other = 0; other < index; other++)
                        {
                            DataPoint point3 = ((ChartSeries) groupSeries[other]).method_9().method_1(i);
                            if (point3 != null)
                            {
                                double otherValue = point3.YValue;
                                if (otherValue <= 0.0)
                                {
                                    stackedValue += otherValue;
                                }
                            }
                        }
                    }
                    for (int j = 0; j < groupSeries.Count; j++)
                    {
                        DataPoint point4 = ((ChartSeries) groupSeries[j]).method_9().method_1(i);
                        if (point4 != null)
                        {
                            double otherValue = point4.YValue;
                            total += Math.Abs(otherValue);
                        }
                    }
                    // Height, error bar, clipping, drawing and above-zero steps from here on match
                    // the percent layout, using this method's x and barWidth.
                    if ((total != 0.0) && (total != 0.0))
                    {
                        float barHeight = (((((float) Math.Abs(value)) * 100f) / ((float) total)) / ((float) (axis.MaxValue - axis.MinValue))) * plotArea.Height;
                        float stackTop = (((((float) Math.Abs(stackedValue)) * 100f) / ((float) total)) / ((float) (axis.MaxValue - axis.MinValue))) * plotArea.Height;
                        bool skipDraw = false;
                        if (barHeight == 0f)
                        {
                            skipDraw = true;
                        }
                        ErrorBar objTrendLine = series.method_3();
                        if ((objTrendLine != null) && (objTrendLine.DisplayType != ErrorBarDisplayType2.const_2))
                        {
                            PointF location = new PointF((x + (barWidth / 2f)), zeroY);
                            double minusValue = 0.0;
                            double plusValue = 0.0;
                            float minusHeight = 0f;
                            float plusHeight = 0f;
                            if (objTrendLine != null)
                            {
                                switch (objTrendLine.Type)
                                {
                                    case ErrorBarType2.const_0:
                                    {
                                        minusValue = (objTrendLine.MinusValue.Count > i) ? objTrendLine.method_2(objTrendLine.MinusValue[i]) : 0.0;
                                        plusValue = (objTrendLine.PlusValue.Count > i) ? objTrendLine.method_2(objTrendLine.PlusValue[i]) : 0.0;
                                        break;
                                    }
                                    case ErrorBarType2.const_1:
                                        minusValue = objTrendLine.Amount;
                                        plusValue = minusValue;
                                        break;

                                    case ErrorBarType2.const_2:
                                    {
                                        minusValue = (objTrendLine.Amount * value) / 100.0;
                                        plusValue = minusValue;
                                        break;
                                    }
                                }
                                plusValue = (plusValue * 100.0) / total;
                                minusValue = (minusValue * 100.0) / total;
                                minusHeight = (((float) minusValue) / ((float) (axis.MaxValue - axis.MinValue))) * plotArea.Height;
                                plusHeight = (((float) plusValue) / ((float) (axis.MaxValue - axis.MinValue))) * plotArea.Height;
                                if (!axis.IsPlotOrderReversed)
                                {
                                    if (value <= 0.0)
                                    {
                                        location.Y += stackTop;
                                    }
                                    else
                                    {
                                        location.Y -= stackTop;
                                    }
                                }
                                else if (value <= 0.0)
                                {
                                    location.Y -= stackTop;
                                }
                                else
                                {
                                    location.Y += stackTop;
                                }
                            }
                            objTrendLine.method_0(location, minusHeight, plusHeight);
                        }
                        if (!axis.IsPlotOrderReversed)
                        {
                            if (value < 0.0)
                            {
                                stackTop = (zeroY + stackTop) - barHeight;
                            }
                            else
                            {
                                stackTop = zeroY - stackTop;
                            }
                        }
                        else if (value < 0.0)
                        {
                            stackTop = zeroY - stackTop;
                        }
                        else
                        {
                            stackTop = (zeroY + stackTop) - barHeight;
                        }
                        // The rectangle is barHeight + 1 tall unless method_4 of the point reports
                        // IsVisible, in which case it is exactly barHeight.
                        if (point.method_4().IsVisible)
                        {
                            barHeight--;
                        }
                        RectangleF bounds = new RectangleF(x, stackTop, barWidth, barHeight + 1f);
                        RectangleF rect = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
                        if (bounds.Y < plotArea.Y)
                        {
                            bounds.Height -= plotArea.Y - bounds.Y;
                            bounds.Y = plotArea.Y;
                        }
                        if (bounds.Bottom > (plotArea.Bottom + 1))
                        {
                            bounds.Height -= bounds.Bottom - plotArea.Bottom;
                        }
                        if ((bounds.Right >= plotArea.X) && (bounds.Left <= plotArea.Right))
                        {
                            if (bounds.X < plotArea.X)
                            {
                                bounds.Width -= plotArea.X - bounds.X;
                                bounds.X = plotArea.X;
                            }
                            else if (bounds.Right > plotArea.Right)
                            {
                                bounds.Width -= bounds.Right - plotArea.Right;
                            }
                            // Bars visible for less than about a third of their width are skipped
                            // entirely, both drawing and reporting.
                            if ((bounds.Width + 1f) >= ((barWidth - 1f) / 3f))
                            {
                                if (!skipDraw)
                                {
                                    DrawDataPoint(graphics, point, bounds, zeroY, axis, plotArea);
                                }
                                object[] objArray;
                                bool isAbove;
                                if ((bounds.Y + (bounds.Height / 2f)) < zeroY)
                                {
                                    isAbove = true;
                                }
                                else
                                {
                                    if (value != 0.0)
                                    {
                                        isAbove = false;
                                    }
                                    else if (axis.IsPlotOrderReversed)
                                    {
                                        isAbove = false;
                                    }
                                    else
                                    {
                                        isAbove = true;
                                    }
                                }
                                (objArray = new object[5])[0] = seriesIndex;
                                objArray[1] = i;
                                objArray[2] = rect;
                                objArray[3] = objValueAxis;
                                objArray[4] = isAbove;
                                if (!point.imethod_0())
                                {
                                    list.Add(objArray);
                                }
                                if (series.HasSeriesLines)
                                {
                                    currentBar.Add(bounds);
                                    currentBar.Add(isAbove);
                                }
                            }
                        }
                    }
                }
                // Links this category's bar, if any, to the last category that produced one.
                AddSeriesLine(graphics, series, ref previousBar, currentBar);
            }
            return list;
        }
    }
}

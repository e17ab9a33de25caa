/*
 * Turns line-chart series into pixel points inside a plot rectangle and draws them, together with
 * the drop lines, high-low lines, up/down bars and error bars attached to the series.
 * DrawLineSeries handles ordinary category axes and hands date category axes to
 * DrawDateLineSeries. Both map each value to a Y offset from a baseline and keep a null wherever a
 * value is missing. Both draw the target series through DrawSeriesLines and then compare all
 * collected series category by category. Each returns label records of series index, point index,
 * location and category axis, which DrawDataLabels unpacks and passes to PositionDataLabel.
 * DrawCurvedSeries, with DrawScaledPolyline, CopyPointRange and the rectangle tests, splits a
 * point list where it leaves the bounds and passes a reduced tension for the pieces that reach
 * outside.
 */
using App.DrawingSurfaces;

namespace ChartRendering2
{
    internal partial struct BarChartLayout
    {
        /// <summary>
        /// Walks the point list once, buffering points into a segment and flushing a piece to
        /// imethod_7 whenever the line crosses out of or back into bounds. Every piece uses the
        /// same pen, which is disposed once all pieces have been passed on.
        /// </summary>
        private static void DrawCurvedSeries(IGraphicsContext graphics, ns44.ChartSeries targetSeries, System.Collections.ArrayList points, System.Drawing.Rectangle bounds)
        {
            System.Drawing.Pen pen = null;
            System.Drawing.Drawing2D.GraphicsPath curvePath = new System.Drawing.Drawing2D.GraphicsPath();
            // Only the converted array's length decides whether anything is drawn. The pieces
            // below are cut from the original points list, not from this array.
            System.Drawing.PointF[] pathPoints = PathHelper.smethod_4(points);
            if (pathPoints.Length > 1)
            {
                curvePath.AddCurve(pathPoints);
                // The curve path is used only to obtain the pen from the series' method_5 result.
                // The pen is shared by every call below.
                pen = targetSeries.method_5().method_12(curvePath);
                // Pieces holding an outside point go through DrawScaledPolyline starting from 0.3,
                // which may lower it further. Inside pieces pass 0.5 straight through.
                float scaledTension = 0.3F;
                float tension = 0.5F;
                // With one or two points there is nothing to split, so the whole list goes out in
                // one call.
                if (points.Count < 3)
                {
                    graphics.imethod_7(pen, ToPointArray(points), tension);
                }
                else
                {
                    // The segment buffers the current piece. The two flags record whether it has
                    // picked up an outside or an inside point since it was last flushed.
                    System.Collections.ArrayList segment = new System.Collections.ArrayList();
                    bool hasOutsidePoint = false;
                    bool hasInsidePoint = false;
                    for (int i = 0; i < points.Count; i++)
                    {
                        System.Drawing.PointF point = (System.Drawing.PointF)points[i];
                        // Drops a point whose X and Y both lie within 0.5 of the previous list
                        // entry. For example, (10.2, 5.0) after (10, 5.3) is skipped. The
                        // comparison is against points[i-1] even when that entry was itself
                        // skipped.
                        if ((i > 0) && (System.Math.Abs((float)(point.X - (((System.Drawing.PointF)points[i - 1]).X))) < 0.5F) && (System.Math.Abs((float)(point.Y - (((System.Drawing.PointF)points[i - 1]).Y))) < 0.5F))
                        {
                            continue;
                        }
                        segment.Add(point);
                        // Once three points are buffered, the last two steps are compared. With
                        // first (0,0), middle (10,1) and point (11,20), the slope is 19 and the
                        // rise ratio is 19/1 = 19. Both limits are passed, so the point goes on to
                        // the boundary test.
                        if (segment.Count >= 3)
                        {
                            System.Drawing.PointF first = (System.Drawing.PointF)segment[segment.Count - 3];
                            System.Drawing.PointF middle = (System.Drawing.PointF)segment[segment.Count - 2];
                            float previousSlope = (middle.Y - ((float)first.Y)) / (middle.X - ((float)first.X));
                            float slope = (point.Y - ((float)middle.Y)) / (point.X - ((float)middle.X));
                            float previousRise = middle.Y - ((float)first.Y);
                            float rise = point.Y - ((float)middle.Y);
                            if ((System.Math.Abs(slope) < 2F) || ((rise / previousRise) < 8F))
                            {
                                // Gentle or non-accelerating steps stay in the buffer, but they
                                // skip the boundary test and leave both flags unchanged.
                                continue;
                            }
                        }
                        bool isOutside = IsOutsideRectangle(point, bounds);
                        if (isOutside)
                        {
                            // A split happens only when an outside point follows an inside one. An
                            // outside point with no earlier inside point just sets the flag below.
                            if (hasInsidePoint)
                            {
                                // The current outside point sits at Count-1, so splitIndex is the
                                // buffered point just before it. With buffer [a,b,c,d] and d
                                // outside, splitIndex is 2.
                                int splitIndex = (segment.Count - 1) - 1;
                                // Absorbs every following outside point into the same piece. The
                                // decrement at the end makes the for-loop increment land on the
                                // inside point that stopped the scan, so that point is processed
                                // normally.
                                i++;
                                while (i < points.Count)
                                {
                                    System.Drawing.PointF nextPoint = (System.Drawing.PointF)points[i];
                                    if (!IsOutsideRectangle(nextPoint, bounds))
                                    {
                                        break;
                                    }
                                    segment.Add(nextPoint);
                                    i++;
                                }
                                i--;
                                // A two-point buffer, or an outside point right after the buffer's
                                // first point, leaves no inside part worth drawing separately, so
                                // everything takes the scaled path.
                                if ((segment.Count == 2) || (splitIndex == 0))
                                {
                                    DrawScaledPolyline(graphics, pen, ToPointArray(segment), scaledTension);
                                    // Restarting from the last drawn point keeps the next piece
                                    // joined to this one.
                                    System.Drawing.PointF lastPoint = (System.Drawing.PointF)segment[segment.Count - 1];
                                    segment.Clear();
                                    segment.Add(lastPoint);
                                    hasOutsidePoint = false;
                                    hasInsidePoint = false;
                                }
                                else if (segment.Count > 2)
                                {
                                    // Both ranges include splitIndex, so the two pieces meet
                                    // there. With [a,b,c,d,e] and d, e outside, a,b,c go out at
                                    // tension 0.5 and c,d,e are scaled.
                                    graphics.imethod_7(pen, CopyPointRange(segment, 0, splitIndex), tension);
                                    DrawScaledPolyline(graphics, pen, CopyPointRange(segment, splitIndex, segment.Count - 1), scaledTension);
                                    System.Drawing.PointF lastPoint = (System.Drawing.PointF)segment[segment.Count - 1];
                                    segment.Clear();
                                    // The buffer restarts from the last collected outside point.
                                    segment.Add(lastPoint);
                                    hasOutsidePoint = false;
                                    hasInsidePoint = false;
                                }
                            }
                        }
                        else if (hasOutsidePoint)
                        {
                            // The buffer already ends with this inside point, so the outside run
                            // is drawn up to it. The buffer then restarts from the same point,
                            // joining the two pieces.
                            DrawScaledPolyline(graphics, pen, ToPointArray(segment), scaledTension);
                            segment.Clear();
                            segment.Add(point);
                            hasOutsidePoint = false;
                            hasInsidePoint = false;
                        }
                        // The flags are set after any flush, so a restarted buffer's flag
                        // describes the point it restarted from.
                        if (isOutside)
                        {
                            hasOutsidePoint = true;
                        }
                        else
                        {
                            hasInsidePoint = true;
                        }
                    }
                    // A leftover single point is not drawn. Leftovers that went outside get the
                    // scaled tension.
                    if (segment.Count > 1)
                    {
                        if (hasOutsidePoint)
                        {
                            DrawScaledPolyline(graphics, pen, ToPointArray(segment), scaledTension);
                        }
                        else
                        {
                            graphics.imethod_7(pen, ToPointArray(segment), tension);
                        }
                    }
                }
                // Guards the case where method_12 returned no pen.
                if (pen != null)
                {
                    pen.Dispose();
                }
                return;
            }
        }

        /// <summary>
        /// Finds the bounding box of the points, takes the larger of the smethod_26 results for its
        /// width and height, and shrinks the tension when that value exceeds 4. For an empty array,
        /// all extents stay 0.
        /// </summary>
        private static void DrawScaledPolyline(IGraphicsContext graphics, System.Drawing.Pen pen, System.Drawing.PointF[] points, float tension)
        {
            float minX = 0F;
            float maxX = 0F;
            float minY = 0F;
            float maxY = 0F;
            for (int i = 0; i < points.Length; i++)
            {
                if (i == 0)
                {
                    minX = points[i].X;
                    maxX = minX;
                    minY = points[i].Y;
                    maxY = minY;
                }
                else
                {
                    if (points[i].X < minX)
                    {
                        minX = points[i].X;
                    }
                    if (points[i].X > maxX)
                    {
                        maxX = points[i].X;
                    }
                    if (points[i].Y < minY)
                    {
                        minY = points[i].Y;
                    }
                    if (points[i].Y > maxY)
                    {
                        maxY = points[i].Y;
                    }
                }
            }
            int xMagnitude = ChartRendering.Helpers.MathHelper.smethod_26((float)(maxX - minX));
            int yMagnitude = ChartRendering.Helpers.MathHelper.smethod_26((float)(maxY - minY));
            int magnitude = (xMagnitude > yMagnitude) ? xMagnitude : yMagnitude;
            // Each step above 4 divides the tension by ten. At 6, for example, 0.3 becomes 0.3 ×
            // 10^-2 = 0.003. At 4 or below the tension is passed unchanged.
            if (magnitude > 4)
            {
                tension *= (float)System.Math.Pow(10, (double)(4 - magnitude));
            }
            graphics.imethod_7(pen, points, tension);
        }

        /// <summary>
        /// Copies entries startIndex through endIndex, both inclusive, into a new array. Calling it
        /// with (list, 2, 4) yields the three points at indexes 2, 3 and 4. endIndex must be below
        /// the list's count.
        /// </summary>
        private static System.Drawing.PointF[] CopyPointRange(System.Collections.IList points, int startIndex, int endIndex)
        {
            System.Drawing.PointF[] range = new System.Drawing.PointF[(endIndex - startIndex) + 1];
            for (int i = startIndex; i <= endIndex; i++)
            {
                range[i - startIndex] = (System.Drawing.PointF)points[i];
            }
            return range;
        }

        private static bool IsOutsideRectangle(System.Drawing.PointF point, System.Drawing.Rectangle rectangle)
        {
            // The integer rectangle is widened to floats so fractional point coordinates compare
            // exactly.
            System.Drawing.RectangleF bounds = new System.Drawing.RectangleF((float)rectangle.X, (float)rectangle.Y, (float)rectangle.Width, (float)rectangle.Height);
            return IsOutsideRectangleF(point, bounds);
        }

        private static bool IsOutsideRectangleF(System.Drawing.PointF point, System.Drawing.RectangleF rectangle)
        {
            // A point is inside when X lies in [X, Right] and Y lies in [Y, Bottom], with every
            // edge inclusive. For rectangle (0,0,100,50), (100,50) is inside and (100.1,20) is
            // outside.
            return (((!((point.X < rectangle.X) | (point.X > rectangle.Right)) && (!(point.Y < rectangle.Y) && (point.Y <= rectangle.Bottom))) ? false : true));
        }

        /// <summary>
        /// Maps every line series in the target's axis group to pixel points, but keeps the
        /// non-target series only when the target has high-low lines or up/down bars. The error
        /// bars, drop lines and label records are produced for the target alone. Returns object[]
        /// label records for DrawDataLabels.
        /// </summary>
        internal static System.Collections.ArrayList DrawLineSeries(IGraphicsContext graphics, ns44.ChartSeries targetSeries, System.Drawing.Rectangle plotArea, float baseline, double baseValue, int pointCount)
        {
            ns44.ChartModel chart = targetSeries.Chart;
            Aspose.Cells.Render.ChartTypeChart[] lineTypes = new Aspose.Cells.Render.ChartTypeChart[] { Aspose.Cells.Render.ChartTypeChart.Line, Aspose.Cells.Render.ChartTypeChart.LineWithDataMarkers };
            App.Rendering.AxisGroup axisGroup = targetSeries.method_20();
            ns44.ChartAxis categoryAxis;
            ns44.ChartAxis valueAxis;
            // The axis group selects either the method_1/method_9 axis pair or the
            // method_2/method_10 pair.
            if (axisGroup == App.Rendering.AxisGroup.const_0)
            {
                categoryAxis = chart.method_1();
                valueAxis = chart.method_9();
            }
            else
            {
                categoryAxis = chart.method_2();
                valueAxis = chart.method_10();
            }
            // Date category axes use their own spacing, so the whole job moves to
            // DrawDateLineSeries before anything else is computed.
            if (categoryAxis.CategoryType == App.Rendering.AxisCategoryType.const_2)
            {
                return DrawDateLineSeries(graphics, targetSeries, plotArea, baseline, baseValue);
            }
            ns44.SeriesCollection series = chart.method_7();
            _ = series.Count;
            // GapWidth as a fraction, so 150 gives 1.5. It is used only for the up/down bar width.
            float gapRatio = ((float)targetSeries.GapWidth) / 100F;
            // On a logarithmic axis the range ends and the base value all pass through method_9
            // before any offset is computed.
            double maxValue = valueAxis.IsLogarithmic ? valueAxis.method_9(valueAxis.MaxValue) : valueAxis.MaxValue;
            double minValue = valueAxis.IsLogarithmic ? valueAxis.method_9(valueAxis.MinValue) : valueAxis.MinValue;
            baseValue = valueAxis.IsLogarithmic ? valueAxis.method_9(baseValue) : baseValue;
            bool hasDropLines = targetSeries.HasDropLines;
            ns44.BorderFormat dropLines = targetSeries.method_12();
            ns44.BorderFormat highLowLines = targetSeries.method_13();
            ns44.BarFormat upBars = targetSeries.method_15();
            ns44.BarFormat downBars = targetSeries.method_16();
            System.Collections.ArrayList labelInfos = new System.Collections.ArrayList();
            float categoryCount = 0F;
            int maxCategory = pointCount;
            // When bool_12 is set, the axis maximum replaces pointCount for spacing only. The
            // point loop below still runs pointCount times.
            if (categoryAxis.bool_12)
            {
                maxCategory = (int)categoryAxis.MaxValue;
            }
            // When points sit on the ticks, n points span n-1 intervals, so the first sits at the
            // left edge and the last at the right. For example, width 600 with 4 points gives 3
            // intervals of 200. A single point gives 0 intervals, which is raised to 1 to avoid a
            // zero divisor. bool_17 adds half an interval.
            if (!categoryAxis.AxisBetweenCategories && !chart.IsDataTableShown)
            {
                categoryCount = (float)(maxCategory - 1);
                if (categoryCount == 0F)
                {
                    categoryCount = 1F;
                }
                if (categoryAxis.bool_17)
                {
                    categoryCount += 0.5F;
                }
            }
            else
            {
                // Between-category placement gives each point its own slot. Four points in width
                // 600 give slots of 150.
                categoryCount = maxCategory;
            }
            double categoryWidth = ((double)plotArea.Width) / ((double)categoryCount);
            System.Collections.ArrayList seriesPoints = new System.Collections.ArrayList();
            System.Collections.ArrayList targetPoints = new System.Collections.ArrayList();
            // Every line series of the group is visited, so index j lines up across series for the
            // per-category pass below.
            System.Collections.IList lineSeries = series.method_19(axisGroup, lineTypes);
            for (int i = 0; i < lineSeries.Count; i++)
            {
                ns44.ChartSeries currentSeries = (ns44.ChartSeries)lineSeries[i];
                // With method_33 set, only the target is kept. Without high-low lines or up/down
                // bars, other series contribute nothing and are skipped too.
                if (chart.method_33() && !currentSeries.Equals(targetSeries))
                {
                    continue;
                }
                if (!targetSeries.HasUpDownBars && !targetSeries.vmethod_0() && !currentSeries.Equals(targetSeries))
                {
                    continue;
                }
                // method_21 runs for each series that passes the filters, before its points are
                // built.
                series.method_21(currentSeries, axisGroup, lineTypes);
                int seriesIndex = currentSeries.Index;
                // Receives exactly one entry per index j, either a point or null.
                System.Collections.ArrayList points = new System.Collections.ArrayList();
                ns44.DataPointCollection dataPoints = currentSeries.method_9();
                for (int j = 0; j < pointCount; j++)
                {
                    ns44.DataPoint dataPoint = dataPoints.method_1(j);
                    if ((dataPoint != null) && !dataPoint.imethod_0())
                    {
                        // Tick placement with width 200 puts j = 0..3 at 1, 201, 401 and 601
                        // before the plot's left edge is added. Between-category placement adds
                        // half a slot, centring each point.
                        double x = ((float)categoryWidth * ((float)j)) + 1F;
                        if (categoryAxis.AxisBetweenCategories || chart.IsDataTableShown)
                        {
                            x += (float)(categoryWidth / 2.0);
                        }
                        // A reversed category axis measures the same distance from the right edge
                        // instead.
                        if (categoryAxis.IsPlotOrderReversed)
                        {
                            x = (plotArea.X + plotArea.Width) - x;
                        }
                        else
                        {
                            x = plotArea.X + x;
                        }
                        double y = baseline;
                        double yValue = dataPoint.YValue;
                        // The value's distance from the base as a share of the axis range, in
                        // pixels. With range 0..100, height 400, base 0 and value 25, the offset
                        // is 100, so Y ends up 100 above the baseline.
                        double offset = (((yValue - baseValue)) / ((double)(maxValue - minValue))) * plotArea.Height;
                        ns44.ErrorBar errorBar = targetSeries.method_3();
                        // Error bars are placed only for the target series' own points, and not
                        // when DisplayType is const_2.
                        if (((errorBar) != null) && (currentSeries.Equals(targetSeries) && (errorBar.DisplayType != App.Rendering.ErrorBarDisplayType2.const_2)))
                        {
                            System.Drawing.PointF errorBarOrigin = new System.Drawing.PointF((float)x, baseline);
                            double minusAmount = 0.0;
                            double plusAmount = 0.0;
                            double amount = 0.0;
                            float minusLength = 0F;
                            float plusLength = 0F;
                            switch (errorBar.Type)
                            {
                                case App.Rendering.ErrorBarType2.const_0:
                                    // Per-point amounts come from the MinusValue and PlusValue
                                    // lists. Indexes past either list's end count as 0.
                                    amount = ((errorBar.MinusValue.Count > j) ? errorBar.method_2(errorBar.MinusValue[j]) : 0.0);
                                    minusAmount = amount;
                                    amount = ((errorBar.PlusValue.Count > j) ? errorBar.method_2(errorBar.PlusValue[j]) : 0.0);
                                    plusAmount = amount;
                                    break;

                                case App.Rendering.ErrorBarType2.const_1:
                                    minusAmount = errorBar.Amount;
                                    plusAmount = minusAmount;
                                    break;

                                case App.Rendering.ErrorBarType2.const_2:
                                    // In the percentage case the plus amount equals the minus
                                    // amount, as in the other two cases, which pass equal
                                    // signs.
                                    minusAmount = (errorBar.Amount * yValue) / 100.0;
                                    plusAmount = minusAmount;
                                    break;
                            }
                            // Amounts scale like the point offset. An amount of 5 on a range of
                            // 100 with height 400 gives 20 pixels.
                            minusLength = (((float)minusAmount) / ((float)(maxValue - minValue))) * plotArea.Height;
                            plusLength = (((float)plusAmount) / ((float)(maxValue - minValue))) * plotArea.Height;
                            // The origin starts at the baseline and shifts by the same offset as Y
                            // below, so the bar is anchored at the data point.
                            if (!valueAxis.IsPlotOrderReversed)
                            {
                                errorBarOrigin.Y -= (float)offset;
                            }
                            else
                            {
                                errorBarOrigin.Y += (float)offset;
                            }
                            errorBar.method_0(errorBarOrigin, minusLength, plusLength);
                        }
                        // Pixel Y grows downward, so larger values move up unless the value axis
                        // is reversed.
                        if (!valueAxis.IsPlotOrderReversed)
                        {
                            y -= offset;
                        }
                        else
                        {
                            y += offset;
                        }
                        System.Drawing.PointF item = new System.Drawing.PointF((float)x, (float)y);
                        points.Add(item);
                        if (currentSeries.Equals(targetSeries))
                        {
                            if (hasDropLines)
                            {
                                // A vertical line from the point down to the baseline at the same
                                // X.
                                dropLines.method_7((float)x, (float)y, (float)x, baseline);
                            }
                            targetPoints.Add(item);
                            // DrawDataLabels reads this record by position: series index, point
                            // index, location, axis.
                            object[] values = new object[] { seriesIndex, j, item, categoryAxis };
                            // Points for which imethod_6 is true still get drawn, but receive no
                            // label record.
                            if (!dataPoint.imethod_6())
                            {
                                labelInfos.Add(values);
                            }
                        }
                        continue;
                    }
                    // The null keeps index k meaning the same category in every series list, which
                    // the per-category pass depends on. The target list gets a matching null.
                    points.Add(null);
                    if (currentSeries.Equals(targetSeries))
                    {
                        targetPoints.Add(null);
                    }
                }
                // The count includes nulls, so a series with gaps can still reach DrawSeriesLines.
                if (currentSeries.Equals(targetSeries) && (points.Count > 1))
                {
                    DrawSeriesLines(graphics, targetSeries, points, plotArea);
                }
                seriesPoints.Add(points);
            }
            // For each category, looks across all collected series at the point in that slot to
            // find the highest and lowest Y and the Y of the first and last series.
            if (!chart.method_33())
            {
                for (int k = 0; k < pointCount; k++)
                {
                    bool hasMax = false;
                    bool hasMin = false;
                    float maxY = 0F;
                    float minY = 0F;
                    float categoryX = 0F;
                    bool hasFirst = false;
                    bool hasLast = false;
                    float firstY = 0F;
                    float lastY = 0F;
                    for (int m = 0; m < seriesPoints.Count; m++)
                    {
                        System.Collections.ArrayList points = (System.Collections.ArrayList)seriesPoints[m];
                        if ((points.Count <= k) || (points[k] == null))
                        {
                            continue;
                        }
                        System.Drawing.PointF point = (System.Drawing.PointF)points[k];
                        categoryX = point.X;
                        // The first present point seeds maxY. The second fixes the max/min order.
                        // Later points only widen the span. hasMin therefore needs at least two
                        // present points.
                        if (!hasMax)
                        {
                            maxY = point.Y;
                            hasMax = true;
                        }
                        else if (!hasMin)
                        {
                            if (maxY < point.Y)
                            {
                                minY = maxY;
                                maxY = point.Y;
                                hasMin = true;
                            }
                            else
                            {
                                minY = point.Y;
                                hasMin = true;
                            }
                        }
                        else
                        {
                            if (maxY < point.Y)
                            {
                                maxY = point.Y;
                            }
                            if (minY > point.Y)
                            {
                                minY = point.Y;
                            }
                        }
                        // firstY comes only from series 0 and lastY only from the last series. A
                        // gap in either leaves its flag false. With a single series, index 0 takes
                        // the first branch, so hasLast stays false and no bar is drawn.
                        if (m == 0)
                        {
                            firstY = point.Y;
                            hasFirst = true;
                        }
                        else if (m == (seriesPoints.Count - 1))
                        {
                            lastY = point.Y;
                            hasLast = true;
                        }
                    }
                    if (targetSeries.vmethod_0() && (hasMax && hasMin))
                    {
                        // A vertical line at the X of the last present point, spanning the pixel
                        // extremes.
                        highLowLines.method_7(categoryX, maxY, categoryX, minY);
                    }
                    if (targetSeries.HasUpDownBars && (hasFirst && hasLast))
                    {
                        // The category width shrinks by the gap ratio. For example, 200 / (1 +
                        // 1.5) = 80 pixels.
                        int barWidth = (int)(categoryWidth / ((double)(1F + gapRatio)));
                        System.Drawing.RectangleF barBounds = new System.Drawing.RectangleF();
                        // A firstY at or above lastY on the surface picks the downBars format;
                        // otherwise upBars is used. Either way the rectangle spans the two Y
                        // values and is centred on categoryX.
                        if (firstY <= lastY)
                        {
                            barBounds.Width = barWidth;
                            barBounds.Height = lastY - firstY;
                            barBounds.X = categoryX - (barBounds.Width / 2F);
                            barBounds.Y = firstY;
                            ArrangeLegend(graphics, downBars, barBounds);
                        }
                        else
                        {
                            barBounds.Width = barWidth;
                            barBounds.Height = firstY - lastY;
                            barBounds.X = categoryX - (barBounds.Width / 2F);
                            barBounds.Y = lastY;
                            ArrangeLegend(graphics, upBars, barBounds);
                        }
                    }
                }
            }
            if (!chart.method_33())
            {
                // Receives the target's points in data order, with nulls where values were
                // missing.
                ErrorBarLayout.ApplyPointLocations(graphics, targetSeries, targetPoints, plotArea);
            }
            return labelInfos;
        }

        /// <summary>
        /// Works out the label's box from its measured size, the chosen position and a gap that
        /// grows with the marker or bubble. It then stores the box and hands rectangle_0 on to
        /// LabelLayout.smethod_1.
        /// </summary>
        internal static void PositionDataLabel(IGraphicsContext graphics, ns44.ChartAxis axis, int seriesIndex, int pointIndex, System.Drawing.PointF location, int maxWidth)
        {
            ns44.SeriesCollection series = axis.Chart.method_7();
            ns44.ChartSeries labelSeries = series.method_9(seriesIndex);
            ns44.DataPoint dataPoint = labelSeries.method_9().method_1(pointIndex);
            ns44.DataLabel dataLabel = dataPoint.method_6();
            System.Drawing.SizeF labelSize = LabelLayout.smethod_0(graphics, axis, series, seriesIndex, pointIndex, maxWidth);
            float x = 0F;
            float y = 0F;
            // The gap starts at 4 and adds half the bubble size for bubble types, or the half
            // marker size truncated to an integer when MarkerStyle is not const_5. A marker size
            // of 7 adds 3, giving 7.
            float offset = 4F;
            if ((labelSeries.Type == Aspose.Cells.Render.ChartTypeChart.Bubble) || (labelSeries.Type == Aspose.Cells.Render.ChartTypeChart.Bubble3D))
            {
                offset += dataPoint.float_0 / 2F;
            }
            else if (dataPoint.method_5().MarkerStyle != App.Rendering.MarkerStyle.const_5)
            {
                offset += (int)(dataPoint.method_5().MarkerSize / 2F);
            }
            App.Rendering.LabelPosition position = dataLabel.vmethod_0();
            // The const_9 position is replaced by the default smethod_9 gives for the series type.
            if (position == App.Rendering.LabelPosition.const_9)
            {
                position = LabelLayout.smethod_9(series.method_9(seriesIndex).Type);
            }
            switch (position)
            {
                case App.Rendering.LabelPosition.const_1:
                    // Centres the box on the point.
                    x = location.X - (labelSize.Width / 2F);
                    y = location.Y - (labelSize.Height / 2F);
                    break;

                case App.Rendering.LabelPosition.const_5:
                    // Puts the box above the point. With location (100,200), size 40×20 and gap 7,
                    // x is 80 and y is 173 minus int_0.
                    x = location.X - (labelSize.Width / 2F);
                    y = (location.Y - labelSize.Height) - offset;
                    y -= LabelLayout.int_0;
                    break;

                case App.Rendering.LabelPosition.const_6:
                    // Puts the box below the point, starting the gap plus int_0 under it.
                    x = location.X - (labelSize.Width / 2F);
                    y = location.Y + offset;
                    y += LabelLayout.int_0;
                    break;

                case App.Rendering.LabelPosition.const_7:
                    // Puts the box left of the point. A shown legend key pushes it a further int_0
                    // left.
                    x = (location.X - labelSize.Width) - offset;
                    y = location.Y - (labelSize.Height / 2F);
                    if (dataLabel.IsLegendKeyShown)
                    {
                        x -= LabelLayout.int_0;
                    }
                    break;

                default:
                    // Any other position puts the box right of the point, pushed a further int_0
                    // right when a legend key is shown.
                    x = location.X + offset;
                    y = location.Y - (labelSize.Height / 2F);
                    if (dataLabel.IsLegendKeyShown)
                    {
                        x += LabelLayout.int_0;
                        break;
                    }
                    break;
            }
            // The corner goes through smethod_8 and the size through smethod_6 before being stored
            // as rectangle_1.
            dataLabel.method_0().rectangle_1 = new System.Drawing.Rectangle(ChartRendering.Helpers.MathHelper.smethod_8(x), ChartRendering.Helpers.MathHelper.smethod_8(y), ChartRendering.Helpers.MathHelper.smethod_6(labelSize.Width), ChartRendering.Helpers.MathHelper.smethod_6(labelSize.Height));
            dataLabel.method_0().method_11();
            // smethod_1 receives rectangle_0 as it stands after method_11 has run.
            LabelLayout.smethod_1(graphics, axis, series, seriesIndex, pointIndex, dataLabel.method_0().rectangle_0);
        }

        /// <summary>
        /// Unpacks each record built by the series methods, in the same index order. An empty list
        /// does nothing.
        /// </summary>
        internal static void DrawDataLabels(IGraphicsContext graphics, ns44.ChartModel chart, System.Collections.ArrayList labelInfos)
        {
            for (int i = 0; i < labelInfos.Count; i++)
            {
                object[] labelInfo = (object[])labelInfos[i];
                int seriesIndex = (int)labelInfo[0];
                int pointIndex = (int)labelInfo[1];
                System.Drawing.PointF location = (System.Drawing.PointF)labelInfo[2];
                ns44.ChartAxis axis = (ns44.ChartAxis)labelInfo[3];
                // Labels are limited to a fifth of the chart width, so a 500-wide chart allows
                // 100.
                int maxWidth = (int)(chart.Width * 0.2F);
                PositionDataLabel(graphics, axis, seriesIndex, pointIndex, location, maxWidth);
            }
        }

        /// <summary>
        /// Like DrawLineSeries, but X comes from date categories scaled in base units. Each series'
        /// points are kept sorted by X rather than in source order. Every target point gets a label
        /// record.
        /// </summary>
        private static System.Collections.ArrayList DrawDateLineSeries(IGraphicsContext graphics, ns44.ChartSeries targetSeries, System.Drawing.Rectangle plotArea, float baseline, double baseValue)
        {
            ns44.ChartModel chart = targetSeries.Chart;
            Aspose.Cells.Render.ChartTypeChart[] lineTypes = new Aspose.Cells.Render.ChartTypeChart[] { Aspose.Cells.Render.ChartTypeChart.Line, Aspose.Cells.Render.ChartTypeChart.LineWithDataMarkers };
            App.Rendering.AxisGroup axisGroup = targetSeries.method_20();
            ns44.SeriesCollection series = chart.method_7();
            _ = series.Count;
            float gapRatio = ((float)targetSeries.GapWidth) / 100F;
            ns44.ChartAxis categoryAxis = null;
            ns44.ChartAxis valueAxis = null;
            System.Collections.ArrayList categories = null;
            if (axisGroup == App.Rendering.AxisGroup.const_0)
            {
                categoryAxis = chart.method_1();
                valueAxis = chart.method_9();
                // Categories come from smethod_79 on the primary (method_0) or secondary
                // (method_2) collection, matching the chosen axis pair.
                categories = SeriesValueHelper.smethod_79(chart.method_7().method_0(), chart.vmethod_0());
            }
            else
            {
                categoryAxis = chart.method_2();
                valueAxis = chart.method_10();
                categories = SeriesValueHelper.smethod_79(chart.method_7().method_2(), chart.vmethod_0());
            }
            double maxValue = valueAxis.IsLogarithmic ? valueAxis.method_9(valueAxis.MaxValue) : valueAxis.MaxValue;
            double minValue = valueAxis.IsLogarithmic ? valueAxis.method_9(valueAxis.MinValue) : valueAxis.MinValue;
            baseValue = valueAxis.IsLogarithmic ? valueAxis.method_9(baseValue) : baseValue;
            bool hasDropLines = targetSeries.HasDropLines;
            ns44.BorderFormat dropLines = targetSeries.method_12();
            ns44.BorderFormat highLowLines = targetSeries.method_13();
            ns44.BarFormat upBars = targetSeries.method_15();
            ns44.BarFormat downBars = targetSeries.method_16();
            // The category count, not a passed point count, bounds the point loop and the
            // per-category pass.
            int count = categories.Count;
            App.Rendering.ScaleUnit baseUnitScale = categoryAxis.BaseUnitScale;
            int minCategory = (int)categoryAxis.MinValue;
            int maxCategory = (int)categoryAxis.MaxValue;
            float unitCount = 0F;
            // Unit spacing comes from smethod_30 over the axis range. Tick placement raises a zero
            // result to 1 and adds half a unit when bool_17 is set. Between placement adds one
            // whole unit.
            if (!categoryAxis.AxisBetweenCategories && !chart.IsDataTableShown)
            {
                unitCount = AxisScaleHelper2.smethod_30(baseUnitScale, maxCategory, minCategory, chart.vmethod_0());
                if (unitCount == 0F)
                {
                    unitCount = 1F;
                }
                if (categoryAxis.bool_17)
                {
                    unitCount += 0.5F;
                }
            }
            else
            {
                unitCount = AxisScaleHelper2.smethod_30(baseUnitScale, maxCategory, minCategory, chart.vmethod_0()) + 1;
            }
            double unitWidth = ((double)plotArea.Width) / ((double)unitCount);
            // Overwritten for every valid point, so the up/down bars use the value from the last
            // valid point of the last series. It stays 0, giving zero-width bars, when no point is
            // valid.
            double majorUnitWidth = 0.0;
            System.Collections.ArrayList seriesPoints = new System.Collections.ArrayList();
            System.Collections.ArrayList labelInfos = new System.Collections.ArrayList();
            System.Collections.ArrayList targetPoints = new System.Collections.ArrayList();
            System.Collections.IList lineSeries = new System.Collections.ArrayList();
            // Other series are gathered only when high-low lines or up/down bars need them.
            // Otherwise the list holds just the target.
            if (!chart.method_33() && (targetSeries.vmethod_0() || targetSeries.HasUpDownBars))
            {
                lineSeries = series.method_19(axisGroup, lineTypes);
            }
            else
            {
                lineSeries.Add(targetSeries);
            }
            for (int i = 0; i < lineSeries.Count; i++)
            {
                ns44.ChartSeries currentSeries = (ns44.ChartSeries)lineSeries[i];
                // Unlike DrawLineSeries, method_21 runs for every listed series, including ones
                // skipped just below.
                series.method_21(currentSeries, axisGroup, lineTypes);
                int seriesIndex = currentSeries.Index;
                if (chart.method_33() && !currentSeries.Equals(targetSeries))
                {
                    continue;
                }
                if (!targetSeries.HasUpDownBars && !targetSeries.vmethod_0() && !currentSeries.Equals(targetSeries))
                {
                    continue;
                }
                System.Collections.ArrayList points = new System.Collections.ArrayList();
                ns44.DataPointCollection dataPoints = currentSeries.method_9();
                for (int j = 0; j < count; j++)
                {
                    ns44.DataPoint dataPoint = dataPoints.method_1(j);
                    if ((dataPoint != null) && !dataPoint.imethod_0())
                    {
                        // Category text is parsed as an integer, so text that is not an integer
                        // throws a FormatException.
                        int category = int.Parse(categories[j].ToString());
                        // The category is first adjusted by smethod_33. Its distance from
                        // minCategory, as returned by smethod_30, then sets the X offset in unit
                        // widths.
                        category = AxisScaleHelper2.smethod_33(baseUnitScale, category, chart.vmethod_0());
                        int unitOffset = AxisScaleHelper2.smethod_30(baseUnitScale, category, minCategory, chart.vmethod_0());
                        double offsetX = unitWidth * unitOffset;
                        // The span from the category to the smethod_32 result for the major unit,
                        // measured by smethod_30 and converted to pixels.
                        majorUnitWidth = unitWidth * AxisScaleHelper2.smethod_30(baseUnitScale, AxisScaleHelper2.smethod_32(categoryAxis.BaseUnitScale, categoryAxis.MajorUnitScale, (int)categoryAxis.MajorUnit, category, chart.vmethod_0()), category, chart.vmethod_0());
                        if (categoryAxis.AxisBetweenCategories || chart.IsDataTableShown)
                        {
                            offsetX += (float)(unitWidth / 2.0);
                        }
                        double x = 0.0;
                        if (categoryAxis.IsPlotOrderReversed)
                        {
                            x = (plotArea.X + plotArea.Width) - offsetX;
                        }
                        else
                        {
                            x = plotArea.X + offsetX;
                        }
                        double y = baseline;
                        double yValue = dataPoint.YValue;
                        double offset = (((yValue - baseValue)) / ((double)(maxValue - minValue))) * plotArea.Height;
                        ns44.ErrorBar errorBar = targetSeries.method_3();
                        if (((errorBar) != null) && (currentSeries.Equals(targetSeries) && (errorBar.DisplayType != App.Rendering.ErrorBarDisplayType2.const_2)))
                        {
                            System.Drawing.PointF errorBarOrigin = new System.Drawing.PointF((float)x, baseline);
                            double minusAmount = 0.0;
                            double plusAmount = 0.0;
                            double amount = 0.0;
                            float minusLength = 0F;
                            float plusLength = 0F;
                            switch (errorBar.Type)
                            {
                                case App.Rendering.ErrorBarType2.const_0:
                                    amount = ((errorBar.MinusValue.Count > j) ? errorBar.method_2(errorBar.MinusValue[j]) : 0.0);
                                    minusAmount = amount;
                                    amount = ((errorBar.PlusValue.Count > j) ? errorBar.method_2(errorBar.PlusValue[j]) : 0.0);
                                    plusAmount = amount;
                                    break;

                                case App.Rendering.ErrorBarType2.const_1:
                                    minusAmount = errorBar.Amount;
                                    plusAmount = minusAmount;
                                    break;

                                case App.Rendering.ErrorBarType2.const_2:
                                    minusAmount = (errorBar.Amount * yValue) / 100.0;
                                    plusAmount = minusAmount;
                                    break;
                            }
                            minusLength = (((float)minusAmount) / ((float)(maxValue - minValue))) * plotArea.Height;
                            plusLength = (((float)plusAmount) / ((float)(maxValue - minValue))) * plotArea.Height;
                            if (!valueAxis.IsPlotOrderReversed)
                            {
                                errorBarOrigin.Y -= (float)offset;
                            }
                            else
                            {
                                errorBarOrigin.Y += (float)offset;
                            }
                            errorBar.method_0(errorBarOrigin, minusLength, plusLength);
                        }
                        if (!valueAxis.IsPlotOrderReversed)
                        {
                            y -= offset;
                        }
                        else
                        {
                            y += offset;
                        }
                        System.Drawing.PointF item = new System.Drawing.PointF((float)x, (float)y);
                        // Sorted insertion orders the list by X rather than by source order.
                        // Positions in this list therefore no longer follow j.
                        if (points.Count == 0)
                        {
                            points.Add(item);
                        }
                        else
                        {
                            InsertPointSorted(item, points, categoryAxis.IsPlotOrderReversed);
                        }
                        if (currentSeries.Equals(targetSeries))
                        {
                            if (hasDropLines)
                            {
                                dropLines.method_7((float)x, (float)y, (float)x, baseline);
                            }
                            // The target list stays in source order, with nulls, for
                            // ApplyPointLocations.
                            targetPoints.Add(item);
                            object[] values = new object[] { seriesIndex, j, item, categoryAxis };
                            // No imethod_6 check here, so every valid target point gets a label
                            // record.
                            labelInfos.Add(values);
                        }
                        continue;
                    }
                    // Nulls go to the front on a reversed axis and to the end otherwise. The
                    // per-category pass compares series by list position, not by source index.
                    if (categoryAxis.IsPlotOrderReversed)
                    {
                        points.Insert(0, null);
                    }
                    else
                    {
                        points.Add(null);
                    }
                    if (currentSeries.Equals(targetSeries))
                    {
                        targetPoints.Add(null);
                    }
                }
                if (currentSeries.Equals(targetSeries) && (points.Count > 1))
                {
                    DrawSeriesLines(graphics, targetSeries, points, plotArea);
                }
                seriesPoints.Add(points);
            }
            // The per-category pass runs only when high-low lines or up/down bars were requested
            // and method_33 is not set.
            if (!chart.method_33() && (targetSeries.vmethod_0() || targetSeries.HasUpDownBars))
            {
                for (int k = 0; k < count; k++)
                {
                    bool hasMax = false;
                    bool hasMin = false;
                    float maxY = 0F;
                    float minY = 0F;
                    float categoryX = 0F;
                    bool hasFirst = false;
                    bool hasLast = false;
                    float firstY = 0F;
                    float lastY = 0F;
                    for (int m = 0; m < seriesPoints.Count; m++)
                    {
                        System.Collections.ArrayList points = (System.Collections.ArrayList)seriesPoints[m];
                        if ((points.Count <= k) || (points[k] == null))
                        {
                            continue;
                        }
                        System.Drawing.PointF point = (System.Drawing.PointF)points[k];
                        categoryX = point.X;
                        if (!hasMax)
                        {
                            maxY = point.Y;
                            hasMax = true;
                        }
                        else if (!hasMin)
                        {
                            if (maxY < point.Y)
                            {
                                minY = maxY;
                                maxY = point.Y;
                                hasMin = true;
                            }
                            else
                            {
                                minY = point.Y;
                                hasMin = true;
                            }
                        }
                        else
                        {
                            if (maxY < point.Y)
                            {
                                maxY = point.Y;
                            }
                            if (minY > point.Y)
                            {
                                minY = point.Y;
                            }
                        }
                        if (m == 0)
                        {
                            firstY = point.Y;
                            hasFirst = true;
                        }
                        else if (m == (seriesPoints.Count - 1))
                        {
                            lastY = point.Y;
                            hasLast = true;
                        }
                    }
                    if (targetSeries.vmethod_0() && (hasMax && hasMin))
                    {
                        highLowLines.method_7(categoryX, maxY, categoryX, minY);
                    }
                    if (targetSeries.HasUpDownBars && (hasFirst && hasLast))
                    {
                        // Bar width uses majorUnitWidth instead of a category width. For example,
                        // 120 / (1 + 0.5) gives 80.
                        int barWidth = (int)(majorUnitWidth / ((double)(1F + gapRatio)));
                        System.Drawing.RectangleF barBounds = new System.Drawing.RectangleF();
                        if (firstY <= lastY)
                        {
                            barBounds.Width = barWidth;
                            barBounds.Height = lastY - firstY;
                            barBounds.X = categoryX - (barBounds.Width / 2F);
                            barBounds.Y = firstY;
                            ArrangeLegend(graphics, downBars, barBounds);
                        }
                        else
                        {
                            barBounds.Width = barWidth;
                            barBounds.Height = firstY - lastY;
                            barBounds.X = categoryX - (barBounds.Width / 2F);
                            barBounds.Y = lastY;
                            ArrangeLegend(graphics, upBars, barBounds);
                        }
                    }
                }
            }
            if (!chart.method_33())
            {
                ErrorBarLayout.ApplyPointLocations(graphics, targetSeries, targetPoints, plotArea);
            }
            return labelInfos;
        }

        /// <summary>
        /// Inserts a point so that the non-null runs of the list stay in ascending X order. Nulls
        /// act as barriers: the forward scan stops at the first null and the backward scan stops at
        /// the last one.
        /// </summary>
        private static void InsertPointSorted(System.Drawing.PointF point, System.Collections.ArrayList points, bool reversed)
        {
            bool inserted = false;
            if (reversed)
            {
                // Inserts before the first null or the first point whose X is at least the new X.
                // Adding 5 to [10,20] gives [5,10,20]. On equal X the new point goes before the
                // existing one.
                for (int index = 0; index <= (points.Count - 1); index++)
                {
                    if ((points[index] == null) || !(point.X > ((System.Drawing.PointF)points[index]).X))
                    {
                        points.Insert(index, point);
                        inserted = true;
                        break;
                    }
                }
                if (!inserted)
                {
                    points.Add(point);
                }
                return;
            }
            // Scans from the end for the last null or the last point whose X does not exceed the
            // new X, and inserts right after it. Adding 15 to [10,20] gives [10,15,20]. On equal X
            // the new point goes after the existing one.
            for (int index = points.Count - 1; index >= 0; index--)
            {
                if ((points[index] == null) || !(point.X < ((System.Drawing.PointF)points[index]).X))
                {
                    if (index == (points.Count - 1))
                    {
                        points.Add(point);
                    }
                    else
                    {
                        points.Insert(index + 1, point);
                    }
                    inserted = true;
                    break;
                }
            }
            if (!inserted)
            {
                // A point smaller than every entry, with no null in the way, goes to the front.
                points.Insert(0, point);
            }
        }
    }
}

/*
 * Computes the projected outlines of 3D bar shapes and draws them: two 360-point outlines per
 * ring, an eight-corner box between two scaled rectangles, quads that join consecutive segment
 * edges, and label anchor points. Value helpers give a point's ratio against the largest excursion
 * from the axis cross value, and positive and negative stack totals. The geometry methods share
 * one convention for calling GetCornerPoint. They pass twice the distance of an x from the axis
 * center, a depth term that is sign-flipped for front series, and a corner index chosen by
 * front/back and by which side of the axis center x lies on. The computed outlines are appended to
 * the data point's arrayList_0 and arrayList_1 before the drawing helpers are called.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
using ns44;
namespace ChartRendering2 {
    internal partial struct BarChartLayout {
        /// <summary>
        /// Samples two closed outlines, one point per degree. Angles 0..180 are computed directly,
        /// and each result is reused for its mirror key 360 - i. The mirror gets the same x but the
        /// opposite sign of the sine term from GetAngleOffset, so half the trigonometry covers the
        /// full circle.
        /// </summary>
        private static void BuildRingPoints(IGraphicsContext graphics, DataPoint point, ChartModel chart, float offset, float yOffset, float position, float width, float radius, int seriesIndex, int seriesCount, float innerRatio) {
            // axisCenter is the reference x; each sampled x is turned into twice its distance from
            // it before GetCornerPoint.
            float axisCenter = chart.method_13().method_3();
            // Keyed by degree 0..360; key 360 comes from i = 0 and has the same position as key 0.
            Hashtable outerPoints = new Hashtable();
            Hashtable innerPoints = new Hashtable();
            // center is the middle of the bar width; the cosine sweeps x from position + width at
            // 0 degrees to position at 180 degrees.
            float center = position + width / 2f;
            // GapDepth is taken as a percentage of radius, e.g. radius 20 and GapDepth 50 give
            // gapDepth 10.
            float gapDepth = radius * chart.GapDepth / 100f;
            ChartAxis axis = chart.method_11();
            // Each series gets an equal share of the total depth.
            float depth = chart.method_13().Depth / (float)seriesCount;
            float halfCount = (float)seriesCount / 2f;
            int index = seriesIndex;
            // Reversed plot order mirrors the index, e.g. with 4 series index 1 becomes 4.
            if (axis.IsPlotOrderReversed) {
                index = seriesCount + 1 - index;
            }
            bool front = false;
            // Only non-reversed series in the first half count as front; with reversed order every
            // series takes the back branch. With 5 series halfCount is 2.5, so indices 1 and 2 are
            // front.
            if ((float)index <= halfCount && !axis.IsPlotOrderReversed) {
                front = true;
            }
            // Example: 4 series, index 1, depth 10, gapDepth 4, radius 6 give ((1 - 2) * 10 - 2 -
            // 3) * 2 = -30, which the front branch negates to 30.
            float depthOffset = (((float)index - halfCount) * depth - gapDepth / 2f - radius / 2f) * 2f;
            int nearCorner = 0;
            int farCorner = 0;
            // Front series use corners 0/1 and back series use 3/2; the first of each pair is used
            // for x at or left of axisCenter, the second for x beyond it.
            if (front) {
                depthOffset = -depthOffset;
                nearCorner = 0;
                farCorner = 1;
            } else {
                nearCorner = 3;
                farCorner = 2;
            }
            // The upper bound is inclusive so the far side is sampled; at i = 180 both keys are
            // 180, and the ContainsKey guards keep only the first.
            for (int i = 0; i <= 180; i++) {
                double angle = (double)i * System.Math.PI / 180;
                float outerSine = (float)((double)radius * System.Math.Sin(angle));
                float outerX = (float)((double)center + (double)(width / 2f) * System.Math.Cos(angle));
                // Both branches keep distance non-negative; only the corner index records which
                // side of the axis center x lies on.
                if ((double)outerX <= (double)axisCenter) {
                    float distance = 2f * (axisCenter - outerX);
                    if (!outerPoints.ContainsKey(360 - i)) {
                        outerPoints.Add(360 - i, BarChartLayout.GetCornerPoint(chart, offset, distance, BarChartLayout.GetAngleOffset(360 - i, front, depthOffset, outerSine), nearCorner));
                    }
                    if (!outerPoints.ContainsKey(i)) {
                        outerPoints.Add(i, BarChartLayout.GetCornerPoint(chart, offset, distance, BarChartLayout.GetAngleOffset(i, front, depthOffset, outerSine), nearCorner));
                    }
                } else {
                    float distance = 2f * (outerX - axisCenter);
                    if (!outerPoints.ContainsKey(360 - i)) {
                        outerPoints.Add(360 - i, BarChartLayout.GetCornerPoint(chart, offset, distance, BarChartLayout.GetAngleOffset(360 - i, front, depthOffset, outerSine), farCorner));
                    }
                    if (!outerPoints.ContainsKey(i)) {
                        outerPoints.Add(i, BarChartLayout.GetCornerPoint(chart, offset, distance, BarChartLayout.GetAngleOffset(i, front, depthOffset, outerSine), farCorner));
                    }
                }
                // The second outline uses the same angle with both radii scaled by innerRatio,
                // e.g. 0.5 halves the width and the depth swing.
                float innerX = (float)((double)center + (double)(width / 2f * innerRatio) * System.Math.Cos(angle));
                float innerSine = (float)((double)(radius * innerRatio) * System.Math.Sin(angle));
                if ((double)innerX <= (double)axisCenter) {
                    float distance = 2f * (axisCenter - innerX);
                    if (!innerPoints.ContainsKey(360 - i)) {
                        PointF mirrored = BarChartLayout.GetCornerPoint(chart, offset, distance, BarChartLayout.GetAngleOffset(360 - i, front, depthOffset, innerSine), nearCorner);
                        // Only the second outline is moved vertically by yOffset.
                        mirrored.Y += yOffset;
                        innerPoints.Add(360 - i, mirrored);
                    }
                    if (!innerPoints.ContainsKey(i)) {
                        PointF current = BarChartLayout.GetCornerPoint(chart, offset, distance, BarChartLayout.GetAngleOffset(i, front, depthOffset, innerSine), nearCorner);
                        current.Y += yOffset;
                        innerPoints.Add(i, current);
                    }
                } else {
                    float distance = 2f * (innerX - axisCenter);
                    if (!innerPoints.ContainsKey(360 - i)) {
                        PointF mirrored = BarChartLayout.GetCornerPoint(chart, offset, distance, BarChartLayout.GetAngleOffset(360 - i, front, depthOffset, innerSine), farCorner);
                        mirrored.Y += yOffset;
                        innerPoints.Add(360 - i, mirrored);
                    }
                    if (!innerPoints.ContainsKey(i)) {
                        PointF current = BarChartLayout.GetCornerPoint(chart, offset, distance, BarChartLayout.GetAngleOffset(i, front, depthOffset, innerSine), farCorner);
                        current.Y += yOffset;
                        innerPoints.Add(i, current);
                    }
                }
            }
            // Keys 0..359 are copied in order so each list forms a closed loop; key 360 stays only
            // in the tables passed to DrawArcSegments.
            for (int j = 0; j < 360; j++) {
                point.arrayList_1.Add(outerPoints[j]);
                point.arrayList_0.Add(innerPoints[j]);
            }
            // Six calls with degree pairs that each sum to 540, narrowing from 175–365 to 180–360.
            BarChartLayout.DrawArcSegments(graphics, point, outerPoints, innerPoints, yOffset, 175, 365);
            BarChartLayout.DrawArcSegments(graphics, point, outerPoints, innerPoints, yOffset, 176, 364);
            BarChartLayout.DrawArcSegments(graphics, point, outerPoints, innerPoints, yOffset, 177, 363);
            BarChartLayout.DrawArcSegments(graphics, point, outerPoints, innerPoints, yOffset, 178, 362);
            BarChartLayout.DrawArcSegments(graphics, point, outerPoints, innerPoints, yOffset, 179, 361);
            BarChartLayout.DrawArcSegments(graphics, point, outerPoints, innerPoints, yOffset, 180, 360);
        }
        /// <summary>
        /// Returns depthOffset plus or minus sine, with angles above 180 taking the opposite sign
        /// from those at or below it, and front reversing both. Because sine is non-negative over
        /// 0..180 here, an angle and its mirror land symmetrically around depthOffset: front,
        /// depthOffset 30, sine 5 gives 25 at 40 degrees and 35 at 320 degrees.
        /// </summary>
        private static float GetAngleOffset(int angle, bool front, float depthOffset, float sine) {
            float result;
            if (!front) {
                if (angle > 180) {
                    result = depthOffset - sine;
                } else {
                    result = depthOffset + sine;
                }
            } else if (angle > 180) {
                result = depthOffset + sine;
            } else {
                result = depthOffset - sine;
            }
            return result;
        }
        /// <summary>
        /// Moves value by the share of size that ratio leaves out, adding by default and
        /// subtracting when subtract is true. Size 10 and ratio 0.8 give ±2; ratio 1 returns value
        /// unchanged.
        /// </summary>
        private static float ApplyGapOffset(float value, bool subtract, float size, float ratio) {
            float result;
            if (!subtract) {
                result = value + size * (1f - ratio);
            } else {
                result = value - size * (1f - ratio);
            }
            return result;
        }
        /// <summary>
        /// Each entry of segments is null or an object[] holding a DataPoint at 0 and a PointF[] at
        /// 1. This first pass appends every point to its data point's arrayList_0, skipping null
        /// entries and null data points.
        /// </summary>
        private static void ConnectSegmentPairs(IGraphicsContext graphics, ChartModel chart, IList segments) {
            for (int i = 0; i < segments.Count; i++) {
                if (segments[i] != null) {
                    object[] entry = (object[])segments[i];
                    DataPoint dataPoint = (DataPoint)entry[0];
                    if (dataPoint != null) {
                        PointF[] points = (PointF[])entry[1];
                        for (int j = 0; j < (int)points.Length; j++) {
                            dataPoint.arrayList_0.Add(points[j]);
                        }
                    }
                }
            }
            // A single segment has nothing to join, so quads are drawn only when there are two or
            // more entries.
            if (segments.Count > 1) {
                PointF[] previousPoints = null;
                int k = 0;
                // Leading nulls are skipped; the first non-null entry supplies the starting edge
                // and gets no quad of its own.
                for (; k < segments.Count && segments[k] == null; k++) {
                }
                if (k < segments.Count) {
                    object[] first = (object[])segments[k];
                    previousPoints = (PointF[])first[1];
                    k++;
                }
                for (int l = k; l < segments.Count; l++) {
                    // A null entry breaks the chain: clearing previousPoints makes the next
                    // DrawSegmentQuad draw nothing, and that segment becomes a new start. For [A,
                    // null, B, C] only the B–C quad is drawn.
                    if (segments[l] == null) {
                        previousPoints = null;
                    } else {
                        object[] entry = (object[])segments[l];
                        DataPoint dataPoint = (DataPoint)entry[0];
                        PointF[] currentPoints = (PointF[])entry[1];
                        // Fill and outline come from the later segment's data point.
                        BarChartLayout.DrawSegmentQuad(graphics, chart, dataPoint, previousPoints, currentPoints);
                        previousPoints = currentPoints;
                    }
                }
            }
        }
        /// <summary>
        /// Fills and outlines the four-sided face joining the first two points of startPoints and
        /// endPoints, so each array needs at least two points. Nothing is drawn if either array or
        /// the point is null. The fill starts as method_14's brush and may be swapped for method_15
        /// with factor 0.6666667, depending on rotation and which way the face lies.
        /// </summary>
        private static void DrawSegmentQuad(IGraphicsContext graphics, ChartModel chart, DataPoint point, PointF[] startPoints, PointF[] endPoints) {
            if (startPoints != null && endPoints != null && point != null) {
                BrushFactory brushFactory = point.method_3();
                GraphicsPath graphicsPath = new GraphicsPath();
                // The corners trace the face as one loop, the same order in which the edges are
                // stroked below.
                PointF[] corners = new PointF[] { startPoints[0], endPoints[0], endPoints[1], startPoints[1] };
                graphicsPath.AddPolygon(corners);
                graphicsPath.CloseAllFigures();
                Brush brush = brushFactory.method_14(graphicsPath);
                int rotation = chart.Rotation;
                // At 0/360 and at 180 the choice depends on whether end1 has a larger screen Y
                // than end0, and 180 inverts the 0/360 result.
                if (rotation == 0 || rotation == 360 || rotation == 180) {
                    bool level = rotation == 0 || rotation == 360;
                    if (endPoints[1].Y > endPoints[0].Y) {
                        if (level) {
                            brush = brushFactory.method_15(graphicsPath, 0.6666667f);
                        } else {
                            brush = brushFactory.method_14(graphicsPath);
                        }
                    } else if (level) {
                        brush = brushFactory.method_14(graphicsPath);
                    } else {
                        brush = brushFactory.method_15(graphicsPath, 0.6666667f);
                    }
                } else if (rotation == 90 || rotation == 270) {
                    if (endPoints[0].Y > startPoints[0].Y) {
                        brush = brushFactory.method_14(graphicsPath);
                    } else {
                        brush = brushFactory.method_15(graphicsPath, 0.6666667f);
                    }
                } else if (startPoints[1].X != endPoints[1].X && startPoints[1].Y != endPoints[1].Y) {
                    // Y is negated so slope and intercept are in y-up terms. Example: start1
                    // (0,10) and end1 (10,0) give slope 1, intercept -10, and the line y = x - 10.
                    float slope = (endPoints[1].Y - startPoints[1].Y) / (startPoints[1].X - endPoints[1].X);
                    float intercept = -endPoints[1].Y - slope * endPoints[1].X;
                    // Comparing pointY with lineY tells which side of that line end0 lies on. With
                    // end0 (10,-5), pointY 5 exceeds lineY 0, so it lies above.
                    float pointY = -endPoints[0].Y;
                    float lineY = slope * endPoints[0].X + intercept;
                    // Near 0/360 the method_15 brush is used when end0 is above the line; between
                    // 90 and 270 it is used when end0 is below.
                    if ((rotation > 0 && rotation < 90) || (rotation > 270 && rotation < 360)) {
                        if (pointY > lineY) {
                            brush = brushFactory.method_15(graphicsPath, 0.6666667f);
                        } else {
                            brush = brushFactory.method_14(graphicsPath);
                        }
                    } else if (rotation > 90 && rotation < 270) {
                        if (pointY < lineY) {
                            brush = brushFactory.method_15(graphicsPath, 0.6666667f);
                        } else {
                            brush = brushFactory.method_14(graphicsPath);
                        }
                    }
                }
                // The face is filled first and then stroked edge by edge; brush and pen are
                // disposed after drawing.
                graphics.imethod_33(brush, graphicsPath);
                Pen pen = point.method_4().method_12(graphicsPath);
                graphics.imethod_15(pen, startPoints[0], endPoints[0]);
                graphics.imethod_15(pen, endPoints[0], endPoints[1]);
                graphics.imethod_15(pen, endPoints[1], startPoints[1]);
                graphics.imethod_15(pen, startPoints[1], startPoints[0]);
                brush.Dispose();
                pen.Dispose();
            }
        }
        /// <summary>
        /// Uses the same front/back and axis-side corner convention as BuildRingPoints to project
        /// an anchor for a label, then moves it vertically by a fixed spacing.
        /// </summary>
        private static PointF GetLabelAnchor(ChartModel chart, float offset, float shift, float position, float width, float depth, int seriesIndex, int seriesCount, bool above) {
            // Integer division buckets rotation into 45-degree octants, e.g. 100 gives 2 and 360
            // gives 8. Values outside 0..8 match no case, leaving both shifts 0.
            int octant = chart.Rotation / 45;
            float widthShift = 0f;
            float depthShift = 0f;
            switch (octant) {
                // Octants 1–2 anchor at the far end of the width at half depth, 3–4 mid-width at
                // full depth, 5–6 at position at half depth, and 0, 7 and 8 mid-width with no
                // depth shift.
                case 1: {
                    widthShift = width;
                    depthShift = depth / 2f;
                    break;
                }
                case 2: {
                    widthShift = width;
                    depthShift = depth / 2f;
                    break;
                }
                case 3: {
                    widthShift = width / 2f;
                    depthShift = depth;
                    break;
                }
                case 4: {
                    widthShift = width / 2f;
                    depthShift = depth;
                    break;
                }
                case 5: {
                    widthShift = 0f;
                    depthShift = depth / 2f;
                    break;
                }
                case 6: {
                    widthShift = 0f;
                    depthShift = depth / 2f;
                    break;
                }
                case 7: {
                    widthShift = width / 2f;
                    break;
                }
                case 0:
                case 8: {
                    widthShift = width / 2f;
                    break;
                }
            }
            float axisCenter = chart.method_13().method_3();
            position += widthShift;
            ChartAxis axis = chart.method_11();
            // Same percentage rule as the ring's gapDepth, applied here to depth.
            float gapDepth = depth * chart.GapDepth / 100f;
            float seriesDepth = chart.method_13().Depth / (float)seriesCount;
            float halfCount = (float)seriesCount / 2f;
            if (axis.IsPlotOrderReversed) {
                seriesIndex = seriesCount + 1 - seriesIndex;
            }
            PointF anchor = new PointF();
            // Same front/back split as BuildRingPoints, so reversed order always takes the back
            // branch. For equal inputs frontDepth is exactly the negation of backDepth.
            if ((float)seriesIndex > halfCount || axis.IsPlotOrderReversed) {
                float backDepth = (((float)seriesIndex - halfCount) * seriesDepth - gapDepth / 2f - depth + depthShift) * 2f;
                // Positions past axisCenter take corner 2 (back) or 1 (front); positions at or
                // before it take 3 or 0.
                if ((double)position > (double)axisCenter) {
                    float distance = 2f * (position - axisCenter);
                    anchor = BarChartLayout.GetCornerPoint(chart, offset + shift, distance, backDepth, 2);
                } else {
                    float distance = 2f * (axisCenter - position);
                    anchor = BarChartLayout.GetCornerPoint(chart, offset + shift, distance, backDepth, 3);
                }
            } else {
                float frontDepth = (((halfCount - (float)seriesIndex) * seriesDepth + gapDepth / 2f + depth - depthShift) * 2f);
                if ((double)position > (double)axisCenter) {
                    float distance = 2f * (position - axisCenter);
                    anchor = BarChartLayout.GetCornerPoint(chart, offset + shift, distance, frontDepth, 1);
                } else {
                    float distance = 2f * (axisCenter - position);
                    anchor = BarChartLayout.GetCornerPoint(chart, offset + shift, distance, frontDepth, 0);
                }
            }
            // The spacing is 2 * LabelLayout.int_0 + 1, e.g. 7 when int_0 is 3. Subtracting it
            // raises the anchor for labels above; adding it lowers it otherwise.
            float length = (float)(2 * LabelLayout.int_0 + 1);
            if (!above) {
                anchor.Y = anchor.Y + length;
            } else {
                anchor.Y = anchor.Y - length;
            }
            return anchor;
        }
        /// <summary>
        /// Gives how far the point's scaled value falls short of the largest excursion on its side
        /// of the cross value, as a fraction of that excursion. With cross 0, largest positive 50
        /// and scaled 20 the result is (50 - 20) / 50 = 0.6; a value at the extreme gives 0.
        /// </summary>
        internal static double CalculateValueRatio(DataPoint point) {
            double maxPositive = 0;
            double maxNegative = 0;
            ChartAxis yaxis = point.Chart.method_9();
            double crossValue = yaxis.method_18();
            SeriesCollection nSeries = point.Chart.method_7();
            nSeries.method_10();
            // Every series is scanned at each index below point.method_1().Count for the largest
            // distance above and below crossValue. Null points are skipped, and values equal to
            // crossValue count for neither side.
            for (int i = 0; i < point.method_1().Count; i++) {
                int count = 0;
                while (count < nSeries.Count) {
                    DataPoint other = nSeries.method_9(count).method_9().method_1(i);
                    if (other != null) {
                        double yValue = other.YValue;
                        if (yValue > crossValue && maxPositive < yValue - crossValue) {
                            maxPositive = yValue - crossValue;
                        }
                        if (yValue < crossValue && maxNegative < crossValue - yValue) {
                            maxNegative = crossValue - yValue;
                        }
                    }
                    count++;
                }
            }
            double scaledValue = yaxis.method_21(point.YValue);
            // The side is chosen on the raw YValue, while the formula uses the value returned by
            // method_21. A side with no excursion returns 1 and never divides by zero.
            if (point.YValue >= crossValue) {
                if (maxPositive == 0) {
                    return 1;
                }
                return (maxPositive - (scaledValue - crossValue)) / maxPositive;
            }
            if (maxNegative == 0) {
                return 1;
            }
            return (maxNegative - (crossValue - scaledValue)) / maxNegative;
        }
        /// <summary>
        /// For one index, sums positive and negative values across all series separately; zeros add
        /// to neither. Values 3, -2, 5, 0 give 8 and -2. The point at pointIndex is dereferenced
        /// without a null check, so every series must have one.
        /// </summary>
        internal static void SumPointValues(SeriesCollection nSeries, int pointIndex, out double totalPositiveYValue, out double totalMinusYValue) {
            totalPositiveYValue = 0;
            totalMinusYValue = 0;
            for (int i = 0; i < nSeries.Count; i++) {
                ChartSeries series = nSeries.method_9(i);
                double yValue = series.method_9()[pointIndex].YValue;
                if (yValue > 0) {
                    totalPositiveYValue += yValue;
                }
                if (yValue < 0) {
                    totalMinusYValue += yValue;
                }
            }
        }
        /// <summary>
        /// Walks each index below nSeries.method_10() and keeps the largest positive total and the
        /// most negative negative total. Both start at 0, so a side with no values stays 0; sums
        /// (8,-2) and (4,-7) give 8 and -7.
        /// </summary>
        internal static void GetStackedExtremes(SeriesCollection nSeries, int pointIndex, out double totalPositiveYValue, out double totalMinusYValue) {
            totalPositiveYValue = 0;
            totalMinusYValue = 0;
            int seriesMaxItemCount = nSeries.method_10();
            for (int i = 0; i < seriesMaxItemCount; i++) {
                BarChartLayout.SumPointValues(nSeries, i, out var positiveSum, out var negativeSum);
                if (positiveSum > totalPositiveYValue) {
                    totalPositiveYValue = positiveSum;
                }
                if (negativeSum < totalMinusYValue) {
                    totalMinusYValue = negativeSum;
                }
            }
        }
        /// <summary>
        /// Builds eight corners, 0–3 from the topRatio rectangle and 4–7 from the bottomRatio
        /// rectangle shifted by yOffset. It records them on arrayList_0 and arrayList_1, then hands
        /// them to DrawBox3D.
        /// </summary>
        private static void BuildSideSurface(IGraphicsContext graphics, DataPoint point, ChartModel chart, float position, float width, float depth, float offset, float yOffset, float bottomRatio, float topRatio) {
            PointF[] corners = new PointF[8];
            float axisCenter = chart.method_13().method_3();
            point.method_1().method_0();
            int cornerOffset = 3;
            PointF corner = PointF.Empty;
            // Each ratio narrows the width around its middle: position 100, width 40 and ratio 0.5
            // start at 110 and step to 130, centered on 120.
            float bottomPosition = position + width * (1f - bottomRatio) / 2f;
            float topPosition = position + width * (1f - topRatio) / 2f;
            // Two passes, one per end of the narrowed width. The first fills 0 and 3 (offset 3),
            // the second fills 1 and 2 (offset 1), and the bottom set mirrors this at +4 (4 and 7,
            // then 5 and 6).
            for (int i = 0; i < 2; i++) {
                // Corners 0/3 are used at or before the axis center and 1/2 beyond it; depth is
                // scaled by the same ratio as the width.
                if ((double)topPosition <= (double)axisCenter) {
                    float distance = 2f * (axisCenter - topPosition);
                    corners[i] = BarChartLayout.GetCornerPoint(chart, offset, distance, depth * topRatio, 0);
                    corners[i + cornerOffset] = BarChartLayout.GetCornerPoint(chart, offset, distance, depth * topRatio, 3);
                } else {
                    float distance = 2f * (topPosition - axisCenter);
                    corners[i] = BarChartLayout.GetCornerPoint(chart, offset, distance, depth * topRatio, 1);
                    corners[i + cornerOffset] = BarChartLayout.GetCornerPoint(chart, offset, distance, depth * topRatio, 2);
                }
                if ((double)bottomPosition <= (double)axisCenter) {
                    float distance = 2f * (axisCenter - bottomPosition);
                    corner = BarChartLayout.GetCornerPoint(chart, offset, distance, depth * bottomRatio, 0);
                    corners[i + 4].X = corner.X;
                    // Only the bottom rectangle is moved by yOffset.
                    corners[i + 4].Y = corner.Y + yOffset;
                    corner = BarChartLayout.GetCornerPoint(chart, offset, distance, depth * bottomRatio, 3);
                    corners[i + cornerOffset + 4].X = corner.X;
                    corners[i + cornerOffset + 4].Y = corner.Y + yOffset;
                } else {
                    float distance = 2f * (bottomPosition - axisCenter);
                    corner = BarChartLayout.GetCornerPoint(chart, offset, distance, depth * bottomRatio, 1);
                    corners[i + 4].X = corner.X;
                    corners[i + 4].Y = corner.Y + yOffset;
                    corner = BarChartLayout.GetCornerPoint(chart, offset, distance, depth * bottomRatio, 2);
                    corners[i + cornerOffset + 4].X = corner.X;
                    corners[i + cornerOffset + 4].Y = corner.Y + yOffset;
                }
                // Switching the offset makes the second pass fill the two indices left over.
                cornerOffset = 1;
                topPosition += width * topRatio;
                bottomPosition += width * bottomRatio;
            }
            point.arrayList_0.Add(new PointF(corners[0].X, corners[0].Y));
            point.arrayList_0.Add(new PointF(corners[1].X, corners[1].Y));
            point.arrayList_0.Add(new PointF(corners[2].X, corners[2].Y));
            point.arrayList_0.Add(new PointF(corners[3].X, corners[3].Y));
            point.arrayList_1.Add(new PointF(corners[4].X, corners[4].Y));
            point.arrayList_1.Add(new PointF(corners[5].X, corners[5].Y));
            point.arrayList_1.Add(new PointF(corners[6].X, corners[6].Y));
            point.arrayList_1.Add(new PointF(corners[7].X, corners[7].Y));
            BarChartLayout.DrawBox3D(graphics, chart, point, corners, yOffset);
        }
    }
}

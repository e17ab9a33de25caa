/*
 * Draws bubble series onto a graphics context and adjusts linear axis bounds so the bubbles fit
 * inside them. DrawBubbleSeries maps each point's X and Y values to pixels in the plot rectangle,
 * anchors any X and Y error bars at the bubble centre, and hands the centre to DrawBubble.
 * DrawBubble sizes each circle against two shared values: the largest bubble value over every
 * bubble series of the chart, from GetMaxBubbleSize, and a base size of one eighth of the plot
 * area's shorter side. AutoScaleAxes is called separately; it finds the data extents through
 * GetDataRange, widens automatic bounds by one major unit when a bubble-sized margin would reach
 * them, doubles the major unit when more than 11 labels exist, and writes the results back before
 * refreshing the axes. Logarithmic axes are not changed by AutoScaleAxes.
 */
using App.Rendering;
using App.DrawingSurfaces;
using ChartRendering.Model;
using ChartRendering.Helpers;
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ChartRendering
{
    /// <summary>
    /// Every member shown is static and no instance state is kept, so all data passes through
    /// parameters and the chart objects they reach.
    /// </summary>
    internal struct BubbleChartRenderer
    {
        /// <summary>
        /// Returns one object array per bubble actually drawn, holding the series index, the point
        /// index, the pixel centre and the x axis, in that order. baseY is the pixel row of
        /// originValue, since each bubble's Y is baseY shifted by the value's distance from
        /// originValue. Only points 0 to pointCount - 1 are visited, and points with a null, blank,
        /// unplottable or out-of-bounds value add no entry.
        /// </summary>
        internal static ArrayList DrawBubbleSeries(IGraphicsContext graphics, ChartSeries series, Rectangle plotArea, float baseY, double originValue, int pointCount)
        {
            // The clip is narrowed to the plot area for the drawing below, and the state saved
            // here is restored just before the method returns.
            GraphicsState state = graphics.Save();
            graphics.GetClipBounds();
            graphics.SetClipInt(plotArea);
            Chart2 chart = series.Chart;
            AxisGroup axisGroup = series.GetAxisGroup();
            // Series on the secondary axis group are measured against the chart's second category
            // and value axes, and all other series against the primary ones.
            ChartAxis xAxis = (axisGroup == AxisGroup.Primary) ? chart.GetCategoryAxis() : chart.GetSecondCategoryAxis();
            ChartAxis yAxis = (axisGroup == AxisGroup.Primary) ? chart.GetValueAxis() : chart.GetSecondValueAxis();
            SeriesCollection allSeries = chart.GetSeries();
            int seriesCount = allSeries.Count;
            double yMin = yAxis.IsLogarithmic ? MathHelper.Log10(yAxis.MinValue) : yAxis.MinValue;
            double yMax = yAxis.IsLogarithmic ? MathHelper.Log10(yAxis.MaxValue) : yAxis.MaxValue;
            // The origin has to be on the same log scale as the bounds, or yOffset below would mix
            // a raw value with logarithms.
            originValue = yAxis.IsLogarithmic ? MathHelper.Log10(originValue) : originValue;
            double xMin = xAxis.IsLogarithmic ? MathHelper.Log10(xAxis.MinValue) : xAxis.MinValue;
            double xMax = xAxis.IsLogarithmic ? MathHelper.Log10(xAxis.MaxValue) : xAxis.MaxValue;
            double xMajorUnit = xAxis.IsLogarithmic ? MathHelper.Log10(xAxis.MajorUnit) : xAxis.MajorUnit;
            ArrayList result = new ArrayList();
            // Pixels per x unit. For example, a width of 400 and bounds of 0 to 10 give 40.
            double xScale = ((float)plotArea.Width) / (xMax - xMin);
            // The maximum is taken over every series of the chart, not only this one, so bubbles
            // in different series share one size scale.
            double maxBubbleValue = GetMaxBubbleSize(allSeries);
            int seriesIndex = series.Index;
            ArrayList skippedPoints = new ArrayList();
            DataPointCollection points = series.GetPoints();
            for (int i = 0; i < pointCount; i++)
            {
                DataPoint2 dataPoint = points.GetPoint(i);
                // Blank or missing points are skipped; they still step i, so the error bar indices
                // and the returned point indices stay aligned with the data.
                if ((dataPoint != null) && !dataPoint.IsBlank())
                {
                    // XValue and YValue are already on the bounds' scale: on a logarithmic axis
                    // ChartSeriesHelper.ApplyLogarithmicScale replaced them with their logarithms.
                    if (!dataPoint.IsUnplottable() && ((dataPoint.YValue <= yMax) && ((dataPoint.YValue >= yMin) && ((dataPoint.XValue <= xMax) && (dataPoint.XValue >= xMin)))))
                    {
                        // Pixel distance from the left bound. With a scale of 40 and x = 2.5 this
                        // is 100, so plotArea.X = 50 puts the centre at 150, or at 350 when the
                        // plot order is reversed and the distance is measured from the right edge
                        // at 450.
                        double xPos = ((float)xScale) * (dataPoint.XValue - xMin);
                        xPos = xAxis.IsPlotOrderReversed ? ((plotArea.X + plotArea.Width) - xPos) : (plotArea.X + xPos);
                        double bubbleY = baseY;
                        double yValue = dataPoint.YValue;
                        // Signed pixel distance from the origin. With origin 0, bounds 0 to 100, a
                        // height of 300 and y = 25, the offset is 75, so the centre is drawn 75
                        // pixels above baseY.
                        double yOffset = (((yValue - originValue) / (yMax - yMin)) * plotArea.Height);
                        ErrorBars xErrorBars = series.GetXErrorBars();
                        // Both error bar sets start at the bubble centre. X starts at baseY, and Y
                        // is moved to the bubble centre below.
                        PointF errorBarOrigin = new PointF((float) xPos, baseY);
                        // These four values are reset again before the y error bars, so each axis
                        // starts from zero.
                        double minusAmount = 0.0;
                        double plusAmount = 0.0;
                        float minusLength = 0f;
                        float plusLength = 0f;
                        if (xErrorBars != null)
                        {
                            // Any error bar type not listed leaves both amounts at zero, so an
                            // anchor with zero lengths is still added.
                            switch (xErrorBars.Type)
                            {
                                case ErrorBarType2.Custom:
                                    // Custom values are read per point by index; a list shorter
                                    // than i + 1 gives an amount of zero on that side.
                                    minusAmount = (xErrorBars.MinusValue.Count > i) ? xErrorBars.ToAmount(xErrorBars.MinusValue[i]) : 0.0;
                                    plusAmount = (xErrorBars.PlusValue.Count > i) ? xErrorBars.ToAmount(xErrorBars.PlusValue[i]) : 0.0;
                                    break;

                                case ErrorBarType2.FixedValue:
                                    minusAmount = xErrorBars.Amount;
                                    plusAmount = minusAmount;
                                    break;

                                case ErrorBarType2.Percentage:
                                    // For a percentage type, plus equals the minus amount. For
                                    // example, 10 percent of x = 50 gives minus 5 and plus 5.
                                    minusAmount = ((xErrorBars.Amount * dataPoint.XValue) / 100.0);
                                    plusAmount = minusAmount;
                                    break;
                            }
                            // Amounts are converted to pixels with the same range-to-width ratio
                            // as xScale; an amount of 1 over a range of 10 and a width of 400
                            // gives 40 pixels.
                            minusLength = (float)((minusAmount / (xMax - xMin)) * plotArea.Width);
                            plusLength = (float)((plusAmount / (xMax - xMin)) * plotArea.Width);
                        }
                        // The origin's Y is moved to the bubble centre. The y error bars below
                        // reuse this origin.
                        if (!yAxis.IsPlotOrderReversed)
                        {
                            // Screen Y grows downward, so a value above the origin moves the point
                            // up unless the value axis is reversed.
                            errorBarOrigin.Y = (float)(errorBarOrigin.Y - yOffset);
                        }
                        else
                        {
                            errorBarOrigin.Y = (float)(errorBarOrigin.Y + yOffset);
                        }
                        // This call runs only when GetXErrorBars returned error bars.
                        if (xErrorBars != null)
                        {
                            xErrorBars.AddAnchor(errorBarOrigin, minusLength, plusLength);
                        }
                        // The y error bars repeat the x steps, but use the y value, the y range
                        // and the plot height.
                        ErrorBars yErrorBars = series.GetYErrorBars();
                        minusAmount = 0.0;
                        plusAmount = 0.0;
                        minusLength = 0f;
                        plusLength = 0f;
                        if (yErrorBars != null)
                        {
                            switch (yErrorBars.Type)
                            {
                                case ErrorBarType2.Custom:
                                    minusAmount = (yErrorBars.MinusValue.Count > i) ? yErrorBars.ToAmount(yErrorBars.MinusValue[i]) : 0.0;
                                    plusAmount = (yErrorBars.PlusValue.Count > i) ? yErrorBars.ToAmount(yErrorBars.PlusValue[i]) : 0.0;
                                    break;

                                case ErrorBarType2.FixedValue:
                                    minusAmount = yErrorBars.Amount;
                                    plusAmount = minusAmount;
                                    break;

                                case ErrorBarType2.Percentage:
                                    minusAmount = ((yErrorBars.Amount * dataPoint.YValue) / 100.0);
                                    plusAmount = minusAmount;
                                    break;
                            }
                            // The y lengths are computed in float arithmetic, while the x lengths
                            // above are computed in double and then cast.
                            minusLength = (((float)minusAmount) / ((float)(yMax - yMin))) * plotArea.Height;
                            plusLength = (((float)plusAmount) / ((float)(yMax - yMin))) * plotArea.Height;
                        }
                        // Like the x call, this runs only when GetYErrorBars returned error bars.
                        if (yErrorBars != null)
                        {
                            yErrorBars.AddAnchor(errorBarOrigin, minusLength, plusLength);
                        }
                        // The same shift as the error bar origin is applied here, so the bubble
                        // centre and the error bar origin match.
                        if (!yAxis.IsPlotOrderReversed)
                        {
                            bubbleY -= yOffset;
                        }
                        else
                        {
                            bubbleY += yOffset;
                        }
                        PointF center = new PointF((float) xPos, (float) bubbleY);
                        float bubbleWidth = 0f;
                        // DrawBubble returns false for a zero value, or for a negative value when
                        // negative bubbles are hidden; such points get no entry and keep their
                        // previous BubbleDiameter.
                        if (DrawBubble(graphics, center, series, dataPoint, maxBubbleValue, (int) GetPlotAreaSize(plotArea), ref bubbleWidth))
                        {
                            // Consumers of the result rely on this order: series index, point
                            // index, centre, x axis.
                            object[] entry = new object[] { seriesIndex, i, center, xAxis };
                            dataPoint.BubbleDiameter = bubbleWidth;
                            result.Add(entry);
                        }
                    }
                }
                else
                {
                    skippedPoints.Add(null);
                }
            }
            // Restores the clip region saved at the start, so later drawing on the same context is
            // not limited to the plot area.
            graphics.Restore(state);
            return result;
        }

        /// <summary>
        /// Returns true and sets bubbleWidth to the drawn diameter when a bubble is drawn. By
        /// default the diameter grows linearly with the value: radius = value * baseSize / max.
        /// When the size represents area, the radius is baseSize * sqrt(value / max). With baseSize
        /// 50, max 100 and value 25, the radii are 12.5 and 25. Either way, the largest bubble gets
        /// a radius of baseSize before scaling.
        /// </summary>
        private static bool DrawBubble(IGraphicsContext graphics, PointF center, ChartSeries series, DataPoint2 dataPoint, double maxBubbleValue, int baseSize, ref float bubbleWidth)
        {
            double bubbleValue = dataPoint.GetBubbleSize();
            // BubbleScale is a percentage, so 150 enlarges every radius by 1.5 times.
            float scale = series.BubbleScale / 100f;
            BubbleSizeMode sizeMode = series.SizeRepresents;
            bool showNegativeBubbles = series.ShowNegativeBubbles;
            if (bubbleValue == 0.0)
            {
                return false;
            }
            if (showNegativeBubbles)
            {
                // When negative bubbles are shown, the magnitude sets the size; GetMaxBubbleSize
                // applies the same Abs, so both use one scale.
                bubbleValue = Math.Abs(bubbleValue);
            }
            else if (bubbleValue < 0.0)
            {
                return false;
            }
            double factor = 0.0;
            double radius;
            if (sizeMode != BubbleSizeMode.Area)
            {
                factor = (2 * baseSize) / maxBubbleValue;
                radius = (bubbleValue * factor) / 2.0;
            }
            else
            {
                factor = (Math.PI * Math.Pow((double)baseSize, 2.0)) / maxBubbleValue;
                radius = Math.Sqrt((bubbleValue * factor) / Math.PI);
            }
            radius *= scale;
            RectangleF rect = new RectangleF(center.X - ((float)radius), center.Y - ((float)radius), 2f * (float)radius, 2f * (float)radius);
            // The stored bounds hold the centre and the radius in the position and size fields,
            // not the drawn rectangle's corner and diameter.
            dataPoint.SetBounds(new RectangleF(center.X, center.Y, (float)radius, (float)radius));
            if (dataPoint.GetFill().Formatting != FormattingMode.None)
            {
                // The value is read again without Abs, so a negative bubble shown by magnitude is
                // filled white instead of with its own fill.
                if (dataPoint.GetBubbleSize() > 0.0)
                {
                    using (Brush brush = BrushFactory.CreateBrush(dataPoint.GetFill(), rect))
                    {
                        graphics.FillEllipseInRect(brush, rect);
                    }
                }
                else
                {
                    using (Brush whiteBrush = new SolidBrush(Color.White))
                    {
                        graphics.FillEllipseInRect(whiteBrush, rect);
                    }
                }
            }
            // The outline is drawn even when the fill formatting is None.
            using (Pen pen = PenFactory.CreatePen(dataPoint.GetLine()))
            {
                graphics.DrawEllipseInRect(pen, rect);
            }
            // The diameter after BubbleScale is applied, which DrawBubbleSeries stores as the
            // point's BubbleDiameter.
            bubbleWidth = rect.Width;
            return true;
        }

        /// <summary>
        /// Only bubble and 3D bubble series count, and all their points are read, not just the
        /// first pointCount. Negative sizes count by magnitude only in series that show negative
        /// bubbles; otherwise they never exceed the starting 0. With no positive sizes the result
        /// is 0.
        /// </summary>
        private static double GetMaxBubbleSize(SeriesCollection seriesList)
        {
            double max = 0.0;
            for (int i = 0; i < seriesList.Count; i++)
            {
                ChartSeries series = seriesList.GetSeries(i);
                bool showNegativeBubbles = series.ShowNegativeBubbles;
                if ((series.Type == Aspose.Cells.Render.ChartTypeChart.Bubble) || (series.Type == Aspose.Cells.Render.ChartTypeChart.Bubble3D))
                {
                    DataPointCollection points = series.GetPoints();
                    for (int j = 0; j < points.Count; j++)
                    {
                        DataPoint2 dataPoint = points.GetPoint(j);
                        if ((dataPoint != null) && !dataPoint.IsBlank())
                        {
                            double size = dataPoint.GetBubbleSize();
                            if (showNegativeBubbles)
                            {
                                size = Math.Abs(size);
                            }
                            if (max < size)
                            {
                                max = size;
                            }
                        }
                    }
                }
            }
            return max;
        }

        /// <summary>
        /// Converts the integer rectangle to float and returns the base bubble size of one eighth
        /// of its shorter side.
        /// </summary>
        internal static float GetPlotAreaSize(Rectangle rectangle)
        {
            RectangleF rectF = new RectangleF((float) rectangle.X, (float) rectangle.Y, (float) rectangle.Width, (float) rectangle.Height);
            return GetBubbleBaseSize(rectF);
        }

        internal static float GetBubbleBaseSize(RectangleF rectangle)
        {
            // A 400 by 300 rectangle gives a shorter side of 300 and a base size of 37.5.
            float shorterSide = (rectangle.Width > rectangle.Height) ? rectangle.Height : rectangle.Width;
            return (shorterSide / 8f);
        }

        /// <summary>
        /// Works only on the primary category and value axes of the chart owning series 0, so at
        /// least one series is needed. Each auto flag allows one axis property to be rewritten;
        /// properties with a false flag keep their values, though labels may still be rebuilt.
        /// </summary>
        internal static void AutoScaleAxes(IGraphicsContext graphics, SeriesCollection seriesList, Rectangle plotArea, int pointCount, bool autoXMajor, bool autoXMinor, bool autoXMax, bool autoXMin, bool autoYMajor, bool autoYMinor, bool autoYMax, bool autoYMin)
        {
            Chart2 chart = seriesList.GetSeries(0).Chart;
            ChartAxis xAxis = chart.GetCategoryAxis();
            ChartAxis yAxis = chart.GetValueAxis();
            double yMin = yAxis.IsLogarithmic ? MathHelper.Log10(yAxis.MinValue) : yAxis.MinValue;
            double yMax = yAxis.IsLogarithmic ? MathHelper.Log10(yAxis.MaxValue) : yAxis.MaxValue;
            double yMajorUnit = yAxis.IsLogarithmic ? MathHelper.Log10(yAxis.MajorUnit) : yAxis.MajorUnit;
            double xMin = xAxis.IsLogarithmic ? MathHelper.Log10(xAxis.MinValue) : xAxis.MinValue;
            double xMax = xAxis.IsLogarithmic ? MathHelper.Log10(xAxis.MaxValue) : xAxis.MaxValue;
            double xMajorUnit = xAxis.IsLogarithmic ? MathHelper.Log10(xAxis.MajorUnit) : xAxis.MajorUnit;
            // Fallbacks of half the axis span; GetDataRange overwrites them only when it finds
            // qualifying points.
            double dataXMax = (xMax - xMin) / 2.0;
            double dataXMin = dataXMax;
            double dataYMax = (yMax - yMin) / 2.0;
            double dataYMin = dataYMax;
            GetDataRange(seriesList, pointCount, ref dataXMax, ref dataXMin, ref dataYMax, ref dataYMin);
            double baseSize = GetPlotAreaSize(plotArea);
            // The base bubble size is converted to axis units so it can pad the data extents. A
            // base size of 37.5 over a range of 10 and a width of 400 gives about 0.94.
            double xMargin = (baseSize * (xMax - xMin)) / ((double) plotArea.Width);
            double yMargin = (baseSize * (yMax - yMin)) / ((double) plotArea.Height);
            if (!yAxis.IsLogarithmic)
            {
                // The axis's own label list is edited in place. Index 0 holds the largest tick and
                // the last index holds the smallest, which is why maximums are inserted at 0 and
                // minimums appended.
                ArrayList yTicks = yAxis.LabelValues;
                bool yChanged = false;
                // When the lowest data value minus the margin reaches the minimum, the minimum
                // drops by one major unit. The margin is then recomputed because the range
                // widened.
                if (autoYMin && ((dataYMin - yMargin) <= yMin))
                {
                    yMin = MathHelper.Subtract(yMin, yMajorUnit);
                    yTicks.Add(yMin);
                    yMargin = (baseSize * (yMax - yMin)) / ((double) plotArea.Height);
                    yChanged = true;
                }
                if (autoYMax && ((dataYMax + yMargin) >= yMax))
                {
                    yMax = MathHelper.Add(yMax, yMajorUnit);
                    yTicks.Insert(0, yMax);
                    yMargin = (baseSize * (yMax - yMin)) / ((double) plotArea.Height);
                    yChanged = true;
                }
                // With more than 11 labels, the unit is doubled only if the padded data lies
                // within 35 percent of the original major unit of the end ticks.
                if (autoYMajor && (yAxis.LabelValues.Count > 11))
                {
                    double threshold = yMajorUnit * 0.35;
                    if ((((dataYMin - yMargin) - ((double) yTicks[yTicks.Count - 1])) < threshold) || ((((double) yTicks[0]) - (dataYMax + yMargin)) < threshold))
                    {
                        yChanged = true;
                        yMajorUnit *= 2.0;
                        // The end ticks are read before the list is cleared; the rebuilt ticks
                        // span them at the doubled step.
                        double tickMax = (double) yTicks[0];
                        double tickMin = (double) yTicks[yTicks.Count - 1];
                        double step = yMajorUnit;
                        // Each tick is rounded to the step's decimal count so repeated additions
                        // do not collect float drift.
                        int digits = MathHelper.CountDecimals(step);
                        yTicks.Clear();
                        int mode = GetTickMode(autoYMax, autoYMin, tickMax, tickMin);
                        if (mode == 1)
                        {
                            double tick = tickMax;
                            // The second test lets the walk go past tickMin. It stops once the
                            // tick is at or below tickMin and MathHelper.Subtract(tickMin, tick)
                            // reaches the step.
                            while ((tick > tickMin) || (MathHelper.Subtract(tickMin, tick) < step))
                            {
                                tick = MathHelper.RoundToDigits(tick, digits);
                                yTicks.Add(tick);
                                tick -= step;
                            }
                        }
                        else if (mode == 2)
                        {
                            double tick = tickMin;
                            while ((tick <= tickMax) || (MathHelper.Subtract(tick, tickMax) < step))
                            {
                                tick = MathHelper.RoundToDigits(tick, digits);
                                yTicks.Add(tick);
                                tick += step;
                            }
                            // The walk up produces ascending ticks, so the list is reversed to
                            // keep the largest first.
                            yTicks.Reverse();
                        }
                        else
                        {
                            // Both bounds are automatic here, so the ticks are anchored on zero:
                            // first from zero up past tickMax, then reversed, then from zero down
                            // past tickMin.
                            double tick = 0.0;
                            while ((tick <= tickMax) || (MathHelper.Subtract(tick, tickMax) < step))
                            {
                                tick = MathHelper.RoundToDigits(tick, digits);
                                yTicks.Add(tick);
                                tick += step;
                            }
                            yTicks.Reverse();
                            tick = 0.0;
                            while ((tick > tickMin) || (MathHelper.Subtract(tickMin, tick) < step))
                            {
                                tick = MathHelper.RoundToDigits(tick, digits);
                                yTicks.Add(tick);
                                tick -= step;
                            }
                        }
                    }
                }
                // New bounds are taken from the rebuilt list ends, and only for automatic
                // properties; the minor unit is set to a fifth of the major unit. The axis is
                // refreshed whenever something changed, even when fewer than two ticks remain.
                if (yChanged)
                {
                    if (yTicks.Count >= 2)
                    {
                        if (autoYMax)
                        {
                            yAxis.MaxValue = (double) yTicks[0];
                        }
                        if (autoYMin)
                        {
                            yAxis.MinValue = (double) yTicks[yTicks.Count - 1];
                        }
                        if (autoYMajor)
                        {
                            yAxis.MajorUnit = yMajorUnit;
                        }
                        if (autoYMinor)
                        {
                            yAxis.MinorUnit = yMajorUnit / 5.0;
                        }
                    }
                    AxisScaleHelper.RefreshValueAxis(graphics, yAxis, seriesList.GetSeries(0), false);
                }
            }
            // The x axis goes through the same steps, plus a second widening check for each bound.
            if (!xAxis.IsLogarithmic)
            {
                ArrayList xTicks = xAxis.LabelValues;
                bool xChanged = false;
                if (autoXMin && ((dataXMin - xMargin) <= xMin))
                {
                    // This first widening is not rounded, unlike the second widening below.
                    xMin = MathHelper.Subtract(xMin, xMajorUnit);
                    xTicks.Add(xMin);
                    xMargin = (baseSize * (xMax - xMin)) / ((double) plotArea.Width);
                    xChanged = true;
                }
                if (autoXMax && ((dataXMax + xMargin) >= xMax))
                {
                    xMax = MathHelper.Add(xMax, xMajorUnit);
                    xTicks.Insert(0, xMax);
                    xMargin = (baseSize * (xMax - xMin)) / ((double) plotArea.Width);
                    xChanged = true;
                }
                if (autoXMin)
                {
                    int minDigits = MathHelper.CountDecimals(xMajorUnit);
                    // The ratio compares the padded data span with the distance from the padded
                    // data top down to xMin. A value near 1 means the padded data nearly reaches
                    // xMin, so another major unit is added below, rounded to the unit's decimals.
                    if (((dataXMin - xMargin) - (dataXMax + xMargin)) / (xMin - (dataXMax + xMargin)) > 0.95238095238095233)
                    {
                        double newMin = MathHelper.RoundToDigits(xMin - xMajorUnit, minDigits);
                        xTicks.Add(newMin);
                        xMin = newMin;
                        xMargin = (baseSize * (xMax - xMin)) / ((double) plotArea.Width);
                        xChanged = true;
                    }
                }
                if (autoXMax)
                {
                    int maxDigits = MathHelper.CountDecimals(xMajorUnit);
                    // This mirrors the minimum check: the padded span is compared with the
                    // distance from the padded data bottom up to xMax.
                    if (((dataXMax + xMargin) - (dataXMin - xMargin)) / (xMax - (dataXMin - xMargin)) > 0.95238095238095233)
                    {
                        double newMax = MathHelper.RoundToDigits(xMax + xMajorUnit, maxDigits);
                        xTicks.Insert(0, newMax);
                        xMax = newMax;
                        xMargin = (baseSize * (xMax - xMin)) / ((double) plotArea.Width);
                        xChanged = true;
                    }
                }
                // Unlike the y axis, more than 11 x labels always doubles the major unit, with no
                // check of how close the data is to the end ticks.
                if (autoXMajor && (xAxis.LabelValues.Count > 11))
                {
                    xChanged = true;
                    xMajorUnit *= 2.0;
                    double tickMax = (double) xTicks[0];
                    double tickMin = (double) xTicks[xTicks.Count - 1];
                    double step = xMajorUnit;
                    int digits = MathHelper.CountDecimals(step);
                    xTicks.Clear();
                    int mode = GetTickMode(autoXMax, autoXMin, tickMax, tickMin);
                    if (mode == 1)
                    {
                        double tick = tickMax;
                        while ((tick > tickMin) || (MathHelper.Subtract(tickMin, tick) < step))
                        {
                            tick = MathHelper.RoundToDigits(tick, digits);
                            xTicks.Add(tick);
                            tick -= step;
                        }
                    }
                    else if (mode == 2)
                    {
                        double tick = tickMin;
                        while ((tick <= tickMax) || (MathHelper.Subtract(tick, tickMax) < step))
                        {
                            tick = MathHelper.RoundToDigits(tick, digits);
                            xTicks.Add(tick);
                            tick += step;
                        }
                        xTicks.Reverse();
                    }
                    else
                    {
                        double tick = 0.0;
                        while ((tick <= tickMax) || (MathHelper.Subtract(tick, tickMax) < step))
                        {
                            tick = MathHelper.RoundToDigits(tick, digits);
                            xTicks.Add(tick);
                            tick += step;
                        }
                        xTicks.Reverse();
                        tick = 0.0;
                        while ((tick > tickMin) || (MathHelper.Subtract(tickMin, tick) < step))
                        {
                            tick = MathHelper.RoundToDigits(tick, digits);
                            xTicks.Add(tick);
                            tick -= step;
                        }
                    }
                }
                // The x axis writes back the same way as the y axis, and its refresh also gets the
                // plot area and the point count.
                if (xChanged)
                {
                    if (xTicks.Count >= 2)
                    {
                        if (autoXMax)
                        {
                            xAxis.MaxValue = (double) xTicks[0];
                        }
                        if (autoXMin)
                        {
                            xAxis.MinValue = (double) xTicks[xTicks.Count - 1];
                        }
                        if (autoXMajor)
                        {
                            xAxis.MajorUnit = xMajorUnit;
                        }
                        if (autoXMinor)
                        {
                            xAxis.MinorUnit = xMajorUnit / 5.0;
                        }
                    }
                    AxisScaleHelper.RefreshXAxis(graphics, xAxis, plotArea, pointCount, false, seriesList.GetSeries(0));
                }
            }
        }

        /// <summary>
        /// Returns 1 (walk down from the maximum), 2 (walk up from the minimum) or 3 (walk outward
        /// from zero). With both bounds automatic, a zero maximum gives 1 and a zero minimum gives
        /// 2, so the walk starts at zero; the minimum check wins when both are zero.
        /// </summary>
        private static int GetTickMode(bool autoMax, bool autoMin, double maxValue, double minValue)
        {
            int mode = 2;
            if (autoMax && (autoMin == true))
            {
                mode = 3;
                if (maxValue == 0.0)
                {
                    mode = 1;
                }
                if (minValue == 0.0)
                {
                    mode = 2;
                }
                return mode;
            }
            // When only the minimum is automatic, the walk goes down from the fixed maximum. When
            // only the maximum is automatic, or neither is, the walk goes up from the fixed
            // minimum.
            if ((autoMax == false) && (autoMin == true))
            {
                mode = 1;
                return mode;
            }
            if (autoMax && (autoMin == false))
            {
                mode = 2;
                return mode;
            }
            mode = 2;
            return mode;
        }

        /// <summary>
        /// Widens the ref values to the extents of the first pointCount points of every series,
        /// whatever the series type. X counts points that are not unplottable and Y counts points
        /// that are not blank, so the two extents can come from different points. If no point
        /// qualifies, the caller's values stay unchanged.
        /// </summary>
        private static void GetDataRange(SeriesCollection seriesList, int pointCount, ref double xMax, ref double xMin, ref double yMax, ref double yMin)
        {
            bool hasX = false;
            bool hasY = false;
            for (int i = 0; i < seriesList.Count; i++)
            {
                DataPointCollection points = seriesList.GetSeries(i).GetPoints();
                for (int j = 0; j < pointCount; j++)
                {
                    DataPoint2 dataPoint = points.GetPoint(j);
                    if ((dataPoint != null) && !dataPoint.IsUnplottable())
                    {
                        // The first qualifying value sets both the maximum and the minimum, so the
                        // caller's fallback values never take part in the comparisons.
                        if (!hasX)
                        {
                            xMax = dataPoint.XValue;
                            xMin = xMax;
                            hasX = true;
                        }
                        else
                        {
                            if (dataPoint.XValue > xMax)
                            {
                                xMax = dataPoint.XValue;
                            }
                            if (dataPoint.XValue < xMin)
                            {
                                xMin = dataPoint.XValue;
                            }
                        }
                    }
                    if ((dataPoint != null) && !dataPoint.IsBlank())
                    {
                        if (!hasY)
                        {
                            yMax = dataPoint.YValue;
                            yMin = yMax;
                            hasY = true;
                        }
                        else
                        {
                            if (dataPoint.YValue > yMax)
                            {
                                yMax = dataPoint.YValue;
                            }
                            if (dataPoint.YValue < yMin)
                            {
                                yMin = dataPoint.YValue;
                            }
                        }
                    }
                }
            }
        }
    }
}

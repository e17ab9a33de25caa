/*
 * Lays out line-chart series in pixel space and draws the parts that depend on that layout: drop
 * lines, error-bar anchors, high-low lines, up/down bars and markers, with the series line itself
 * handed to DrawLineSeries. LayoutLineSeries spaces points by category index. It hands time-scale
 * category axes to LayoutDateLineSeries, which spaces points by date units instead. Both return
 * label records of series index, point index, location and axis, which DrawDataLabels later
 * unpacks and hands to PositionDataLabel one at a time. The curve helpers work on their own:
 * near-duplicate points are merged, then the path is split into polylines wherever it turns
 * sharply.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Collections;
using Aspose.Cells.Render;
using ChartRendering.Model;
using App.Rendering;
using ChartRendering.Helpers;
using App.DrawingSurfaces;
namespace ChartRendering
{
	internal partial struct StackedChartRenderer
	{
		/// <summary>
		/// Draws one curve segment for each drawable point after startIndex up to endIndex, using
		/// that point's own line format. A point is drawable when its index is not in
		/// skippedIndices and it exists in the collection. The segment counter counts drawable
		/// points, not data indices, so linePoints must hold only the drawable points in order.
		/// Example: startIndex 0, endIndex 3 and skippedIndices {2} draw segments 0 and 1 for
		/// points 1 and 3. skippedIndices is matched with ArrayList.Contains, so it must hold boxed
		/// ints.
		/// </summary>
		private static void DrawSeriesSegments(IGraphicsContext graphics, DataPointCollection points, PointF[] linePoints, float tension, int startIndex, int endIndex, ArrayList skippedIndices)
		{
			int segment = 0;
			for (int i = startIndex + 1; i <= endIndex; i++)
			{
				if (!skippedIndices.Contains(i))
				{
					if (i < points.Count)
					{
						DataPoint2 point = points.GetPoint(i);
						if (point != null)
						{
							using (Pen pen = PenFactory.CreatePen(point.GetLine()))
							{
								// A segment joins linePoints[segment] to the next point, so the
								// last valid start is Length - 2; past that the counter still
								// advances but nothing is drawn.
								if (segment < linePoints.Length - 1)
								{
									graphics.DrawCurveSegments(pen, linePoints, segment, 1, tension);
								}
								segment++;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Unboxes each element to PointF, so every entry must be a non-null PointF or the cast
		/// throws.
		/// </summary>
		private static PointF[] ToPointArray(IList list)
		{
			PointF[] array = new PointF[list.Count];
			for (int i = 0; i < list.Count; i++)
			{
				array[i] = (PointF)list[i];
			}
			return array;
		}

		/// <summary>
		/// Both ends are inclusive: startIndex 2 and endIndex 4 give a three-point array holding
		/// list[2], list[3] and list[4].
		/// </summary>
		private static PointF[] ToPointArrayRange(IList list, int startIndex, int endIndex)
		{
			PointF[] array = new PointF[endIndex - startIndex + 1];
			for (int i = startIndex; i <= endIndex; i++)
			{
				array[i - startIndex] = (PointF)list[i];
			}
			return array;
		}

		/// <summary>
		/// With fewer than three points it draws one straight line and needs at least two points.
		/// Otherwise it walks every triple of consecutive points after merging near-duplicates.
		/// When the turn at the middle point is under 30 degrees, the run gathered so far is
		/// flushed, the sharp leg is drawn as a plain line, and a new run starts from that leg.
		/// Every other turn just extends the current run.
		/// </summary>
		private static void DrawCurveSegments(IGraphicsContext graphics, PointF[] points, DataPoint2 dataPoint)
		{
			if (points.Length < 3)
			{
				PenFactory.DrawLineBetween(graphics, points[0], points[1], dataPoint.GetLine());
				return;
			}
			// Merging leaves at least two points (see RemoveDuplicatePoints), so points[0] and
			// points[1] below always exist.
			StackedChartRenderer.RemoveDuplicatePoints(ref points);
			ArrayList run = new ArrayList();
			PointF previous = points[0];
			PointF current = points[1];
			run.Add(previous);
			run.Add(current);
			for (int i = 2; i < points.Length; i++)
			{
				PointF next = points[i];
				// The angle comes back in radians and is converted to degrees; 180 means straight
				// on and values near 0 mean the path doubles back. Example: previous (0,0),
				// current (10,0) and next (0,1) give about 5.7 degrees, which forces a split.
				double angle = StackedChartRenderer.GetAngleBetween(previous, current, next);
				angle = angle * 180.0 / Math.PI;
				if (angle < 30.0)
				{
					StackedChartRenderer.FlushPolyline(graphics, run, dataPoint);
					PenFactory.DrawLineBetween(graphics, current, next, dataPoint.GetLine());
					previous = current;
					current = next;
					run.Clear();
					run.Add(previous);
					run.Add(current);
				}
				else
				{
					run.Add(next);
					previous = current;
					current = next;
				}
			}
			// The run always starts with two points, so whatever is left after the last triple is
			// flushed here.
			if (run.Count > 1)
			{
				StackedChartRenderer.FlushPolyline(graphics, run, dataPoint);
			}
		}

		/// <summary>
		/// Uses the law of cosines to find the interior angle at middle, in radians from 0 to pi. a
		/// and b are the legs meeting at middle, c is the span from first to last, and cos = (a² +
		/// b² - c²) / (2ab). Example: (0,0), (3,0), (3,4) gives a = 3, b = 4, c = 5 and cos 0, so
		/// the result is pi/2.
		/// </summary>
		private static double GetAngleBetween(PointF first, PointF middle, PointF last)
		{
			double firstLength = Math.Sqrt(Math.Pow((double)(middle.Y - first.Y), 2.0) + Math.Pow((double)(middle.X - first.X), 2.0));
			double secondLength = Math.Sqrt(Math.Pow((double)(last.Y - middle.Y), 2.0) + Math.Pow((double)(last.X - middle.X), 2.0));
			double spanLength = Math.Sqrt(Math.Pow((double)(last.Y - first.Y), 2.0) + Math.Pow((double)(last.X - first.X), 2.0));
			double cosine = (Math.Pow(firstLength, 2.0) + Math.Pow(secondLength, 2.0) - Math.Pow(spanLength, 2.0)) / (2.0 * firstLength * secondLength);
			return Math.Acos(cosine);
		}

		/// <summary>
		/// Draws a two-point run as a single line. Longer runs become one GraphicsPath of joined
		/// lines, stroked with a pen built from the data point's line format, so the joins render
		/// as one stroke rather than separate lines.
		/// </summary>
		private static void FlushPolyline(IGraphicsContext graphics, ArrayList points, DataPoint2 dataPoint)
		{
			if (points.Count == 2)
			{
				PenFactory.DrawLineBetween(graphics, (PointF)points[0], (PointF)points[1], dataPoint.GetLine());
				return;
			}
			GraphicsPath graphicsPath = new GraphicsPath();
			PointF[] pointArray = StackedChartRenderer.ToPointArray(points);
			graphicsPath.AddLines(pointArray);
			using (Pen pen = PenFactory.CreatePen(dataPoint.GetLine()))
			{
				graphics.DrawPath(pen, graphicsPath);
				pen.Dispose();
			}
		}

		/// <summary>
		/// Marks each point that lies less than 1 pixel from the last kept point on both axes, then
		/// compacts the array and replaces the caller's reference. Points are compared with the
		/// last kept point, not the immediate neighbour, so a cluster collapses onto its first
		/// member. Example: (10,10), (10.4,10.8), (20,10), (30,10) becomes (10,10), (20,10),
		/// (30,10).
		/// </summary>
		private static void RemoveDuplicatePoints(ref PointF[] points)
		{
			PointF last = PointF.Empty;
			if (points.Length > 0)
			{
				last = points[0];
			}
			int removed = 0;
			for (int i = 1; i < points.Length; i++)
			{
				PointF point = points[i];
				// Stops marking once only two points would remain. Example: three points all
				// within 1 pixel lose only the second, so a line can still be drawn.
				if (points.Length - removed <= 2)
				{
					break;
				}
				if (Math.Abs(last.X - point.X) < 1f && Math.Abs(last.Y - point.Y) < 1f)
				{
					points[i] = PointF.Empty;
					removed++;
				}
				else
				{
					last = points[i];
				}
			}
			if (removed > 0)
			{
				PointF[] array = new PointF[points.Length - removed];
				int index = 0;
				for (int j = 0; j < points.Length; j++)
				{
					if (!points[j].IsEmpty)
					{
						array[index] = points[j];
						index++;
					}
				}
				points = array;
			}
		}

		/// <summary>
		/// Draws the visible marker of every laid-out point that falls inside the plot area. Entry
		/// i of points must match point i of the series, and null entries (gaps) are skipped.
		/// </summary>
		internal static void DrawMarkers(IGraphicsContext graphics, ChartSeries series, IList points, Rectangle plotArea)
		{
			plotArea = new Rectangle(plotArea.X, plotArea.Y, plotArea.Width, plotArea.Height);
			// Grows the rectangle by 1 pixel on each side (width and height by 2), so points lying
			// exactly on the border still get markers.
			plotArea.Inflate(1, 1);
			for (int i = 0; i < points.Count; i++)
			{
				object obj = points[i];
				if (obj != null)
				{
					DataPoint2 dataPoint = series.GetPoints().GetPoint(i);
					PointF point = (PointF)obj;
					// The edge comparisons are inclusive: a point on the inflated border passes.
					if (!(point.X < (float)plotArea.X) && !(point.Y < (float)plotArea.Y) && !(point.X > (float)plotArea.Right) && !(point.Y > (float)plotArea.Bottom) && dataPoint.GetMarker().IsVisible)
					{
						MarkerPainter.DrawMarker(graphics, point.X, point.Y, dataPoint.GetMarker(), dataPoint.GetMarker().MarkerSize, false);
					}
				}
			}
		}

		/// <summary>
		/// Lays out the given series by category index, draws its drop lines and line, and returns
		/// its label records. When the chart does not draw each series separately and this series
		/// has up/down bars or high-low lines, every other line series on the same axis group is
		/// laid out too but not drawn. The per-category pass then uses those positions to span all
		/// of them.
		/// </summary>
		internal static ArrayList LayoutLineSeries(IGraphicsContext graphics, ChartSeries series, Rectangle plotArea, float baseY, double originValue, int pointCount)
		{
			ArrayList labels = new ArrayList();
			Chart2 chart = series.Chart;
			ChartTypeChart[] lineTypes = new ChartTypeChart[]
			{
				ChartTypeChart.Line,
				ChartTypeChart.LineWithDataMarkers
			};
			AxisGroup axisGroup = series.GetAxisGroup();
			ChartAxis categoryAxis;
			ChartAxis valueAxis;
			if (axisGroup == AxisGroup.Primary)
			{
				categoryAxis = chart.GetCategoryAxis();
				valueAxis = chart.GetValueAxis();
			}
			else
			{
				categoryAxis = chart.GetSecondCategoryAxis();
				valueAxis = chart.GetSecondValueAxis();
			}
			// Time-scale category axes space points by date units, so that layout is handled
			// separately.
			if (categoryAxis.CategoryType == AxisCategoryType.TimeScale)
			{
				return StackedChartRenderer.LayoutDateLineSeries(graphics, series, plotArea, baseY, (float)originValue);
			}
			SeriesCollection seriesCollection = chart.GetSeries();
			int seriesCount = seriesCollection.Count;
			// GapWidth is a percentage: 150 gives a ratio of 1.5.
			float gapRatio = (float)series.GapWidth / 100f;
			// On logarithmic axes the bounds and the origin are converted to log10 before the
			// offsets below scale against them.
			double maxValue = valueAxis.IsLogarithmic ? MathHelper.Log10(valueAxis.MaxValue) : valueAxis.MaxValue;
			double minValue = valueAxis.IsLogarithmic ? MathHelper.Log10(valueAxis.MinValue) : valueAxis.MinValue;
			originValue = (valueAxis.IsLogarithmic ? MathHelper.Log10(originValue) : originValue);
			bool hasDropLines = series.HasDropLines;
			ChartLineFormat dropLineFormat = series.GetDropLines();
			ChartLineFormat highLowLineFormat = series.GetHighLowLines();
			ChartBarFormat upBarFormat = series.GetUpBars();
			ChartBarFormat downBarFormat = series.GetDownBars();
			int intervalCount = 0;
			int categoryCount = pointCount;
			// The category count only sets the spacing; the loops below still run over pointCount.
			if (categoryAxis.CategoryCountFromMaxValue)
			{
				categoryCount = (int)categoryAxis.MaxValue;
			}
			// Between categories, each category gets its own slot and points sit in its middle;
			// otherwise points sit on the ticks, so n categories span n - 1 intervals, with at
			// least 1. Example: width 600 and 4 categories give 150 per slot in the first case and
			// 3 intervals of 200 in the second.
			if (categoryAxis.AxisBetweenCategories || chart.IsDataTableShown)
			{
				intervalCount = categoryCount;
			}
			else
			{
				intervalCount = categoryCount - 1;
				if (intervalCount == 0)
				{
					intervalCount = 1;
				}
			}
			double categoryWidth = (double)plotArea.Width / (double)intervalCount;
			ArrayList seriesLines = new ArrayList();
			ArrayList ownPoints = new ArrayList();
			IList lineSeries = seriesCollection.GetSeriesOfTypes(axisGroup, lineTypes);
			for (int i = 0; i < lineSeries.Count; i++)
			{
				ChartSeries current = (ChartSeries)lineSeries[i];
				if (!chart.DrawsEachSeries() || current.Equals(series))
				{
					if (series.HasUpDownBars || series.HasHighLowLines() || current.Equals(series))
					{
						int seriesIndex = current.Index;
						// A pen is built for each valid point and the previous one disposed, so
						// the pen passed to DrawLineSeries comes from the last valid point; if
						// there is none, the series' own line format is used.
						Pen pen = null;
						ArrayList line = new ArrayList();
						DataPointCollection dataPoints = current.GetPoints();
						for (int j = 0; j < pointCount; j++)
						{
							DataPoint2 point = dataPoints.GetPoint(j);
							if (point != null && !point.IsBlank() && !point.IsNotNumeric())
							{
								if (pen != null)
								{
									pen.Dispose();
								}
								pen = PenFactory.CreatePen(point.GetLine());
								// x is the category offset plus 1 pixel, plus half a slot when
								// between categories, and is mirrored from the right edge when the
								// category order is reversed. Example: plotArea.X 50, width 600,
								// interval 200, j = 1 gives 251, or 449 when reversed.
								double x = (float)categoryWidth * (float)j + 1f;
								if (categoryAxis.AxisBetweenCategories || chart.IsDataTableShown)
								{
									x += (float)(categoryWidth / 2.0);
								}
								if (categoryAxis.IsPlotOrderReversed)
								{
									x = (float)plotArea.X + (float)plotArea.Width - x;
								}
								else
								{
									x = (float)plotArea.X + x;
								}
								double y = baseY;
								double value = point.YValue;
								// The offset is the value's distance from the origin as a fraction
								// of the axis span, times the plot height. Example: min 0, max
								// 100, height 400 and value 25 give 100 pixels, so with baseY 450
								// the point lands at y 350 unless the axis is reversed.
								double offset = (value - originValue) / (maxValue - minValue) * (double)plotArea.Height;
								// Error bars are always read from the series being laid out, but
								// anchors are recorded only for that series' own points. The start
								// is moved from baseY by the same offset as the point. Bar lengths
								// use the same pixel scale: a fixed amount of 10 on a span of 100
								// and height 400 gives 40 pixels on each side. Custom values
								// beyond the end of their list count as 0.
								ErrorBars errorBars = series.GetYErrorBars();
								if (errorBars != null && errorBars.DisplayType != ErrorBarDisplayType2.None)
								{
									PointF errorOrigin = new PointF((float)x, baseY);
									double minus = 0.0;
									double plus = 0.0;
									float minusLength = 0f;
									float plusLength = 0f;
									if (errorBars != null)
									{
										switch (errorBars.Type)
										{
										case ErrorBarType2.Custom:
											minus = ((errorBars.MinusValue.Count > j) ? errorBars.ToAmount(errorBars.MinusValue[j]) : 0.0);
											plus = ((errorBars.PlusValue.Count > j) ? errorBars.ToAmount(errorBars.PlusValue[j]) : 0.0);
											break;
										case ErrorBarType2.FixedValue:
											plus = (minus = errorBars.Amount);
											break;
										case ErrorBarType2.Percentage:
											// For a percentage, minus is Amount% of the value and
											// plus equals it.
											minus = errorBars.Amount * value / 100.0;
											plus = minus;
											break;
										}
										minusLength = (float)minus / (float)(maxValue - minValue) * (float)plotArea.Height;
										plusLength = (float)plus / (float)(maxValue - minValue) * (float)plotArea.Height;
										if (!valueAxis.IsPlotOrderReversed)
										{
											errorOrigin.Y = errorOrigin.Y - (float)offset;
										}
										else
										{
											errorOrigin.Y = errorOrigin.Y + (float)offset;
										}
									}
									if (current.Equals(series))
									{
										errorBars.AddAnchor(errorOrigin, minusLength, plusLength);
									}
								}
								// Screen y grows downward, so larger values move up by subtracting
								// the offset; a reversed value axis flips this.
								if (!valueAxis.IsPlotOrderReversed)
								{
									y -= offset;
								}
								else
								{
									y += offset;
								}
								PointF location = new PointF((float)x, (float)y);
								// Every index j adds either a location or null, so position j in
								// each line means the same category across series, which the
								// per-category pass relies on.
								line.Add(location);
								if (current.Equals(series))
								{
									if (hasDropLines)
									{
										PenFactory.DrawLine(graphics, (float)x, (float)y, (float)x, baseY, dropLineFormat);
									}
									ownPoints.Add(location);
									// The order seriesIndex, pointIndex, location, axis must match
									// the casts in DrawDataLabels.
									object labelInfo = new object[]
									{
										seriesIndex,
										j,
										location,
										categoryAxis
									};
									labels.Add(labelInfo);
								}
							}
							else
							{
								// null marks a gap while keeping the line aligned with point
								// indices; DrawMarkers skips these entries.
								line.Add(null);
								if (current.Equals(series))
								{
									ownPoints.Add(null);
								}
							}
						}
						if (current.Equals(series))
						{
							if (pen == null)
							{
								pen = PenFactory.CreatePen(current.GetLine());
							}
							StackedChartRenderer.DrawLineSeries(graphics, series, line, pen, plotArea);
						}
						if (pen != null)
						{
							pen.Dispose();
						}
						// seriesLines holds every laid-out series, including this one, in the
						// order GetSeriesOfTypes returned them.
						seriesLines.Add(line);
					}
				}
			}
			// For each category, this tracks the largest and smallest pixel Y across all series
			// that have a point there. It also takes first from the first series in seriesLines
			// and last from the last one. barX ends up at the x of the last series with a point at
			// that category. A low value exists only once two points are present, and last is set
			// only when there are at least two series.
			for (int category = 0; category < pointCount; category++)
			{
				bool hasHigh = false;
				bool hasLow = false;
				float high = 0f;
				float low = 0f;
				float barX = 0f;
				bool hasFirst = false;
				bool hasLast = false;
				float first = 0f;
				float last = 0f;
				for (int l = 0; l < seriesLines.Count; l++)
				{
					ArrayList column = (ArrayList)seriesLines[l];
					if (column.Count > category && column[category] != null)
					{
						PointF location = (PointF)column[category];
						barX = location.X;
						if (!hasHigh)
						{
							high = location.Y;
							hasHigh = true;
						}
						else if (!hasLow)
						{
							if (high < location.Y)
							{
								low = high;
								high = location.Y;
								hasLow = true;
							}
							else
							{
								low = location.Y;
								hasLow = true;
							}
						}
						else
						{
							if (high < location.Y)
							{
								high = location.Y;
							}
							if (low > location.Y)
							{
								low = location.Y;
							}
						}
						if (l == 0)
						{
							first = location.Y;
							hasFirst = true;
						}
						else if (l == seriesLines.Count - 1)
						{
							last = location.Y;
							hasLast = true;
						}
					}
				}
				// The same barX is passed for both x coordinates, so only the Y ends are clamped,
				// as for a vertical line.
				if (series.HasHighLowLines() && hasHigh && hasLow && StackedChartRenderer.ClipToRectangle(valueAxis.GetAxisLineWidth(), plotArea, ref barX, ref high, ref barX, ref low))
				{
					PenFactory.DrawLine(graphics, barX, high, barX, low, highLowLineFormat);
				}
				if (series.HasUpDownBars && hasFirst && hasLast)
				{
					// Example: a slot width of 150 and a GapWidth of 150 give 150 / 2.5 = 60
					// pixels.
					int barWidth = (int)(categoryWidth / (double)(1f + gapRatio));
					// A first Y at or above last on screen draws the down-bar format from first
					// down to last; otherwise the up-bar format is drawn from last down to first.
					if (first <= last)
					{
						RectangleF bar = default(RectangleF);
						bar.Width = (float)barWidth;
						bar.Height = last - first;
						bar.X = barX - bar.Width / 2f;
						bar.Y = first;
						StackedChartRenderer.DrawFilledRectangle(graphics, downBarFormat, bar);
					}
					else
					{
						RectangleF bar2 = default(RectangleF);
						bar2.Width = (float)barWidth;
						bar2.Height = first - last;
						bar2.X = barX - bar2.Width / 2f;
						bar2.Y = last;
						StackedChartRenderer.DrawFilledRectangle(graphics, upBarFormat, bar2);
					}
				}
			}
			StackedChartRenderer.DrawMarkers(graphics, series, ownPoints, plotArea);
			return labels;
		}

		/// <summary>
		/// margin is 1.5 times the axis line width. Returns false when both ends lie at least
		/// margin beyond the same side. Otherwise each coordinate is clamped on its own axis to no
		/// more than margin outside the bounds, which fits the vertical lines passed in here.
		/// Example: weight 2 gives margin 3; with bounds Y from 0 to 100, y1 = -20 and y2 = 50, y1
		/// becomes -3 and the method returns true.
		/// </summary>
		private static bool ClipToRectangle(int weight, Rectangle bounds, ref float x1, ref float y1, ref float x2, ref float y2)
		{
			float margin = (float)weight * 1.5f;
			if ((x1 + margin <= (float)bounds.X && x2 + margin <= (float)bounds.X) || (x1 - margin >= (float)bounds.Right && x2 - margin >= (float)bounds.Right))
			{
				return false;
			}
			if ((y1 + margin <= (float)bounds.Y && y2 + margin <= (float)bounds.Y) || (y1 - margin >= (float)bounds.Bottom && y2 - margin >= (float)bounds.Bottom))
			{
				return false;
			}
			if (x1 + margin < (float)bounds.X)
			{
				x1 = (float)bounds.X - margin;
			}
			if (x1 - margin > (float)bounds.Right)
			{
				x1 = (float)bounds.Right + margin;
			}
			if (x2 + margin < (float)bounds.X)
			{
				x2 = (float)bounds.X - margin;
			}
			if (x2 - margin > (float)bounds.Right)
			{
				x2 = (float)bounds.Right + margin;
			}
			if (y1 + margin < (float)bounds.Y)
			{
				y1 = (float)bounds.Y - margin;
			}
			if (y1 - margin > (float)bounds.Bottom)
			{
				y1 = (float)bounds.Bottom + margin;
			}
			if (y2 + margin < (float)bounds.Y)
			{
				y2 = (float)bounds.Y - margin;
			}
			if (y2 - margin > (float)bounds.Bottom)
			{
				y2 = (float)bounds.Bottom + margin;
			}
			return true;
		}

		/// <summary>
		/// Unpacks each record in the order the layout methods built it and caps label width at 20%
		/// of the chart width; a chart width of 500 gives 100.
		/// </summary>
		internal static void DrawDataLabels(IGraphicsContext graphics, Chart2 chart, ArrayList labels)
		{
			for (int i = 0; i < labels.Count; i++)
			{
				object[] array = (object[])labels[i];
				int seriesIndex = (int)array[0];
				int pointIndex = (int)array[1];
				PointF location = (PointF)array[2];
				ChartAxis axis = (ChartAxis)array[3];
				int maxWidth = (int)((float)chart.Width * 0.2f);
				StackedChartRenderer.PositionDataLabel(graphics, axis, seriesIndex, pointIndex, location, maxWidth);
			}
		}

		/// <summary>
		/// Measures the label, then places its box relative to the point with a gap of 4 pixels. A
		/// bubble series adds half the bubble diameter; any other point with a marker adds half the
		/// marker size, truncated, so size 7 adds 3. Above and Below always add LabelGap, while
		/// Left and the default right-hand case add it only when the legend key is shown. left and
		/// top are rounded away from zero and the size is rounded up to whole pixels.
		/// </summary>
		internal static void PositionDataLabel(IGraphicsContext graphics, ChartAxis axis, int seriesIndex, int pointIndex, PointF location, int maxWidth)
		{
			SeriesCollection allSeries = axis.Chart.GetSeries();
			ChartSeries series = allSeries.GetSeries(seriesIndex);
			DataPoint2 dataPoint = series.GetPoints().GetPoint(pointIndex);
			DataLabel dataLabel = dataPoint.GetDataLabel();
			SizeF size = DataLabelLayout.MeasureLabel(graphics, axis, allSeries, seriesIndex, pointIndex, maxWidth);
			float left = 0f;
			float top = 0f;
			float offset = 4f;
			if (series.Type == ChartTypeChart.Bubble || series.Type == ChartTypeChart.Bubble3D)
			{
				offset += dataPoint.BubbleDiameter / 2f;
			}
			else if (dataPoint.GetMarker().MarkerStyle != MarkerStyle.None)
			{
				offset += (float)((int)(dataPoint.GetMarker().MarkerSize / 2f));
			}
			LabelPosition labelPosition = dataLabel.vmethod_0();
			// BestFit stands for the series type's default position.
			if (labelPosition == LabelPosition.BestFit)
			{
				labelPosition = DataLabelLayout.GetDefaultPosition(allSeries[seriesIndex].Type);
			}
			switch (labelPosition)
			{
			case LabelPosition.Center:
				left = location.X - size.Width / 2f;
				top = location.Y - size.Height / 2f;
				break;
			case LabelPosition.Above:
				left = location.X - size.Width / 2f;
				top = location.Y - size.Height - offset;
				top -= (float)DataLabelLayout.LabelGap;
				break;
			case LabelPosition.Below:
				left = location.X - size.Width / 2f;
				top = location.Y + offset;
				top += (float)DataLabelLayout.LabelGap;
				break;
			case LabelPosition.Left:
				left = location.X - size.Width - offset;
				top = location.Y - size.Height / 2f;
				if (dataLabel.IsLegendKeyShown)
				{
					left -= (float)DataLabelLayout.LabelGap;
				}
				break;
			// Every position not listed above, including Right, places the label to the right of
			// the point and centres it vertically.
			default:
				left = location.X + offset;
				top = location.Y - size.Height / 2f;
				if (dataLabel.IsLegendKeyShown)
				{
					left += (float)DataLabelLayout.LabelGap;
				}
				break;
			}
			// The rectangle is set before ApplyOffset, and DrawWholePixelLabel then reads drawBounds, so this
			// order has to be kept.
			dataLabel.GetFrame().layoutBounds = new Rectangle(MathHelper.RoundAwayFromZero(left), MathHelper.RoundAwayFromZero(top), MathHelper.CeilingToInt(size.Width), MathHelper.CeilingToInt(size.Height));
			dataLabel.GetFrame().ApplyOffset();
			DataLabelLayout.DrawWholePixelLabel(graphics, axis, allSeries, seriesIndex, pointIndex, dataLabel.GetFrame().drawBounds);
		}

		/// <summary>
		/// Works like LayoutLineSeries, except that x comes from dates rather than indices. Each
		/// category is read as an integer day serial, moved to the start of its base unit, and
		/// placed unitWidth times the number of base units after the axis minimum. Points are
		/// inserted sorted by x, so the line follows time order even when categories are not
		/// sorted.
		/// </summary>
		private static ArrayList LayoutDateLineSeries(IGraphicsContext graphics, ChartSeries series, Rectangle plotArea, float baseY, double originValue)
		{
			ArrayList labels = new ArrayList();
			Chart2 chart = series.Chart;
			ChartTypeChart[] lineTypes = new ChartTypeChart[]
			{
				ChartTypeChart.Line,
				ChartTypeChart.LineWithDataMarkers
			};
			AxisGroup axisGroup = series.GetAxisGroup();
			SeriesCollection seriesCollection = chart.GetSeries();
			int seriesCount = seriesCollection.Count;
			float gapRatio = (float)series.GapWidth / 100f;
			ChartAxis categoryAxis;
			ChartAxis valueAxis;
			ArrayList categories;
			if (axisGroup == AxisGroup.Primary)
			{
				categoryAxis = chart.GetCategoryAxis();
				valueAxis = chart.GetValueAxis();
				categories = SeriesHelper.GetCategoryDates(chart.GetSeries().GetCategories(), series.Chart.IsDate1904());
			}
			else
			{
				categoryAxis = chart.GetSecondCategoryAxis();
				valueAxis = chart.GetSecondValueAxis();
				categories = SeriesHelper.GetCategoryDates(chart.GetSeries().GetSecondaryCategories(), series.Chart.IsDate1904());
			}
			double maxValue = valueAxis.IsLogarithmic ? MathHelper.Log10(valueAxis.MaxValue) : valueAxis.MaxValue;
			double minValue = valueAxis.IsLogarithmic ? MathHelper.Log10(valueAxis.MinValue) : valueAxis.MinValue;
			originValue = (valueAxis.IsLogarithmic ? MathHelper.Log10(originValue) : originValue);
			bool hasDropLines = series.HasDropLines;
			ChartLineFormat dropLineFormat = series.GetDropLines();
			ChartLineFormat highLowLineFormat = series.GetHighLowLines();
			ChartBarFormat upBarFormat = series.GetUpBars();
			ChartBarFormat downBarFormat = series.GetDownBars();
			int categoryCount = categories.Count;
			ScaleUnit baseUnitScale = categoryAxis.BaseUnitScale;
			int minDate = (int)categoryAxis.MinValue;
			int maxDate = (int)categoryAxis.MaxValue;
			int intervalCount = 0;
			// Between categories, one extra slot is added so the last date has room: a count of 10
			// base units gives 11 slots, and otherwise 10, with at least 1.
			if (categoryAxis.AxisBetweenCategories || chart.IsDataTableShown)
			{
				intervalCount = AxisScaleHelper.CountBaseUnits(baseUnitScale, maxDate, minDate, series.Chart.IsDate1904()) + 1;
			}
			else
			{
				intervalCount = AxisScaleHelper.CountBaseUnits(baseUnitScale, maxDate, minDate, series.Chart.IsDate1904());
				if (intervalCount == 0)
				{
					intervalCount = 1;
				}
			}
			double unitWidth = (double)plotArea.Width / (double)intervalCount;
			float majorUnitWidth = 0f;
			ArrayList seriesLines = new ArrayList();
			ArrayList ownPoints = new ArrayList();
			IList lineSeries = seriesCollection.GetSeriesOfTypes(axisGroup, lineTypes);
			for (int i = 0; i < lineSeries.Count; i++)
			{
				ChartSeries current = (ChartSeries)lineSeries[i];
				if (!chart.DrawsEachSeries() || current.Equals(series))
				{
					if (series.HasUpDownBars || series.HasHighLowLines() || current.Equals(series))
					{
						int seriesIndex = current.Index;
						Pen pen = null;
						ArrayList line = new ArrayList();
						for (int j = 0; j < categoryCount; j++)
						{
							DataPoint2 point = current.GetPoints().GetPoint(j);
							if (point != null && !point.IsBlank() && !point.IsNotNumeric())
							{
								if (pen != null)
								{
									pen.Dispose();
								}
								pen = PenFactory.CreatePen(point.GetLine());
								// The category value must print as an integer serial, or int.Parse
								// throws FormatException.
								int date = int.Parse(categories[j].ToString());
								date = AxisScaleHelper.StartOfBaseUnit(baseUnitScale, date, series.Chart.IsDate1904());
								int units = AxisScaleHelper.CountBaseUnits(baseUnitScale, date, minDate, series.Chart.IsDate1904());
								float offsetX = (float)(unitWidth * (double)units);
								// The width from this date to the next major date; it is
								// overwritten for each point, so the up/down bars use the value
								// from the last point laid out.
								majorUnitWidth = (float)(unitWidth * (double)AxisScaleHelper.CountBaseUnits(baseUnitScale, AxisScaleHelper.NextMajorDate(categoryAxis.BaseUnitScale, categoryAxis.MajorUnitScale, (int)categoryAxis.MajorUnit, date, series.Chart.IsDate1904()), date, series.Chart.IsDate1904()));
								if (categoryAxis.AxisBetweenCategories || chart.IsDataTableShown)
								{
									offsetX += (float)(unitWidth / 2.0);
								}
								float x;
								if (categoryAxis.IsPlotOrderReversed)
								{
									x = (float)plotArea.X + (float)plotArea.Width - offsetX;
								}
								else
								{
									x = (float)plotArea.X + offsetX;
								}
								float y = baseY;
								float value = (float)point.YValue;
								float offset = (float)(((double)value - originValue) / (maxValue - minValue) * (double)plotArea.Height);
								ErrorBars errorBars = series.GetYErrorBars();
								if (errorBars != null && errorBars.DisplayType != ErrorBarDisplayType2.None)
								{
									PointF errorOrigin = new PointF(x, baseY);
									double minus = 0.0;
									double plus = 0.0;
									float minusLength = 0f;
									float plusLength = 0f;
									if (errorBars != null)
									{
										switch (errorBars.Type)
										{
										case ErrorBarType2.Custom:
											minus = ((errorBars.MinusValue.Count > j) ? errorBars.ToAmount(errorBars.MinusValue[j]) : 0.0);
											plus = ((errorBars.PlusValue.Count > j) ? errorBars.ToAmount(errorBars.PlusValue[j]) : 0.0);
											break;
										case ErrorBarType2.FixedValue:
											plus = (minus = errorBars.Amount);
											break;
										case ErrorBarType2.Percentage:
											minus = errorBars.Amount * (double)value / 100.0;
											plus = minus;
											break;
										}
										minusLength = (float)minus / (float)(maxValue - minValue) * (float)plotArea.Height;
										plusLength = (float)plus / (float)(maxValue - minValue) * (float)plotArea.Height;
										if (!valueAxis.IsPlotOrderReversed)
										{
											errorOrigin.Y = errorOrigin.Y - offset;
										}
										else
										{
											errorOrigin.Y = errorOrigin.Y + offset;
										}
									}
									if (current.Equals(series))
									{
										errorBars.AddAnchor(errorOrigin, minusLength, plusLength);
									}
								}
								if (!valueAxis.IsPlotOrderReversed)
								{
									y -= offset;
								}
								else
								{
									y += offset;
								}
								PointF location = new PointF(x, y);
								// InsertSortedPoint keeps the line ordered by x rather than by
								// point index.
								if (line.Count == 0)
								{
									line.Add(location);
								}
								else
								{
									StackedChartRenderer.InsertSortedPoint(location, line, categoryAxis.IsPlotOrderReversed);
								}
								if (current.Equals(series))
								{
									if (hasDropLines)
									{
										PenFactory.DrawLine(graphics, x, y, x, baseY, dropLineFormat);
									}
									ownPoints.Add(location);
									object labelInfo = new object[]
									{
										seriesIndex,
										j,
										location,
										categoryAxis
									};
									labels.Add(labelInfo);
								}
							}
							else
							{
								// With a reversed axis, later dates lie further left, so a gap
								// goes at the front; otherwise at the end.
								if (categoryAxis.IsPlotOrderReversed)
								{
									line.Insert(0, null);
								}
								else
								{
									line.Add(null);
								}
								if (current.Equals(series))
								{
									ownPoints.Add(null);
								}
							}
						}
						if (current.Equals(series))
						{
							if (pen == null)
							{
								pen = PenFactory.CreatePen(current.GetLine());
							}
							StackedChartRenderer.DrawLineSeries(graphics, series, line, pen, plotArea);
						}
						if (pen != null)
						{
							pen.Dispose();
						}
						seriesLines.Add(line);
					}
				}
			}
			for (int category = 0; category < categoryCount; category++)
			{
				bool hasHigh = false;
				bool hasLow = false;
				float high = 0f;
				float low = 0f;
				float barX = 0f;
				bool hasFirst = false;
				bool hasLast = false;
				float first = 0f;
				float last = 0f;
				for (int l = 0; l < seriesLines.Count; l++)
				{
					ArrayList column = (ArrayList)seriesLines[l];
					if (column.Count > category && column[category] != null)
					{
						PointF location = (PointF)column[category];
						barX = location.X;
						if (!hasHigh)
						{
							high = location.Y;
							hasHigh = true;
						}
						else if (!hasLow)
						{
							if (high < location.Y)
							{
								low = high;
								high = location.Y;
								hasLow = true;
							}
							else
							{
								low = location.Y;
								hasLow = true;
							}
						}
						else
						{
							if (high < location.Y)
							{
								high = location.Y;
							}
							if (low > location.Y)
							{
								low = location.Y;
							}
						}
						if (l == 0)
						{
							first = location.Y;
							hasFirst = true;
						}
						else if (l == seriesLines.Count - 1)
						{
							last = location.Y;
							hasLast = true;
						}
					}
				}
				if (series.HasHighLowLines() && hasHigh && hasLow && StackedChartRenderer.ClipToRectangle(valueAxis.GetAxisLineWidth(), plotArea, ref barX, ref high, ref barX, ref low))
				{
					PenFactory.DrawLine(graphics, barX, high, barX, low, highLowLineFormat);
				}
				if (series.HasUpDownBars && hasFirst && hasLast)
				{
					// Bars are sized from the major-unit width rather than the base-unit slot.
					int barWidth = (int)(majorUnitWidth / (1f + gapRatio));
					if (first <= last)
					{
						RectangleF bar = default(RectangleF);
						bar.Width = (float)barWidth;
						bar.Height = last - first;
						bar.X = barX - bar.Width / 2f;
						bar.Y = first;
						StackedChartRenderer.DrawFilledRectangle(graphics, downBarFormat, bar);
					}
					else
					{
						RectangleF bar2 = default(RectangleF);
						bar2.Width = (float)barWidth;
						bar2.Height = first - last;
						bar2.X = barX - bar2.Width / 2f;
						bar2.Y = last;
						StackedChartRenderer.DrawFilledRectangle(graphics, upBarFormat, bar2);
					}
				}
			}
			StackedChartRenderer.DrawMarkers(graphics, series, ownPoints, plotArea);
			return labels;
		}

		/// <summary>
		/// Inserts point so that the non-null points stay ascending by X. Without reversal it scans
		/// from the end and places the point after the first entry whose X is not greater, or after
		/// a null, so it never crosses a gap. Example: [10, 30] plus 20 gives [10, 20, 30], and a
		/// point smaller than all goes to index 0. With reversal it scans from the start and
		/// inserts before the first null or the first point whose X is not smaller.
		/// </summary>
		private static void InsertSortedPoint(PointF point, ArrayList points, bool reversed)
		{
			if (reversed)
			{
				for (int i = 0; i <= points.Count - 1; i++)
				{
					if (points[i] == null)
					{
						points.Insert(i, point);
						return;
					}
					PointF existing = (PointF)points[i];
					if (!(point.X > existing.X))
					{
						points.Insert(i, point);
						return;
					}
				}
				points.Add(point);
				return;
			}
			// Equal X values land after the existing point, so insertion order is kept among ties.
			for (int j = points.Count - 1; j >= 0; j--)
			{
				if (points[j] == null)
				{
					if (j == points.Count - 1)
					{
						points.Add(point);
						return;
					}
					points.Insert(j + 1, point);
					return;
				}
				else
				{
					PointF existing2 = (PointF)points[j];
					if (!(point.X < existing2.X))
					{
						if (j == points.Count - 1)
						{
							points.Add(point);
						}
						else
						{
							points.Insert(j + 1, point);
						}
						return;
					}
				}
			}
			points.Insert(0, point);
		}
	}
}

/*
 * Draws stacked line charts and 100% stacked column charts onto a graphics context, placing
 * categories either by index or by date along the category axis. Each drawing method picks the
 * primary or secondary axes from the series' axis group and works out the pixel row of value zero
 * on the value axis. It then splits the plot width into equal slots and stacks each point on the
 * same-category points of earlier series of the same chart type. Error-bar anchors are handed to
 * the series' ErrorBars object as points are placed. Each method returns an ArrayList of object
 * arrays giving label positions for points that IsBlank does not mark, and DrawStackedColumnChart
 * hands off to DrawStackedColumnsByDate when the category axis is a time scale.
 */
using System;
using System.Collections;
using System.Drawing;
using Aspose.Cells.Render;
using App.DrawingSurfaces;
using ChartRendering.Helpers;
using App.Rendering;

namespace ChartRendering
{
	internal partial struct StackedChartRenderer
	{
		/// <summary>
		/// Draws the stacked line for series, and when that series has high-low lines or up/down
		/// bars, also draws those from the points of the stacked line series at each category.
		/// Categories are placed by date: each one becomes a base-unit offset from the axis
		/// minimum. Returns label entries for the passed series only.
		/// </summary>
		private static ArrayList DrawStackedLineChart(IGraphicsContext graphics, ChartRendering.Model.ChartSeries series, Rectangle plotArea, float dropLineBottom)
		{
			ArrayList labelInfos = new ArrayList();
			ChartRendering.Model.Chart2 chart = series.Chart;
			// Both stacked line variants form one stack, so a series with markers stacks on one
			// without and the other way round.
			ChartTypeChart[] chartTypes = new ChartTypeChart[]
			{
				ChartTypeChart.LineStacked,
				ChartTypeChart.LineStackedWithDataMarkers
			};
			AxisGroup axisGroup = series.GetAxisGroup();
			ChartRendering.Model.SeriesCollection seriesCollection = chart.GetSeries();
			int seriesCount = seriesCollection.Count;
			// GapWidth is a percentage, so 150 becomes 1.5; it only sizes the up/down bars further
			// down.
			float gapRatio = (float)series.GapWidth / 100f;
			ChartRendering.Model.ChartAxis categoryAxis;
			ChartRendering.Model.ChartAxis valueAxis;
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
			// zeroY is the pixel row of value zero. With MaxValue 100, MinValue -50, plotArea.Y 0
			// and height 300 it is 100 / 150 * 300 = 200; on a reversed value axis the same
			// distance is measured up from the bottom instead.
			float zeroY = 0f;
			if (!valueAxis.IsPlotOrderReversed)
			{
				zeroY = plotArea.Y + (float)valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height;
			}
			else
			{
				zeroY = (float)plotArea.Bottom - (float)valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height;
			}
			bool hasDropLines = series.HasDropLines;
			ChartRendering.Model.ChartLineFormat dropLineFormat = series.GetDropLines();
			ChartRendering.Model.ChartLineFormat highLowLineFormat = series.GetHighLowLines();
			ChartRendering.Model.ChartBarFormat upBarFormat = series.GetUpBars();
			ChartRendering.Model.ChartBarFormat downBarFormat = series.GetDownBars();
			int categoryCount = categories.Count;
			ScaleUnit baseUnit = categoryAxis.BaseUnitScale;
			int minDate = (int)categoryAxis.MinValue;
			int maxDate = (int)categoryAxis.MaxValue;
			int slotCount = 0;
			// With points on the tick marks and no data table, the slots are the base units
			// between the axis minimum and maximum, kept at least 1 so the division below never
			// divides by zero; otherwise one extra slot is added and each point is later moved
			// half a slot right so it sits in the middle of its slot.
			if (!categoryAxis.AxisBetweenCategories && !chart.IsDataTableShown)
			{
				slotCount = AxisScaleHelper.CountBaseUnits(baseUnit, maxDate, minDate, series.Chart.IsDate1904());
				if (slotCount == 0)
				{
					slotCount = 1;
				}
			}
			else
			{
				slotCount = AxisScaleHelper.CountBaseUnits(baseUnit, maxDate, minDate, series.Chart.IsDate1904()) + 1;
			}
			double slotWidth = (double)plotArea.Width / (double)slotCount;
			float majorWidth = 0f;
			// allPoints collects one point list per handled series for the high-low and up/down
			// pass; seriesPoints holds only the passed series' points, with nulls for missing
			// ones, for DrawMarkers.
			ArrayList allPoints = new ArrayList();
			ArrayList seriesPoints = new ArrayList();
			IList stackedSeries = seriesCollection.GetSeriesOfTypes(axisGroup, chartTypes);
			for (int i = 0; i < stackedSeries.Count; i++)
			{
				ChartRendering.Model.ChartSeries current = (ChartRendering.Model.ChartSeries)stackedSeries[i];
				// When DrawsEachSeries returns true only the passed series is handled; otherwise
				// every stacked line series is, but the others are gathered only when high-low
				// lines or up/down bars need them.
				if (!chart.DrawsEachSeries() || current.Equals(series))
				{
					if (series.HasUpDownBars || series.HasHighLowLines() || current.Equals(series))
					{
						// stackIndex is the position among the stacked line series, and the loops
						// below add the points of the series before that position.
						int stackIndex = seriesCollection.IndexAmongTypes(current, axisGroup, chartTypes);
						int index = current.Index;
						Pen pen = null;
						ArrayList points = new ArrayList();
						for (int j = 0; j < categoryCount; j++)
						{
							ChartRendering.Model.DataPoint2 point = current.GetPoints().GetPoint(j);
							if (point != null)
							{
								// A new pen is made for each present point and the previous one
								// disposed, so the pen left after the loop comes from the last
								// present point and is the one the series line is drawn with.
								if (pen != null)
								{
									pen.Dispose();
								}
								pen = PenFactory.CreatePen(point.GetLine());
								// Each category entry's text must parse as an integer, else
								// int.Parse throws; the value goes through StartOfBaseUnit before
								// its base-unit count from minDate gives the slot offset.
								int date = int.Parse(categories[j].ToString());
								date = AxisScaleHelper.StartOfBaseUnit(baseUnit, date, series.Chart.IsDate1904());
								int offset = AxisScaleHelper.CountBaseUnits(baseUnit, date, minDate, series.Chart.IsDate1904());
								float xOffset = (float)(slotWidth * (double)offset);
								// majorWidth is the pixel width from this date to NextMajorDate;
								// it is overwritten at each present point, so the up/down bars use
								// the value from the last present point of the last handled
								// series.
								majorWidth = (float)(slotWidth * (double)AxisScaleHelper.CountBaseUnits(baseUnit, AxisScaleHelper.NextMajorDate(categoryAxis.BaseUnitScale, categoryAxis.MajorUnitScale, (int)categoryAxis.MajorUnit, date, series.Chart.IsDate1904()), date, series.Chart.IsDate1904()));
								if (categoryAxis.AxisBetweenCategories || chart.IsDataTableShown)
								{
									xOffset += (float)(slotWidth / 2.0);
								}
								float x = 0f;
								if (categoryAxis.IsPlotOrderReversed)
								{
									x = (float)plotArea.X + (float)plotArea.Width - xOffset;
								}
								else
								{
									x = (float)plotArea.X + xOffset;
								}
								double value = point.YValue;
								double stackedValue = value;
								// Positive values stack only on the positive values below, and
								// negative ones only on the zero or negative values below, so the
								// two directions grow apart from zero. With values 5 and -3 below,
								// a value of 4 stacks to 9 and a value of -2 stacks to -5.
								if (value >= 0.0)
								{
									for (int k = 0; k < stackIndex; k++)
									{
										ChartRendering.Model.DataPoint2 below = ((ChartRendering.Model.ChartSeries)stackedSeries[k]).GetPoints().GetPoint(j);
										if (below != null)
										{
											double yValue = below.YValue;
											if (yValue > 0.0)
											{
												stackedValue += yValue;
											}
										}
									}
								}
								else
								{
									for (int l = 0; l < stackIndex; l++)
									{
										ChartRendering.Model.DataPoint2 below = ((ChartRendering.Model.ChartSeries)stackedSeries[l]).GetPoints().GetPoint(j);
										if (below != null)
										{
											double yValue = below.YValue;
											if (yValue <= 0.0)
											{
												stackedValue += yValue;
											}
										}
									}
								}
								// y is the pixel distance of the stacked total from zero; whether
								// it goes up or down from zeroY is chosen later by the sign of
								// this point's own value.
								float y = (float)System.Math.Abs(stackedValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height;
								ChartRendering.Model.ErrorBars errorBars = series.GetYErrorBars();
								// Error amounts are worked out for every handled series, but an
								// anchor is added only for the passed series and only for points
								// that IsBlank does not mark.
								if (errorBars != null && errorBars.DisplayType != ErrorBarDisplayType2.None)
								{
									PointF location = new PointF(x, zeroY);
									double minusValue = 0.0;
									double plusValue = 0.0;
									float minusHeight = 0f;
									float plusHeight = 0f;
									if (errorBars != null && !point.IsBlank())
									{
										switch (errorBars.Type)
										{
										case ErrorBarType2.Custom:
										{
											// Custom amounts are read per category, with 0 when a
											// list is shorter than the category index.
											double amount = (errorBars.MinusValue.Count > j) ? errorBars.ToAmount(errorBars.MinusValue[j]) : 0.0;
											minusValue = amount;
											amount = ((errorBars.PlusValue.Count > j) ? errorBars.ToAmount(errorBars.PlusValue[j]) : 0.0);
											plusValue = amount;
											break;
										}
										case ErrorBarType2.FixedValue:
											minusValue = (plusValue = errorBars.Amount);
											break;
										case ErrorBarType2.Percentage:
											// The minus amount is a percentage of this point's own
											// value, not of the stacked sum, and plus equals it.
											// For example, 10% of 50 gives minus 5 and plus 5.
											minusValue = errorBars.Amount * value / 100.0;
											plusValue = minusValue;
											break;
										}
										// Amounts become pixels at the same scale as y; the anchor
										// starts at zeroY and moves by the stacked height, upward
										// for a positive value on a normal axis.
										minusHeight = (float)minusValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height;
										plusHeight = (float)plusValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height;
										if (!valueAxis.IsPlotOrderReversed)
										{
											if (value < 0.0)
											{
												location.Y = location.Y + y;
											}
											else
											{
												location.Y = location.Y - y;
											}
										}
										else if (value < 0.0)
										{
											location.Y = location.Y - y;
										}
										else
										{
											location.Y = location.Y + y;
										}
									}
									if (current.Equals(series) && !point.IsBlank())
									{
										errorBars.AddAnchor(location, minusHeight, plusHeight);
									}
								}
								// Screen Y grows downward, so on a normal axis positive values are
								// drawn above zeroY and negative ones below; a reversed value axis
								// flips this.
								if (!valueAxis.IsPlotOrderReversed)
								{
									if (value < 0.0)
									{
										y = zeroY + y;
									}
									else
									{
										y = zeroY - y;
									}
								}
								else if (value < 0.0)
								{
									y = zeroY - y;
								}
								else
								{
									y = zeroY + y;
								}
								PointF pointF = new PointF(x, y);
								// The first point is added directly; later ones go through
								// InsertSortedPoint with the category reversal flag.
								if (points.Count == 0)
								{
									points.Add(pointF);
								}
								else
								{
									InsertSortedPoint(pointF, points, categoryAxis.IsPlotOrderReversed);
								}
								if (current.Equals(series))
								{
									if (hasDropLines)
									{
										// Drop lines run from the point straight to
										// dropLineBottom, for the passed series only.
										PenFactory.DrawLine(graphics, x, y, x, dropLineBottom, dropLineFormat);
									}
									seriesPoints.Add(pointF);
									if (!point.IsBlank())
									{
										// The label entry holds the series index, the category
										// index, the point and the axis, and is added only for
										// points that IsBlank does not mark.
										labelInfos.Add(new object[]
										{
											index,
											j,
											pointF,
											categoryAxis
										});
									}
								}
							}
							else
							{
								// A missing point leaves a null in the list, at the front on a
								// reversed category axis and at the end otherwise; the later pass
								// skips nulls.
								if (categoryAxis.IsPlotOrderReversed)
								{
									points.Insert(0, null);
								}
								else
								{
									points.Add(null);
								}
								if (current.Equals(series))
								{
									seriesPoints.Add(null);
								}
							}
						}
						if (current.Equals(series))
						{
							// If the series had no present point, its own line format supplies the
							// pen.
							if (pen == null)
							{
								pen = PenFactory.CreatePen(current.GetLine());
							}
							DrawLineSeries(graphics, current, points, pen, plotArea);
						}
						if (pen != null)
						{
							pen.Dispose();
						}
						allPoints.Add(points);
					}
				}
			}
			// Second pass, per category, over the point lists of every handled series; lists
			// shorter than the category index or holding null there are skipped.
			for (int m = 0; m < categoryCount; m++)
			{
				bool hasHigh = false;
				bool hasLow = false;
				float highY = 0f;
				float lowY = 0f;
				float x = 0f;
				bool hasFirst = false;
				bool hasLast = false;
				float firstY = 0f;
				float lastY = 0f;
				for (int n = 0; n < allPoints.Count; n++)
				{
					ArrayList points = (ArrayList)allPoints[n];
					if (points.Count > m && points[m] != null)
					{
						PointF pointF = (PointF)points[m];
						x = pointF.X;
						// highY ends as the largest pixel Y seen at this category and lowY as the
						// smallest; a single point sets only highY, so no high-low line is drawn
						// for it.
						if (!hasHigh)
						{
							highY = pointF.Y;
							hasHigh = true;
						}
						else if (!hasLow)
						{
							if (highY < pointF.Y)
							{
								lowY = highY;
								highY = pointF.Y;
								hasLow = true;
							}
							else
							{
								lowY = pointF.Y;
								hasLow = true;
							}
						}
						else
						{
							if (highY < pointF.Y)
							{
								highY = pointF.Y;
							}
							if (lowY > pointF.Y)
							{
								lowY = pointF.Y;
							}
						}
						// firstY comes from the first handled series and lastY from the last one;
						// with a single handled series n stays 0 and never reaches the else
						// branch, so no up/down bar is drawn.
						if (n == 0)
						{
							firstY = pointF.Y;
							hasFirst = true;
						}
						else if (n == allPoints.Count - 1)
						{
							lastY = pointF.Y;
							hasLast = true;
						}
					}
				}
				if (series.HasHighLowLines())
				{
					if (hasHigh)
					{
						// The line is drawn only when ClipToRectangle, given the value axis line
						// width and the plot area, returns true; it may change x and both Y values
						// through ref.
						if (hasLow && ClipToRectangle(valueAxis.GetAxisLineWidth(), plotArea, ref x, ref highY, ref x, ref lowY))
						{
							PenFactory.DrawLine(graphics, x, highY, x, lowY, highLowLineFormat);
						}
					}
				}
				if (series.HasUpDownBars && hasFirst && hasLast)
				{
					// The bar width is majorWidth shrunk by the gap: 60 pixels with GapWidth 150
					// gives 60 / 2.5 = 24, truncated to an int.
					int barWidth = (int)(majorWidth / (1f + gapRatio));
					RectangleF bar = RectangleF.Empty;
					// A first point at or above the last one on screen (Y not greater) takes the
					// down-bar format, otherwise the up-bar format; the bar spans between the two
					// points and is centred on x.
					if (firstY <= lastY)
					{
						bar.Width = (float)barWidth;
						bar.Height = lastY - firstY;
						bar.X = x - bar.Width / 2f;
						bar.Y = firstY;
						DrawFilledRectangle(graphics, downBarFormat, bar);
					}
					else
					{
						bar.Width = (float)barWidth;
						bar.Height = firstY - lastY;
						bar.X = x - bar.Width / 2f;
						bar.Y = lastY;
						DrawFilledRectangle(graphics, upBarFormat, bar);
					}
				}
			}
			// Markers are drawn last, after lines, drop lines and bars, so they are painted over
			// them.
			DrawMarkers(graphics, series, seriesPoints, plotArea);
			return labelInfos;
		}

		/// <summary>
		/// Draws one series of a 100% stacked column chart by category index, or by date when the
		/// category axis is a time scale. Each segment's height is its share of the absolute total
		/// of all stacked series at that category. categoryCount only sets the slot count; the loop
		/// runs over the series' own points. Returns label entries of series index, category index,
		/// unclipped rectangle, axis and an above-zero flag.
		/// </summary>
		internal static ArrayList DrawStackedColumnChart(IGraphicsContext graphics, ChartRendering.Model.ChartSeries series, Rectangle plotArea, int categoryCount)
		{
			ChartRendering.Model.Chart2 chart = series.Chart;
			AxisGroup axisGroup = series.GetAxisGroup();
			ChartTypeChart chartType = ChartTypeChart.Column100PercentStacked;
			ChartRendering.Model.SeriesCollection seriesCollection = chart.GetSeries();
			ChartRendering.Model.ChartAxis categoryAxis;
			ChartRendering.Model.ChartAxis valueAxis;
			int stackedCount;
			if (axisGroup == AxisGroup.Primary)
			{
				categoryAxis = chart.GetCategoryAxis();
				valueAxis = chart.GetValueAxis();
				// stackedCount is the number of columns that share a slot side by side when
				// overlap is below 100%.
				stackedCount = seriesCollection.CountOfType(AxisGroup.Primary, chartType);
			}
			else
			{
				categoryAxis = chart.GetSecondCategoryAxis();
				valueAxis = chart.GetSecondValueAxis();
				stackedCount = seriesCollection.CountOfType(AxisGroup.Secondary, chartType);
			}
			if (categoryAxis.CategoryType == AxisCategoryType.TimeScale)
			{
				return DrawStackedColumnsByDate(graphics, series, plotArea);
			}
			float zeroY = 0f;
			if (!valueAxis.IsPlotOrderReversed)
			{
				zeroY = plotArea.Y + (float)valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height;
			}
			else
			{
				zeroY = (float)plotArea.Bottom - (float)valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height;
			}
			// Overlap and gap width arrive as percentages and become fractions, so Overlap 100
			// gives 1.
			float overlap = (float)series.Overlap / 100f;
			float gapWidth = (float)series.GapWidth / 100f;
			ArrayList labelInfos = new ArrayList();
			int slotCount = 0;
			int categoryTotal = categoryCount;
			// When CategoryCountFromMaxValue is set, the slot count comes from the axis maximum instead of the
			// number of points.
			if (categoryAxis.CategoryCountFromMaxValue)
			{
				categoryTotal = (int)categoryAxis.MaxValue;
			}
			// On-tick placement uses one slot fewer than there are categories, at least 1, and
			// later shifts each column left by half a slot so it centres on its tick.
			if (!categoryAxis.AxisBetweenCategories && !chart.IsDataTableShown)
			{
				slotCount = categoryTotal - 1;
				if (slotCount == 0)
				{
					slotCount = 1;
				}
			}
			else
			{
				slotCount = categoryTotal;
			}
			double slotWidth = (double)plotArea.Width / (double)slotCount;
			float stackOffset = 0f;
			IList stackedSeries = seriesCollection.GetSeriesOfTypes(axisGroup, new ChartTypeChart[]
			{
				chartType
			});
			int stackIndex = seriesCollection.IndexAmongTypes(series, axisGroup, new ChartTypeChart[]
			{
				chartType
			});
			// A series that is not among the 100% stacked columns of its axis group draws nothing
			// and gets no labels.
			if (stackIndex == -1)
			{
				return labelInfos;
			}
			int index = series.Index;
			ChartRendering.Model.DataPointCollection points = series.GetPoints();
			ArrayList seriesLines = new ArrayList();
			for (int i = 0; i < points.Count; i++)
			{
				ChartRendering.Model.DataPoint2 point = points.GetPoint(i);
				// The slot holds stackedCount bars overlapped by the overlap fraction, plus one
				// gap scaled by bar width. With Overlap 100 the divisor is 1 + gapWidth for any
				// count, so slotWidth 100 and GapWidth 150 give a bar 40 wide, a gap of 60, x
				// starting 30 into the slot, and stackOffset 0.
				float barWidth = (float)slotWidth / ((float)stackedCount - overlap * (float)(stackedCount - 1) + gapWidth);
				float overlapWidth = barWidth * overlap;
				float gap = barWidth * gapWidth;
				stackOffset = (float)stackIndex * (barWidth - overlapWidth);
				float x = (float)slotWidth * (float)i + gap / 2f + stackOffset;
				if (!categoryAxis.AxisBetweenCategories && !chart.IsDataTableShown)
				{
					x -= (float)(slotWidth / 2.0);
				}
				if (categoryAxis.IsPlotOrderReversed)
				{
					// A reversed category axis mirrors x across the plot area and subtracts
					// barWidth so that the rectangle's X stays its left edge.
					x = (float)plotArea.X + (float)plotArea.Width - x - barWidth;
				}
				else
				{
					x = (float)plotArea.X + x;
				}
				ArrayList lineRects = new ArrayList();
				double value = point.YValue;
				double stackedValue = value;
				double total = 0.0;
				// Same sign-split stacking as the line chart; stackedValue is the far edge of this
				// segment, measured from zero.
				if (value >= 0.0)
				{
					for (int j = 0; j < stackIndex; j++)
					{
						ChartRendering.Model.DataPoint2 below = ((ChartRendering.Model.ChartSeries)stackedSeries[j]).GetPoints().GetPoint(i);
						if (below != null)
						{
							double yValue = below.YValue;
							if (yValue > 0.0)
							{
								stackedValue += yValue;
							}
						}
					}
				}
				else
				{
					for (int k = 0; k < stackIndex; k++)
					{
						ChartRendering.Model.DataPoint2 below = ((ChartRendering.Model.ChartSeries)stackedSeries[k]).GetPoints().GetPoint(i);
						if (below != null)
						{
							double yValue = below.YValue;
							if (yValue <= 0.0)
							{
								stackedValue += yValue;
							}
						}
					}
				}
				// total is the sum of absolute values of every stacked series at this category,
				// this one included; when it is 0 nothing is drawn, labelled or connected for the
				// category.
				for (int l = 0; l < stackedSeries.Count; l++)
				{
					ChartRendering.Model.DataPoint2 other = ((ChartRendering.Model.ChartSeries)stackedSeries[l]).GetPoints().GetPoint(i);
					if (other != null)
					{
						double yValue = other.YValue;
						total += System.Math.Abs(yValue);
					}
				}
				if (total != 0.0)
				{
					// Heights are percentages mapped onto the value axis. With this value 30, one
					// series below at 10, total 40, axis 0 to 100 and height 200, barHeight is 75%
					// = 150 px and barTop, from the stacked 40, is 100% = 200 px.
					float barHeight = (float)System.Math.Abs(value) * 100f / (float)total / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height;
					float barTop = (float)System.Math.Abs(stackedValue) * 100f / (float)total / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height;
					bool isEmpty = false;
					// A zero-height segment is not painted but still yields a label entry.
					if (barHeight == 0f)
					{
						isEmpty = true;
					}
					ChartRendering.Model.ErrorBars errorBars = series.GetYErrorBars();
					if (errorBars != null && errorBars.DisplayType != ErrorBarDisplayType2.None)
					{
						// The anchor sits at the column's horizontal centre and moves from zeroY
						// by the stacked height; here a zero value is placed the way negatives
						// are.
						PointF location = new PointF(x + barWidth / 2f, zeroY);
						double minusValue = 0.0;
						double plusValue = 0.0;
						float minusHeight = 0f;
						float plusHeight = 0f;
						if (errorBars != null)
						{
							switch (errorBars.Type)
							{
							case ErrorBarType2.Custom:
							{
								double amount = (errorBars.MinusValue.Count > i) ? errorBars.ToAmount(errorBars.MinusValue[i]) : 0.0;
								minusValue = amount;
								amount = ((errorBars.PlusValue.Count > i) ? errorBars.ToAmount(errorBars.PlusValue[i]) : 0.0);
								plusValue = amount;
								break;
							}
							case ErrorBarType2.FixedValue:
								minusValue = (plusValue = errorBars.Amount);
								break;
							case ErrorBarType2.Percentage:
								minusValue = errorBars.Amount * value / 100.0;
								plusValue = minusValue;
								break;
							}
							// Error amounts are rescaled to percentages of the same total, so a
							// fixed amount of 5 with total 40 becomes 12.5 on the axis.
							plusValue = plusValue * 100.0 / total;
							minusValue = minusValue * 100.0 / total;
							minusHeight = (float)minusValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height;
							plusHeight = (float)plusValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height;
							if (!valueAxis.IsPlotOrderReversed)
							{
								if (value <= 0.0)
								{
									location.Y = location.Y + barTop;
								}
								else
								{
									location.Y = location.Y - barTop;
								}
							}
							else if (value <= 0.0)
							{
								location.Y = location.Y - barTop;
							}
							else
							{
								location.Y = location.Y + barTop;
							}
						}
						errorBars.AddAnchor(location, minusHeight, plusHeight);
					}
					// barTop becomes the segment's top pixel. A positive segment on a normal axis
					// ends at zeroY minus its stacked height; a negative one reaches from zeroY
					// plus the stacked height back up by its own height. In the example zeroY is
					// 200, so the segment spans 0 to 150 and the one below spans 150 to 200.
					if (!valueAxis.IsPlotOrderReversed)
					{
						if (value < 0.0)
						{
							barTop = zeroY + barTop - barHeight;
						}
						else
						{
							barTop = zeroY - barTop;
						}
					}
					else if (value < 0.0)
					{
						barTop = zeroY - barTop;
					}
					else
					{
						barTop = zeroY + barTop - barHeight;
					}
					// The rectangle is one pixel taller than barHeight, so with a visible outline
					// the height stays at the computed value, and without one the fill gains a
					// pixel.
					if (point.GetLine().IsVisible)
					{
						barHeight -= 1f;
					}
					RectangleF barRect = new RectangleF(x, barTop, barWidth, barHeight + 1f);
					RectangleF fullRect = new RectangleF(barRect.X, barRect.Y, barRect.Width, barRect.Height);
					// Clipping to the plot area: the top is cut at plotArea.Y, the bottom only
					// when it passes plotArea.Bottom by more than one pixel, and left or right
					// only when the bar overlaps the plot horizontally at all.
					if (barRect.Y < (float)plotArea.Y)
					{
						barRect.Height -= (float)plotArea.Y - barRect.Y;
						barRect.Y = (float)plotArea.Y;
					}
					if (barRect.Bottom > (float)(plotArea.Bottom + 1))
					{
						barRect.Height -= barRect.Bottom - (float)plotArea.Bottom;
					}
					if (barRect.Right >= (float)plotArea.X && barRect.Left <= (float)plotArea.Right)
					{
						if (barRect.X < (float)plotArea.X)
						{
							barRect.Width -= (float)plotArea.X - barRect.X;
							barRect.X = (float)plotArea.X;
						}
						else if (barRect.Right > (float)plotArea.Right)
						{
							barRect.Width -= barRect.Right - (float)plotArea.Right;
						}
						// The segment is kept only if roughly a third of its width remains; for
						// barWidth 40 the clipped width plus 1 must reach 13.
						if (barRect.Width + 1f >= (barWidth - 1f) / 3f && barRect.Height >= 0f)
						{
							if (!isEmpty)
							{
								DrawBarShape(graphics, point, barRect, chart.GetPalette(series.GetColorScheme()).GetColor(index), zeroY, valueAxis);
							}
							// isAbove is true when the unclipped rectangle's centre lies above
							// zeroY, or for a zero value on a normal axis; it goes into the label
							// entry and alongside each series-line rectangle.
							bool isAbove = fullRect.Y + fullRect.Height / 2f < zeroY || (value == 0.0 && !valueAxis.IsPlotOrderReversed);
							object[] labelInfo = new object[]
							{
								index,
								i,
								fullRect,
								categoryAxis,
								isAbove
							};
							if (!point.IsBlank())
							{
								labelInfos.Add(labelInfo);
							}
							// lineRects holds rectangle and flag in pairs; ConnectSeriesLines gets
							// them together with seriesLines, which is passed by ref and kept
							// across categories.
							if (series.HasSeriesLines)
							{
								lineRects.Add(barRect);
								lineRects.Add(isAbove);
							}
						}
					}
					ConnectSeriesLines(graphics, series, ref seriesLines, lineRects);
				}
			}
			return labelInfos;
		}

		/// <summary>
		/// Date-based form of the 100% stacked columns: each category's date is placed by its
		/// base-unit offset from the axis minimum instead of by index, and the loop runs over the
		/// category dates.
		/// </summary>
		private static ArrayList DrawStackedColumnsByDate(IGraphicsContext graphics, ChartRendering.Model.ChartSeries series, Rectangle plotArea)
		{
			ChartRendering.Model.Chart2 chart = series.Chart;
			AxisGroup axisGroup = series.GetAxisGroup();
			ChartTypeChart chartType = ChartTypeChart.Column100PercentStacked;
			ChartRendering.Model.SeriesCollection seriesCollection = chart.GetSeries();
			float overlap = (float)series.Overlap / 100f;
			float gapWidth = (float)series.GapWidth / 100f;
			ChartRendering.Model.ChartAxis categoryAxis;
			ChartRendering.Model.ChartAxis valueAxis;
			int stackedCount;
			ArrayList categories;
			if (axisGroup == AxisGroup.Primary)
			{
				categoryAxis = chart.GetCategoryAxis();
				valueAxis = chart.GetValueAxis();
				stackedCount = seriesCollection.CountOfType(AxisGroup.Primary, chartType);
				categories = SeriesHelper.GetCategoryDates(chart.GetSeries().GetCategories(), series.Chart.IsDate1904());
			}
			else
			{
				categoryAxis = chart.GetSecondCategoryAxis();
				valueAxis = chart.GetSecondValueAxis();
				stackedCount = seriesCollection.CountOfType(AxisGroup.Secondary, chartType);
				categories = SeriesHelper.GetCategoryDates(chart.GetSeries().GetSecondaryCategories(), series.Chart.IsDate1904());
			}
			float zeroY = 0f;
			if (!valueAxis.IsPlotOrderReversed)
			{
				zeroY = plotArea.Y + (float)valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height;
			}
			else
			{
				zeroY = (float)plotArea.Bottom - (float)valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height;
			}
			ArrayList labelInfos = new ArrayList();
			int categoryCount = categories.Count;
			ScaleUnit baseUnit = categoryAxis.BaseUnitScale;
			int minDate = (int)categoryAxis.MinValue;
			int maxDate = (int)categoryAxis.MaxValue;
			int slotCount = 0;
			// Same slot rule as the stacked line chart, but here on-tick placement moves each
			// column left by half a slot instead of other placements moving right.
			if (!categoryAxis.AxisBetweenCategories && !chart.IsDataTableShown)
			{
				slotCount = AxisScaleHelper.CountBaseUnits(baseUnit, maxDate, minDate, series.Chart.IsDate1904());
				if (slotCount == 0)
				{
					slotCount = 1;
				}
			}
			else
			{
				slotCount = AxisScaleHelper.CountBaseUnits(baseUnit, maxDate, minDate, series.Chart.IsDate1904()) + 1;
			}
			double slotWidth = (double)plotArea.Width / (double)slotCount;
			ArrayList seriesLines = new ArrayList();
			for (int i = 0; i < categoryCount; i++)
			{
				ChartRendering.Model.DataPoint2 point = series.GetPoints().GetPoint(i);
				float barWidth = (float)(slotWidth / (double)((float)stackedCount - overlap * (float)(stackedCount - 1) + gapWidth));
				float overlapWidth = barWidth * overlap;
				float gap = barWidth * gapWidth;
				int date = int.Parse(categories[i].ToString());
				date = AxisScaleHelper.StartOfBaseUnit(baseUnit, date, series.Chart.IsDate1904());
				int offset = AxisScaleHelper.CountBaseUnits(baseUnit, date, minDate, series.Chart.IsDate1904());
				float xOffset = (float)(slotWidth * (double)offset);
				if (!categoryAxis.AxisBetweenCategories && !chart.IsDataTableShown)
				{
					xOffset -= (float)(slotWidth / 2.0);
				}
				float x = 0f;
				if (categoryAxis.IsPlotOrderReversed)
				{
					// x gets half the gap and a one-pixel inset, mirrored on a reversed axis,
					// where the bar width is also subtracted.
					x = (float)plotArea.X + (float)plotArea.Width - xOffset - gap / 2f - barWidth - 1f;
				}
				else
				{
					x = (float)plotArea.X + xOffset + gap / 2f + 1f;
				}
				// stackedSeries and stackIndex are looked up again for each category; a series
				// outside the 100% stacked columns returns a new empty list.
				IList stackedSeries = seriesCollection.GetSeriesOfTypes(axisGroup, new ChartTypeChart[]
				{
					chartType
				});
				int stackIndex = seriesCollection.IndexAmongTypes(series, axisGroup, new ChartTypeChart[]
				{
					chartType
				});
				if (stackIndex == -1)
				{
					return new ArrayList();
				}
				int index = series.Index;
				if (categoryAxis.IsPlotOrderReversed)
				{
					// Each later series in the stack moves by barWidth minus the overlap width,
					// toward the left on a reversed axis.
					x -= (float)stackIndex * (barWidth - overlapWidth);
				}
				else
				{
					x += (float)stackIndex * (barWidth - overlapWidth);
				}
				ArrayList lineRects = new ArrayList();
				if (point != null)
				{
					double yValue = point.YValue;
					double stackedValue = yValue;
					double total = 0.0;
					if (yValue >= 0.0)
					{
						for (int j = 0; j < stackIndex; j++)
						{
							ChartRendering.Model.DataPoint2 below = ((ChartRendering.Model.ChartSeries)stackedSeries[j]).GetPoints().GetPoint(i);
							if (below != null)
							{
								double yValue2 = below.YValue;
								if (yValue2 > 0.0)
								{
									stackedValue += yValue2;
								}
							}
						}
					}
					else
					{
						for (int k = 0; k < stackIndex; k++)
						{
							ChartRendering.Model.DataPoint2 below = ((ChartRendering.Model.ChartSeries)stackedSeries[k]).GetPoints().GetPoint(i);
							if (below != null)
							{
								double yValue2 = below.YValue;
								if (yValue2 <= 0.0)
								{
									stackedValue += yValue2;
								}
							}
						}
					}
					for (int l = 0; l < stackedSeries.Count; l++)
					{
						ChartRendering.Model.DataPoint2 other = ((ChartRendering.Model.ChartSeries)stackedSeries[l]).GetPoints().GetPoint(i);
						if (other != null)
						{
							double yValue2 = other.YValue;
							total += System.Math.Abs(yValue2);
						}
					}
					// A category whose total is 0 is skipped entirely, including the
					// ConnectSeriesLines call at the end of the loop.
					if (total == 0.0)
					{
						continue;
					}
					float barHeight = (float)System.Math.Abs(yValue) * 100f / (float)total / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height;
					float barTop = (float)System.Math.Abs(stackedValue) * 100f / (float)total / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height;
					bool isEmpty = false;
					if (barHeight == 0f)
					{
						isEmpty = true;
					}
					ChartRendering.Model.ErrorBars errorBars = series.GetYErrorBars();
					// Unlike the index version, points that IsBlank marks get no error anchor here
					// and are not painted below.
					if (errorBars != null && errorBars.DisplayType != ErrorBarDisplayType2.None && !point.IsBlank())
					{
						PointF location = new PointF(x + barWidth / 2f, zeroY);
						double minusValue = 0.0;
						double plusValue = 0.0;
						float minusHeight = 0f;
						float plusHeight = 0f;
						if (errorBars != null)
						{
							switch (errorBars.Type)
							{
							case ErrorBarType2.Custom:
							{
								double amount = (errorBars.MinusValue.Count > i) ? errorBars.ToAmount(errorBars.MinusValue[i]) : 0.0;
								minusValue = amount;
								amount = ((errorBars.PlusValue.Count > i) ? errorBars.ToAmount(errorBars.PlusValue[i]) : 0.0);
								plusValue = amount;
								break;
							}
							case ErrorBarType2.FixedValue:
								minusValue = (plusValue = errorBars.Amount);
								break;
							case ErrorBarType2.Percentage:
								minusValue = errorBars.Amount * yValue / 100.0;
								plusValue = minusValue;
								break;
							}
							plusValue = plusValue * 100.0 / total;
							minusValue = minusValue * 100.0 / total;
							minusHeight = (float)minusValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height;
							plusHeight = (float)plusValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height;
							if (!valueAxis.IsPlotOrderReversed)
							{
								if (yValue <= 0.0)
								{
									location.Y = location.Y + barTop;
								}
								else
								{
									location.Y = location.Y - barTop;
								}
							}
							else if (yValue <= 0.0)
							{
								location.Y = location.Y - barTop;
							}
							else
							{
								location.Y = location.Y + barTop;
							}
						}
						errorBars.AddAnchor(location, minusHeight, plusHeight);
					}
					if (!valueAxis.IsPlotOrderReversed)
					{
						if (yValue < 0.0)
						{
							barTop = zeroY + barTop - barHeight;
						}
						else
						{
							barTop = zeroY - barTop;
						}
					}
					else if (yValue < 0.0)
					{
						barTop = zeroY - barTop;
					}
					else
					{
						barTop = zeroY + barTop - barHeight;
					}
					if (point.GetLine().IsVisible)
					{
						barHeight -= 1f;
					}
					RectangleF barRect = new RectangleF(x, barTop, barWidth, barHeight + 1f);
					RectangleF fullRect = new RectangleF(barRect.X, barRect.Y, barRect.Width, barRect.Height);
					if (barRect.Y < (float)plotArea.Y)
					{
						barRect.Height -= (float)plotArea.Y - barRect.Y;
						barRect.Y = (float)plotArea.Y;
					}
					if (barRect.Bottom > (float)(plotArea.Bottom + 1))
					{
						barRect.Height -= barRect.Bottom - (float)plotArea.Bottom;
					}
					if (barRect.Right >= (float)plotArea.X && barRect.Left <= (float)plotArea.Right)
					{
						if (barRect.X < (float)plotArea.X)
						{
							barRect.Width -= (float)plotArea.X - barRect.X;
							barRect.X = (float)plotArea.X;
						}
						else if (barRect.Right > (float)plotArea.Right)
						{
							barRect.Width -= barRect.Right - (float)plotArea.Right;
						}
						// Same one-third width test as the index version, without the height
						// check.
						if (barRect.Width + 1f >= (barWidth - 1f) / 3f)
						{
							if (!isEmpty && !point.IsBlank())
							{
								DrawBarShape(graphics, point, barRect, chart.GetPalette(series.GetColorScheme()).GetColor(index), zeroY, valueAxis);
							}
							bool isAbove = fullRect.Y + fullRect.Height / 2f < zeroY || (yValue == 0.0 && !valueAxis.IsPlotOrderReversed);
							object[] labelInfo = new object[]
							{
								index,
								i,
								fullRect,
								categoryAxis,
								isAbove
							};
							if (!point.IsBlank())
							{
								labelInfos.Add(labelInfo);
							}
							if (series.HasSeriesLines)
							{
								lineRects.Add(barRect);
								lineRects.Add(isAbove);
							}
						}
					}
				}
				// Called for every category that gets this far, including those with no point,
				// where lineRects is empty.
				ConnectSeriesLines(graphics, series, ref seriesLines, lineRects);
			}
			return labelInfos;
		}
	}
}

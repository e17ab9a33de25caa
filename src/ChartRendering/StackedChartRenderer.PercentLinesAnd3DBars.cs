/*
 * Draws 100%-stacked line series, side-by-side 3D bars, and stacked bars clipped to the value axis
 * range. Each public method first checks whether the category axis is a time scale; if so, it
 * hands the whole job to a private counterpart that places points by date slot instead of category
 * index. The line methods make two passes. The first builds screen points for each percent-stacked
 * series in the stack. The second walks those point lists by index to draw high-low lines and
 * up/down bars. Label positions are gathered as object arrays: the line methods return them, and
 * the bar methods pass them to PositionDataLabels.
 */
using System;
using System.Collections;
using System.Drawing;
using Aspose.Cells.Render;
using App.Rendering;
using App.DrawingSurfaces;
using ChartRendering.Helpers;
using ChartRendering.Model;

namespace ChartRendering
{
	internal partial struct StackedChartRenderer
	{
		/// <summary>
		/// Returns one object[4] of {series index, point index, screen point, category axis} for
		/// each non-blank point of series. Only series' own line is drawn. Other series in the
		/// stack are walked only for their points, which feed the high-low lines and up/down bars.
		/// </summary>
		internal static ArrayList DrawPercentStackedLineSeries(IGraphicsContext graphics, ChartSeries series, Rectangle plotArea, float dropLineY, int pointCount)
		{
			Chart2 chart = series.Chart;
			// Both 100% stacked line types, with and without markers, form one stack. They share
			// stack indexes and totals.
			ChartTypeChart[] chartTypes = new ChartTypeChart[2];
			chartTypes[0] = ChartTypeChart.Line100PercentStacked;
			chartTypes[1] = ChartTypeChart.Line100PercentStackedWithDataMarkers;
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
			// On a date axis, x positions come from dates, so the whole job goes to the date
			// variant.
			if (categoryAxis.CategoryType == AxisCategoryType.TimeScale)
			{
				return DrawPercentStackedLineSeriesByDate(graphics, series, plotArea, dropLineY);
			}
			float baseY = 0.0f;
			// baseY is the pixel y of value zero. Example: plotArea.Y 10, Height 200, axis 0..100
			// gives 10 + 100/100*200 = 210, the bottom edge. For an axis of -100..100 it gives
			// 110, the middle. When the axis is reversed, the same distance is measured up from
			// Bottom.
			baseY = ((!valueAxis.IsPlotOrderReversed) ? (((float)plotArea.Y + (float)valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height)) : ((float)plotArea.Bottom - (float)valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height));
			SeriesCollection seriesCollection = chart.GetSeries();
			int seriesCount = seriesCollection.Count;
			float gapRatio = (float)series.GapWidth / 100f;
			double minValue = valueAxis.MinValue;
			double maxValue = valueAxis.MaxValue;
			bool hasDropLines = series.HasDropLines;
			ChartLineFormat dropLines = series.GetDropLines();
			ChartLineFormat hiLowLines = series.GetHighLowLines();
			ChartBarFormat upBars = series.GetUpBars();
			ChartBarFormat downBars = series.GetDownBars();
			ArrayList labelInfos = new ArrayList();
			int slotCount = 0;
			int categoryCount = pointCount;
			// When CategoryCountFromMaxValue is set, the category axis maximum replaces the point
			// count when sizing slots.
			if (categoryAxis.CategoryCountFromMaxValue)
			{
				categoryCount = (int)categoryAxis.MaxValue;
			}
			// When the axis crosses on categories and no data table is shown, points sit on slot
			// edges, so n categories span n-1 slots. Example: 5 categories over 400 px give 4
			// slots of 100. Otherwise there are 5 slots of 80 with points centred. A single
			// category would give 0 slots, so it is forced to 1.
			if (!categoryAxis.AxisBetweenCategories && !chart.IsDataTableShown)
			{
				slotCount = categoryCount - 1;
				if (slotCount == 0)
				{
					slotCount = 1;
				}
			}
			else
			{
				slotCount = categoryCount;
			}
			double slotWidth = (double)plotArea.Width / (double)slotCount;
			ArrayList seriesPoints = new ArrayList();
			ArrayList ownPoints = new ArrayList();
			IList stackedSeries = seriesCollection.GetSeriesOfTypes(axisGroup, chartTypes);
			for (int i = 0; i < stackedSeries.Count; i++)
			{
				ChartSeries current = (ChartSeries)stackedSeries[i];
				// When DrawsEachSeries holds, only this series is walked. Otherwise the other series are
				// walked only if up/down bars or HasHighLowLines need their points.
				if ((!chart.DrawsEachSeries() || current.Equals(series)) && (series.HasUpDownBars || series.HasHighLowLines() || current.Equals(series)))
				{
					int stackIndex = seriesCollection.IndexAmongTypes(current, axisGroup, chartTypes);
					int seriesIndex = current.Index;
					Pen pen = null;
					ArrayList linePoints = new ArrayList();
					DataPointCollection points = current.GetPoints();
					for (int j = 0; j < pointCount; j++)
					{
						DataPoint2 point = points.GetPoint(j);
						if (point != null)
						{
							if (pen != null)
							{
								pen.Dispose();
							}
							pen = PenFactory.CreatePen(point.GetLine());
							// The x offset is one pixel past the slot's left edge. Example:
							// slotWidth 100 and j 2 give 201.
							double x = (float)slotWidth * (float)j + 1f;
							if (categoryAxis.AxisBetweenCategories || chart.IsDataTableShown)
							{
								x += (float)(slotWidth / 2.0);
							}
							// On a reversed category axis, the offset is measured from the right
							// edge of the plot area.
							x = (categoryAxis.IsPlotOrderReversed ? ((double)plotArea.X + (double)plotArea.Width - x) : ((double)plotArea.X + x));
							double yValue = point.YValue;
							double stackedValue = yValue;
							double totalValue = 0.0;
							// Positive and negative values stack apart. A positive point adds only
							// the positive values of series below it in the stack, and a negative
							// point adds only the non-positive ones. Example: values 3 and -2
							// below a 5 give stackedValue 8.
							if (yValue >= 0.0)
							{
								for (int k = 0; k < stackIndex; k++)
								{
									DataPoint2 lowerPoint = ((ChartSeries)stackedSeries[k]).GetPoints().GetPoint(j);
									if (lowerPoint != null)
									{
										double lowerValue = lowerPoint.YValue;
										if (lowerValue > 0.0)
										{
											stackedValue += lowerValue;
										}
									}
								}
							}
							else
							{
								for (int l = 0; l < stackIndex; l++)
								{
									DataPoint2 lowerPoint = ((ChartSeries)stackedSeries[l]).GetPoints().GetPoint(j);
									if (lowerPoint != null)
									{
										double lowerValue = lowerPoint.YValue;
										if (lowerValue <= 0.0)
										{
											stackedValue += lowerValue;
										}
									}
								}
							}
							// The total is the sum of absolute values of all stacked series at
							// this index, including this one. For 3, -2, 5 it is 10.
							for (int m = 0; m < stackedSeries.Count; m++)
							{
								DataPoint2 otherPoint = ((ChartSeries)stackedSeries[m]).GetPoints().GetPoint(j);
								if (otherPoint != null)
								{
									double otherValue = otherPoint.YValue;
									totalValue += Math.Abs(otherValue);
								}
							}
							float offset = 0f;
							if (totalValue != 0.0)
							{
								// The stacked value is turned into a percent of the total, then
								// into pixels. Example: 8 of 10 is 80%; on an axis of 0..100 with
								// height 200 that is 160 px. A zero total leaves offset 0, so the
								// point sits on baseY.
								offset = (float)Math.Abs(stackedValue) * 100f / (float)totalValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height;
							}
							// Error amounts are computed for every walked series, but an anchor is
							// only added for series itself.
							if (series.GetYErrorBars() != null && series.GetYErrorBars().DisplayType != ErrorBarDisplayType2.None)
							{
								PointF errorOrigin = new PointF((float)x, baseY);
								double minusAmount = 0.0;
								double plusAmount = 0.0;
								float minusLength = 0f;
								float plusLength = 0f;
								if (series.GetYErrorBars() != null && !point.IsBlank())
								{
									switch (series.GetYErrorBars().Type)
									{
									case ErrorBarType2.Custom:
										// Custom bars take the j-th plus and minus values. Where
										// the list is shorter than j, the amount is 0.
										minusAmount = ((series.GetYErrorBars().MinusValue.Count > j) ? series.GetYErrorBars().ToAmount(series.GetYErrorBars().MinusValue[j]) : 0.0);
										plusAmount = ((series.GetYErrorBars().PlusValue.Count > j) ? series.GetYErrorBars().ToAmount(series.GetYErrorBars().PlusValue[j]) : 0.0);
										break;
									case ErrorBarType2.FixedValue:
										minusAmount = series.GetYErrorBars().Amount;
										plusAmount = minusAmount;
										break;
									// Percentage error is a share of the point's own value, the
									// same on both sides.
									case ErrorBarType2.Percentage:
										minusAmount = series.GetYErrorBars().Amount * yValue / 100.0;
										plusAmount = minusAmount;
										break;
									}
									// Amounts are converted to percent of the total so they match
									// the percentage axis, then to pixels. Example: a fixed amount
									// 1 with total 10 is 10%, which is 20 px on a 0..100 axis of
									// height 200.
									plusAmount = plusAmount * 100.0 / totalValue;
									minusAmount = minusAmount * 100.0 / totalValue;
									minusLength = (float)minusAmount / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height;
									plusLength = (float)plusAmount / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height;
									// The error origin moves from baseY by offset in the same
									// direction the point itself moves below, so the bar is
									// anchored at the plotted point.
									if (!valueAxis.IsPlotOrderReversed)
									{
										if (yValue < 0.0)
										{
											errorOrigin.Y += offset;
										}
										else
										{
											errorOrigin.Y -= offset;
										}
									}
									else if (yValue < 0.0)
									{
										errorOrigin.Y -= offset;
									}
									else
									{
										errorOrigin.Y += offset;
									}
								}
								if (current.Equals(series) && !point.IsBlank())
								{
									series.GetYErrorBars().AddAnchor(errorOrigin, minusLength, plusLength);
								}
							}
							// offset is reused as the final screen y. On a normal axis, positive
							// values move up from baseY; on a reversed axis they move down.
							offset = ((!valueAxis.IsPlotOrderReversed) ? ((yValue < 0.0) ? (baseY + offset) : (baseY - offset)) : ((yValue < 0.0) ? (baseY - offset) : (baseY + offset)));
							PointF linePoint = new PointF((float)x, offset);
							// linePoints keeps one entry per point index, with null for missing
							// points. The second pass indexes these lists by point index.
							linePoints.Add(linePoint);
							if (current.Equals(series))
							{
								if (hasDropLines)
								{
									// The drop line runs vertically from the point down to
									// dropLineY, for series' own points only.
									PenFactory.DrawLine(graphics, (float)x, offset, (float)x, dropLineY, dropLines);
								}
								// ownPoints holds series' own positions, including nulls, for
								// DrawMarkers at the end.
								ownPoints.Add(linePoint);
								if (!point.IsBlank())
								{
									// The label entry is only made for non-blank points, but the
									// line point above is kept for blank ones too.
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
					// The pen is the one made from the last non-null point's line format, or the
					// series line when no point existed.
					if (current.Equals(series))
					{
						if (pen == null)
						{
							pen = PenFactory.CreatePen(current.GetLine());
						}
						DrawLineSeries(graphics, current, linePoints, pen, plotArea);
					}
					// Every walked series disposes its pen here, whether or not its line was
					// drawn.
					if (pen != null)
					{
						pen.Dispose();
					}
					seriesPoints.Add(linePoints);
				}
			}
			// The second pass looks, at each point index, across all walked series. maxY and minY
			// track the largest and smallest screen y there. firstY and lastY come from the first
			// and last lists.
			for (int n = 0; n < pointCount; n++)
			{
				bool hasMax = false;
				bool hasMin = false;
				float maxY = 0.0f;
				float minY = 0.0f;
				float pointX = 0f;
				bool hasFirst = false;
				bool hasLast = false;
				float firstY = 0f;
				float lastY = 0f;
				for (int s = 0; s < seriesPoints.Count; s++)
				{
					ArrayList linePoints = (ArrayList)seriesPoints[s];
					if (linePoints.Count > n && linePoints[n] != null)
					{
						PointF current = (PointF)linePoints[n];
						pointX = current.X;
						// The first point found fills maxY. The second sets both maxY and minY in
						// order, so hasMin is only true once two series have a point here. Later
						// points widen the range.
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
						// lastY comes from the last walked list in seriesPoints.
						if (s == 0)
						{
							firstY = current.Y;
							hasFirst = true;
						}
						else if (s == seriesPoints.Count - 1)
						{
							lastY = current.Y;
							hasLast = true;
						}
					}
				}
				// High-low lines need at least two points at this index. The line is drawn only
				// when ClipToRectangle returns true, using the coordinates it adjusts.
				if (series.HasHighLowLines() && hasMax && hasMin)
				{
					if (ClipToRectangle(valueAxis.GetAxisLineWidth(), plotArea, ref pointX, ref maxY, ref pointX, ref minY))
					{
						PenFactory.DrawLine(graphics, pointX, maxY, pointX, minY, hiLowLines);
					}
				}
				// The bar width is the slot width shrunk by the gap ratio. Example: slot 100 with
				// GapWidth 150 gives 100/2.5 = 40 px. When firstY is not greater than lastY, the
				// bar spans firstY to lastY in the downBars format, and continue skips the upBars
				// case.
				if (series.HasUpDownBars && hasFirst && hasLast)
				{
					int barWidth = (int)(slotWidth / (double)(1f + gapRatio));
					RectangleF bar = RectangleF.Empty;
					if (firstY <= lastY)
					{
						bar.Width = barWidth;
						bar.Height = lastY - firstY;
						bar.X = pointX - bar.Width / 2f;
						bar.Y = firstY;
						DrawFilledRectangle(graphics, downBars, bar);
						continue;
					}
					bar.Width = barWidth;
					bar.Height = firstY - lastY;
					bar.X = pointX - bar.Width / 2f;
					bar.Y = lastY;
					DrawFilledRectangle(graphics, upBars, bar);
				}
			}
			// Markers are drawn after the line, drop lines, high-low lines and bars of this call.
			DrawMarkers(graphics, series, ownPoints, plotArea);
			return labelInfos;
		}

		/// <summary>
		/// Date-axis variant of the method above, with the same label layout. It differs in four
		/// ways. x comes from each category date's base-unit slot. Later points are placed through
		/// InsertSortedPoint. A point whose stack total is 0 adds nothing to linePoints or
		/// ownPoints. Up/down bar width comes from majorWidth.
		/// </summary>
		private static ArrayList DrawPercentStackedLineSeriesByDate(IGraphicsContext graphics, ChartSeries series, Rectangle plotArea, float dropLineY)
		{
			Chart2 chart = series.Chart;
			ChartTypeChart[] chartTypes = new ChartTypeChart[2];
			chartTypes[0] = ChartTypeChart.Line100PercentStacked;
			chartTypes[1] = ChartTypeChart.Line100PercentStackedWithDataMarkers;
			AxisGroup axisGroup = series.GetAxisGroup();
			SeriesCollection seriesCollection = chart.GetSeries();
			int seriesCount = seriesCollection.Count;
			_ = (float)series.Overlap / 100f;
			float gapRatio = (float)series.GapWidth / 100f;
			ChartAxis categoryAxis;
			ChartAxis valueAxis;
			ArrayList categoryDates;
			if (axisGroup == AxisGroup.Primary)
			{
				categoryAxis = chart.GetCategoryAxis();
				valueAxis = chart.GetValueAxis();
				// Dates come from the primary or secondary categories, read with the chart's 1904
				// date flag.
				categoryDates = SeriesHelper.GetCategoryDates(chart.GetSeries().GetCategories(), series.Chart.IsDate1904());
			}
			else
			{
				categoryAxis = chart.GetSecondCategoryAxis();
				valueAxis = chart.GetSecondValueAxis();
				categoryDates = SeriesHelper.GetCategoryDates(chart.GetSeries().GetSecondaryCategories(), series.Chart.IsDate1904());
			}
			float baseY = 0f;
			baseY = ((!valueAxis.IsPlotOrderReversed) ? (((float)plotArea.Y + (float)valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height)) : ((float)plotArea.Bottom - (float)valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height));
			double minValue = valueAxis.MinValue;
			double maxValue = valueAxis.MaxValue;
			bool hasDropLines = series.HasDropLines;
			ChartLineFormat dropLines = series.GetDropLines();
			ChartLineFormat hiLowLines = series.GetHighLowLines();
			ChartBarFormat upBars = series.GetUpBars();
			ChartBarFormat downBars = series.GetDownBars();
			int dateCount = categoryDates.Count;
			ScaleUnit baseUnit = categoryAxis.BaseUnitScale;
			int minDate = (int)categoryAxis.MinValue;
			int maxDate = (int)categoryAxis.MaxValue;
			int slotCount = 0;
			// Slots count base units between the axis minimum and maximum dates. Example: 10 days
			// apart with a day base unit gives 10 slots on ticks, or 11 when points sit between
			// ticks or a data table is shown. A zero count is forced to 1 in the first case.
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
			ArrayList labelInfos = new ArrayList();
			ArrayList seriesPoints = new ArrayList();
			ArrayList ownPoints = new ArrayList();
			IList stackedSeries = seriesCollection.GetSeriesOfTypes(axisGroup, chartTypes);
			for (int i = 0; i < stackedSeries.Count; i++)
			{
				ChartSeries current = (ChartSeries)stackedSeries[i];
				if ((!chart.DrawsEachSeries() || current.Equals(series)) && (series.HasUpDownBars || series.HasHighLowLines() || current.Equals(series)))
				{
					int stackIndex = seriesCollection.IndexAmongTypes(current, axisGroup, chartTypes);
					int seriesIndex = current.Index;
					Pen pen = null;
					ArrayList linePoints = new ArrayList();
					for (int j = 0; j < dateCount; j++)
					{
						DataPoint2 point = current.GetPoints().GetPoint(j);
						if (point != null)
						{
							if (pen != null)
							{
								pen.Dispose();
							}
							pen = PenFactory.CreatePen(point.GetLine());
							// The category date is snapped to the start of its base unit. Its slot
							// is the number of base units from minDate.
							int date = int.Parse(categoryDates[j].ToString());
							date = AxisScaleHelper.StartOfBaseUnit(baseUnit, date, series.Chart.IsDate1904());
							int slot = AxisScaleHelper.CountBaseUnits(baseUnit, date, minDate, series.Chart.IsDate1904());
							float offsetX = (float)(slotWidth * (double)slot);
							// majorWidth is the pixel span from this date to the next major date.
							// It is overwritten at each point, so the up/down bars use the value
							// from the last non-null point walked.
							majorWidth = (float)(slotWidth * (double)AxisScaleHelper.CountBaseUnits(baseUnit, AxisScaleHelper.NextMajorDate(categoryAxis.BaseUnitScale, categoryAxis.MajorUnitScale, (int)categoryAxis.MajorUnit, date, series.Chart.IsDate1904()), date, series.Chart.IsDate1904()));
							if (categoryAxis.AxisBetweenCategories || chart.IsDataTableShown)
							{
								offsetX += (float)(slotWidth / 2.0);
							}
							float x = 0f;
							x = ((!categoryAxis.IsPlotOrderReversed) ? ((float)plotArea.X + offsetX) : ((float)plotArea.X + (float)plotArea.Width - offsetX));
							double yValue = point.YValue;
							double stackedValue = yValue;
							double totalValue = 0.0;
							if (yValue >= 0.0)
							{
								for (int k = 0; k < stackIndex; k++)
								{
									DataPoint2 lowerPoint = ((ChartSeries)stackedSeries[k]).GetPoints().GetPoint(j);
									if (lowerPoint != null)
									{
										double lowerValue = lowerPoint.YValue;
										if (lowerValue > 0.0)
										{
											stackedValue += lowerValue;
										}
									}
								}
							}
							else
							{
								for (int l = 0; l < stackIndex; l++)
								{
									DataPoint2 lowerPoint = ((ChartSeries)stackedSeries[l]).GetPoints().GetPoint(j);
									if (lowerPoint != null)
									{
										double lowerValue = lowerPoint.YValue;
										if (lowerValue <= 0.0)
										{
											stackedValue += lowerValue;
										}
									}
								}
							}
							for (int m = 0; m < stackedSeries.Count; m++)
							{
								DataPoint2 otherPoint = ((ChartSeries)stackedSeries[m]).GetPoints().GetPoint(j);
								if (otherPoint != null)
								{
									double otherValue = otherPoint.YValue;
									totalValue += Math.Abs(otherValue);
								}
							}
							// With a zero total no line point, drop line, error anchor or label is
							// made for this index. The continue below then skips the null
							// placeholder too.
							if (totalValue != 0.0)
							{
								float offset = (float)Math.Abs(stackedValue) * 100f / (float)totalValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height;
								// Unlike the category variant, error amounts here are computed
								// only for series itself.
								if (series.GetYErrorBars() != null && series.GetYErrorBars().DisplayType != ErrorBarDisplayType2.None && current.Equals(series))
								{
									PointF errorOrigin = new PointF(x, baseY);
									double minusAmount = 0.0;
									double plusAmount = 0.0;
									float minusLength = 0f;
									float plusLength = 0f;
									if (series.GetYErrorBars() != null && !point.IsBlank())
									{
										switch (series.GetYErrorBars().Type)
										{
										case ErrorBarType2.Custom:
											minusAmount = ((series.GetYErrorBars().MinusValue.Count > j) ? series.GetYErrorBars().ToAmount(series.GetYErrorBars().MinusValue[j]) : 0.0);
											plusAmount = ((series.GetYErrorBars().PlusValue.Count > j) ? series.GetYErrorBars().ToAmount(series.GetYErrorBars().PlusValue[j]) : 0.0);
											break;
										case ErrorBarType2.FixedValue:
											minusAmount = series.GetYErrorBars().Amount;
											plusAmount = minusAmount;
											break;
										case ErrorBarType2.Percentage:
											minusAmount = series.GetYErrorBars().Amount * yValue / 100.0;
											plusAmount = minusAmount;
											break;
										}
										plusAmount = plusAmount * 100.0 / totalValue;
										minusAmount = minusAmount * 100.0 / totalValue;
										minusLength = (float)minusAmount / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height;
										plusLength = (float)plusAmount / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Height;
										if (!valueAxis.IsPlotOrderReversed)
										{
											if (yValue < 0.0)
											{
												errorOrigin.Y += offset;
											}
											else
											{
												errorOrigin.Y -= offset;
											}
										}
										else if (yValue < 0.0)
										{
											errorOrigin.Y -= offset;
										}
										else
										{
											errorOrigin.Y += offset;
										}
									}
									if (current.Equals(series) && !point.IsBlank())
									{
										series.GetYErrorBars().AddAnchor(errorOrigin, minusLength, plusLength);
									}
								}
								offset = ((!valueAxis.IsPlotOrderReversed) ? ((yValue < 0.0) ? (baseY + offset) : (baseY - offset)) : ((yValue < 0.0) ? (baseY - offset) : (baseY + offset)));
								PointF linePoint = new PointF(x, offset);
								// The first point is appended. Later ones go through
								// InsertSortedPoint with the axis reversal flag.
								if (linePoints.Count == 0)
								{
									linePoints.Add(linePoint);
								}
								else
								{
									InsertSortedPoint(linePoint, linePoints, categoryAxis.IsPlotOrderReversed);
								}
								if (current.Equals(series))
								{
									if (hasDropLines)
									{
										PenFactory.DrawLine(graphics, x, offset, x, dropLineY, dropLines);
									}
									ownPoints.Add(linePoint);
									if (!point.IsBlank())
									{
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
							}
							continue;
						}
						// A missing point adds a null at the front on a reversed axis, otherwise
						// at the end.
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
					if (current.Equals(series))
					{
						if (pen == null)
						{
							pen = PenFactory.CreatePen(current.GetLine());
						}
						DrawLineSeries(graphics, current, linePoints, pen, plotArea);
					}
					if (pen != null)
					{
						pen.Dispose();
					}
					seriesPoints.Add(linePoints);
				}
			}
			// The second pass reads each list by position n, up to dateCount. After sorted
			// insertion, that position need not equal the date index j.
			for (int n = 0; n < dateCount; n++)
			{
				bool hasMax = false;
				bool hasMin = false;
				float maxY = 0.0f;
				float minY = 0.0f;
				float pointX = 0f;
				bool hasFirst = false;
				bool hasLast = false;
				float firstY = 0f;
				float lastY = 0f;
				for (int s = 0; s < seriesPoints.Count; s++)
				{
					ArrayList linePoints = (ArrayList)seriesPoints[s];
					if (linePoints.Count <= n || linePoints[n] == null)
					{
						continue;
					}
					PointF current = (PointF)linePoints[n];
					pointX = current.X;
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
					if (s == 0)
					{
						firstY = current.Y;
						hasFirst = true;
					}
					else if (s == seriesPoints.Count - 1)
					{
						lastY = current.Y;
						hasLast = true;
					}
				}
				if (series.HasHighLowLines() && hasMax && hasMin)
				{
					if (ClipToRectangle(valueAxis.GetAxisLineWidth(), plotArea, ref pointX, ref maxY, ref pointX, ref minY))
					{
						PenFactory.DrawLine(graphics, pointX, maxY, pointX, minY, hiLowLines);
					}
				}
				if (!series.HasUpDownBars || !hasFirst || !hasLast)
				{
					continue;
				}
				// Example: majorWidth 60 with GapWidth 200 gives a bar 60/3 = 20 px wide.
				int barWidth = (int)(majorWidth / (double)(1f + gapRatio));
				RectangleF bar = RectangleF.Empty;
				if (firstY <= lastY)
				{
					bar.Width = barWidth;
					bar.Height = lastY - firstY;
					bar.X = pointX - bar.Width / 2f;
					bar.Y = firstY;
					DrawFilledRectangle(graphics, downBars, bar);
					continue;
				}
				bar.Width = barWidth;
				bar.Height = firstY - lastY;
				bar.X = pointX - bar.Width / 2f;
				bar.Y = lastY;
				DrawFilledRectangle(graphics, upBars, bar);
			}
			DrawMarkers(graphics, series, ownPoints, plotArea);
			return labelInfos;
		}

		/// <summary>
		/// Draws one 3D bar shape per series in each category, placed side by side, using the
		/// primary axes only. Bar heights are measured from crossValue. Labels are gathered as
		/// object[3] {series index, point index, anchor} and positioned once at the end.
		/// </summary>
		internal static void DrawCategoryLines(IGraphicsContext graphics, Chart2 chart, float originY, double crossValue, int categoryCount)
		{
			SeriesCollection seriesCollection = chart.GetSeries();
			int seriesCount = seriesCollection.Count;
			ChartAxis valueAxis = chart.GetValueAxis();
			ChartAxis categoryAxis = chart.GetCategoryAxis();
			if (categoryAxis.CategoryType == AxisCategoryType.TimeScale)
			{
				DrawDateLines(graphics, chart, originY, crossValue);
				return;
			}
			ArrayList labelInfos = new ArrayList();
			// Each category holds every series side by side. GetBarThickness gives the per-bar width for
			// this count.
			float categoryWidth = chart.GetPlotBox().Width / categoryCount;
			// Every series gets its own bar in each category, so the thickness is computed for
			// categoryCount categories of seriesCount bars.
			float barWidth = chart.GetPlotBox().GetBarThickness(false, categoryCount, seriesCount);
			float depth = chart.GetPlotBox().GetBarDepth();
			// gap is a share of one bar's width, and half of it leads each category. Example:
			// barWidth 20 and GapWidth 150 give gap 30, so the first bar starts 15 px in.
			float gap = barWidth * (float)chart.GapWidth / 100f;
			double scale = 1.0;
			for (int i = 0; i < categoryCount; i++)
			{
				int category = i;
				// A rotation above 180 walks categories in reverse. The same index is used for x,
				// so each bar keeps its place and only the drawing order flips.
				if (chart.Rotation > 180)
				{
					category = categoryCount - 1 - i;
				}
				IList seriesList = seriesCollection.GetList();
				for (int j = 0; j < seriesList.Count; j++)
				{
					int seriesPosition = j;
					// The series order is flipped the same way, while seriesPosition still fixes
					// each bar's offset in the category.
					if (chart.Rotation > 180)
					{
						seriesPosition = seriesList.Count - 1 - j;
					}
					ChartSeries current = (ChartSeries)seriesList[seriesPosition];
					int seriesIndex = current.Index;
					float seriesOffset = (float)seriesPosition * barWidth;
					float x = categoryWidth * (float)category + gap / 2f + seriesOffset;
					x = chart.GetPlotBox().X + x;
					DataPointCollection points = current.GetPoints();
					int pointIndex = category;
					// On a reversed category axis, the point index is mirrored, so the last point
					// is drawn in the leftmost category.
					if (categoryAxis.IsPlotOrderReversed)
					{
						pointIndex = categoryCount - 1 - category;
					}
					DataPoint2 point = points.GetPoint(pointIndex);
					if (point == null || point.IsBlank() || point.IsNotNumeric())
					{
						continue;
					}
					// Height is the scaled value's distance from crossValue as a share of the axis
					// range, times the plot height. Example: cross 0, value 25, axis 0..100,
					// height 200 gives -50. A reversed value axis flips the sign.
					double value = valueAxis.ToScale(point.YValue);
					float height = (float)(crossValue - value) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.GetPlotBox().Height;
					if (valueAxis.IsPlotOrderReversed)
					{
						height = 0f - height;
					}
					// scale is passed by reference and shared by every bar drawn in this call. NaN
					// is passed where DrawClippedSeries passes a stacked value.
					DrawBarShape(graphics, point, chart, x, barWidth, depth, originY, height, double.NaN, ref scale);
					PointF anchor = GetLabelAnchor(chart, x, barWidth, originY, height);
					object[] labelInfo = new object[3]
					{
						seriesIndex,
						pointIndex,
						anchor
					};
					labelInfos.Add(labelInfo);
				}
			}
			PositionDataLabels(graphics, chart, labelInfos);
		}

		/// <summary>
		/// Date-axis variant of DrawCategoryLines. Each category's bars start at the slot of its
		/// snapped date instead of its index.
		/// </summary>
		private static void DrawDateLines(IGraphicsContext graphics, Chart2 chart, float originY, double crossValue)
		{
			SeriesCollection seriesCollection = chart.GetSeries();
			int seriesCount = seriesCollection.Count;
			ChartAxis valueAxis = chart.GetValueAxis();
			ChartAxis categoryAxis = chart.GetCategoryAxis();
			ArrayList labelInfos = new ArrayList();
			int maxDate = (int)categoryAxis.MaxValue;
			int minDate = (int)categoryAxis.MinValue;
			ScaleUnit baseUnit = categoryAxis.BaseUnitScale;
			// Here the slot count always includes the extra slot, whether or not the axis crosses
			// between categories.
			int slotCount = AxisScaleHelper.CountBaseUnits(baseUnit, maxDate, minDate, chart.IsDate1904()) + 1;
			float slotWidth = chart.GetPlotBox().Width / slotCount;
			float barWidth = chart.GetPlotBox().GetBarThickness(false, slotCount, seriesCount);
			float depth = chart.GetPlotBox().GetBarDepth();
			float gap = barWidth * (float)chart.GapWidth / 100f;
			ArrayList categoryDates = SeriesHelper.GetCategoryDates(chart.GetSeries().GetCategories(), chart.IsDate1904());
			int dateCount = categoryDates.Count;
			for (int i = 0; i < dateCount; i++)
			{
				int category = i;
				if (chart.Rotation > 180)
				{
					category = dateCount - 1 - i;
				}
				// The date is read at the index of the drawn point, then snapped to the base unit.
				int date = int.Parse(categoryDates[categoryAxis.IsPlotOrderReversed ? (dateCount - 1 - category) : category].ToString());
				date = AxisScaleHelper.StartOfBaseUnit(baseUnit, date, chart.IsDate1904());
				int slot = AxisScaleHelper.CountBaseUnits(baseUnit, date, (int)categoryAxis.MinValue, chart.IsDate1904());
				// A reversed axis mirrors the slot. Example: slot 0 of 11 becomes slot 10.
				if (categoryAxis.IsPlotOrderReversed)
				{
					slot = slotCount - 1 - slot;
				}
				float slotX = (float)slotWidth * (float)slot;
				slotX += chart.GetPlotBox().X + gap / 2f;
				IList seriesList = seriesCollection.GetList();
				// scale starts at 1 again for each date's group of bars.
				double scale = 1.0;
				for (int j = 0; j < seriesList.Count; j++)
				{
					int seriesPosition = j;
					if (chart.Rotation > 180)
					{
						seriesPosition = seriesList.Count - 1 - j;
					}
					ChartSeries current = (ChartSeries)seriesList[seriesPosition];
					int seriesIndex = current.Index;
					float seriesOffset = (float)seriesPosition * barWidth;
					float x = slotX + seriesOffset;
					DataPointCollection points = current.GetPoints();
					int pointIndex = category;
					if (categoryAxis.IsPlotOrderReversed)
					{
						pointIndex = dateCount - 1 - category;
					}
					DataPoint2 point = points.GetPoint(pointIndex);
					if (point == null || point.IsBlank() || point.IsNotNumeric())
					{
						continue;
					}
					double value = valueAxis.ToScale(point.YValue);
					float height = (float)(crossValue - value) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.GetPlotBox().Height;
					if (valueAxis.IsPlotOrderReversed)
					{
						height = 0f - height;
					}
					DrawBarShape(graphics, point, chart, x, barWidth, depth, originY, height, double.NaN, ref scale);
					PointF anchor = GetLabelAnchor(chart, x, barWidth, originY, height);
					object[] labelInfo = new object[3]
					{
						seriesIndex,
						pointIndex,
						anchor
					};
					labelInfos.Add(labelInfo);
				}
			}
			PositionDataLabels(graphics, chart, labelInfos);
		}

		/// <summary>
		/// Draws stacked bars as one column per category. Each segment's edges are computed from
		/// its own value and the stack total, then clamped to the plot box. Segments are ordered
		/// through InsertOrdered before drawing. Labels are positioned and cleared after each
		/// category.
		/// </summary>
		internal static void DrawClippedSeries(IGraphicsContext graphics, Chart2 chart, double crossValue, int categoryCount)
		{
			SeriesCollection seriesCollection = chart.GetSeries();
			ChartAxis valueAxis = chart.GetValueAxis();
			ChartAxis categoryAxis = chart.GetCategoryAxis();
			ArrayList seriesList = seriesCollection.GetList();
			// clipMode 1 bases the stack at the axis minimum and 2 at the maximum. Any other value
			// keeps clipValue 0.
			int clipMode = SeriesHelper.GetStackedBarBase(seriesList, valueAxis);
			double clipValue = 0.0;
			if (clipMode == 1)
			{
				clipValue = valueAxis.MinValue;
			}
			else if (clipMode == 2)
			{
				clipValue = valueAxis.MaxValue;
			}
			float baseY = 0f;
			// Here GetPlotBox().Y is the plot bottom. baseY is found by going up by the clip
			// value's share of the axis range.
			baseY = ((!chart.GetValueAxis().IsPlotOrderReversed) ? (chart.GetPlotBox().Y - (float)Math.Abs((valueAxis.MinValue - clipValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue)) * chart.GetPlotBox().Height) : (chart.GetPlotBox().Y - (float)Math.Abs((valueAxis.MaxValue - clipValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue)) * chart.GetPlotBox().Height));
			// The date variant takes the computed baseY, clipMode and clipValue as they are.
			if (categoryAxis.CategoryType == AxisCategoryType.TimeScale)
			{
				DrawBarsOnValueAxis(graphics, chart, baseY, crossValue, clipMode, clipValue);
				return;
			}
			ArrayList labelInfos = new ArrayList();
			float categoryWidth = chart.GetPlotBox().Width / categoryCount;
			// The whole stack shares one column, so the thickness is computed for a single series.
			float barWidth = chart.GetPlotBox().GetBarThickness(false, categoryCount, 1);
			float depth = chart.GetPlotBox().GetBarDepth();
			float gap = barWidth * (float)chart.GapWidth / 100f;
			for (int i = 0; i < categoryCount; i++)
			{
				int category = i;
				if (chart.Rotation > 180)
				{
					category = categoryCount - 1 - i;
				}
				float x = chart.GetPlotBox().X + categoryWidth * (float)category + gap / 2f;
				ArrayList shapes = new ArrayList();
				for (int j = 0; j < seriesList.Count; j++)
				{
					ChartSeries current = (ChartSeries)seriesList[j];
					int seriesIndex = current.Index;
					DataPointCollection points = current.GetPoints();
					int pointIndex = category;
					if (categoryAxis.IsPlotOrderReversed)
					{
						pointIndex = categoryCount - 1 - pointIndex;
					}
					DataPoint2 point = points.GetPoint(pointIndex);
					int seriesPosition = j;
					if (point == null || point.IsBlank() || point.IsNotNumeric())
					{
						continue;
					}
					double yValue = point.YValue;
					// ClampStackedValue returns the cumulative stack value. It can reject a point,
					// and then no bar or label is made.
					if (!ChartSeriesHelper.ClampStackedValue(ref yValue, out var stackedValue, seriesList, seriesPosition, pointIndex, valueAxis.MaxValue, valueAxis.MinValue))
					{
						continue;
					}
					// Only the series at list position 0 is shifted by clipValue, because it rests
					// on the base. Example: axis 50..100, clipMode 1, first value 70 gives 20.
					if (clipMode == 1 && j == 0)
					{
						yValue -= clipValue;
					}
					else if (clipMode == 2 && j == 0)
					{
						yValue -= clipValue;
					}
					// height is the segment's own size, and stackHeight is the stack top's
					// distance from the base. Example: axis 50..100, height 200, value 70 after
					// the shift to 20, stackedValue 70: height 80 and stackHeight 80. top is then
					// baseY, and height becomes -80, so bottom is 80 px above.
					float height = (float)yValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.GetPlotBox().Height;
					float stackHeight = (float)(stackedValue - clipValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.GetPlotBox().Height;
					float top;
					float bottom;
					if (valueAxis.IsPlotOrderReversed)
					{
						top = baseY + (stackHeight - height);
					}
					else
					{
						top = baseY - (stackHeight - height);
						height = 0f - height;
					}
					bottom = top + height;
					// Both edges are clamped into the plot box span, from Y - Height up to Y.
					// height is recomputed from the clamped edges, so parts outside the axis range
					// are cut away.
					if (top > chart.GetPlotBox().Y)
					{
						top = chart.GetPlotBox().Y;
					}
					if (top < chart.GetPlotBox().Y - chart.GetPlotBox().Height)
					{
						top = chart.GetPlotBox().Y - chart.GetPlotBox().Height;
					}
					if (bottom > chart.GetPlotBox().Y)
					{
						bottom = chart.GetPlotBox().Y;
					}
					if (bottom < chart.GetPlotBox().Y - chart.GetPlotBox().Height)
					{
						bottom = chart.GetPlotBox().Y - chart.GetPlotBox().Height;
					}
					height = bottom - top;
					// The shape layout is {point, x, top, height, stackedValue}. The drawing loop
					// below reads it back by these positions.
					object[] shape = new object[5]
					{
						point,
						x,
						top,
						height,
						stackedValue
					};
					// Shapes are inserted ordered by the shifted value and the value axis, and are
					// drawn only after the whole category is collected.
					InsertOrdered(yValue, shape, shapes, valueAxis);
					PointF anchor = GetAlignedLabelAnchor(chart, x, barWidth, depth, top, height);
					object[] labelInfo = new object[3]
					{
						seriesIndex,
						pointIndex,
						anchor
					};
					labelInfos.Add(labelInfo);
				}
				// scale starts at 1 again for each category's column.
				double scale = 1.0;
				for (int k = 0; k < shapes.Count; k++)
				{
					object[] shape = (object[])shapes[k];
					DataPoint2 shapePoint = (DataPoint2)shape[0];
					DrawBarShape(graphics, shapePoint, chart, (float)shape[1], barWidth, depth, (float)shape[2], (float)shape[3], (double)shape[4], ref scale);
				}
				shapes.Clear();
				// Labels are positioned and cleared per category, so each call sees only one
				// category's labels.
				PositionDataLabels(graphics, chart, labelInfos);
				labelInfos.Clear();
			}
		}
	}
}

/*
 * Lays out and draws stacked column bars and stacked line points for one series, and returns
 * per-point entries that later code uses for labels. BuildColumnBars picks the primary or
 * secondary axes from the series' axis group and splits the plot width into category slots. Each
 * bar is placed by its position among the stacked-column series, stacked on the same-signed values
 * of the earlier series, clipped to the plot area and drawn. Time-scale category axes go to
 * BuildColumnBarsWithValues instead, which places each bar in a date slot. Both pass each drawn
 * bar to ConnectSeriesLines, which joins neighbouring bars and carries the last endpoint in a list
 * passed by ref. BuildLinePoints stacks line vertices the same way, then draws the line, drop
 * lines, high-low lines, up-down bars and markers, and registers error bar anchors as points are
 * placed.
 */
using App.Rendering;
using App.DrawingSurfaces;
using ChartRendering.Model;
using ChartRendering.Helpers;
using System;
using System.Collections;
using System.Drawing;

namespace ChartRendering
{
	internal partial struct StackedChartRenderer
	{
		/// <summary>
		/// Returns object[5] entries {series index, point index, unclipped bar rectangle, category
		/// axis, isAbove} for each drawn point that is not blank. It returns an empty list when the
		/// series is not among the stacked column series of its axis group.
		/// </summary>
		internal static ArrayList BuildColumnBars(IGraphicsContext graphics, ChartSeries series, Rectangle plotArea, int categoryCount)
		{
			Chart2 chart = series.Chart;
			Aspose.Cells.Render.ChartTypeChart type = Aspose.Cells.Render.ChartTypeChart.ColumnStacked;
			SeriesCollection seriesCollection = chart.GetSeries();
			AxisGroup axisGroup = series.GetAxisGroup();
			ChartAxis axis;
			ChartAxis yaxis;
			int count;
			if (axisGroup == AxisGroup.Primary)
			{
				axis = chart.GetCategoryAxis();
				yaxis = chart.GetValueAxis();
				// count is the number of stacked column series sharing this axis group, and it
				// sets how many bar widths fit into a slot.
				count = seriesCollection.CountOfType(AxisGroup.Primary, type);
			}
			else
			{
				axis = chart.GetSecondCategoryAxis();
				yaxis = chart.GetSecondValueAxis();
				count = seriesCollection.CountOfType(AxisGroup.Secondary, type);
			}
			if (axis.CategoryType == AxisCategoryType.TimeScale)
			{
				return BuildColumnBarsWithValues(graphics, series, plotArea);
			}
			// On a logarithmic value axis the bounds are converted to log10 before they are used
			// for the baseline and for pixel scaling.
			double maxValue = ((!yaxis.IsLogarithmic) ? yaxis.MaxValue : MathHelper.Log10(yaxis.MaxValue));
			double minValue = ((!yaxis.IsLogarithmic) ? yaxis.MinValue : MathHelper.Log10(yaxis.MinValue));
			float baseLine = 0f;
			// baseLine is the pixel y of value zero, measured from the top as max/(max-min) of the
			// height, or from the bottom when the axis is reversed. Example: max 100, min -50, Y
			// 0, height 300 gives 100/150*300 = 200.
			baseLine = ((!yaxis.IsPlotOrderReversed) ? (plotArea.Y + (float)maxValue / (float)(maxValue - minValue) * plotArea.Height) : (plotArea.Bottom - (float)maxValue / (float)(maxValue - minValue) * plotArea.Height));
			float overlap = series.Overlap / 100f;
			float gapWidth = series.GapWidth / 100f;
			ArrayList bars = new ArrayList();
			int slotCount = 0;
			int categories = categoryCount;
			// When set, the axis maximum, truncated to int, replaces the passed category count.
			if (axis.CategoryCountFromMaxValue)
			{
				categories = (int)axis.MaxValue;
			}
			// Between categories, each category gets a full slot. On tick marks, n categories span
			// n-1 intervals, with a minimum of 1 so a single category does not divide by zero.
			// Example: 5 categories over 800 pixels give 160 pixels between categories, or 200 on
			// ticks.
			if (axis.AxisBetweenCategories || chart.IsDataTableShown)
			{
				slotCount = categories;
			}
			else
			{
				slotCount = categories - 1;
				if (slotCount == 0)
				{
					slotCount = 1;
				}
			}
			double slotWidth = (double)plotArea.Width / (double)slotCount;
			float offset = 0f;
			Aspose.Cells.Render.ChartTypeChart[] types = new Aspose.Cells.Render.ChartTypeChart[1];
			types[0] = type;
			IList stackedSeries = seriesCollection.GetSeriesOfTypes(axisGroup, types);
			int stackIndex = seriesCollection.IndexAmongTypes(series, axisGroup, types);
			// -1 means the series is not one of the stacked column series, so nothing is drawn.
			if (stackIndex == -1)
			{
				return new ArrayList();
			}
			int seriesIndex = series.Index;
			DataPointCollection points = series.GetPoints();
			// Holds the last drawn bar's rectangle and isAbove flag. ConnectSeriesLines replaces
			// it through the ref parameter.
			ArrayList previousLineEnds = new ArrayList();
			for (int i = 0; i < points.Count; i++)
			{
				DataPoint2 point = points.GetPoint(i);
				// The slot holds count bars, less their overlapped parts, plus one gap. Example:
				// slot 200, count 3, overlap 100%, gap 150% gives 200/(3-2+1.5) = 80 wide, a gap
				// of 120, and left = 200*i + 60, since full overlap makes offset 0.
				float barWidth = (float)slotWidth / (count - overlap * (count - 1) + gapWidth);
				float overlapWidth = barWidth * overlap;
				float gap = barWidth * gapWidth;
				offset = stackIndex * (barWidth - overlapWidth);
				float left = (float)slotWidth * i + gap / 2f + offset;
				// On-tick layout centres the bar on its tick by shifting it half a slot left.
				if (!axis.AxisBetweenCategories && !chart.IsDataTableShown)
				{
					left -= (float)(slotWidth / 2.0);
				}
				if (axis.IsPlotOrderReversed)
				{
					// A reversed category order mirrors the bar across the plot width; subtracting
					// barWidth keeps left as the rectangle's left edge.
					left = plotArea.X + plotArea.Width - left - barWidth;
				}
				else
				{
					left = plotArea.X + left;
				}
				ArrayList lineEnds = new ArrayList();
				double yValue = point.YValue;
				double stackedValue = yValue;
				// A non-negative value sits on the sum of the positive values of earlier stacked
				// series at the same index, and a negative one on the sum of their non-positive
				// values. Example: with earlier values 10 and -4, a value of 5 gives 15 and -3
				// gives -7.
				if (yValue >= 0.0)
				{
					for (int j = 0; j < stackIndex; j++)
					{
						DataPoint2 lowerPoint = ((ChartSeries)stackedSeries[j]).GetPoints().GetPoint(i);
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
					for (int k = 0; k < stackIndex; k++)
					{
						DataPoint2 lowerPoint = ((ChartSeries)stackedSeries[k]).GetPoints().GetPoint(i);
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
				// barHeight is this segment's own size; barTop first holds the pixel distance from
				// the baseline to the far end of the stack, both scaled by height/(max-min).
				float barHeight = (float)Math.Abs(yValue) / (float)(maxValue - minValue) * plotArea.Height;
				float barTop = (float)Math.Abs(stackedValue) / (float)(maxValue - minValue) * plotArea.Height;
				bool isEmpty = false;
				// A zero-height bar is not drawn, but it can still get an entry and a series-line
				// endpoint.
				if (barHeight == 0f)
				{
					isEmpty = true;
				}
				ErrorBars errorBars = series.GetYErrorBars();
				if (errorBars != null && errorBars.DisplayType != ErrorBarDisplayType2.None)
				{
					// The anchor starts at the bar's horizontal centre on the baseline and is
					// moved to the far end of the stack below.
					PointF location = new PointF(left + barWidth / 2f, baseLine);
					double minus = 0.0;
					double plus = 0.0;
					float minusLength = 0f;
					float plusLength = 0f;
					if (errorBars != null)
					{
						switch (errorBars.Type)
						{
						case ErrorBarType2.Custom:
							// Custom amounts are read per point index; a list shorter than the
							// index yields 0.
							minus = ((errorBars.MinusValue.Count > i) ? errorBars.ToAmount(errorBars.MinusValue[i]) : 0.0);
							plus = ((errorBars.PlusValue.Count > i) ? errorBars.ToAmount(errorBars.PlusValue[i]) : 0.0);
							break;
						case ErrorBarType2.FixedValue:
							minus = errorBars.Amount;
							plus = minus;
							break;
						case ErrorBarType2.Percentage:
							// For a percentage error bar, minus and plus are Amount percent of the
							// value. With Amount 10 and value 50, both are 5.
							minus = errorBars.Amount * yValue / 100.0;
							plus = minus;
							break;
						}
						// Error lengths are scaled to pixels the same way as bar heights.
						minusLength = (float)minus / (float)(maxValue - minValue) * plotArea.Height;
						plusLength = (float)plus / (float)(maxValue - minValue) * plotArea.Height;
						// The far end lies above the baseline for positive values and below for
						// the rest, with the directions swapped on a reversed value axis. A zero
						// value takes the negative branch here.
						if (!yaxis.IsPlotOrderReversed)
						{
							if (!(yValue <= 0.0))
							{
								location.Y -= barTop;
							}
							else
							{
								location.Y += barTop;
							}
						}
						else if (!(yValue <= 0.0))
						{
							location.Y += barTop;
						}
						else
						{
							location.Y -= barTop;
						}
					}
					errorBars.AddAnchor(location, minusLength, plusLength);
				}
				// This turns barTop from a distance into the rectangle's top pixel. Example:
				// baseline 200 at 2 px per unit, value -3 stacked to -7: distance 14, height 6, so
				// top = 200+14-6 = 208.
				if (!yaxis.IsPlotOrderReversed)
				{
					if (yValue < 0.0)
					{
						barTop = baseLine + barTop - barHeight;
					}
					else
					{
						barTop = baseLine - barTop;
					}
				}
				else if (yValue < 0.0)
				{
					barTop = baseLine - barTop;
				}
				else
				{
					barTop = baseLine + barTop - barHeight;
				}
				// With a visible outline the height loses a pixel; with the +1 below, the
				// rectangle is barHeight tall when outlined and barHeight+1 otherwise.
				if (point.GetLine().IsVisible)
				{
					barHeight -= 1f;
				}
				RectangleF barRect = new RectangleF(left, barTop, barWidth, barHeight + 1f);
				// fullRect keeps the unclipped rectangle for the label entry and the isAbove test.
				RectangleF fullRect = new RectangleF(barRect.X, barRect.Y, barRect.Width, barRect.Height);
				// The rectangle is clipped to the plot's top, and to its bottom only when it
				// overshoots by more than one pixel.
				if (barRect.Y < (float)plotArea.Y)
				{
					barRect.Height -= (float)plotArea.Y - barRect.Y;
					barRect.Y = plotArea.Y;
				}
				if (barRect.Bottom > (float)(plotArea.Bottom + 1))
				{
					barRect.Height -= barRect.Bottom - (float)plotArea.Bottom;
				}
				// Bars wholly outside the plot horizontally get no drawing, entry or series-line
				// endpoint.
				if (barRect.Right >= (float)plotArea.X && barRect.Left <= (float)plotArea.Right)
				{
					if (barRect.X < (float)plotArea.X)
					{
						barRect.Width -= (float)plotArea.X - barRect.X;
						barRect.X = plotArea.X;
					}
					else if ((float)plotArea.Right < barRect.Right)
					{
						barRect.Width -= barRect.Right - (float)plotArea.Right;
					}
					// A bar is dropped when its clipped width plus 1 is under a third of
					// barWidth-1, or when its height went negative. Example: barWidth 80 drops
					// clipped widths below 25.33.
					if (!(barRect.Width + 1f < (barWidth - 1f) / 3f) && !(barRect.Height < 0f))
					{
						if (!isEmpty)
						{
							// The fill colour comes from the series' palette, indexed by series
							// index.
							DrawBarShape(graphics, point, barRect, chart.GetPalette(series.GetColorScheme()).GetColor(seriesIndex), baseLine, yaxis);
						}
						object[] value = new object[5]
						{
							seriesIndex,
							i,
							fullRect,
							axis,
							false
						};
						// isAbove tests the unclipped midpoint against the baseline. A zero value
						// counts as above unless the value axis is reversed.
						bool isAbove = fullRect.Y + fullRect.Height / 2f < baseLine || (yValue == 0.0 && !yaxis.IsPlotOrderReversed);
						value[4] = isAbove;
						// Points for which IsBlank is true are still drawn but get no label
						// entry.
						if (!point.IsBlank())
						{
							bars.Add(value);
						}
						// The rectangle goes first and the flag second, matching the positions
						// ConnectSeriesLines reads.
						if (series.HasSeriesLines)
						{
							lineEnds.Add(barRect);
							lineEnds.Add(isAbove);
						}
					}
				}
				// This is called for every point, so an undrawn point leaves the previous endpoint
				// in place.
				ConnectSeriesLines(graphics, series, ref previousLineEnds, lineEnds);
			}
			return bars;
		}

		/// <summary>
		/// Draws a series line between the previous and current bar when both exist and series
		/// lines are on. The line runs from the facing side edges, at the top edge when a bar is
		/// above and the bottom edge otherwise.
		/// </summary>
		private static void ConnectSeriesLines(IGraphicsContext graphics, ChartSeries series, ref ArrayList previousLineEnds, ArrayList lineEnds)
		{
			if (previousLineEnds.Count > 0 && lineEnds.Count > 0 && series.HasSeriesLines)
			{
				RectangleF previousRect = (RectangleF)previousLineEnds[0];
				bool previousAbove = (bool)previousLineEnds[1];
				RectangleF currentRect = (RectangleF)lineEnds[0];
				bool currentAbove = (bool)lineEnds[1];
				PointF startPoint;
				PointF endPoint;
				if (previousRect.X < currentRect.X)
				{
					startPoint = ((!previousAbove) ? new PointF(previousRect.Right, previousRect.Bottom) : new PointF(previousRect.Right, previousRect.Top));
					endPoint = ((!currentAbove) ? new PointF(currentRect.Left, currentRect.Bottom) : new PointF(currentRect.Left, currentRect.Top));
				}
				else
				{
					startPoint = ((!previousAbove) ? new PointF(previousRect.Left, previousRect.Bottom) : new PointF(previousRect.Left, previousRect.Top));
					endPoint = ((!currentAbove) ? new PointF(currentRect.Right, currentRect.Bottom) : new PointF(currentRect.Right, currentRect.Top));
				}
				PenFactory.DrawLineBetween(graphics, startPoint, endPoint, series.GetSeriesLines());
			}
			// The endpoint is replaced only when the current point was drawn, so after a skipped
			// point the next line bridges back to the last drawn bar.
			if (lineEnds.Count > 0)
			{
				previousLineEnds = lineEnds;
			}
		}

		/// <summary>
		/// Time-scale variant: category values are read as day serials (honouring the 1904 date
		/// system) and each bar is placed in the slot of its base unit counted from the axis
		/// minimum. The returned entries match BuildColumnBars.
		/// </summary>
		private static ArrayList BuildColumnBarsWithValues(IGraphicsContext graphics, ChartSeries series, Rectangle plotArea)
		{
			Chart2 chart = series.Chart;
			AxisGroup axisGroup = series.GetAxisGroup();
			Aspose.Cells.Render.ChartTypeChart type = Aspose.Cells.Render.ChartTypeChart.ColumnStacked;
			SeriesCollection seriesCollection = chart.GetSeries();
			float overlap = series.Overlap / 100f;
			float gapWidth = series.GapWidth / 100f;
			ChartAxis axis;
			ChartAxis yaxis;
			int count;
			ArrayList xlist;
			if (axisGroup == AxisGroup.Primary)
			{
				axis = chart.GetCategoryAxis();
				yaxis = chart.GetValueAxis();
				count = seriesCollection.CountOfType(AxisGroup.Primary, type);
				xlist = SeriesHelper.GetCategoryDates(chart.GetSeries().GetCategories(), series.Chart.IsDate1904());
			}
			else
			{
				axis = chart.GetSecondCategoryAxis();
				yaxis = chart.GetSecondValueAxis();
				count = seriesCollection.CountOfType(AxisGroup.Secondary, type);
				xlist = SeriesHelper.GetCategoryDates(chart.GetSeries().GetSecondaryCategories(), series.Chart.IsDate1904());
			}
			float baseLine = 0f;
			// Unlike BuildColumnBars, the value axis bounds are used without a logarithmic
			// conversion.
			baseLine = ((!yaxis.IsPlotOrderReversed) ? (plotArea.Y + (float)yaxis.MaxValue / (float)(yaxis.MaxValue - yaxis.MinValue) * plotArea.Height) : (plotArea.Bottom - (float)yaxis.MaxValue / (float)(yaxis.MaxValue - yaxis.MinValue) * plotArea.Height));
			ArrayList bars = new ArrayList();
			int pointCount = xlist.Count;
			ScaleUnit baseUnitScale = axis.BaseUnitScale;
			int axisMin = (int)axis.MinValue;
			int axisMax = (int)axis.MaxValue;
			int slotCount = 0;
			// Slot counts here are the base units between axis min and max, plus one when between
			// categories. Example: a span of 10 units gives 10 slots on ticks and 11 between, with
			// a minimum of 1 on ticks.
			if (!axis.AxisBetweenCategories && !chart.IsDataTableShown)
			{
				slotCount = AxisScaleHelper.CountBaseUnits(baseUnitScale, axisMax, axisMin, series.Chart.IsDate1904());
				if (slotCount == 0)
				{
					slotCount = 1;
				}
			}
			else
			{
				slotCount = AxisScaleHelper.CountBaseUnits(baseUnitScale, axisMax, axisMin, series.Chart.IsDate1904()) + 1;
			}
			double slotWidth = (double)plotArea.Width / (double)slotCount;
			ArrayList previousLineEnds = new ArrayList();
			for (int i = 0; i < pointCount; i++)
			{
				DataPoint2 point = series.GetPoints().GetPoint(i);
				float barWidth = (float)(slotWidth / (count - overlap * (count - 1) + gapWidth));
				float overlapWidth = barWidth * overlap;
				float gap = barWidth * gapWidth;
				// Each category value is parsed as an int from its string form; a non-integer
				// string makes int.Parse throw FormatException.
				int days = int.Parse(xlist[i].ToString());
				// The date is moved to the start of its base unit, and its slot is the number of
				// base units from the axis minimum.
				days = AxisScaleHelper.StartOfBaseUnit(baseUnitScale, days, series.Chart.IsDate1904());
				int slot = AxisScaleHelper.CountBaseUnits(baseUnitScale, days, axisMin, series.Chart.IsDate1904());
				float position = (float)(slotWidth * slot);
				if (!axis.AxisBetweenCategories && !chart.IsDataTableShown)
				{
					position -= (float)(slotWidth / 2.0);
				}
				float left = 0f;
				// Bars are nudged one pixel inward, and a reversed category order mirrors the
				// position across the plot width.
				left = ((!axis.IsPlotOrderReversed) ? (plotArea.X + position + gap / 2f + 1f) : (plotArea.X + plotArea.Width - position - gap / 2f - barWidth - 1f));
				Aspose.Cells.Render.ChartTypeChart[] types = new Aspose.Cells.Render.ChartTypeChart[1];
				types[0] = type;
				IList stackedSeries = seriesCollection.GetSeriesOfTypes(axisGroup, types);
				int stackIndex = seriesCollection.IndexAmongTypes(series, axisGroup, types);
				if (stackIndex == -1)
				{
					// This check sits inside the loop, so it returns whatever has been collected,
					// which is nothing on the first pass.
					return bars;
				}
				int seriesIndex = series.Index;
				// The stack offset moves in the direction of the category order.
				left = ((!axis.IsPlotOrderReversed) ? (left + stackIndex * (barWidth - overlapWidth)) : (left - stackIndex * (barWidth - overlapWidth)));
				ArrayList lineEnds = new ArrayList();
				// A missing point draws nothing and leaves lineEnds empty.
				if (point != null)
				{
					double yValue = point.YValue;
					double stackedValue = yValue;
					if (yValue >= 0.0)
					{
						for (int j = 0; j < stackIndex; j++)
						{
							DataPoint2 lowerPoint = ((ChartSeries)stackedSeries[j]).GetPoints().GetPoint(i);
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
						for (int k = 0; k < stackIndex; k++)
						{
							DataPoint2 lowerPoint = ((ChartSeries)stackedSeries[k]).GetPoints().GetPoint(i);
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
					float barHeight = (float)Math.Abs(yValue) / (float)(yaxis.MaxValue - yaxis.MinValue) * plotArea.Height;
					float barTop = (float)Math.Abs(stackedValue) / (float)(yaxis.MaxValue - yaxis.MinValue) * plotArea.Height;
					bool isEmpty = false;
					if (barHeight == 0f)
					{
						isEmpty = true;
					}
					ErrorBars errorBars = series.GetYErrorBars();
					if (errorBars != null && errorBars.DisplayType != ErrorBarDisplayType2.None)
					{
						PointF location = new PointF(left + barWidth / 2f, baseLine);
						double minus = 0.0;
						double plus = 0.0;
						float minusLength = 0f;
						float plusLength = 0f;
						if (errorBars != null)
						{
							switch (errorBars.Type)
							{
							case ErrorBarType2.Custom:
								minus = ((errorBars.MinusValue.Count > i) ? errorBars.ToAmount(errorBars.MinusValue[i]) : 0.0);
								plus = ((errorBars.PlusValue.Count > i) ? errorBars.ToAmount(errorBars.PlusValue[i]) : 0.0);
								break;
							case ErrorBarType2.FixedValue:
								minus = errorBars.Amount;
								plus = minus;
								break;
							case ErrorBarType2.Percentage:
								minus = errorBars.Amount * yValue / 100.0;
								plus = minus;
								break;
							}
							minusLength = (float)minus / (float)(yaxis.MaxValue - yaxis.MinValue) * plotArea.Height;
							plusLength = (float)plus / (float)(yaxis.MaxValue - yaxis.MinValue) * plotArea.Height;
							if (!yaxis.IsPlotOrderReversed)
							{
								if (!(yValue <= 0.0))
								{
									location.Y -= barTop;
								}
								else
								{
									location.Y += barTop;
								}
							}
							else if (!(yValue <= 0.0))
							{
								location.Y += barTop;
							}
							else
							{
								location.Y -= barTop;
							}
						}
						errorBars.AddAnchor(location, minusLength, plusLength);
					}
					if (!yaxis.IsPlotOrderReversed)
					{
						if (yValue < 0.0)
						{
							barTop = baseLine + barTop - barHeight;
						}
						else
						{
							barTop = baseLine - barTop;
						}
					}
					else if (yValue < 0.0)
					{
						barTop = baseLine - barTop;
					}
					else
					{
						barTop = baseLine + barTop - barHeight;
					}
					if (point.GetLine().IsVisible)
					{
						barHeight -= 1f;
					}
					RectangleF barRect = new RectangleF(left, barTop, barWidth, barHeight + 1f);
					RectangleF fullRect = new RectangleF(barRect.X, barRect.Y, barRect.Width, barRect.Height);
					if (barRect.Y < (float)plotArea.Y)
					{
						barRect.Height -= (float)plotArea.Y - barRect.Y;
						barRect.Y = plotArea.Y;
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
							barRect.X = plotArea.X;
						}
						else if ((float)plotArea.Right < barRect.Right)
						{
							barRect.Width -= barRect.Right - (float)plotArea.Right;
						}
						// Only the width threshold applies here; there is no negative-height test.
						if (barRect.Width + 1f >= (barWidth - 1f) / 3f)
						{
							if (!isEmpty)
							{
								DrawBarShape(graphics, point, barRect, chart.GetPalette(series.GetColorScheme()).GetColor(seriesIndex), baseLine, yaxis);
							}
							object[] value = new object[5]
							{
								seriesIndex,
								i,
								fullRect,
								axis,
								false
							};
							bool isAbove = fullRect.Y + fullRect.Height / 2f < baseLine || (yValue == 0.0 && !yaxis.IsPlotOrderReversed);
							value[4] = isAbove;
							if (!point.IsBlank())
							{
								bars.Add(value);
							}
							if (series.HasSeriesLines)
							{
								lineEnds.Add(barRect);
								lineEnds.Add(isAbove);
							}
						}
					}
				}
				ConnectSeriesLines(graphics, series, ref previousLineEnds, lineEnds);
			}
			return bars;
		}

		/// <summary>
		/// Computes stacked line vertices and returns object[4] entries {series index, category
		/// index, vertex, axis}, only for this series' non-blank points. Other stacked line series
		/// are processed only when high-low lines or up-down bars need their vertices. Time-scale
		/// axes go to DrawStackedLineChart.
		/// </summary>
		internal static ArrayList BuildLinePoints(IGraphicsContext graphics, ChartSeries series, Rectangle plotArea, float dropLineBottom, int categoryCount)
		{
			ArrayList labelPoints = new ArrayList();
			Chart2 chart = series.Chart;
			Aspose.Cells.Render.ChartTypeChart[] types = new Aspose.Cells.Render.ChartTypeChart[2]
			{
				Aspose.Cells.Render.ChartTypeChart.LineStacked,
				Aspose.Cells.Render.ChartTypeChart.LineStackedWithDataMarkers
			};
			AxisGroup axisGroup = series.GetAxisGroup();
			ChartAxis axis;
			ChartAxis yaxis;
			if (axisGroup == AxisGroup.Primary)
			{
				axis = chart.GetCategoryAxis();
				yaxis = chart.GetValueAxis();
			}
			else
			{
				axis = chart.GetSecondCategoryAxis();
				yaxis = chart.GetSecondValueAxis();
			}
			if (axis.CategoryType == AxisCategoryType.TimeScale)
			{
				return DrawStackedLineChart(graphics, series, plotArea, dropLineBottom);
			}
			float baseLine = 0f;
			baseLine = ((!yaxis.IsPlotOrderReversed) ? (plotArea.Y + (float)yaxis.MaxValue / (float)(yaxis.MaxValue - yaxis.MinValue) * plotArea.Height) : (plotArea.Bottom - (float)yaxis.MaxValue / (float)(yaxis.MaxValue - yaxis.MinValue) * plotArea.Height));
			SeriesCollection seriesCollection = chart.GetSeries();
			// count is the collection's total series count, used below to recognise the last
			// series.
			int count = seriesCollection.Count;
			float gapWidth = series.GapWidth / 100f;
			bool hasDropLines = series.HasDropLines;
			ChartLineFormat dropLines = series.GetDropLines();
			ChartLineFormat hiLoLines = series.GetHighLowLines();
			ChartBarFormat upBars = series.GetUpBars();
			ChartBarFormat downBars = series.GetDownBars();
			int slotCount = 0;
			int categories = categoryCount;
			if (axis.CategoryCountFromMaxValue)
			{
				categories = (int)axis.MaxValue;
			}
			if (axis.AxisBetweenCategories || chart.IsDataTableShown)
			{
				slotCount = categories;
			}
			else
			{
				slotCount = categories - 1;
				if (slotCount == 0)
				{
					slotCount = 1;
				}
			}
			double slotWidth = (double)plotArea.Width / (double)slotCount;
			ArrayList seriesPoints = new ArrayList();
			ArrayList markerPoints = new ArrayList();
			IList stackedSeries = seriesCollection.GetSeriesOfTypes(axisGroup, types);
			for (int i = 0; i < stackedSeries.Count; i++)
			{
				ChartSeries stacked = (ChartSeries)stackedSeries[i];
				// Other series are skipped when the chart draws each series on its own, or when
				// neither up-down bars nor high-low lines are enabled.
				if ((chart.DrawsEachSeries() && !stacked.Equals(series)) || (!series.HasUpDownBars && !series.HasHighLowLines() && !stacked.Equals(series)))
				{
					continue;
				}
				int stackIndex = seriesCollection.IndexAmongTypes(stacked, axisGroup, types);
				int index = stacked.Index;
				Pen pen = null;
				ArrayList linePoints = new ArrayList();
				DataPointCollection points = stacked.GetPoints();
				// The loop runs over categoryCount. Null points add null placeholders, so each
				// list stays indexed by category.
				for (int j = 0; j < categoryCount; j++)
				{
					DataPoint2 point = points.GetPoint(j);
					if (point != null)
					{
						if (pen != null)
						{
							pen.Dispose();
						}
						// The pen is recreated per point, so the line is drawn with the pen of the
						// last non-null point.
						pen = PenFactory.CreatePen(point.GetLine());
						// x is the slot start plus one pixel, and half a slot more between
						// categories. Example: slot 160, j 2 gives 321, or 401 between.
						double position = (float)slotWidth * (float)j + 1f;
						if (axis.AxisBetweenCategories || chart.IsDataTableShown)
						{
							position += (float)(slotWidth / 2.0);
						}
						position = ((!axis.IsPlotOrderReversed) ? ((double)plotArea.X + position) : ((double)(plotArea.X + plotArea.Width) - position));
						double yValue = point.YValue;
						double stackedValue = yValue;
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
						// y is the pixel distance of the stacked value from the baseline.
						float y = (float)Math.Abs(stackedValue) / (float)(yaxis.MaxValue - yaxis.MinValue) * plotArea.Height;
						ErrorBars errorBars = series.GetYErrorBars();
						if (errorBars != null && errorBars.DisplayType != ErrorBarDisplayType2.None)
						{
							PointF location = new PointF((float)position, baseLine);
							double minus = 0.0;
							double plus = 0.0;
							float minusLength = 0f;
							float plusLength = 0f;
							// Blank points keep zero lengths, and anchors are added only for this
							// series' non-blank points.
							if (errorBars != null && !point.IsBlank())
							{
								switch (errorBars.Type)
								{
								case ErrorBarType2.Custom:
									minus = ((errorBars.MinusValue.Count > j) ? errorBars.ToAmount(errorBars.MinusValue[j]) : 0.0);
									plus = ((errorBars.PlusValue.Count > j) ? errorBars.ToAmount(errorBars.PlusValue[j]) : 0.0);
									break;
								case ErrorBarType2.FixedValue:
									minus = errorBars.Amount;
									plus = minus;
									break;
								case ErrorBarType2.Percentage:
									minus = errorBars.Amount * yValue / 100.0;
									plus = minus;
									break;
								}
								minusLength = (float)minus / (float)(yaxis.MaxValue - yaxis.MinValue) * plotArea.Height;
								plusLength = (float)plus / (float)(yaxis.MaxValue - yaxis.MinValue) * plotArea.Height;
								if (!yaxis.IsPlotOrderReversed)
								{
									// Here zero goes upward, because the test is < rather than the
									// <= used for columns.
									if (!(yValue < 0.0))
									{
										location.Y -= y;
									}
									else
									{
										location.Y += y;
									}
								}
								else if (!(yValue < 0.0))
								{
									location.Y += y;
								}
								else
								{
									location.Y -= y;
								}
							}
							if (stacked.Equals(series) && !point.IsBlank())
							{
								errorBars.AddAnchor(location, minusLength, plusLength);
							}
						}
						// This converts the distance into a pixel y on the proper side of the
						// baseline.
						if (!yaxis.IsPlotOrderReversed)
						{
							if (yValue < 0.0)
							{
								y = baseLine + y;
							}
							else
							{
								y = baseLine - y;
							}
						}
						else if (yValue < 0.0)
						{
							y = baseLine - y;
						}
						else
						{
							y = baseLine + y;
						}
						PointF linePoint = new PointF((float)position, y);
						linePoints.Add(linePoint);
						// Other series only contribute vertices; drop lines, markers and label
						// entries belong to this series alone.
						if (!stacked.Equals(series))
						{
							continue;
						}
						if (hasDropLines)
						{
							// A drop line runs straight down from the vertex to dropLineBottom.
							PenFactory.DrawLine(graphics, (float)position, y, (float)position, dropLineBottom, dropLines);
						}
						markerPoints.Add(linePoint);
						if (!point.IsBlank())
						{
							object[] value = new object[4]
							{
								index,
								j,
								linePoint,
								axis
							};
							labelPoints.Add(value);
						}
					}
					else
					{
						linePoints.Add(null);
						if (stacked.Equals(series))
						{
							markerPoints.Add(null);
						}
					}
				}
				if (stacked.Equals(series))
				{
					if (pen == null)
					{
						pen = PenFactory.CreatePen(stacked.GetLine());
					}
					// If no point produced a pen, the series' own line format is used.
					DrawLineSeries(graphics, stacked, linePoints, pen, plotArea);
				}
				if (pen != null)
				{
					pen.Dispose();
				}
				// seriesPoints holds one vertex list per processed series, in stacked order.
				seriesPoints.Add(linePoints);
			}
			// For each category, this scans the processed series for the extreme pixel ys and for
			// the first and last series' ys.
			for (int m = 0; m < categoryCount; m++)
			{
				bool hasMax = false;
				bool hasMin = false;
				float maxY = 0f;
				float minY = 0f;
				float x = 0f;
				bool hasFirst = false;
				bool hasLast = false;
				float firstY = 0f;
				float lastY = 0f;
				for (int n = 0; n < seriesPoints.Count; n++)
				{
					ArrayList linePoints = (ArrayList)seriesPoints[n];
					if (linePoints.Count <= m || linePoints[m] == null)
					{
						continue;
					}
					PointF pointf = (PointF)linePoints[m];
					x = pointf.X;
					// The first vertex sets maxY and the second fills minY, swapping so maxY holds
					// the larger pixel y; later vertices widen the range.
					if (!hasMax)
					{
						maxY = pointf.Y;
						hasMax = true;
					}
					else if (!hasMin)
					{
						if (maxY < pointf.Y)
						{
							minY = maxY;
							maxY = pointf.Y;
							hasMin = true;
						}
						else
						{
							minY = pointf.Y;
							hasMin = true;
						}
					}
					else
					{
						if (maxY < pointf.Y)
						{
							maxY = pointf.Y;
						}
						if (minY > pointf.Y)
						{
							minY = pointf.Y;
						}
					}
					if (n == 0)
					{
						firstY = pointf.Y;
						hasFirst = true;
					}
					else if (n == count - 1)
					{
						lastY = pointf.Y;
						hasLast = true;
					}
				}
				// ClipToRectangle takes the coordinates by ref, and its result decides whether the
				// high-low line is drawn.
				if (series.HasHighLowLines() && hasMax && hasMin && ClipToRectangle(yaxis.GetAxisLineWidth(), plotArea, ref x, ref maxY, ref x, ref minY))
				{
					PenFactory.DrawLine(graphics, x, maxY, x, minY, hiLoLines);
				}
				if (!series.HasUpDownBars || !hasFirst || !hasLast)
				{
					continue;
				}
				// Up-down bar width is the slot divided by 1+gap, truncated. Example: slot 160
				// with gap 150% gives 64.
				int barWidth = (int)(slotWidth / (1f + gapWidth));
				RectangleF rectangle = default(RectangleF);
				// When the first series' pixel y is not below the last's, a down bar spans them;
				// otherwise an up bar does.
				if (firstY <= lastY)
				{
					rectangle.Width = barWidth;
					rectangle.Height = lastY - firstY;
					rectangle.X = x - rectangle.Width / 2f;
					rectangle.Y = firstY;
					DrawFilledRectangle(graphics, downBars, rectangle);
				}
				else
				{
					rectangle.Width = barWidth;
					rectangle.Height = firstY - lastY;
					rectangle.X = x - rectangle.Width / 2f;
					rectangle.Y = lastY;
					DrawFilledRectangle(graphics, upBars, rectangle);
				}
			}
			// Markers are drawn after the lines and bars, so they sit on top.
			DrawMarkers(graphics, series, markerPoints, plotArea);
			return labelPoints;
		}
	}
}

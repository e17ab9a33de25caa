/*
 * Lays out and draws the points of bubble series, and widens automatic axis ranges so that bubbles
 * near the edges still fit. AdjustAxisScales works on a whole series collection. It takes the data
 * extent from GetDataBounds and a margin from GetBubbleUnit, extends automatic minimums and
 * maximums, rebuilds tick lists through GetTickFillMode and passes each changed axis to
 * AxisScaleHelper2. BuildBubblePoints maps each in-range point of one series to pixels, draws its
 * X and Y error bars and calls DrawBubble. DrawBubble sizes each radius against the largest bubble
 * size that GetMaxBubbleSize finds across the chart. The axis arrayList_1 tick lists are shared
 * state, ordered with the largest value at index 0 and the smallest last.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.Rendering;
using App.DrawingSurfaces;
using Aspose.Cells.Render;
using ns44;
using ChartRendering.Helpers;

namespace ChartRendering2
{
	internal struct BubbleChartRenderer
	{
		/// <summary>
		/// Returns one object[] {series index, point index, pixel center, category axis} for each
		/// bubble actually drawn. Points are skipped when null, when imethod_0 or imethod_2 is
		/// true, or when either value falls outside the axis range. The drawn bubble width is
		/// stored in point.float_0.
		/// </summary>
		internal static ArrayList BuildBubblePoints(IGraphicsContext context, ChartSeries series, Rectangle plotArea, float baseY, double originValue, int pointCount)
		{
			// The state from Save is handed to imethod_43 at the end, around the anti-aliasing and
			// plot-area setup that follows.
			GraphicsState state = context.Save();
			context.imethod_48();
			context.SmoothingMode = SmoothingMode.AntiAlias;
			context.imethod_45(plotArea);
			ChartModel chart = series.Chart;
			AxisGroup axisGroup = series.method_20();
			ChartAxis catAxis;
			ChartAxis valAxis;
			if (axisGroup == AxisGroup.const_0)
			{
				catAxis = chart.method_1();
				valAxis = chart.method_9();
			}
			else
			{
				catAxis = chart.method_2();
				valAxis = chart.method_10();
			}
			SeriesCollection chartTypeGroups = chart.method_7();
			// On logarithmic axes the bounds and the origin go through method_9, so the pixel
			// arithmetic below works in that transformed space.
			double minY = valAxis.IsLogarithmic ? valAxis.method_9(valAxis.MinValue) : valAxis.MinValue;
			double maxY = valAxis.IsLogarithmic ? valAxis.method_9(valAxis.MaxValue) : valAxis.MaxValue;
			originValue = (valAxis.IsLogarithmic ? valAxis.method_9(originValue) : originValue);
			double minX = catAxis.IsLogarithmic ? catAxis.method_9(catAxis.MinValue) : catAxis.MinValue;
			double maxX = catAxis.IsLogarithmic ? catAxis.method_9(catAxis.MaxValue) : catAxis.MaxValue;
			ArrayList result = new ArrayList();
			// Pixels per X unit. For example, a 400-pixel-wide plot with X running from 0 to 10
			// gives 40.
			double xScale = (double)plotArea.Width / (maxX - minX);
			double maxBubbleSize = BubbleChartRenderer.GetMaxBubbleSize(chartTypeGroups, minY, maxY, minX, maxX);
			int seriesIndex = series.Index;
			DataPointCollection points = series.method_9();
			for (int i = 0; i < pointCount; i++)
			{
				DataPoint point = points.method_1(i);
				if (point != null && !point.imethod_0() && !point.imethod_2() && !(point.YValue > maxY) && !(point.YValue < minY) && !(point.XValue > maxX) && !(point.XValue < minX))
				{
					// Distance from the left edge. With xScale 40 and XValue 2.5 this is 100, so
					// plotArea.X 50 gives 150, or 50 + 400 - 100 = 350 when the plot order is
					// reversed.
					double x = (double)((float)xScale * (point.XValue - minX));
					if (catAxis.IsPlotOrderReversed)
					{
						x = (double)plotArea.X + (double)plotArea.Width - x;
					}
					else
					{
						x = (double)plotArea.X + x;
					}
					double y = (double)baseY;
					double yValue = point.YValue;
					// Signed pixel distance of the value from the origin. For example, a value of
					// 30 with origin 0, range 0 to 100 and height 200 gives 60.
					double yOffset = (yValue - originValue) / (maxY - minY) * (double)plotArea.Height;
					ErrorBar xErrorBar = series.method_4();
					PointF errorOrigin = new PointF((float)x, baseY);
					double amount = 0.0;
					double amount2 = 0.0;
					float minusLength = 0f;
					float plusLength = 0f;
					// const_0 reads per-point amounts from MinusValue/PlusValue at index i and
					// leaves a side at 0 when its list is shorter. const_1 uses the fixed Amount
					// on both sides. const_2 takes Amount as a percentage of the point's X value.
					if (xErrorBar != null)
					{
						switch (xErrorBar.Type)
						{
						case ErrorBarType2.const_0:
							if (xErrorBar.MinusValue.Count > i)
							{
								amount = xErrorBar.method_2(xErrorBar.MinusValue[i]);
							}
							if (xErrorBar.PlusValue.Count > i)
							{
								amount2 = xErrorBar.method_2(xErrorBar.PlusValue[i]);
							}
							break;
						case ErrorBarType2.const_1:
							amount = xErrorBar.Amount;
							amount2 = amount;
							break;
						case ErrorBarType2.const_2:
							amount = xErrorBar.Amount * point.XValue / 100.0;
							amount2 = amount;
							break;
						}
						// Converts axis amounts to pixels with the same scale as the X position.
						minusLength = (float)(amount / (maxX - minX) * (double)plotArea.Width);
						plusLength = (float)(amount2 / (maxX - minX) * (double)plotArea.Width);
					}
					if (!valAxis.IsPlotOrderReversed)
					{
						errorOrigin.Y -= (float)yOffset;
					}
					else
					{
						errorOrigin.Y += (float)yOffset;
					}
					// The X error bar is drawn only after errorOrigin.Y has been moved to the
					// point's height, so the bar sits on the bubble center.
					if (xErrorBar != null)
					{
						xErrorBar.method_0(errorOrigin, minusLength, plusLength);
					}
					// The amounts and lengths are reset so that values from the X bar do not leak
					// into the Y bar.
					ErrorBar yErrorBar = series.method_3();
					amount = 0.0;
					amount2 = 0.0;
					minusLength = 0f;
					plusLength = 0f;
					if (yErrorBar != null)
					{
						switch (yErrorBar.Type)
						{
						case ErrorBarType2.const_0:
							if (yErrorBar.MinusValue.Count > i)
							{
								amount = yErrorBar.method_2(yErrorBar.MinusValue[i]);
							}
							if (yErrorBar.PlusValue.Count > i)
							{
								amount2 = yErrorBar.method_2(yErrorBar.PlusValue[i]);
							}
							break;
						case ErrorBarType2.const_1:
							amount = yErrorBar.Amount;
							amount2 = amount;
							break;
						case ErrorBarType2.const_2:
							// For const_2 the percentage is taken of the point's Y value.
							amount = yErrorBar.Amount * point.YValue / 100.0;
							amount2 = amount;
							break;
						}
						minusLength = (float)amount / (float)(maxY - minY) * (float)plotArea.Height;
						plusLength = (float)amount2 / (float)(maxY - minY) * (float)plotArea.Height;
						yErrorBar.method_0(errorOrigin, minusLength, plusLength);
					}
					// Y grows upward on screen unless the value axis is reversed, so the offset is
					// subtracted from baseY normally and added when reversed.
					if (!valAxis.IsPlotOrderReversed)
					{
						y -= yOffset;
					}
					else
					{
						y += yOffset;
					}
					PointF center = new PointF((float)x, (float)y);
					float bubbleWidth = 0f;
					// The bubble unit comes from the size returned by chart.method_29. A point is
					// recorded only when DrawBubble reports that it drew something.
					if (BubbleChartRenderer.DrawBubble(context, center, series, point, maxBubbleSize, (int)BubbleChartRenderer.GetBubbleUnit(chart.method_29()), ref bubbleWidth))
					{
						point.float_0 = bubbleWidth;
						result.Add(new object[]
						{
							seriesIndex,
							i,
							center,
							catAxis
						});
					}
				}
			}
			context.imethod_43(state);
			return result;
		}

		/// <summary>
		/// Draws one bubble centered at center and reports its pixel width through bubbleWidth.
		/// Returns false without drawing for a size of 0, and for a negative size unless
		/// ShowNegativeBubbles is set.
		/// </summary>
		private static bool DrawBubble(IGraphicsContext context, PointF center, ChartSeries series, DataPoint point, double maxBubbleSize, int bubbleUnit, ref float bubbleWidth)
		{
			double size = point.vmethod_8();
			// BubbleScale is a percentage, so 100 leaves the radius unchanged and 50 halves it.
			float scale = (float)series.BubbleScale / 100f;
			BubbleSizeMode sizeRepresents = series.SizeRepresents;
			bool showNegativeBubbles = series.ShowNegativeBubbles;
			if (size == 0.0)
			{
				return false;
			}
			if (showNegativeBubbles)
			{
				size = Math.Abs(size);
			}
			else if (size < 0.0)
			{
				return false;
			}
			double factor = 0.0;
			double radius;
			// With const_0 the radius equals bubbleUnit times the square root of
			// size/maxBubbleSize, so the area tracks the size. Example: unit 40, maximum 100, size
			// 25 gives radius 20. Otherwise the diameter tracks the size, and the same inputs give
			// radius 10.
			if (sizeRepresents == BubbleSizeMode.const_0)
			{
				factor = Math.PI * Math.Pow((double)bubbleUnit, 2.0) / maxBubbleSize;
				radius = Math.Sqrt(size * factor / Math.PI);
			}
			else
			{
				factor = (double)(2 * bubbleUnit) / maxBubbleSize;
				radius = size * factor / 2.0;
			}
			radius *= (double)scale;
			RectangleF bounds = new RectangleF(center.X - (float)radius, center.Y - (float)radius, (float)MathHelper.smethod_6(2f * (float)radius), (float)MathHelper.smethod_6(2f * (float)radius));
			// Records the center and the radius (not the bounding box) on the point.
			point.method_10(new RectangleF(center.X, center.Y, (float)radius, (float)radius));
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddEllipse(bounds);
			// When formatting is enabled, only positive sizes get the point's fill path. Bubbles
			// shown by their absolute value get a white rectangle over their bounds instead. The
			// outline from method_4 is applied either way.
			if (point.method_3().Formatting != FormattingMode.None)
			{
				if (point.vmethod_8() > 0.0)
				{
					point.method_3().method_10(graphicsPath);
				}
				else
				{
					context.imethod_31(new SolidBrush(Color.White), bounds);
				}
			}
			point.method_4().method_11(graphicsPath);
			bubbleWidth = bounds.Width;
			return true;
		}

		/// <summary>
		/// Largest bubble size over every point of every Bubble or Bubble3D series in the
		/// collection, not limited to any point count. Points that are null or have imethod_0 true
		/// are skipped. Negative sizes count by magnitude only when ShowNegativeBubbles is set.
		/// With nothing found the result stays 0.
		/// </summary>
		private static double GetMaxBubbleSize(SeriesCollection seriesCollection, double minY, double maxY, double minX, double maxX)
		{
			double maxSize = 0.0;
			ChartSeries series;
			for (int i = 0; i < seriesCollection.Count; i++)
			{
				series = seriesCollection.method_9(i);
				bool showNegativeBubbles = series.ShowNegativeBubbles;
				if (series.Type == ChartTypeChart.Bubble || series.Type == ChartTypeChart.Bubble3D)
				{
					DataPointCollection points = series.method_9();
					for (int j = 0; j < points.Count; j++)
					{
						DataPoint point = points.method_1(j);
						if (point != null && !point.imethod_0())
						{
							double size = point.vmethod_8();
							if (showNegativeBubbles)
							{
								size = Math.Abs(size);
							}
							if (maxSize < size)
							{
								maxSize = size;
							}
						}
					}
				}
			}
			return maxSize;
		}

		/// <summary>
		/// One eighth of the shorter side. For example, 400 by 300 gives 37.5.
		/// </summary>
		internal static float GetBubbleUnit(System.Drawing.SizeF size)
		{
			float num = (size.Width > size.Height) ? size.Height : size.Width;
			return num / 8f;
		}

		/// <summary>
		/// Only the axes returned by method_1 and method_9 of the first series' chart are adjusted,
		/// and only when they are not logarithmic. Each auto flag lets the matching axis property
		/// be rewritten.
		/// </summary>
		internal static void AdjustAxisScales(IGraphicsContext context, SeriesCollection seriesCollection, Rectangle plotArea, int pointCount, bool autoXMajor, bool autoXMinor, bool autoXMax, bool autoXMin, bool autoYMajor, bool autoYMinor, bool autoYMax, bool autoYMin)
		{
			ChartModel chart = seriesCollection.method_9(0).Chart;
			ChartAxis xAxis = chart.method_1();
			ChartAxis yAxis = chart.method_9();
			double yMin = yAxis.MinValue;
			double yMax = yAxis.MaxValue;
			double yUnit = yAxis.MajorUnit;
			double xMin = xAxis.MinValue;
			double xMax = xAxis.MaxValue;
			double xUnit = xAxis.MajorUnit;
			// The data bounds are seeded at half of each axis span. GetDataBounds replaces them as
			// soon as a qualifying point exists.
			double dataMaxX = (xMax - xMin) / 2.0;
			double dataMinX = dataMaxX;
			double dataMaxY = (yMax - yMin) / 2.0;
			double dataMinY = dataMaxY;
			BubbleChartRenderer.GetDataBounds(seriesCollection, pointCount, ref dataMaxX, ref dataMinX, ref dataMaxY, ref dataMinY);
			double bubbleUnit = (double)BubbleChartRenderer.GetBubbleUnit(chart.method_29());
			// Converts one bubble unit from pixels into axis units. For example, unit 37.5, span
			// 10 and width 400 give 0.9375.
			double xMargin = bubbleUnit * (xMax - xMin) / (double)plotArea.Width;
			double yMargin = bubbleUnit * (yMax - yMin) / (double)plotArea.Height;
			if (!yAxis.IsLogarithmic)
			{
				ArrayList yTicks = yAxis.arrayList_1;
				bool yChanged = false;
				// A new minimum is appended at the tail of the tick list and a new maximum
				// inserted at the head, keeping the list in descending order. The margin is
				// recomputed after each change because the span has changed.
				if (autoYMin && dataMinY - yMargin <= yMin)
				{
					yMin = MathHelper.smethod_23(yMin, yUnit);
					yTicks.Add(yMin);
					yMargin = bubbleUnit * (yMax - yMin) / (double)plotArea.Height;
					yChanged = true;
				}
				if (autoYMax && dataMaxY + yMargin >= yMax)
				{
					yMax = MathHelper.smethod_25(yMax, yUnit);
					yTicks.Insert(0, yMax);
					yMargin = bubbleUnit * (yMax - yMin) / (double)plotArea.Height;
					yChanged = true;
				}
				// When there are more than 11 ticks and the padded data comes within 0.35 of a
				// major unit of either end tick, the major unit is doubled and the whole tick list
				// is rebuilt from its old end values.
				if (autoYMajor && yAxis.arrayList_1.Count > 11)
				{
					double minGap = yUnit * 0.35;
					if (dataMinY - yMargin - (double)yTicks[yTicks.Count - 1] < minGap || (double)yTicks[0] - (dataMaxY + yMargin) < minGap)
					{
						yChanged = true;
						yUnit *= 2.0;
						double first = (double)yTicks[0];
						double last = (double)yTicks[yTicks.Count - 1];
						double step = yUnit;
						int decimals = MathHelper.smethod_21(step);
						yTicks.Clear();
						int fillMode = BubbleChartRenderer.GetTickFillMode(autoYMax, autoYMin, first, last);
						// Mode 1 walks down from the old top. Mode 2 walks up from the old bottom
						// and then reverses. The last mode walks outward from zero in both
						// directions. Each tick is rounded with smethod_24 to the decimals of the
						// new step.
						if (fillMode == 1)
						{
							double tick = first;
							while (tick > last || MathHelper.smethod_23(last, tick) < step)
							{
								tick = MathHelper.smethod_24(tick, decimals);
								yTicks.Add(tick);
								tick -= step;
							}
						}
						else if (fillMode == 2)
						{
							double tick = last;
							while (tick <= first || MathHelper.smethod_23(tick, first) < step)
							{
								tick = MathHelper.smethod_24(tick, decimals);
								yTicks.Add(tick);
								tick += step;
							}
							yTicks.Reverse();
						}
						else
						{
							double tick = 0.0;
							while (tick <= first || MathHelper.smethod_23(tick, first) < step)
							{
								tick = MathHelper.smethod_24(tick, decimals);
								yTicks.Add(tick);
								tick += step;
							}
							yTicks.Reverse();
							tick = 0.0;
							while (tick > last || MathHelper.smethod_23(last, tick) < step)
							{
								tick = MathHelper.smethod_24(tick, decimals);
								yTicks.Add(tick);
								tick -= step;
							}
						}
					}
				}
				if (yChanged)
				{
					// The axis is written only from a list of at least two ticks. The top entry
					// becomes the maximum, the bottom entry the minimum, and the minor unit is one
					// fifth of the major unit.
					if (yTicks.Count >= 2)
					{
						if (autoYMax)
						{
							yAxis.MaxValue = (double)yTicks[0];
						}
						if (autoYMin)
						{
							yAxis.MinValue = (double)yTicks[yTicks.Count - 1];
						}
						if (autoYMajor)
						{
							yAxis.MajorUnit = yUnit;
						}
						if (autoYMinor)
						{
							yAxis.MinorUnit = yUnit / 5.0;
						}
					}
					// Runs after any Y change, even when fewer than two ticks left the axis values
					// untouched.
					AxisScaleHelper2.smethod_20(context, yAxis, seriesCollection.method_9(0), false);
				}
			}
			if (!xAxis.IsLogarithmic)
			{
				ArrayList xTicks = xAxis.arrayList_1;
				bool xChanged = false;
				if (autoXMin && dataMinX - xMargin <= xMin)
				{
					xMin = MathHelper.smethod_23(xMin, xUnit);
					xTicks.Add(xMin);
					xMargin = bubbleUnit * (xMax - xMin) / (double)plotArea.Width;
					xChanged = true;
				}
				if (autoXMax && dataMaxX + xMargin >= xMax)
				{
					xMax = MathHelper.smethod_25(xMax, xUnit);
					xTicks.Insert(0, xMax);
					xMargin = bubbleUnit * (xMax - xMin) / (double)plotArea.Width;
					xChanged = true;
				}
				if (autoXMin)
				{
					int decimals = MathHelper.smethod_21(xUnit);
					// The ratio is the padded data span over the distance from the padded data
					// maximum down to xMin. Example: padded data from 1 to 9 with xMin 0.8 gives
					// 8/8.2 ≈ 0.976, which exceeds the constant, so the minimum moves one more
					// unit down.
					if ((dataMinX - xMargin - (dataMaxX + xMargin)) / (xMin - (dataMaxX + xMargin)) > 0.95238095238095233)
					{
						double newMin = MathHelper.smethod_24(xMin - xUnit, decimals);
						xTicks.Add(newMin);
						xMin = newMin;
						xMargin = bubbleUnit * (xMax - xMin) / (double)plotArea.Width;
						xChanged = true;
					}
				}
				if (autoXMax)
				{
					int decimals2 = MathHelper.smethod_21(xUnit);
					// The mirror test for the maximum, measured from the padded data minimum up to
					// xMax.
					if ((dataMaxX + xMargin - (dataMinX - xMargin)) / (xMax - (dataMinX - xMargin)) > 0.95238095238095233)
					{
						double newMax = MathHelper.smethod_24(xMax + xUnit, decimals2);
						xTicks.Insert(0, newMax);
						xMax = newMax;
						xMargin = bubbleUnit * (xMax - xMin) / (double)plotArea.Width;
						xChanged = true;
					}
				}
				// Unlike the Y axis, the X ticks are rebuilt whenever there are more than 11, with
				// no clearance test.
				if (autoXMajor && xTicks.Count > 11)
				{
					xChanged = true;
					xUnit *= 2.0;
					double first = (double)xTicks[0];
					double last = (double)xTicks[xTicks.Count - 1];
					double step = xUnit;
					int decimals3 = MathHelper.smethod_21(step);
					xTicks.Clear();
					int fillMode = BubbleChartRenderer.GetTickFillMode(autoXMax, autoXMin, first, last);
					if (fillMode == 1)
					{
						double tick = first;
						while (tick > last || MathHelper.smethod_23(last, tick) < step)
						{
							tick = MathHelper.smethod_24(tick, decimals3);
							xTicks.Add(tick);
							tick -= step;
						}
					}
					else if (fillMode == 2)
					{
						double tick = last;
						while (tick <= first || MathHelper.smethod_23(tick, first) < step)
						{
							tick = MathHelper.smethod_24(tick, decimals3);
							xTicks.Add(tick);
							tick += step;
						}
						xTicks.Reverse();
					}
					else
					{
						double tick = 0.0;
						while (tick <= first || MathHelper.smethod_23(tick, first) < step)
						{
							tick = MathHelper.smethod_24(tick, decimals3);
							xTicks.Add(tick);
							tick += step;
						}
						xTicks.Reverse();
						tick = 0.0;
						while (tick > last || MathHelper.smethod_23(last, tick) < step)
						{
							tick = MathHelper.smethod_24(tick, decimals3);
							xTicks.Add(tick);
							tick -= step;
						}
					}
				}
				if (xChanged)
				{
					if (xTicks.Count >= 2)
					{
						if (autoXMax)
						{
							xAxis.MaxValue = (double)xTicks[0];
						}
						if (autoXMin)
						{
							xAxis.MinValue = (double)xTicks[xTicks.Count - 1];
						}
						if (autoXMajor)
						{
							xAxis.MajorUnit = xUnit;
						}
						if (autoXMinor)
						{
							xAxis.MinorUnit = xUnit / 5.0;
						}
					}
					AxisScaleHelper2.smethod_21(context, xAxis, plotArea, plotArea, pointCount, false, seriesCollection.method_9(0));
				}
			}
		}

		/// <summary>
		/// Picks how a rebuilt tick list is anchored: 1 at the old top, 2 at the old bottom, 3 at
		/// zero. When both ends are automatic, the end that already sits at zero is used as the
		/// anchor, and zero is used when neither does. When only the minimum is automatic the top
		/// is kept. In every other case the result is 2.
		/// </summary>
		private static int GetTickFillMode(bool autoMax, bool autoMin, double first, double last)
		{
			if (autoMax && autoMin)
			{
				if (last == 0.0)
				{
					return 2;
				}
				if (first == 0.0)
				{
					return 1;
				}
				return 3;
			}
			else
			{
				if (!autoMax && autoMin)
				{
					return 1;
				}
				if (autoMax && !autoMin)
				{
					return 2;
				}
				return 2;
			}
		}

		/// <summary>
		/// Scans only the first pointCount points of each series. X bounds use points whose
		/// imethod_2 is false, and Y bounds use points whose imethod_0 is false. The first
		/// qualifying value replaces the seed, and if no point qualifies the caller's seeds are
		/// left as they were.
		/// </summary>
		private static void GetDataBounds(SeriesCollection seriesCollection, int pointCount, ref double maxX, ref double minX, ref double maxY, ref double minY)
		{
			bool hasX = false;
			bool hasY = false;
			for (int i = 0; i < seriesCollection.Count; i++)
			{
				DataPointCollection points = seriesCollection.method_9(i).method_9();
				for (int j = 0; j < pointCount; j++)
				{
					DataPoint point = points.method_1(j);
					if (point != null && !point.imethod_2())
					{
						if (!hasX)
						{
							maxX = point.XValue;
							minX = maxX;
							hasX = true;
						}
						else
						{
							if (point.XValue > maxX)
							{
								maxX = point.XValue;
							}
							if (point.XValue < minX)
							{
								minX = point.XValue;
							}
						}
					}
					if (point != null && !point.imethod_0())
					{
						if (!hasY)
						{
							maxY = point.YValue;
							minY = maxY;
							hasY = true;
						}
						else
						{
							if (point.YValue > maxY)
							{
								maxY = point.YValue;
							}
							if (point.YValue < minY)
							{
								minY = point.YValue;
							}
						}
					}
				}
			}
		}
	}
}

/*
 * Computes and draws clustered column bars, their error-bar anchors and data labels, and draws
 * line series clipped to the plot area. GetBarLayouts, or GetDateAxisBarLayouts for time-scale
 * category axes, turns each point into a bar rectangle, registers error-bar anchors, draws the bar
 * through DrawBarShape and returns one object[] layout per bar. DrawDataLabels2 reads those
 * layouts afterwards and places each label through PositionDataLabel, so bars must be laid out
 * before labels are drawn. DrawLineSeries splits a series into drawable runs at gaps and format
 * changes, passing smooth runs to DrawSmoothSegment and DrawPolyline, which lower curve tension
 * where a run leaves the plot area.
 */
using System;
using System.Collections;
using System.Drawing;
using App.Rendering;
using App.DrawingSurfaces;
using ChartRendering.Model;
using ChartRendering.Helpers;

namespace ChartRendering
{
	internal partial struct StackedChartRenderer
	{
		/// <summary>
		/// Returns an ArrayList of object[] entries {series index, point index, unclipped bar rect,
		/// category axis, labelAbove}; DrawDataLabels2 unpacks them by position, so their order
		/// must stay matched. Each bar is also drawn here as it is laid out. The list is empty when
		/// the series is not counted among Column-type series of its axis group.
		/// </summary>
		internal static ArrayList GetBarLayouts(IGraphicsContext graphics, ChartSeries series, Rectangle plotArea, float baseline, double crossValue, int categoryCount)
		{
			ArrayList layouts = new ArrayList();
			Chart2 chart = series.Chart;
			SeriesCollection seriesCollection = chart.GetSeries();
			// The axis group picks both axes and the count of clustered column series that share
			// the category slot.
			AxisGroup axisGroup = series.GetAxisGroup();
			ChartAxis categoryAxis;
			ChartAxis valueAxis;
			int barSeriesCount;
			if (axisGroup == AxisGroup.Primary)
			{
				categoryAxis = chart.GetCategoryAxis();
				valueAxis = chart.GetValueAxis();
				barSeriesCount = seriesCollection.CountClusteredColumns(AxisGroup.Primary);
			}
			else
			{
				categoryAxis = chart.GetSecondCategoryAxis();
				valueAxis = chart.GetSecondValueAxis();
				barSeriesCount = seriesCollection.CountClusteredColumns(AxisGroup.Secondary);
			}
			if (categoryAxis.CategoryType == AxisCategoryType.TimeScale)
			{
				return StackedChartRenderer.GetDateAxisBarLayouts(graphics, series, plotArea, baseline, crossValue);
			}
			// On a logarithmic value axis the axis bounds and the cross value are taken as log10
			// before any pixel scaling.
			double maxValue = (!valueAxis.IsLogarithmic) ? ((double)valueAxis.MaxValue) : MathHelper.Log10(valueAxis.MaxValue);
			double minValue = (!valueAxis.IsLogarithmic) ? ((double)valueAxis.MinValue) : MathHelper.Log10(valueAxis.MinValue);
			crossValue = ((!valueAxis.IsLogarithmic) ? crossValue : MathHelper.Log10(crossValue));
			float overlap = 0f;
			// Defaults of no overlap and a gap of 1.5 bar widths hold only when the group has no
			// first series; otherwise the first series' percentages apply, e.g. GapWidth 150 gives
			// 1.5.
			float gapWidth = 1.5f;
			ChartSeries firstSeries = chart.GetSeries().GetFirstInGroup(axisGroup);
			if (firstSeries != null)
			{
				overlap = (float)firstSeries.Overlap / 100f;
				gapWidth = (float)firstSeries.GapWidth / 100f;
			}
			int slotCount = 0;
			int categories = categoryCount;
			// When CategoryCountFromMaxValue is set, the axis maximum replaces the passed category
			// count.
			if (categoryAxis.CategoryCountFromMaxValue)
			{
				categories = (int)categoryAxis.MaxValue;
			}
			// Bars centred on tick marks need one slot fewer than categories, e.g. 5 categories
			// give 4 slots; a single category would give 0, so it is raised to 1 to avoid dividing
			// by zero.
			if (!categoryAxis.AxisBetweenCategories && !chart.IsDataTableShown)
			{
				slotCount = categories - 1;
				if (slotCount == 0)
				{
					slotCount = 1;
				}
			}
			else
			{
				slotCount = categories;
			}
			// Example: plotArea width 400 with 4 slots gives slotWidth 100.
			double slotWidth = (double)plotArea.Width / (double)slotCount;
			int seriesPosition = seriesCollection.IndexAmongTypes(series, axisGroup, Aspose.Cells.Render.ChartTypeChart.Column);
			if (seriesPosition == -1)
			{
				return layouts;
			}
			int index = series.Index;
			DataPointCollection points = series.GetPoints();
			for (int i = 0; i < points.Count; i++)
			{
				DataPoint2 point = points.GetPoint(i);
				// The slot holds barSeriesCount bars, minus the overlapped parts, plus one gap.
				// Example: 2 series, overlap 0, gap 1.5 give 100 / 3.5 ≈ 28.57 px per bar and a
				// gap of ≈ 42.86 px.
				float barWidth = (float)slotWidth / ((float)barSeriesCount - overlap * ((float)barSeriesCount - 1f) + gapWidth);
				float overlapWidth = barWidth * overlap;
				float gapSize = barWidth * gapWidth;
				float seriesOffset = (float)seriesPosition * (barWidth - overlapWidth);
				// Continuing the example, series position 1 at category 2 lands at 200 + 21.43 +
				// 28.57 = 250 px from the plot's left edge.
				float x = (float)slotWidth * (float)i + gapSize / 2f + seriesOffset;
				if (!categoryAxis.AxisBetweenCategories && !chart.IsDataTableShown)
				{
					// Shifting back half a slot centres the cluster on the tick mark when bars do
					// not sit between tick marks.
					x -= (float)(slotWidth / 2.0);
				}
				if (categoryAxis.IsPlotOrderReversed)
				{
					// A reversed category axis mirrors x inside the plot area; barWidth is
					// subtracted so the mirrored left edge is used.
					x = (float)plotArea.X + (float)plotArea.Width - x - barWidth;
				}
				else
				{
					x = (float)plotArea.X + x;
				}
				if (point != null && !point.IsBlank())
				{
					double yValue = point.YValue;
					// Signed pixel height from the cross value: cross 0, y 25, range 0..100, plot
					// height 200 give -50, and a negative value means the bar rises above the
					// baseline on a normal axis.
					float height = (float)(crossValue - yValue) / (float)(maxValue - minValue) * (float)plotArea.Height;
					bool isZero = false;
					// A zero-height bar is not drawn, but it still gets a layout entry so its
					// label is placed.
					if (height == 0f)
					{
						isZero = true;
					}
					ErrorBars errorBars = series.GetYErrorBars();
					if (errorBars != null && errorBars.DisplayType != ErrorBarDisplayType2.None)
					{
						// The anchor sits at the bar's horizontal centre and is moved by the
						// still-signed height, which puts it at the bar's value end.
						PointF errorPoint = new PointF(x + barWidth / 2f, baseline);
						double minus = 0.0;
						double plus = 0.0;
						float minusLength = 0f;
						float plusLength = 0f;
						if (errorBars != null)
						{
							switch (errorBars.Type)
							{
							case ErrorBarType2.Custom:
								// Custom amounts are read per point index; a point past the end of
								// either list gets 0 on that side.
								minus = ((errorBars.MinusValue.Count <= i) ? 0.0 : errorBars.ToAmount(errorBars.MinusValue[i]));
								plus = ((errorBars.PlusValue.Count <= i) ? 0.0 : errorBars.ToAmount(errorBars.PlusValue[i]));
								break;
							case ErrorBarType2.FixedValue:
								minus = errorBars.Amount;
								plus = minus;
								break;
							case ErrorBarType2.Percentage:
								// The percentage amount is taken of the point's own value; plus
								// equals minus, as in the fixed-amount case.
								minus = errorBars.Amount * yValue / 100.0;
								plus = minus;
								break;
							}
							// Error lengths use the same pixels-per-unit factor as the bar: an
							// amount of 2.5 on range 100 and height 200 gives 5 px.
							minusLength = (float)minus / (float)(maxValue - minValue) * (float)plotArea.Height;
							plusLength = (float)plus / (float)(maxValue - minValue) * (float)plotArea.Height;
							if (!valueAxis.IsPlotOrderReversed)
							{
								errorPoint.Y += height;
							}
							else
							{
								errorPoint.Y -= height;
							}
						}
						errorBars.AddAnchor(errorPoint, minusLength, plusLength);
					}
					// From here height becomes positive and top is chosen so that the rectangle
					// always has a non-negative height: on a normal axis a rising bar moves its
					// top up, and on a reversed axis a falling bar moves it.
					float top = baseline;
					if (!valueAxis.IsPlotOrderReversed)
					{
						if (height < 0f)
						{
							height = -height;
							top -= height;
						}
					}
					else if (height < 0f)
					{
						height = -height;
					}
					else
					{
						top -= height;
					}
					// One extra pixel of height is added to the bar. labelRect keeps this
					// unclipped rectangle, so labels follow the full bar even where the drawn part
					// is clipped.
					System.Drawing.RectangleF barRect = new System.Drawing.RectangleF(x, top, barWidth, (float)height + 1f);
					System.Drawing.RectangleF labelRect = new System.Drawing.RectangleF(barRect.X, barRect.Y, barRect.Width, barRect.Height);
					// Clips the top to the plot area; the bottom is trimmed only when it
					// overshoots by more than 1 px.
					if (barRect.Y < (float)plotArea.Y)
					{
						barRect.Height -= (float)plotArea.Y - barRect.Y;
						barRect.Y = plotArea.Y;
					}
					if ((float)barRect.Bottom > (float)plotArea.Bottom + 1f)
					{
						barRect.Height -= barRect.Bottom - plotArea.Bottom;
					}
					// Bars lying wholly left or right of the plot area produce neither drawing nor
					// layout; otherwise the overhanging side is trimmed.
					if (barRect.Right >= (float)plotArea.X && (float)barRect.Left <= (float)plotArea.Right)
					{
						if (barRect.X < (float)plotArea.X)
						{
							barRect.Width -= (float)plotArea.X - barRect.X;
							barRect.X = plotArea.X;
						}
						else if (barRect.Right > (float)plotArea.Right)
						{
							barRect.Width -= barRect.Right - plotArea.Right;
						}
						// A bar clipped to under about a third of its width is dropped with its
						// label: barWidth 28.57 needs a clipped width of at least about 8.19.
						if (barRect.Width + 1f >= (barWidth - 1f) / 3f)
						{
							if (!isZero)
							{
								StackedChartRenderer.DrawBarShape(graphics, point, barRect, chart.GetPalette(series.GetColorScheme()).GetColor(index), baseline, valueAxis);
							}
							bool labelAbove;
							// A label goes above when the bar's vertical midpoint is above the
							// baseline; a zero value falls back to the axis direction, below only
							// on a reversed axis.
							if (labelRect.Y + (labelRect.Height - 1f) / 2f < baseline)
							{
								labelAbove = true;
							}
							else if (yValue != 0.0)
							{
								labelAbove = false;
							}
							else if (valueAxis.IsPlotOrderReversed)
							{
								labelAbove = false;
							}
							else
							{
								labelAbove = true;
							}
							object[] layout = new object[]
							{
								index,
								i,
								labelRect,
								categoryAxis,
								labelAbove
							};
							layouts.Add(layout);
						}
					}
				}
			}
			return layouts;
		}

		/// <summary>
		/// Date-axis version of GetBarLayouts: slots are base time units between the axis minimum
		/// and maximum, and each point is placed by its own date instead of by its index.
		/// </summary>
		private static ArrayList GetDateAxisBarLayouts(IGraphicsContext graphics, ChartSeries series, Rectangle plotArea, float baseline, double crossValue)
		{
			Chart2 chart = series.Chart;
			SeriesCollection seriesCollection = chart.GetSeries();
			AxisGroup axisGroup = series.GetAxisGroup();
			float overlap = 0f;
			float gapWidth = 1.5f;
			ChartSeries firstSeries = chart.GetSeries().GetFirstInGroup(axisGroup);
			if (firstSeries != null)
			{
				overlap = (float)firstSeries.Overlap / 100f;
				gapWidth = (float)firstSeries.GapWidth / 100f;
			}
			ChartAxis categoryAxis;
			ChartAxis valueAxis;
			int barSeriesCount;
			ArrayList categoryDates;
			if (axisGroup == AxisGroup.Primary)
			{
				categoryAxis = chart.GetCategoryAxis();
				valueAxis = chart.GetValueAxis();
				barSeriesCount = seriesCollection.CountClusteredColumns(AxisGroup.Primary);
				// Category values are converted to integer date serials, with the chart's 1904
				// flag choosing the date system; primary and secondary series read their own
				// category lists.
				categoryDates = SeriesHelper.GetCategoryDates(chart.GetSeries().GetCategories(), series.Chart.IsDate1904());
			}
			else
			{
				categoryAxis = chart.GetSecondCategoryAxis();
				valueAxis = chart.GetSecondValueAxis();
				barSeriesCount = seriesCollection.CountClusteredColumns(AxisGroup.Secondary);
				categoryDates = SeriesHelper.GetCategoryDates(chart.GetSeries().GetSecondaryCategories(), series.Chart.IsDate1904());
			}
			double maxValue = (!valueAxis.IsLogarithmic) ? ((double)valueAxis.MaxValue) : MathHelper.Log10(valueAxis.MaxValue);
			double minValue = (!valueAxis.IsLogarithmic) ? ((double)valueAxis.MinValue) : MathHelper.Log10(valueAxis.MinValue);
			crossValue = ((!valueAxis.IsLogarithmic) ? crossValue : MathHelper.Log10(crossValue));
			ArrayList layouts = new ArrayList();
			int dateCount = categoryDates.Count;
			ScaleUnit baseUnitScale = categoryAxis.BaseUnitScale;
			int minDate = (int)categoryAxis.MinValue;
			int maxDate = (int)categoryAxis.MaxValue;
			int slotCount = 0;
			// Mirrors the category-count rule: when bars sit between tick marks, the base units
			// between min and max are counted and one more slot is added, and a zero count is
			// raised to 1 in the other case.
			if (!categoryAxis.AxisBetweenCategories && !chart.IsDataTableShown)
			{
				slotCount = AxisScaleHelper.CountBaseUnits(baseUnitScale, maxDate, minDate, series.Chart.IsDate1904());
				if (slotCount == 0)
				{
					slotCount = 1;
				}
			}
			else
			{
				slotCount = AxisScaleHelper.CountBaseUnits(baseUnitScale, maxDate, minDate, series.Chart.IsDate1904()) + 1;
			}
			double slotWidth = (double)plotArea.Width / (double)slotCount;
			// The loop runs over the category dates, not the series' point count.
			for (int i = 0; i < dateCount; i++)
			{
				DataPoint2 point = series.GetPoints().GetPoint(i);
				float barWidth = (float)(slotWidth / ((float)barSeriesCount - overlap * (float)(barSeriesCount - 1) + gapWidth));
				float overlapWidth = barWidth * overlap;
				float gapSize = barWidth * gapWidth;
				int date = int.Parse(categoryDates[i].ToString());
				// Each date is snapped to the start of its base unit, and its slot is the number
				// of base units from the axis minimum, so points are spaced by date rather than by
				// order.
				date = AxisScaleHelper.StartOfBaseUnit(baseUnitScale, date, series.Chart.IsDate1904());
				int slot = AxisScaleHelper.CountBaseUnits(baseUnitScale, date, minDate, series.Chart.IsDate1904());
				float offset = (float)(slotWidth * (double)slot);
				if (!categoryAxis.AxisBetweenCategories && !chart.IsDataTableShown)
				{
					offset -= (float)(slotWidth / 2.0);
				}
				float x = 0f;
				if (categoryAxis.IsPlotOrderReversed)
				{
					// Both directions inset the bar by 1 px and by half the gap; on a reversed
					// axis the slot offset and bar width are subtracted from the right edge.
					x = (float)plotArea.X + (float)plotArea.Width - offset - gapSize / 2f - barWidth - 1f;
				}
				else
				{
					x = (float)plotArea.X + offset + gapSize / 2f + 1f;
				}
				int seriesPosition = seriesCollection.IndexAmongTypes(series, axisGroup, Aspose.Cells.Render.ChartTypeChart.Column);
				if (seriesPosition == -1)
				{
					return layouts;
				}
				int index = series.Index;
				// The series offset moves against the axis direction when the axis is reversed,
				// which keeps cluster order mirrored.
				if (categoryAxis.IsPlotOrderReversed)
				{
					x -= (float)seriesPosition * (barWidth - overlapWidth);
				}
				else
				{
					x += (float)seriesPosition * (barWidth - overlapWidth);
				}
				if (point != null && !point.IsBlank())
				{
					double yValue = point.YValue;
					float height = (float)(crossValue - yValue) / (float)(maxValue - minValue) * (float)plotArea.Height;
					bool isZero = false;
					if (height == 0f)
					{
						isZero = true;
					}
					ErrorBars errorBars = series.GetYErrorBars();
					if (errorBars != null && errorBars.DisplayType != ErrorBarDisplayType2.None)
					{
						PointF errorPoint = new PointF(x + barWidth / 2f, baseline);
						double minus = 0.0;
						double plus = 0.0;
						float minusLength = 0f;
						float plusLength = 0f;
						if (errorBars != null)
						{
							switch (errorBars.Type)
							{
							case ErrorBarType2.Custom:
								minus = ((errorBars.MinusValue.Count <= i) ? 0.0 : errorBars.ToAmount(errorBars.MinusValue[i]));
								plus = ((errorBars.PlusValue.Count <= i) ? 0.0 : errorBars.ToAmount(errorBars.PlusValue[i]));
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
							minusLength = (float)minus / (float)(maxValue - minValue) * (float)plotArea.Height;
							plusLength = (float)plus / (float)(maxValue - minValue) * (float)plotArea.Height;
							if (!valueAxis.IsPlotOrderReversed)
							{
								errorPoint.Y += height;
							}
							else
							{
								errorPoint.Y -= height;
							}
						}
						errorBars.AddAnchor(errorPoint, minusLength, plusLength);
					}
					float top = baseline;
					if (!valueAxis.IsPlotOrderReversed)
					{
						if (height < 0f)
						{
							height = -height;
							top -= height;
						}
					}
					else if (height < 0f)
					{
						height = -height;
					}
					else
					{
						top -= height;
					}
					System.Drawing.RectangleF barRect = new System.Drawing.RectangleF(x, top, barWidth, height + 1f);
					System.Drawing.RectangleF labelRect = new System.Drawing.RectangleF(barRect.X, barRect.Y, barRect.Width, barRect.Height);
					if (barRect.Y < (float)plotArea.Y)
					{
						barRect.Height -= (float)plotArea.Y - barRect.Y;
						barRect.Y = plotArea.Y;
					}
					if ((float)barRect.Bottom > (float)plotArea.Bottom + 1f)
					{
						barRect.Height -= barRect.Bottom - plotArea.Bottom;
					}
					if (barRect.Right >= (float)plotArea.X && (float)barRect.Left <= (float)plotArea.Right)
					{
						if (barRect.X < (float)plotArea.X)
						{
							barRect.Width -= (float)plotArea.X - barRect.X;
							barRect.X = plotArea.X;
						}
						else if (barRect.Right > (float)plotArea.Right)
						{
							barRect.Width -= barRect.Right - plotArea.Right;
						}
						if (barRect.Width + 1f >= (barWidth - 1f) / 3f)
						{
							if (!isZero)
							{
								StackedChartRenderer.DrawBarShape(graphics, point, barRect, chart.GetPalette(series.GetColorScheme()).GetColor(index), baseline, valueAxis);
							}
							bool labelAbove;
							// Unlike the category version, this test uses the bar's top edge, not
							// its midpoint.
							if (labelRect.Y < baseline)
							{
								labelAbove = true;
							}
							else if (yValue != 0.0)
							{
								labelAbove = false;
							}
							else if (valueAxis.IsPlotOrderReversed)
							{
								labelAbove = false;
							}
							else
							{
								labelAbove = true;
							}
							object[] layout = new object[]
							{
								index,
								i,
								labelRect,
								categoryAxis,
								labelAbove
							};
							layouts.Add(layout);
						}
					}
				}
			}
			return layouts;
		}

		/// <summary>
		/// Draws one bar: it fills the bar, draws its outline and, when the point has a shadow,
		/// adds a two-line black shadow. Colour arrives as a palette entry, but fill and outline
		/// come from the point's own formats.
		/// </summary>
		private static void DrawBarShape(IGraphicsContext graphics, DataPoint2 point, System.Drawing.RectangleF bounds, Color color, float baseline, ChartAxis valueAxis)
		{
			// Bounds are stored on the point before any pixel snapping, and only when the point
			// has a fill or a visible line.
			if (point.GetFill().Formatting != FormattingMode.None || point.GetLine().IsVisible)
			{
				point.SetBounds(new System.Drawing.RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height));
			}
			// Bars narrower than 10 px start on a whole pixel, truncating X.
			if (bounds.Width < 10f)
			{
				bounds.X = (float)((int)bounds.X);
			}
			// The series setting applies unless the point overrides it, i.e. when
			// InheritsInvertIfNegative is false.
			bool invertIfNegative = point.GetCollection().GetSeries().GetFill().InvertIfNegative;
			if (!point.GetFill().InheritsInvertIfNegative)
			{
				invertIfNegative = point.GetFill().InvertIfNegative;
			}
			bool inverted = false;
			// The fill is inverted only for bars reaching more than 2 px past the baseline on the
			// negative side, below on a normal axis or above on a reversed one.
			if ((bounds.Bottom - 2f > baseline && invertIfNegative && !valueAxis.IsPlotOrderReversed) || (bounds.Y + 2f < baseline && invertIfNegative && valueAxis.IsPlotOrderReversed))
			{
				inverted = true;
			}
			if (point.GetFill().Formatting != FormattingMode.None)
			{
				using (Brush brush = BrushFactory.CreateStyledBrush(point.GetFill(), bounds, inverted))
				{
					bounds.Y -= 0.5f;
					graphics.FillRect(brush, bounds);
				}
			}
			// When a bar's midpoint is above the baseline and its bottom below it, the outline is
			// shortened by half the line width.
			if (bounds.Y + bounds.Height / 2f < baseline && bounds.Bottom > baseline && (double)bounds.Height > (double)point.GetLine().LineStyle.Width / 2.0)
			{
				bounds.Height -= (float)point.GetLine().LineStyle.Width / 2f;
			}
			PenFactory.DrawOutline(graphics, bounds, point.GetLine());
			bool nearBaseline = false;
			// nearBaseline is true whenever the bottom is less than 2 px below the baseline, which
			// also covers bars lying wholly above it; the bottom shadow edge is then left out.
			if (bounds.Bottom - 2f < baseline)
			{
				nearBaseline = true;
			}
			if (point.HasShadow() && (point.GetFill().Formatting != FormattingMode.None || point.GetLine().Formatting != FormattingMode.None))
			{
				using (System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Black, 2f))
				{
					int shadowOffset = 2;
					int shadowWidth = 1;
					System.Drawing.Drawing2D.GraphicsPath shadowPath = new System.Drawing.Drawing2D.GraphicsPath();
					shadowPath.AddLine(bounds.Right + 1f, bounds.Y + 2f, bounds.Right + 1f, bounds.Bottom + 1f);
					if (!nearBaseline)
					{
						shadowPath.AddLine((float)shadowOffset + bounds.X, bounds.Bottom + (float)shadowWidth, bounds.Right + (float)shadowWidth, bounds.Bottom + (float)shadowWidth);
					}
					graphics.DrawPath(pen, shadowPath);
				}
			}
		}

		/// <summary>
		/// Fills a rectangle with the bar format's brush, then outlines it narrowed by half the
		/// line width when it is wider than that, and at least 1 px tall.
		/// </summary>
		private static void DrawFilledRectangle(IGraphicsContext graphics, ChartBarFormat barFormat, System.Drawing.RectangleF bounds)
		{
			if (barFormat.GetFill().Formatting != FormattingMode.None)
			{
				using (Brush brush = BrushFactory.CreateBrush(barFormat.GetFill(), bounds))
				{
					graphics.FillRect(brush, bounds);
				}
			}
			if (barFormat.GetLine().IsVisible)
			{
				if ((double)bounds.Width > (double)barFormat.GetLine().LineStyle.Width / 2.0)
				{
					bounds.Width -= (float)barFormat.GetLine().LineStyle.Width / 2f;
				}
				if (bounds.Height < 1f)
				{
					bounds.Height = 1f;
				}
				PenFactory.DrawOutline(graphics, bounds, barFormat.GetLine());
			}
		}

		/// <summary>
		/// Consumes the layout entries produced by the bar methods, in the element order they were
		/// built with.
		/// </summary>
		internal static void DrawDataLabels2(IGraphicsContext graphics, Chart2 chart, ArrayList layouts)
		{
			for (int i = 0; i < layouts.Count; i++)
			{
				object[] layout = (object[])layouts[i];
				int seriesIndex = (int)layout[0];
				int pointIndex = (int)layout[1];
				System.Drawing.RectangleF labelRect = (System.Drawing.RectangleF)layout[2];
				ChartAxis categoryAxis = (ChartAxis)layout[3];
				bool labelAbove = (bool)layout[4];
				// Wrapped label text is limited to 20% of the chart width, e.g. 120 px on a 600 px
				// chart.
				int maxLabelWidth = (int)((float)chart.Width * 0.2f);
				StackedChartRenderer.PositionDataLabel(graphics, categoryAxis, seriesIndex, pointIndex, labelRect, labelAbove, maxLabelWidth);
			}
		}

		/// <summary>
		/// Places one data label: it measures the label, centres it horizontally on the bar,
		/// chooses y by label position and side, keeps Column labels within the bar's vertical
		/// span, then stores rounded layout bounds. It draws the label only when the frame's
		/// bottom-right corner lies inside the chart.
		/// </summary>
		private static void PositionDataLabel(IGraphicsContext graphics, ChartAxis axis, int seriesIndex, int pointIndex, RectangleF barRect, bool labelAbove, int maxLabelWidth)
		{
			SeriesCollection seriesCollection = axis.Chart.GetSeries();
			DataPoint2 point = seriesCollection.GetSeries(seriesIndex).GetPoints().GetPoint(pointIndex);
			DataLabel dataLabel = point.GetDataLabel();
			SizeF labelSize = DataLabelLayout.MeasureLabel(graphics, axis, seriesCollection, seriesIndex, pointIndex, maxLabelWidth);
			float x = barRect.X + barRect.Width / 2f - labelSize.Width / 2f;
			float y = 0f;
			LabelPosition position = dataLabel.vmethod_0();
			// BestFit is replaced by the default position for the series' chart type before the
			// switch.
			if (position == LabelPosition.BestFit)
			{
				position = DataLabelLayout.GetDefaultPosition(seriesCollection[seriesIndex].Type);
			}
			switch (position)
			{
			// Any position without its own case is placed outside the bar end: 1 px above the top,
			// or 5 px below the bottom.
			default:
				if (labelAbove)
				{
					y = barRect.Y - labelSize.Height;
					y += -1f;
				}
				else
				{
					y = barRect.Y + barRect.Height;
					y += 5f;
				}
				break;
			case LabelPosition.Center:
				y = barRect.Y + barRect.Height / 2f - labelSize.Height / 2f;
				break;
			// Inside-base anchors the label at the bar end next to the baseline; inside-end uses
			// the opposite end, with the same 1 px and 5 px offsets.
			case LabelPosition.InsideBase:
				if (labelAbove)
				{
					y = barRect.Y + barRect.Height - labelSize.Height;
					y += -1f;
				}
				else
				{
					y = barRect.Y;
					y += 5f;
				}
				break;
			case LabelPosition.InsideEnd:
				if (labelAbove)
				{
					y = barRect.Y;
					y += 5f;
				}
				else
				{
					y = barRect.Y + barRect.Height - labelSize.Height;
					y += -1f;
				}
				break;
			}
			ChartSeries series = seriesCollection.GetSeries(seriesIndex);
			Aspose.Cells.Render.ChartTypeChart[] columnTypes = new Aspose.Cells.Render.ChartTypeChart[]
			{
				Aspose.Cells.Render.ChartTypeChart.Column
			};
			// For Column series a label above the baseline is pulled up when its bottom plus
			// LabelGap would pass the bar's bottom, and a label below it is pushed down to at
			// least the bar's top.
			if (series.IsOneOfTypes(columnTypes))
			{
				if (labelAbove)
				{
					if (y + DataLabelLayout.LabelGap + labelSize.Height > (float)barRect.Bottom)
					{
						y -= y + DataLabelLayout.LabelGap + labelSize.Height - (float)barRect.Bottom;
					}
				}
				else if (y < (float)barRect.Y)
				{
					y += (float)barRect.Y - y;
				}
			}
			// X and Y are rounded away from zero and the size is rounded up; ApplyOffset then
			// derives drawBounds, which the visibility test and the drawing both use.
			dataLabel.GetFrame().layoutBounds = new System.Drawing.Rectangle(MathHelper.RoundAwayFromZero(x), MathHelper.RoundAwayFromZero(y), MathHelper.CeilingToInt(labelSize.Width), MathHelper.CeilingToInt(labelSize.Height));
			dataLabel.GetFrame().ApplyOffset();
			bool outsideChart = false;
			PointF corner = new PointF((float)(dataLabel.GetFrame().drawBounds.X + dataLabel.GetFrame().drawBounds.Width), (float)(dataLabel.GetFrame().drawBounds.Y + dataLabel.GetFrame().drawBounds.Height));
			// Only the bottom-right corner is tested, so a label whose corner falls outside
			// 0..chart width or 0..chart height is not drawn at all.
			if (corner.X < 0f || corner.X > (float)axis.Chart.Width || corner.Y < 0f || corner.Y > (float)axis.Chart.Height)
			{
				outsideChart = true;
			}
			if (!outsideChart)
			{
				DataLabelLayout.DrawWholePixelLabel(graphics, axis, seriesCollection, seriesIndex, pointIndex, dataLabel.GetFrame().drawBounds);
			}
		}

		/// <summary>
		/// Draws a line series from screen points already computed, one per data point, with null
		/// for a missing point. The graphics state is saved and the clip narrowed to the plot area;
		/// the state is restored at the end.
		/// </summary>
		internal static void DrawLineSeries(IGraphicsContext graphics, ChartSeries series, System.Collections.IList points, Pen pen, Rectangle plotArea)
		{
			System.Drawing.Drawing2D.GraphicsState state = graphics.Save();
			System.Drawing.RectangleF oldClip = graphics.GetClipBounds();
			graphics.SetClipInt(plotArea);
			// For stacked line types, hidden, non-numeric and not-available points are not
			// skipped; for other types they are skipped by both drawing paths.
			bool isStacked = false;
			if (series.Type == Aspose.Cells.Render.ChartTypeChart.Line100PercentStacked || series.Type == Aspose.Cells.Render.ChartTypeChart.Line100PercentStackedWithDataMarkers || series.Type == Aspose.Cells.Render.ChartTypeChart.LineStacked || series.Type == Aspose.Cells.Render.ChartTypeChart.LineStackedWithDataMarkers)
			{
				isStacked = true;
			}
			// Each data point gets a zero-size bounds at its location. Points for which IsOutside
			// holds against the clip from before narrowing, with coordinates scaled by a tenth,
			// are set to null in the caller's list and then act as gaps.
			for (int i = 0; i < points.Count; i++)
			{
				if (points[i] != null)
				{
					System.Drawing.PointF location = (System.Drawing.PointF)points[i];
					DataPoint2 dataPoint = series.GetPoints().GetPoint(i);
					if (dataPoint != null)
					{
						dataPoint.SetBounds(new System.Drawing.RectangleF(location.X, location.Y, 0f, 0f));
					}
					if (PenFactory.IsOutside(new System.Drawing.PointF(location.X / 10f, location.Y / 10f), oldClip))
					{
						points[i] = null;
					}
				}
			}
			if (series.Smooth)
			{
				if (points.Count > 1)
				{
					// Smooth path: points build up in a segment, with segmentStart holding the
					// data index of its first point and skippedIndices the indices bridged over,
					// so per-point colouring can map curve points back to data points.
					System.Collections.ArrayList segment = new System.Collections.ArrayList();
					int segmentStart = 0;
					System.Collections.ArrayList skippedIndices = new System.Collections.ArrayList();
					for (int j = 0; j < points.Count; j++)
					{
						DataPoint2 dataPoint = series.GetPoints().GetPoint(j);
						// For radar types the last position uses data point 0, which closes the
						// shape with the first point's format.
						if (j == points.Count - 1 && (series.Type == Aspose.Cells.Render.ChartTypeChart.Radar || series.Type == Aspose.Cells.Render.ChartTypeChart.RadarWithDataMarkers))
						{
							dataPoint = series.GetPoints().GetPoint(0);
						}
						if (dataPoint == null)
						{
							// A missing data point ends the segment; a segment of one point is
							// discarded.
							if (segment.Count > 1)
							{
								StackedChartRenderer.DrawSmoothSegment(graphics, pen, segment, plotArea, segmentStart, j, skippedIndices, series);
							}
							segment.Clear();
							skippedIndices.Clear();
						}
						else if (!isStacked && (dataPoint.IsHidden() || dataPoint.IsNotNumeric() || dataPoint.IsNotAvailable()))
						{
							// Skipped points are only recorded, so the curve continues across them
							// without a break.
							skippedIndices.Add(j);
						}
						else if (points[j] != null)
						{
							System.Drawing.PointF current = (System.Drawing.PointF)points[j];
							if (segment.Count > 1)
							{
								System.Drawing.PointF previous = (System.Drawing.PointF)segment[segment.Count - 1];
								// A point within half a pixel of the previous one flushes the
								// segment and starts a new one from that point.
								if (System.Math.Abs(previous.X - current.X) < 0.5f && System.Math.Abs(previous.Y - current.Y) < 0.5f)
								{
									StackedChartRenderer.DrawSmoothSegment(graphics, pen, segment, plotArea, segmentStart, j, skippedIndices, series);
									segment.Clear();
									segment.Add(current);
									continue;
								}
							}
							segment.Add(current);
							if (segment.Count == 1)
							{
								segmentStart = j;
							}
						}
						else
						{
							// A point nulled by the clip test ends the segment just like a missing
							// data point.
							if (segment.Count > 1)
							{
								StackedChartRenderer.DrawSmoothSegment(graphics, pen, segment, plotArea, segmentStart, j, skippedIndices, series);
							}
							segment.Clear();
							skippedIndices.Clear();
						}
					}
					if (segment.Count > 1)
					{
						StackedChartRenderer.DrawSmoothSegment(graphics, pen, segment, plotArea, segmentStart, points.Count - 1, skippedIndices, series);
					}
				}
			}
			else if (points.Count > 1)
			{
				System.Collections.ArrayList segment = new System.Collections.ArrayList();
				// Straight path: the first loop picks the starting point, the first usable one
				// whose screen point is null or has X of at least 0, and segmentPoint holds the
				// data point whose line format governs the current run.
				DataPoint2 segmentPoint = null;
				for (int j = 0; j < points.Count; j++)
				{
					DataPoint2 candidate = series.GetPoints().GetPoint(j);
					if (candidate != null && !isStacked && (candidate.IsHidden() || candidate.IsNotNumeric() || candidate.IsNotAvailable()))
					{
						continue;
					}
					object first = points[j];
					if (first == null || ((System.Drawing.PointF)first).X >= 0f)
					{
						segmentPoint = candidate;
						if (first != null)
						{
							segment.Add(first);
						}
						break;
					}
				}
				// Points with negative X are skipped. When both the data point and the screen
				// point exist, the point joins the run, otherwise the run is flushed.
				for (int j = 1; j < points.Count; j++)
				{
					object current = points[j];
					DataPoint2 dataPoint = series.GetPoints().GetPoint(j);
					if (j == points.Count - 1 && (series.Type == Aspose.Cells.Render.ChartTypeChart.Radar || series.Type == Aspose.Cells.Render.ChartTypeChart.RadarWithDataMarkers))
					{
						dataPoint = series.GetPoints().GetPoint(0);
					}
					if (dataPoint != null && !isStacked && (dataPoint.IsHidden() || dataPoint.IsNotNumeric() || dataPoint.IsNotAvailable()))
					{
						continue;
					}
					if (current != null && ((System.Drawing.PointF)current).X < 0f)
					{
						continue;
					}
					if (dataPoint != null && current != null)
					{
						// When the line format changes, the run drawn so far is flushed and a new
						// run starts from its last point, so adjacent runs stay joined.
						if (segment.Count > 1 && !segmentPoint.GetLine().DrawsSameAs(dataPoint.GetLine()))
						{
							System.Drawing.PointF[] line = StackedChartRenderer.ToPointArray(segment);
							StackedChartRenderer.DrawCurveSegments(graphics, line, segmentPoint);
							segmentPoint = dataPoint;
							System.Drawing.PointF last = (System.Drawing.PointF)segment[segment.Count - 1];
							segment.Clear();
							if (current != null)
							{
								segment.Add(last);
								segment.Add(current);
								continue;
							}
						}
						if (current != null)
						{
							segment.Add(current);
						}
						segmentPoint = dataPoint;
					}
					else
					{
						if (segment.Count > 1)
						{
							System.Drawing.PointF[] line2 = StackedChartRenderer.ToPointArray(segment);
							StackedChartRenderer.DrawCurveSegments(graphics, line2, segmentPoint);
						}
						segment.Clear();
						segmentPoint = dataPoint;
					}
				}
				if (segment.Count > 1)
				{
					System.Drawing.PointF[] line3 = StackedChartRenderer.ToPointArray(segment);
					StackedChartRenderer.DrawCurveSegments(graphics, line3, segmentPoint);
				}
			}
			graphics.Restore(state);
		}

		/// <summary>
		/// Draws one smooth run, lowering curve tension from 0.5 to 0.3 through DrawPolyline around
		/// points where the run crosses the plot-area test. startIndex and endIndex follow the data
		/// indices of the run's ends, passing over skippedIndices, for per-point colouring.
		/// </summary>
		private static void DrawSmoothSegment(IGraphicsContext graphics, System.Drawing.Pen pen, System.Collections.IList points, Rectangle plotArea, int startIndex, int endIndex, System.Collections.ArrayList skippedIndices, ChartSeries series)
		{
			float reducedTension = 0.3f;
			float tension = 0.5f;
			// Runs of one or two points have no bend to test and are drawn directly at tension
			// 0.5.
			if (points.Count < 3)
			{
				System.Drawing.PointF[] shortLine = StackedChartRenderer.ToPointArray(points);
				if (!series.IsColorVaried)
				{
					graphics.DrawCurve(pen, shortLine, tension);
				}
				else
				{
					StackedChartRenderer.DrawSeriesSegments(graphics, series.GetPoints(), shortLine, tension, startIndex, endIndex, skippedIndices);
				}
				return;
			}
			System.Collections.ArrayList segment = new System.Collections.ArrayList();
			bool hasInside = false;
			bool hasOutside = false;
			// endIndex is rebuilt from startIndex, moving one data index per added point and past
			// any skipped index.
			endIndex = startIndex;
			for (int i = 0; i < points.Count; i++)
			{
				System.Drawing.PointF current = (System.Drawing.PointF)points[i];
				segment.Add(current);
				if (segment.Count == 1)
				{
					startIndex = endIndex;
				}
				else
				{
					endIndex++;
					while (skippedIndices.Contains(endIndex))
					{
						endIndex++;
					}
				}
				// Only steep jumps reach the plot-area test: a step continues if |slope| < 2 or
				// its vertical change is less than 8 times the previous one. Example: (0,50),
				// (10,48), (12,10) give slope -19 and ratio 19, so the point is tested.
				if (segment.Count >= 3)
				{
					System.Drawing.PointF first = (System.Drawing.PointF)segment[segment.Count - 3];
					System.Drawing.PointF middle = (System.Drawing.PointF)segment[segment.Count - 2];
					float nextSlope = (current.Y - middle.Y) / (current.X - middle.X);
					float previousDeltaY = middle.Y - first.Y;
					float nextDeltaY = current.Y - middle.Y;
					if (System.Math.Abs(nextSlope) < 2f || nextDeltaY / previousDeltaY < 8f)
					{
						continue;
					}
				}
				// isInside holds the result of IsOutsideRectangle, and the branches below follow
				// that result as given.
				bool isInside = PenFactory.IsOutsideRectangle(current, plotArea);
				if (isInside)
				{
					if (hasOutside)
					{
						// splitIndex marks the point before the current one. The inner loop then
						// takes following points while IsOutsideRectangle holds, and steps i back
						// so the outer loop revisits the point that stopped it.
						int splitIndex = segment.Count - 1 - 1;
						for (i++; i < points.Count; i++)
						{
							System.Drawing.PointF next = (System.Drawing.PointF)points[i];
							if (!PenFactory.IsOutsideRectangle(next, plotArea))
							{
								break;
							}
							segment.Add(next);
						}
						i--;
						// With more than two points and a non-zero split, the head is drawn at
						// full tension and the tail from the split at reduced tension; otherwise
						// the whole segment is drawn at reduced tension. Each case keeps the last
						// point as the start of the next segment.
						if (segment.Count != 2 && splitIndex != 0)
						{
							if (segment.Count > 2)
							{
								System.Drawing.PointF[] head = StackedChartRenderer.ToPointArrayRange(segment, 0, splitIndex);
								if (!series.IsColorVaried)
								{
									graphics.DrawCurve(pen, head, tension);
								}
								else
								{
									StackedChartRenderer.DrawSeriesSegments(graphics, series.GetPoints(), head, tension, startIndex, startIndex + splitIndex, skippedIndices);
								}
								StackedChartRenderer.DrawPolyline(graphics, pen, StackedChartRenderer.ToPointArrayRange(segment, splitIndex, segment.Count - 1), reducedTension, startIndex + splitIndex, endIndex, skippedIndices, series);
								System.Drawing.PointF last = (System.Drawing.PointF)segment[segment.Count - 1];
								segment.Clear();
								segment.Add(last);
								startIndex = endIndex;
								hasInside = false;
								hasOutside = false;
							}
						}
						else
						{
							StackedChartRenderer.DrawPolyline(graphics, pen, StackedChartRenderer.ToPointArray(segment), reducedTension, startIndex, endIndex, skippedIndices, series);
							System.Drawing.PointF last = (System.Drawing.PointF)segment[segment.Count - 1];
							segment.Clear();
							segment.Add(last);
							startIndex = endIndex;
							hasInside = false;
							hasOutside = false;
						}
					}
				}
				else if (hasInside)
				{
					// When the flag turns off after a flagged point, the segment so far is drawn
					// at reduced tension and restarts from the current point.
					StackedChartRenderer.DrawPolyline(graphics, pen, StackedChartRenderer.ToPointArray(segment), reducedTension, startIndex, endIndex, skippedIndices, series);
					segment.Clear();
					segment.Add(current);
					startIndex = endIndex;
					hasInside = false;
					hasOutside = false;
				}
				if (isInside)
				{
					hasInside = true;
				}
				else
				{
					hasOutside = true;
				}
			}
			if (segment.Count <= 1)
			{
				return;
			}
			// Leftovers are drawn at reduced tension if any flagged point remains in them, and at
			// full tension otherwise.
			if (hasInside)
			{
				StackedChartRenderer.DrawPolyline(graphics, pen, StackedChartRenderer.ToPointArray(segment), reducedTension, startIndex, endIndex, skippedIndices, series);
				return;
			}
			System.Drawing.PointF[] line = StackedChartRenderer.ToPointArray(segment);
			if (!series.IsColorVaried)
			{
				graphics.DrawCurve(pen, line, tension);
			}
			else
			{
				StackedChartRenderer.DrawSeriesSegments(graphics, series.GetPoints(), line, tension, startIndex, endIndex, skippedIndices);
			}
		}

		/// <summary>
		/// Draws a curve at the given tension after scaling the tension down for large extents;
		/// with varied colours it draws per-point segments over the given data index range instead.
		/// </summary>
		private static void DrawPolyline(IGraphicsContext graphics, System.Drawing.Pen pen, System.Drawing.PointF[] points, float tension, int startIndex, int endIndex, System.Collections.ArrayList skippedIndices, ChartSeries series)
		{
			float minX = 0f;
			float maxX = 0f;
			float minY = 0f;
			float maxY = 0f;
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
			// The larger integer-digit count of the bounding box's width and height decides the
			// scaling.
			int widthDigits = MathHelper.CountIntegerDigits(maxX - minX);
			int heightDigits = MathHelper.CountIntegerDigits(maxY - minY);
			int digits = (widthDigits <= heightDigits) ? heightDigits : widthDigits;
			// Each digit beyond 4 divides tension by 10: a span of 12345 (5 digits) turns 0.3 into
			// 0.03.
			if (digits > 4)
			{
				tension *= (float)System.Math.Pow(10.0, (double)(4 - digits));
			}
			if (!series.IsColorVaried)
			{
				graphics.DrawCurve(pen, points, tension);
				return;
			}
			StackedChartRenderer.DrawSeriesSegments(graphics, series.GetPoints(), points, tension, startIndex, endIndex, skippedIndices);
		}
	}
}

/*
 * Lays out and draws horizontal bar charts. The 2-D clustered, stacked and 100-percent stacked
 * layouts work out each bar's slot and thickness from the category height, overlap and gap width.
 * They turn its value into a signed pixel length from the base, clip it to the plot area and draw
 * it through DrawBar. They return object[4] label entries that must then be handed to
 * RenderLayoutBars to place and draw the labels. The 3-D routines instead project boxes or rounded
 * solids through GetRotatedPoint, draw the floating bars of each category in order of their right
 * end, and draw their labels at the end of the same call. Apart from RenderLayoutBars, each
 * internal method switches to a date variant when the category axis is a time scale, and the
 * stacked layouts pass a previous-bar list by reference to DrawSeriesLine so series lines join
 * consecutive drawn bars.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.Helpers;
using App.Rendering;
using App.DrawingSurfaces;
using Aspose.Cells.Render;
using ChartRendering.Model;
using ChartRendering.Helpers;

namespace ChartRendering
{
	/// <summary>
	/// Holds no fields and every member is static, so the struct only groups the routines. All
	/// state between them travels through arguments, the returned label lists and the chart objects
	/// they write into.
	/// </summary>
	internal struct BarChartLayout
	{
		/// <summary>
		/// Lays out one clustered bar series, draws each visible bar at once and returns label
		/// entries for RenderLayoutBars. baseX is the pixel column of the value axis base,
		/// baseValue the value found there, and categoryCount sets the number of category slots.
		/// Each entry is an object[4] of series index, point index, the unclipped bar rectangle and
		/// a flag telling which side of the bar the label belongs on.
		/// </summary>
		internal static ArrayList LayoutClusteredBars(IGraphicsContext graphics, Chart2 chart, ChartSeries series, Rectangle plotArea, float baseX, double baseValue, int categoryCount)
		{
			AxisGroup axisGroup = series.GetAxisGroup();
			ChartTypeChart chartType = ChartTypeChart.Bar;
			SeriesCollection seriesCollection = chart.GetSeries();
			_ = seriesCollection.Count;
			// The series' axis group picks the primary or secondary axis pair. clusterCount counts
			// only the Bar series on that same group, because those are the ones that share each
			// category slot side by side.
			ChartAxis categoryAxis = ((axisGroup == AxisGroup.Primary) ? chart.GetCategoryAxis() : chart.GetSecondCategoryAxis());
			ChartAxis valueAxis = ((axisGroup == AxisGroup.Primary) ? chart.GetValueAxis() : chart.GetSecondValueAxis());
			int clusterCount = ((axisGroup == AxisGroup.Primary) ? seriesCollection.CountOfType(AxisGroup.Primary, ChartTypeChart.Bar) : seriesCollection.CountOfType(AxisGroup.Secondary, ChartTypeChart.Bar));
			// Time-scale category axes are handed off whole. The date variant reads categories as
			// date serials and does not use categoryCount.
			if (categoryAxis.CategoryType == AxisCategoryType.TimeScale)
			{
				return LayoutClusteredDateBars(graphics, chart, series, plotArea, baseX, baseValue);
			}
			// On a logarithmic value axis the bounds and the base are moved into log10 space, so
			// an axis of 1 to 1000 becomes 0 to 3 and pixel lengths are scaled over that span.
			double maxValue = (valueAxis.IsLogarithmic ? MathHelper.Log10(valueAxis.MaxValue) : valueAxis.MaxValue);
			double minValue = (valueAxis.IsLogarithmic ? MathHelper.Log10(valueAxis.MinValue) : valueAxis.MinValue);
			baseValue = (valueAxis.IsLogarithmic ? MathHelper.Log10(baseValue) : baseValue);
			// Overlap and GapWidth are percentages of one bar thickness. Dividing by 100 turns a
			// gap width of 150 into 1.5 thicknesses and an overlap of -20 into -0.2.
			float overlap = (float)series.Overlap / 100f;
			float gapWidth = (float)series.GapWidth / 100f;
			ArrayList labels = new ArrayList();
			int slotCount = 0;
			// When categories sit on the tick marks rather than between them, and no data table is
			// shown, n categories span n - 1 intervals: five categories over 400 pixels give four
			// slots of 100. A single category would give zero slots, so the count is raised to 1
			// to keep the division below finite.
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
			double categoryHeight = (double)plotArea.Height / (double)slotCount;
			float seriesOffset = 0f;
			// Zero-based place of this series among the Bar series of its group. It sets how far
			// this series' bar is pushed within the cluster.
			int seriesPosition = seriesCollection.IndexAmongTypes(series, axisGroup, new ChartTypeChart[] { chartType });
			int seriesIndex = series.Index;
			DataPointCollection points = series.GetPoints();
			for (int i = 0; i < points.Count; i++)
			{
				DataPoint2 point = points.GetPoint(i);
				// The category height is shared by clusterCount bars, less the overlapped parts
				// between neighbours, plus one gap. A 100 pixel category with three series, no
				// overlap and a gap of 1.5 gives bars of 100 / 4.5 = 22.2 pixels. An overlap of
				// 0.5 gives 100 / 3.5 = 28.6.
				float barHeight = (float)categoryHeight / ((float)clusterCount - overlap * (float)(clusterCount - 1) + gapWidth);
				float overlapHeight = barHeight * overlap;
				float gapHeight = barHeight * gapWidth;
				// Each later series moves by the part of a bar that is not overlapped. Series
				// position 2, with a 22.2 pixel bar and no overlap, starts 44.4 pixels into the
				// category.
				seriesOffset = (float)seriesPosition * (barHeight - overlapHeight);
				// Offset of the bar from the start of the category axis: the whole categories
				// before it, then half the gap, then the series offset. Category 1 with the
				// numbers above gives 100 + 16.7 + 44.4 = 161.1.
				float barTop = (float)categoryHeight * (float)i + gapHeight / 2f + seriesOffset;
				// In the on-tick layout each category is centred on its tick, so the bar is pulled
				// back by half a category.
				if (!categoryAxis.AxisBetweenCategories && !chart.IsDataTableShown)
				{
					barTop -= (float)(categoryHeight / 2.0);
				}
				// A normal category axis runs from the bottom up, so the offset is measured up
				// from the plot's bottom edge and the bar height is taken off to reach the top
				// edge. With plot Y 20 and height 400, the offset 161.1 gives a top of 420 - 161.1
				// - 22.2 = 236.7. A reversed axis runs from the top down.
				if (!categoryAxis.IsPlotOrderReversed)
				{
					barTop = (float)plotArea.Y + (float)plotArea.Height - barTop - barHeight;
				}
				else
				{
					barTop = (float)plotArea.Y + barTop;
				}
				// Null and blank points are skipped only after their slot is computed, so they
				// leave a gap without shifting later bars. They produce neither a bar nor a label
				// entry.
				if (point == null || point.IsBlank())
				{
					continue;
				}
				double yValue = point.YValue;
				// The pixel length is signed as base minus value, so values beyond the base come
				// out negative. With base 0, value 50, an axis of 0 to 200 and a 400 pixel wide
				// plot, the length is -100.
				float barLength = (float)(baseValue - yValue) / (float)(maxValue - minValue) * (float)plotArea.Width;
				// Non-zero lengths under one pixel are pushed out to one pixel in their own
				// direction, so tiny values still show. Only an exact zero is left as is and
				// marked empty; an empty bar draws nothing but still records a label.
				if (barLength < 0f && barLength > -1f)
				{
					barLength = -1f;
				}
				if (barLength > 0f && barLength < 1f)
				{
					barLength = 1f;
				}
				bool isEmpty = false;
				if (barLength == 0f)
				{
					isEmpty = true;
				}
				ErrorBars errorBars = series.GetYErrorBars();
				// Error bars start at the base, halfway down the bar. They are moved to the bar's
				// far end once the error amounts are known.
				PointF errorOrigin = new PointF(baseX, barTop + barHeight / 2f);
				double minusAmount = 0.0;
				double plusAmount = 0.0;
				float minusLength = 0f;
				float plusLength = 0f;
				double amount;
				if (errorBars != null)
				{
					switch (errorBars.Type)
					{
					case ErrorBarType2.Custom:
						// Custom error values are read per point. A point past the end of either
						// list gets zero on that side.
						amount = ((errorBars.MinusValue.Count > i) ? errorBars.ToAmount(errorBars.MinusValue[i]) : 0.0);
						minusAmount = amount;
						amount = ((errorBars.PlusValue.Count > i) ? errorBars.ToAmount(errorBars.PlusValue[i]) : 0.0);
						plusAmount = amount;
						break;
					case ErrorBarType2.FixedValue:
						// A fixed value applies the same amount on both sides of every point.
						minusAmount = errorBars.Amount;
						plusAmount = minusAmount;
						break;
					case ErrorBarType2.Percentage:
						// The percentage error amount is a share of the point's own value, the
						// same on both sides. A 10% error on 250 gives minus 25 and plus 25.
						minusAmount = errorBars.Amount * yValue / 100.0;
						plusAmount = minusAmount;
						break;
					}
					// Error amounts use the same value-to-pixel scale as the bar, so 25 units on a
					// 200-unit axis over 400 pixels become 50 pixels.
					minusLength = (float)minusAmount / (float)(maxValue - minValue) * (float)plotArea.Width;
					plusLength = (float)plusAmount / (float)(maxValue - minValue) * (float)plotArea.Width;
					// Subtracting the signed length moves the origin to the bar's far end: a
					// length of -100 on a normal axis puts it 100 pixels right of the base. A
					// reversed axis mirrors the direction.
					if (!valueAxis.IsPlotOrderReversed)
					{
						errorOrigin.X -= barLength;
					}
					else
					{
						errorOrigin.X += barLength;
					}
				}
				errorBars.AddAnchor(errorOrigin, minusLength, plusLength);
				// Turns the signed length into a left edge and a positive width. On a normal axis
				// a negative length starts the bar at the base and runs it right, while a positive
				// length starts the bar that far left of the base. A reversed axis swaps the two
				// cases.
				float barX = baseX;
				if (valueAxis.IsPlotOrderReversed)
				{
					if (barLength < 0f)
					{
						barLength = -barLength;
						barX -= barLength;
					}
				}
				else if (barLength < 0f)
				{
					barLength = -barLength;
				}
				else
				{
					barX -= barLength;
				}
				// bar is clipped to the plot area for drawing. barBounds keeps the full rectangle,
				// so labels and their side are placed against the whole bar even when part of it
				// is cut off.
				RectangleF bar = new RectangleF(barX, barTop, barLength, barHeight);
				RectangleF barBounds = new RectangleF(bar.X, bar.Y, bar.Width, bar.Height);
				// Horizontal clipping moves the left edge in to the plot's left side. The right
				// edge is trimmed only when it passes the plot's right side by more than one
				// pixel.
				if (bar.X < (float)plotArea.X)
				{
					bar.Width -= (float)plotArea.X - bar.X;
					bar.X = plotArea.X;
				}
				if (bar.Right > (float)(plotArea.Right + 1))
				{
					bar.Width -= bar.Right - (float)plotArea.Right;
				}
				// A bar lying wholly above or below the plot area is skipped, with no label.
				if (!(bar.Bottom >= (float)plotArea.Y) || !(bar.Y <= (float)plotArea.Bottom))
				{
					continue;
				}
				// Trims whichever vertical edge sticks out, checking the top edge first.
				if (bar.Y < (float)plotArea.Y)
				{
					bar.Height -= (float)plotArea.Y - bar.Y;
					bar.Y = plotArea.Y;
				}
				else if (bar.Bottom > (float)plotArea.Bottom)
				{
					bar.Height -= bar.Bottom - (float)plotArea.Bottom;
				}
				// Bars clipped to a sliver are dropped: the clipped height plus one must reach a
				// third of the full thickness less one. A 22 pixel bar needs at least 6 visible
				// pixels to be drawn and labelled.
				if (!((float)(bar.Height + 1f) >= (barHeight - 1f) / 3f))
				{
					continue;
				}
				if (!isEmpty)
				{
					// The palette colour for the series index is passed along, while the brush
					// inside DrawBar is built from the point's own fill format.
					DrawBar(graphics, point, bar, chart.GetPalette(series.GetColorScheme()).GetColor(seriesIndex), baseX, valueAxis);
				}
				// The label goes after the bar when the bar starts at or right of the base, which
				// is when it extends right. A zero value on a reversed value axis is sent to the
				// other side.
				bool labelAfterBar = barBounds.X >= baseX && (yValue != 0.0 || !valueAxis.IsPlotOrderReversed);
				// Entry layout shared with RenderLayoutBars: series index, point index, unclipped
				// bounds, then the label side flag.
				object[] value = new object[4] { seriesIndex, i, barBounds, labelAfterBar };
				labels.Add(value);
			}
			return labels;
		}

		/// <summary>
		/// Draws one 2-D bar from its point's fill, outline and shadow settings. It records the bar
		/// on the point and fills it with a brush that may be inverted. It then strokes the outline
		/// and adds a two-pixel shadow along the lower and right edges.
		/// </summary>
		private static void DrawBar(IGraphicsContext graphics, DataPoint2 point, RectangleF bar, Color barColor, float baseX, ChartAxis valueAxis)
		{
			// Bounds are stored on the point only when it has some fill formatting or a visible
			// line.
			if (point.GetFill().Formatting != FormattingMode.None || point.GetLine().IsVisible)
			{
				point.SetBounds(new RectangleF(bar.X, bar.Y, bar.Width, bar.Height));
			}
			// Bars under 10 pixels high have their top truncated to a whole pixel. This moves them
			// up by less than a pixel without changing their height.
			if (bar.Height < 10f)
			{
				bar.Y = (int)bar.Y;
			}
			// The series-level invert flag is the default. It is replaced by the point's own flag
			// only when the point's fill is not marked as inherited by InheritsInvertIfNegative.
			bool invertIfNegative = point.GetCollection().GetSeries().GetFill()
				.InvertIfNegative;
			if (!point.GetFill().InheritsInvertIfNegative)
			{
				invertIfNegative = point.GetFill().InvertIfNegative;
			}
			bool invert = false;
			// Inversion applies to bars on the negative side of the base: more than 2 pixels left
			// of it on a normal axis, or more than 2 pixels right of it on a reversed axis. The 2
			// pixel margin keeps bars that start exactly at the base from counting as negative.
			if ((bar.X + 2f < baseX && invertIfNegative && !valueAxis.IsPlotOrderReversed) || (bar.Right - 2f > baseX && invertIfNegative && valueAxis.IsPlotOrderReversed))
			{
				invert = true;
			}
			// A point with no fill formatting is left unfilled but still gets its outline.
			if (point.GetFill().Formatting != FormattingMode.None)
			{
				using (Brush brush = BrushFactory.CreateStyledBrush(point.GetFill(), bar, invert))
				{
					graphics.FillRect(brush, bar);
				}
			}
			// Outlines wider than 2 pixels shrink the bar by half the line width in each dimension
			// where the bar is big enough. A 4 pixel line turns a 30 by 20 bar into 28 by 18
			// before the outline is drawn.
			if (point.GetLine().LineStyle.Width > 2.0)
			{
				if ((double)bar.Width > point.GetLine().LineStyle.Width / 2.0)
				{
					bar.Width -= (float)point.GetLine().LineStyle.Width / 2f;
				}
				if ((double)bar.Height > point.GetLine().LineStyle.Width / 2.0)
				{
					bar.Height -= (float)point.GetLine().LineStyle.Width / 2f;
				}
			}
			PenFactory.DrawOutline(graphics, bar, point.GetLine());
			// A bar whose right edge is more than 2 pixels before the base lies on the negative
			// side. Its shadow keeps the bottom line but drops the right-hand edge.
			bool endsBeforeBase = false;
			if (bar.Right - 2f < baseX)
			{
				endsBeforeBase = true;
			}
			// There is no shadow unless the point asks for one and has either fill or line
			// formatting.
			if (!point.HasShadow() || (point.GetFill().Formatting == FormattingMode.None && point.GetLine().Formatting == FormattingMode.None))
			{
				return;
			}
			using (Pen pen = new Pen(Color.Black, 2f))
			{
				int topInset = 2;
				int shift = 1;
				GraphicsPath shadow = new GraphicsPath();
				// The shadow is a 2 pixel black path. It runs one pixel under the bar, from 2
				// pixels in from its left edge to one pixel past its right edge, then up the right
				// side to 2 pixels below the top.
				shadow.AddLine(bar.X + 2f, bar.Bottom + 1f, bar.Right + 1f, bar.Bottom + 1f);
				if (!endsBeforeBase)
				{
					shadow.AddLine(bar.Right + (float)shift, bar.Bottom + (float)shift, bar.Right + (float)shift, bar.Y + (float)topInset);
				}
				graphics.DrawPath(pen, shadow);
			}
		}

		/// <summary>
		/// Draws nothing when the plot area has no area. Otherwise each entry is unpacked in the
		/// order the Layout methods wrote it and handed to PlaceBarLabel, together with the
		/// category axis of that series' own axis group.
		/// </summary>
		internal static void RenderLayoutBars(IGraphicsContext graphics, Chart2 chart, Rectangle plotArea, ArrayList labels)
		{
			if (MathHelper.HasNoArea(plotArea))
			{
				return;
			}
			SeriesCollection seriesCollection = chart.GetSeries();
			for (int i = 0; i < labels.Count; i++)
			{
				object[] entry = (object[])labels[i];
				int seriesIndex = (int)entry[0];
				int pointIndex = (int)entry[1];
				RectangleF barBounds = (RectangleF)entry[2];
				bool labelAfterBar = (bool)entry[3];
				ChartSeries series = seriesCollection.GetSeries(seriesIndex);
				AxisGroup axisGroup = series.GetAxisGroup();
				ChartAxis categoryAxis = ((axisGroup == AxisGroup.Primary) ? chart.GetCategoryAxis() : chart.GetSecondCategoryAxis());
				PlaceBarLabel(graphics, categoryAxis, seriesCollection, seriesIndex, pointIndex, barBounds, labelAfterBar, plotArea.Width);
			}
		}

		/// <summary>
		/// Computes the label rectangle for one bar from the label position, the bar's unclipped
		/// bounds and the side flag. It stores the rectangle on the label frame and draws the label
		/// unless it falls outside the chart.
		/// </summary>
		private static void PlaceBarLabel(IGraphicsContext graphics, ChartAxis axis, SeriesCollection seriesCollection, int seriesIndex, int pointIndex, RectangleF barBounds, bool labelAfterBar, int plotWidth)
		{
			DataPoint2 point = seriesCollection.GetSeries(seriesIndex).GetPoints().GetPoint(pointIndex);
			DataLabel dataLabel = point.GetDataLabel();
			SizeF labelSize = DataLabelLayout.MeasureLabel(graphics, axis, seriesCollection, seriesIndex, pointIndex, plotWidth);
			float labelX = 0f;
			// Labels are centred vertically on the bar: a 20 pixel bar at Y 100 with a 12 pixel
			// label puts the label at 104.
			float labelY = barBounds.Y + (barBounds.Height - labelSize.Height) / 2f;
			LabelPosition position = dataLabel.vmethod_0();
			// BestFit means the position is automatic, and it is resolved from the series' chart
			// type before the switch.
			if (position == LabelPosition.BestFit)
			{
				position = DataLabelLayout.GetDefaultPosition(seriesCollection[seriesIndex].Type);
			}
			bool inRange = false;
			switch (position)
			{
			// Any other position puts the label 5 pixels past the bar's right edge when it belongs
			// after the bar, or flush against the bar's left edge otherwise. inRange is set only
			// here, when the value is above the crossing axis minimum and at most its maximum; for
			// the other positions it stays false.
			default:
				if (point.YValue <= axis.GetCrossAxis().MaxValue && point.YValue > axis.GetCrossAxis().MinValue)
				{
					inRange = true;
				}
				if (labelAfterBar)
				{
					labelX = barBounds.X + barBounds.Width;
					labelX += 5f;
				}
				else
				{
					labelX = barBounds.X - labelSize.Width;
				}
				break;
			// Centres the label horizontally on the bar: an 80 pixel bar at X 100 and a 30 pixel
			// label give 125.
			case LabelPosition.Center:
				labelX = barBounds.X + barBounds.Width / 2f - labelSize.Width / 2f;
				break;
			// Inside base places the label just inside the end nearest the base: 5 pixels in from
			// the left for bars running right, and flush with the right edge for bars running
			// left.
			case LabelPosition.InsideBase:
				if (labelAfterBar)
				{
					labelX = barBounds.X;
					labelX += 5f;
				}
				else
				{
					labelX = barBounds.X + barBounds.Width - labelSize.Width;
				}
				break;
			// Inside end places the label at the far end instead: one pixel short of the right
			// edge for bars running right, and 6 pixels in from the left edge for bars running
			// left.
			case LabelPosition.InsideEnd:
				if (labelAfterBar)
				{
					labelX = barBounds.X + barBounds.Width - labelSize.Width;
					labelX += -1f;
				}
				else
				{
					labelX = barBounds.X;
					labelX += 6f;
				}
				break;
			}
			ChartSeries series = seriesCollection.GetSeries(seriesIndex);
			ChartTypeChart[] barTypes = new ChartTypeChart[1] { ChartTypeChart.Bar };
			// For plain clustered bars the label is pushed back so it never starts before, or ends
			// past, the bar by more than the label margin LabelGap.
			if (series.IsOneOfTypes(barTypes))
			{
				if (labelAfterBar)
				{
					if (labelX - (float)DataLabelLayout.LabelGap < barBounds.X)
					{
						labelX += barBounds.X - (labelX - (float)DataLabelLayout.LabelGap);
					}
				}
				else
				{
					if (labelX + (float)DataLabelLayout.LabelGap + labelSize.Width > barBounds.Right)
					{
						labelX -= labelX + (float)DataLabelLayout.LabelGap + labelSize.Width - barBounds.Right;
					}
					// For a bar running left, a best-fit label on a bar 3 pixels wide or less is
					// moved to start at the bar's right edge, overriding the clamp just made.
					if (dataLabel.vmethod_0() == LabelPosition.BestFit && barBounds.Width <= 3f)
					{
						labelX = barBounds.Right;
					}
				}
			}
			// Position is rounded away from zero and size rounded up to whole pixels, so the frame
			// never comes out smaller than the measured text.
			dataLabel.GetFrame().layoutBounds = new Rectangle(MathHelper.RoundAwayFromZero(labelX), MathHelper.RoundAwayFromZero(labelY), MathHelper.CeilingToInt(labelSize.Width), MathHelper.CeilingToInt(labelSize.Height));
			dataLabel.GetFrame().ApplyOffset();
			bool outsideChart = false;
			PointF labelCorner = new PointF(dataLabel.GetFrame().drawBounds.X + dataLabel.GetFrame().drawBounds.Width, dataLabel.GetFrame().drawBounds.Y + dataLabel.GetFrame().drawBounds.Height);
			// The label is dropped only when its value was not found in range and the bottom-right
			// corner of its final draw bounds lies off the chart on either axis. For every
			// position other than the default branch inRange is false, so the corner test alone
			// decides.
			if (!inRange && (labelCorner.X < 0f || labelCorner.X > (float)axis.Chart.Width || labelCorner.Y < 0f || labelCorner.Y > (float)axis.Chart.Height))
			{
				outsideChart = true;
			}
			if (!outsideChart)
			{
				DataLabelLayout.DrawWholePixelLabel(graphics, axis, seriesCollection, seriesIndex, pointIndex, dataLabel.GetFrame().drawBounds);
			}
		}

		/// <summary>
		/// Date-axis counterpart of LayoutClusteredBars. Each point's category is a date serial
		/// snapped to its base unit, and its slot is the number of base units from the axis
		/// minimum. Points in the same unit therefore share a slot, and dates with no point leave
		/// empty slots. Returns label entries in the same format.
		/// </summary>
		private static ArrayList LayoutClusteredDateBars(IGraphicsContext graphics, Chart2 chart, ChartSeries series, Rectangle plotArea, float baseX, double baseValue)
		{
			AxisGroup axisGroup = series.GetAxisGroup();
			ChartTypeChart chartType = ChartTypeChart.Bar;
			_ = chart.GetSeries().Count;
			SeriesCollection seriesCollection = chart.GetSeries();
			ChartAxis categoryAxis;
			ChartAxis valueAxis;
			int clusterCount;
			ArrayList categories;
			if (axisGroup == AxisGroup.Primary)
			{
				categoryAxis = chart.GetCategoryAxis();
				valueAxis = chart.GetValueAxis();
				clusterCount = seriesCollection.CountOfType(AxisGroup.Primary, ChartTypeChart.Bar);
				// Category values are turned into date serials under the chart's 1900 or 1904 date
				// system. Secondary series use the secondary categories.
				categories = SeriesHelper.GetCategoryDates(chart.GetSeries().GetCategories(), chart.IsDate1904());
			}
			else
			{
				categoryAxis = chart.GetSecondCategoryAxis();
				valueAxis = chart.GetSecondValueAxis();
				clusterCount = seriesCollection.CountOfType(AxisGroup.Secondary, ChartTypeChart.Bar);
				categories = SeriesHelper.GetCategoryDates(chart.GetSeries().GetSecondaryCategories(), chart.IsDate1904());
			}
			double maxValue = (valueAxis.IsLogarithmic ? MathHelper.Log10(valueAxis.MaxValue) : valueAxis.MaxValue);
			double minValue = (valueAxis.IsLogarithmic ? MathHelper.Log10(valueAxis.MinValue) : valueAxis.MinValue);
			baseValue = (valueAxis.IsLogarithmic ? MathHelper.Log10(baseValue) : baseValue);
			float overlap = (float)series.Overlap / 100f;
			float gapWidth = (float)series.GapWidth / 100f;
			ArrayList labels = new ArrayList();
			int count = categories.Count;
			ScaleUnit baseUnit = categoryAxis.BaseUnitScale;
			// Axis bounds are truncated to whole date serials before base units are counted
			// between them.
			int minCategory = (int)categoryAxis.MinValue;
			int maxCategory = (int)categoryAxis.MaxValue;
			int slotCount = 0;
			// The slot count is the number of base units from minimum to maximum, plus one when
			// categories sit between ticks. A count of 5 gives 5 slots on ticks and 6 between
			// them, and a count of 0 on ticks is raised to 1.
			if (!categoryAxis.AxisBetweenCategories && !chart.IsDataTableShown)
			{
				slotCount = AxisScaleHelper.CountBaseUnits(baseUnit, maxCategory, minCategory, chart.IsDate1904());
				if (slotCount == 0)
				{
					slotCount = 1;
				}
			}
			else
			{
				slotCount = AxisScaleHelper.CountBaseUnits(baseUnit, maxCategory, minCategory, chart.IsDate1904()) + 1;
			}
			double categoryHeight = (double)plotArea.Height / (double)slotCount;
			// The loop runs over the categories, not the points. A category index with no point
			// yields null and is skipped below.
			for (int i = 0; i < count; i++)
			{
				DataPoint2 point = series.GetPoints().GetPoint(i);
				float barHeight = (float)(categoryHeight / (double)((float)clusterCount - overlap * (float)(clusterCount - 1) + gapWidth));
				float overlapHeight = barHeight * overlap;
				float gapHeight = barHeight * gapWidth;
				// The category text must parse as an integer date serial; int.Parse throws a
				// FormatException otherwise.
				int category = int.Parse(categories[i].ToString());
				// Snapping to the start of its base unit maps every date within one unit to the
				// same slot.
				category = AxisScaleHelper.StartOfBaseUnit(baseUnit, category, chart.IsDate1904());
				int slot = AxisScaleHelper.CountBaseUnits(baseUnit, category, minCategory, chart.IsDate1904());
				float slotOffset = (float)(categoryHeight * (double)slot);
				if (!categoryAxis.AxisBetweenCategories && !chart.IsDataTableShown)
				{
					slotOffset -= (float)(categoryHeight / 2.0);
				}
				float barTop = 0f;
				// Top edge before the series offset. It is measured up from the bottom on a normal
				// axis, hence the bar height is subtracted, or down from the top on a reversed
				// one, with half the gap inside the slot.
				barTop = ((!categoryAxis.IsPlotOrderReversed) ? ((float)plotArea.Y + (float)plotArea.Height - barHeight - slotOffset - gapHeight / 2f) : ((float)plotArea.Y + slotOffset + gapHeight / 2f));
				int seriesPosition = seriesCollection.IndexAmongTypes(series, axisGroup, new ChartTypeChart[] { chartType });
				int seriesIndex = series.Index;
				// Each further series moves by the non-overlapped part of a bar: upward on a
				// normal axis and downward on a reversed one, in the direction the categories run.
				if (categoryAxis.IsPlotOrderReversed)
				{
					barTop += (float)seriesPosition * (barHeight - overlapHeight);
				}
				else
				{
					barTop -= (float)seriesPosition * (barHeight - overlapHeight);
				}
				if (point == null || point.IsBlank())
				{
					continue;
				}
				double yValue = point.YValue;
				float barLength = (float)(baseValue - yValue) / (float)(maxValue - minValue) * (float)plotArea.Width;
				if (barLength < 0f && barLength > -1f)
				{
					barLength = -1f;
				}
				if (barLength > 0f && barLength < 1f)
				{
					barLength = 1f;
				}
				bool isEmpty = false;
				if (barLength == 0f)
				{
					isEmpty = true;
				}
				float barX = baseX;
				ErrorBars errorBars = series.GetYErrorBars();
				PointF errorOrigin = new PointF(baseX, barTop + barHeight / 2f);
				double minusAmount = 0.0;
				double plusAmount = 0.0;
				float minusLength = 0f;
				float plusLength = 0f;
				double amount;
				if (errorBars != null)
				{
					switch (errorBars.Type)
					{
					case ErrorBarType2.Custom:
						amount = ((errorBars.MinusValue.Count > i) ? errorBars.ToAmount(errorBars.MinusValue[i]) : 0.0);
						minusAmount = amount;
						amount = ((errorBars.PlusValue.Count > i) ? errorBars.ToAmount(errorBars.PlusValue[i]) : 0.0);
						plusAmount = amount;
						break;
					case ErrorBarType2.FixedValue:
						minusAmount = errorBars.Amount;
						plusAmount = minusAmount;
						break;
					case ErrorBarType2.Percentage:
						minusAmount = errorBars.Amount * yValue / 100.0;
						plusAmount = minusAmount;
						break;
					}
					minusLength = (float)minusAmount / (float)(maxValue - minValue) * (float)plotArea.Width;
					plusLength = (float)plusAmount / (float)(maxValue - minValue) * (float)plotArea.Width;
					if (!valueAxis.IsPlotOrderReversed)
					{
						errorOrigin.X -= barLength;
					}
					else
					{
						errorOrigin.X += barLength;
					}
				}
				errorBars.AddAnchor(errorOrigin, minusLength, plusLength);
				// Same sign handling as LayoutClusteredBars: the signed length becomes a left edge
				// and a positive width.
				if (!valueAxis.IsPlotOrderReversed)
				{
					if (barLength < 0f)
					{
						barLength = -barLength;
					}
					else
					{
						barX -= barLength;
					}
				}
				else if (barLength < 0f)
				{
					barLength = -barLength;
					barX -= barLength;
				}
				RectangleF bar = new RectangleF(barX, barTop, barLength, barHeight);
				RectangleF barBounds = new RectangleF(bar.X, bar.Y, bar.Width, bar.Height);
				// Clipping runs in the other order here. The vertical edges are trimmed first, the
				// bottom with one pixel of slack. Bars lying wholly left or right of the plot are
				// skipped, and then one horizontal edge is trimmed.
				if (bar.Y < (float)plotArea.Y)
				{
					bar.Height -= (float)plotArea.Y - bar.Y;
					bar.Y = plotArea.Y;
				}
				if (bar.Bottom > (float)(plotArea.Bottom + 1))
				{
					bar.Height -= bar.Bottom - (float)plotArea.Bottom;
				}
				if (!(bar.Right >= (float)plotArea.X) || !(bar.Left <= (float)plotArea.Right))
				{
					continue;
				}
				if (bar.X < (float)plotArea.X)
				{
					bar.Width -= (float)plotArea.X - bar.X;
					bar.X = plotArea.X;
				}
				else if (bar.Right > (float)plotArea.Right)
				{
					bar.Width -= bar.Right - (float)plotArea.Right;
				}
				if (!((float)(bar.Height + 1f) >= (barHeight - 1f) / 3f))
				{
					continue;
				}
				if (!isEmpty)
				{
					DrawBar(graphics, point, bar, chart.GetPalette(series.GetColorScheme()).GetColor(seriesIndex), baseX, valueAxis);
				}
				bool labelAfterBar = barBounds.X >= baseX && (yValue != 0.0 || !valueAxis.IsPlotOrderReversed);
				object[] value = new object[4]
				{
					seriesIndex,
					i,
					barBounds,
					labelAfterBar
				};
				labels.Add(value);
			}
			return labels;
		}

		/// <summary>
		/// Lays out one stacked bar series, where each bar starts where the same-sign bars of
		/// earlier stacked series end at that category. Draws the bars and any series lines as it
		/// goes, and returns label entries for RenderLayoutBars.
		/// </summary>
		internal static ArrayList LayoutStackedBars(IGraphicsContext graphics, Chart2 chart, ChartSeries series, Rectangle plotArea, int categoryCount)
		{
			AxisGroup axisGroup = series.GetAxisGroup();
			ChartTypeChart chartType = ChartTypeChart.BarStacked;
			SeriesCollection seriesCollection = chart.GetSeries();
			_ = seriesCollection.Count;
			ChartAxis categoryAxis = ((axisGroup == AxisGroup.Primary) ? chart.GetCategoryAxis() : chart.GetSecondCategoryAxis());
			ChartAxis valueAxis = ((axisGroup == AxisGroup.Primary) ? chart.GetValueAxis() : chart.GetSecondValueAxis());
			int clusterCount = ((axisGroup == AxisGroup.Primary) ? seriesCollection.CountOfType(AxisGroup.Primary, ChartTypeChart.BarStacked) : seriesCollection.CountOfType(AxisGroup.Secondary, ChartTypeChart.BarStacked));
			float baseX = 0f;
			// Pixel column of value zero. On a normal axis it sits Max / (Max - Min) of the width
			// left of the right edge: with min -100, max 300, X 20 and width 400 that is 420 - 300
			// = 120, or 100 pixels in from the left. A reversed axis measures the same share from
			// the left edge.
			baseX = ((!valueAxis.IsPlotOrderReversed) ? ((float)plotArea.Right - (float)valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Width) : ((float)plotArea.X + (float)valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Width));
			// The computed base is passed on, so the date variant uses the same zero column.
			if (categoryAxis.CategoryType == AxisCategoryType.TimeScale)
			{
				return LayoutStackedDateBars(graphics, chart, series, plotArea, baseX);
			}
			_ = valueAxis.MinValue;
			_ = valueAxis.MaxValue;
			float overlap = (float)series.Overlap / 100f;
			float gapWidth = (float)series.GapWidth / 100f;
			ArrayList labels = new ArrayList();
			int slotCount = 0;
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
			double categoryHeight = (double)plotArea.Height / (double)slotCount;
			float seriesOffset = 0f;
			// stackedSeries holds the BarStacked series of this axis group in stacking order. A
			// series not in that list has position -1 and gets no bars or labels.
			IList stackedSeries = seriesCollection.GetSeriesOfTypes(axisGroup, new ChartTypeChart[1] { chartType });
			int seriesPosition = seriesCollection.IndexAmongTypes(series, axisGroup, new ChartTypeChart[1] { chartType });
			if (seriesPosition == -1)
			{
				return labels;
			}
			int seriesIndex = series.Index;
			DataPointCollection points = series.GetPoints();
			// Holds the clipped rectangle and side flag of the last bar that was drawn, so
			// DrawSeriesLine can join it to the next one.
			ArrayList previousBar = new ArrayList();
			for (int i = 0; i < points.Count; i++)
			{
				DataPoint2 point = points.GetPoint(i);
				float barHeight = (float)categoryHeight / ((float)clusterCount - overlap * (float)(clusterCount - 1) + gapWidth);
				float overlapHeight = barHeight * overlap;
				float gapHeight = barHeight * gapWidth;
				seriesOffset = (float)seriesPosition * (barHeight - overlapHeight);
				float barTop = (float)categoryHeight * (float)i + gapHeight / 2f + seriesOffset;
				if (!categoryAxis.AxisBetweenCategories && !chart.IsDataTableShown)
				{
					barTop -= (float)(categoryHeight / 2.0);
				}
				if (!categoryAxis.IsPlotOrderReversed)
				{
					barTop = (float)plotArea.Y + (float)plotArea.Height - barTop - barHeight;
				}
				else
				{
					barTop = (float)plotArea.Y + barTop;
				}
				ArrayList currentBar = new ArrayList();
				if (point != null)
				{
					double yValue = point.YValue;
					// Far end of this bar in value units: its own value plus the same-sign values
					// of the series below it at this category. Positives stack with positives;
					// negatives stack with zeros and negatives. With values 30, -10 and 20 at
					// positions 0, 1 and 2, position 2 reaches 50 and position 1 reaches -10.
					double stackTotal = yValue;
					if (yValue >= 0.0)
					{
						for (int j = 0; j < seriesPosition; j++)
						{
							DataPoint2 lowerPoint = ((ChartSeries)stackedSeries[j]).GetPoints().GetPoint(i);
							if (lowerPoint != null)
							{
								double lowerValue = lowerPoint.YValue;
								if (lowerValue > 0.0)
								{
									stackTotal += lowerValue;
								}
							}
						}
					}
					else
					{
						for (int k = 0; k < seriesPosition; k++)
						{
							DataPoint2 lowerPoint = ((ChartSeries)stackedSeries[k]).GetPoints().GetPoint(i);
							if (lowerPoint != null)
							{
								double lowerValue = lowerPoint.YValue;
								if (lowerValue <= 0.0)
								{
									stackTotal += lowerValue;
								}
							}
						}
					}
					// barLength is the bar's own width in pixels, and barX holds, for now, the
					// distance from the base to the stack's far end. On a 400-unit axis over 400
					// pixels, position 2 above gets length 20 and far end 50.
					float barLength = (float)Math.Abs(yValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Width;
					float barX = (float)Math.Abs(stackTotal) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Width;
					bool isEmpty = false;
					if (barLength == 0f)
					{
						isEmpty = true;
					}
					ErrorBars errorBars = series.GetYErrorBars();
					PointF errorOrigin = new PointF(baseX, barTop + barHeight / 2f);
					double minusAmount = 0.0;
					double plusAmount = 0.0;
					float minusLength = 0f;
					float plusLength = 0f;
					double amount;
					if (errorBars != null)
					{
						switch (errorBars.Type)
						{
						case ErrorBarType2.Custom:
							amount = ((errorBars.MinusValue.Count > i) ? errorBars.ToAmount(errorBars.MinusValue[i]) : 0.0);
							minusAmount = amount;
							amount = ((errorBars.PlusValue.Count > i) ? errorBars.ToAmount(errorBars.PlusValue[i]) : 0.0);
							plusAmount = amount;
							break;
						case ErrorBarType2.FixedValue:
							minusAmount = errorBars.Amount;
							plusAmount = minusAmount;
							break;
						case ErrorBarType2.Percentage:
							minusAmount = errorBars.Amount * yValue / 100.0;
							plusAmount = minusAmount;
							break;
						}
						minusLength = (float)minusAmount / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Width;
						plusLength = (float)plusAmount / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Width;
						// The error origin moves to the far end of the stack. It goes right of the
						// base for positive values on a normal axis and left for zero or negative
						// ones, mirrored on a reversed axis.
						if (!valueAxis.IsPlotOrderReversed)
						{
							if (yValue <= 0.0)
							{
								errorOrigin.X -= barX;
							}
							else
							{
								errorOrigin.X += barX;
							}
						}
						else if (yValue <= 0.0)
						{
							errorOrigin.X += barX;
						}
						else
						{
							errorOrigin.X -= barX;
						}
					}
					errorBars.AddAnchor(errorOrigin, minusLength, plusLength);
					// Turns the far-end distance into the bar's left edge. A positive value on a
					// normal axis ends at the far end, so with base 120 it spans 120 + 50 - 20 =
					// 150 to 170. A negative value starts at base minus far end and runs right for
					// its own length, and a reversed axis mirrors both cases.
					if (!valueAxis.IsPlotOrderReversed)
					{
						if (yValue >= 0.0)
						{
							barX = baseX + barX - barLength;
						}
						else
						{
							barX = baseX - barX;
						}
					}
					else if (yValue >= 0.0)
					{
						barX = baseX - barX;
					}
					else
					{
						barX = baseX + barX - barLength;
					}
					RectangleF bar = new RectangleF(barX, barTop, barLength, barHeight);
					RectangleF barBounds = new RectangleF(bar.X, bar.Y, bar.Width, bar.Height);
					if (bar.X < (float)plotArea.X)
					{
						bar.Width -= (float)plotArea.X - bar.X;
						bar.X = plotArea.X;
					}
					if (bar.Right > (float)(plotArea.Right + 1))
					{
						bar.Width -= bar.Right - (float)plotArea.Right;
					}
					// Visibility is tested with nested blocks rather than an early continue, so
					// DrawSeriesLine below still runs for every category.
					if (bar.Bottom >= (float)plotArea.Y && bar.Y <= (float)plotArea.Bottom)
					{
						if (bar.Y < (float)plotArea.Y)
						{
							bar.Height -= (float)plotArea.Y - bar.Y;
							bar.Y = plotArea.Y;
						}
						else if (bar.Bottom > (float)plotArea.Bottom)
						{
							bar.Height -= bar.Bottom - (float)plotArea.Bottom;
						}
						if ((float)(bar.Height + 1f) >= (barHeight - 1f) / 3f)
						{
							if (!isEmpty)
							{
								DrawBar(graphics, point, bar, chart.GetPalette(series.GetColorScheme()).GetColor(seriesIndex), baseX, valueAxis);
							}
							// Stacked bars need not touch the base, so the side is chosen from the
							// bar's midpoint against the base rather than from its left edge.
							bool labelAfterBar = barBounds.X + barBounds.Width / 2f >= baseX && (yValue != 0.0 || !valueAxis.IsPlotOrderReversed);
							object[] value = new object[4]
							{
								seriesIndex,
								i,
								barBounds,
								labelAfterBar
							};
							// A blank point still has its bar drawn from its value and still joins
							// the series line, but it gets no label entry.
							if (!point.IsBlank())
							{
								labels.Add(value);
							}
							if (series.HasSeriesLines)
							{
								currentBar.Add(bar);
								currentBar.Add(labelAfterBar);
							}
						}
					}
				}
				// Called for every category. When this category drew nothing, previousBar is kept,
				// so the next drawn bar is joined to the last drawn one across the gap.
				DrawSeriesLine(graphics, series, ref previousBar, currentBar);
			}
			return labels;
		}

		/// <summary>
		/// Joins the previous drawn bar to the current one using the series-line format. Each list
		/// is either empty or holds a rectangle followed by a side flag. previousBar is passed by
		/// reference so the caller's copy advances to the current bar.
		/// </summary>
		private static void DrawSeriesLine(IGraphicsContext graphics, ChartSeries series, ref ArrayList previousBar, ArrayList currentBar)
		{
			if (previousBar.Count > 0 && currentBar.Count > 0 && series.HasSeriesLines)
			{
				RectangleF previous = (RectangleF)previousBar[0];
				bool previousRight = (bool)previousBar[1];
				RectangleF current = (RectangleF)currentBar[0];
				bool currentRight = (bool)currentBar[1];
				PointF from;
				PointF to;
				// When the previous bar is higher on screen, the line runs from its bottom edge to
				// the current bar's top. Otherwise it runs from its top to the current bar's
				// bottom, so it spans the space between the two. Each end sits at a bar's right
				// edge when that bar's side flag is true, and at its left edge otherwise.
				if (previous.Y < current.Y)
				{
					from = ((!previousRight) ? new PointF(previous.Left, previous.Bottom) : new PointF(previous.Right, previous.Bottom));
					to = ((!currentRight) ? new PointF(current.Left, current.Top) : new PointF(current.Right, current.Top));
				}
				else
				{
					from = ((!previousRight) ? new PointF(previous.Left, previous.Top) : new PointF(previous.Right, previous.Top));
					to = ((!currentRight) ? new PointF(current.Left, current.Bottom) : new PointF(current.Right, current.Bottom));
				}
				PenFactory.DrawLineBetween(graphics, from, to, series.GetSeriesLines());
			}
			// An empty current list leaves the previous bar in place.
			if (currentBar.Count > 0)
			{
				previousBar = currentBar;
			}
		}

		/// <summary>
		/// Date-axis counterpart of LayoutStackedBars, with slots counted in base units from the
		/// axis minimum. The stacked series list and position are looked up inside the loop, so a
		/// series that is not BarStacked returns an empty list on the first category.
		/// </summary>
		private static ArrayList LayoutStackedDateBars(IGraphicsContext graphics, Chart2 chart, ChartSeries series, Rectangle plotArea, float baseX)
		{
			AxisGroup axisGroup = series.GetAxisGroup();
			ChartTypeChart chartType = ChartTypeChart.BarStacked;
			SeriesCollection seriesCollection = chart.GetSeries();
			_ = seriesCollection.Count;
			ChartAxis categoryAxis;
			ChartAxis valueAxis;
			int clusterCount;
			ArrayList categories;
			if (axisGroup == AxisGroup.Primary)
			{
				categoryAxis = chart.GetCategoryAxis();
				valueAxis = chart.GetValueAxis();
				clusterCount = seriesCollection.CountOfType(AxisGroup.Primary, ChartTypeChart.BarStacked);
				categories = SeriesHelper.GetCategoryDates(chart.GetSeries().GetCategories(), chart.IsDate1904());
			}
			else
			{
				categoryAxis = chart.GetSecondCategoryAxis();
				valueAxis = chart.GetSecondValueAxis();
				clusterCount = seriesCollection.CountOfType(AxisGroup.Secondary, ChartTypeChart.BarStacked);
				categories = SeriesHelper.GetCategoryDates(chart.GetSeries().GetSecondaryCategories(), chart.IsDate1904());
			}
			_ = valueAxis.MinValue;
			_ = valueAxis.MaxValue;
			float overlap = (float)series.Overlap / 100f;
			float gapWidth = (float)series.GapWidth / 100f;
			ArrayList labels = new ArrayList();
			int count = categories.Count;
			ScaleUnit baseUnit = categoryAxis.BaseUnitScale;
			int minCategory = (int)categoryAxis.MinValue;
			int maxCategory = (int)categoryAxis.MaxValue;
			int slotCount = 0;
			if (!categoryAxis.AxisBetweenCategories && !chart.IsDataTableShown)
			{
				slotCount = AxisScaleHelper.CountBaseUnits(baseUnit, maxCategory, minCategory, chart.IsDate1904());
				if (slotCount == 0)
				{
					slotCount = 1;
				}
			}
			else
			{
				slotCount = AxisScaleHelper.CountBaseUnits(baseUnit, maxCategory, minCategory, chart.IsDate1904()) + 1;
			}
			double categoryHeight = (double)plotArea.Height / (double)slotCount;
			ArrayList previousBar = new ArrayList();
			for (int i = 0; i < count; i++)
			{
				DataPoint2 point = series.GetPoints().GetPoint(i);
				float barHeight = (float)(categoryHeight / (double)((float)clusterCount - overlap * (float)(clusterCount - 1) + gapWidth));
				float overlapHeight = barHeight * overlap;
				float gapHeight = barHeight * gapWidth;
				int category = int.Parse(categories[i].ToString());
				category = AxisScaleHelper.StartOfBaseUnit(baseUnit, category, chart.IsDate1904());
				int slot = AxisScaleHelper.CountBaseUnits(baseUnit, category, minCategory, chart.IsDate1904());
				float slotOffset = (float)(categoryHeight * (double)slot);
				if (!categoryAxis.AxisBetweenCategories && !chart.IsDataTableShown)
				{
					slotOffset -= (float)(categoryHeight / 2.0);
				}
				float barTop = 0f;
				barTop = ((!categoryAxis.IsPlotOrderReversed) ? ((float)plotArea.Y + (float)plotArea.Height - barHeight - slotOffset - gapHeight / 2f) : ((float)plotArea.Y + slotOffset + gapHeight / 2f));
				IList stackedSeries = seriesCollection.GetSeriesOfTypes(axisGroup, new ChartTypeChart[1] { chartType });
				int seriesPosition = seriesCollection.IndexAmongTypes(series, axisGroup, new ChartTypeChart[1] { chartType });
				if (seriesPosition == -1)
				{
					return labels;
				}
				int seriesIndex = series.Index;
				if (categoryAxis.IsPlotOrderReversed)
				{
					barTop += (float)seriesPosition * (barHeight - overlapHeight);
				}
				else
				{
					barTop -= (float)seriesPosition * (barHeight - overlapHeight);
				}
				ArrayList currentBar = new ArrayList();
				if (point != null)
				{
					double yValue = point.YValue;
					double stackTotal = yValue;
					if (yValue >= 0.0)
					{
						for (int j = 0; j < seriesPosition; j++)
						{
							DataPoint2 lowerPoint = ((ChartSeries)stackedSeries[j]).GetPoints().GetPoint(i);
							if (lowerPoint != null)
							{
								double lowerValue = lowerPoint.YValue;
								if (lowerValue > 0.0)
								{
									stackTotal += lowerValue;
								}
							}
						}
					}
					else
					{
						for (int k = 0; k < seriesPosition; k++)
						{
							DataPoint2 lowerPoint = ((ChartSeries)stackedSeries[k]).GetPoints().GetPoint(i);
							if (lowerPoint != null)
							{
								double lowerValue = lowerPoint.YValue;
								if (lowerValue <= 0.0)
								{
									stackTotal += lowerValue;
								}
							}
						}
					}
					float barLength = (float)Math.Abs(yValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Width;
					float barX = (float)Math.Abs(stackTotal) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Width;
					bool isEmpty = false;
					if (barLength == 0f)
					{
						isEmpty = true;
					}
					ErrorBars errorBars = series.GetYErrorBars();
					PointF errorOrigin = new PointF(baseX, barTop + barHeight / 2f);
					double minusAmount = 0.0;
					double plusAmount = 0.0;
					float minusLength = 0f;
					float plusLength = 0f;
					double amount;
					if (errorBars != null)
					{
						switch (errorBars.Type)
						{
						case ErrorBarType2.Custom:
							amount = ((errorBars.MinusValue.Count > i) ? errorBars.ToAmount(errorBars.MinusValue[i]) : 0.0);
							minusAmount = amount;
							amount = ((errorBars.PlusValue.Count > i) ? errorBars.ToAmount(errorBars.PlusValue[i]) : 0.0);
							plusAmount = amount;
							break;
						case ErrorBarType2.FixedValue:
							minusAmount = errorBars.Amount;
							plusAmount = minusAmount;
							break;
						case ErrorBarType2.Percentage:
							minusAmount = errorBars.Amount * yValue / 100.0;
							plusAmount = minusAmount;
							break;
						}
						minusLength = (float)minusAmount / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Width;
						plusLength = (float)plusAmount / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Width;
						if (!valueAxis.IsPlotOrderReversed)
						{
							if (yValue <= 0.0)
							{
								errorOrigin.X -= barX;
							}
							else
							{
								errorOrigin.X += barX;
							}
						}
						else if (yValue <= 0.0)
						{
							errorOrigin.X += barX;
						}
						else
						{
							errorOrigin.X -= barX;
						}
					}
					errorBars.AddAnchor(errorOrigin, minusLength, plusLength);
					if (!valueAxis.IsPlotOrderReversed)
					{
						if (yValue >= 0.0)
						{
							barX = baseX + barX - barLength;
						}
						else
						{
							barX = baseX - barX;
						}
					}
					else if (yValue >= 0.0)
					{
						barX = baseX - barX;
					}
					else
					{
						barX = baseX + barX - barLength;
					}
					RectangleF bar = new RectangleF(barX, barTop, barLength, barHeight);
					RectangleF barBounds = new RectangleF(bar.X, bar.Y, bar.Width, bar.Height);
					if (bar.Y < (float)plotArea.Y)
					{
						bar.Height -= (float)plotArea.Y - bar.Y;
						bar.Y = plotArea.Y;
					}
					if (bar.Bottom > (float)(plotArea.Bottom + 1))
					{
						bar.Height -= bar.Bottom - (float)plotArea.Bottom;
					}
					if (bar.Right >= (float)plotArea.X && bar.Left <= (float)plotArea.Right)
					{
						if (bar.X < (float)plotArea.X)
						{
							bar.Width -= (float)plotArea.X - bar.X;
							bar.X = plotArea.X;
						}
						else if (bar.Right > (float)plotArea.Right)
						{
							bar.Width -= bar.Right - (float)plotArea.Right;
						}
						if ((float)(bar.Height + 1f) >= (barHeight - 1f) / 3f)
						{
							if (!isEmpty)
							{
								DrawBar(graphics, point, bar, chart.GetPalette(series.GetColorScheme()).GetColor(seriesIndex), baseX, valueAxis);
							}
							bool labelAfterBar = barBounds.X + barBounds.Width / 2f >= baseX && (yValue != 0.0 || !valueAxis.IsPlotOrderReversed);
							object[] value = new object[4]
							{
								seriesIndex,
								i,
								barBounds,
								labelAfterBar
							};
							if (!point.IsBlank())
							{
								labels.Add(value);
							}
							if (series.HasSeriesLines)
							{
								currentBar.Add(bar);
								currentBar.Add(labelAfterBar);
							}
						}
					}
				}
				DrawSeriesLine(graphics, series, ref previousBar, currentBar);
			}
			return labels;
		}

		/// <summary>
		/// Lays out one 100 percent stacked bar series. It works like LayoutStackedBars, but each
		/// bar's width and far end are percentages of the absolute total of all such series at that
		/// category, scaled onto the value axis.
		/// </summary>
		internal static ArrayList LayoutPercentStackedBars(IGraphicsContext graphics, Chart2 chart, ChartSeries series, Rectangle plotArea, int categoryCount)
		{
			AxisGroup axisGroup = series.GetAxisGroup();
			ChartTypeChart chartType = ChartTypeChart.Bar100PercentStacked;
			SeriesCollection seriesCollection = chart.GetSeries();
			_ = seriesCollection.Count;
			ChartAxis categoryAxis;
			ChartAxis valueAxis;
			int clusterCount;
			if (axisGroup == AxisGroup.Primary)
			{
				categoryAxis = chart.GetCategoryAxis();
				valueAxis = chart.GetValueAxis();
				clusterCount = seriesCollection.CountOfType(AxisGroup.Primary, chartType);
			}
			else
			{
				categoryAxis = chart.GetSecondCategoryAxis();
				valueAxis = chart.GetSecondValueAxis();
				clusterCount = seriesCollection.CountOfType(AxisGroup.Secondary, chartType);
			}
			float baseX = 0f;
			baseX = ((!valueAxis.IsPlotOrderReversed) ? ((float)plotArea.Right - (float)valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Width) : ((float)plotArea.X + (float)valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Width));
			if (categoryAxis.CategoryType == AxisCategoryType.TimeScale)
			{
				return LayoutPercentStackedDateBars(graphics, chart, series, plotArea, baseX);
			}
			_ = valueAxis.MinValue;
			_ = valueAxis.MaxValue;
			float overlap = (float)series.Overlap / 100f;
			float gapWidth = (float)series.GapWidth / 100f;
			ArrayList labels = new ArrayList();
			int slotCount = 0;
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
			double categoryHeight = (double)plotArea.Height / (double)slotCount;
			float seriesOffset = 0f;
			IList stackedSeries = seriesCollection.GetSeriesOfTypes(axisGroup, new ChartTypeChart[1] { chartType });
			int seriesPosition = seriesCollection.IndexAmongTypes(series, axisGroup, new ChartTypeChart[1] { chartType });
			if (seriesPosition == -1)
			{
				return labels;
			}
			int seriesIndex = series.Index;
			ArrayList previousBar = new ArrayList();
			DataPointCollection points = series.GetPoints();
			for (int i = 0; i < points.Count; i++)
			{
				DataPoint2 point = points.GetPoint(i);
				float barHeight = (float)categoryHeight / ((float)clusterCount - overlap * (float)(clusterCount - 1) + gapWidth);
				float overlapHeight = barHeight * overlap;
				float gapHeight = barHeight * gapWidth;
				seriesOffset = (float)seriesPosition * (barHeight - overlapHeight);
				float barTop = (float)categoryHeight * (float)i + gapHeight / 2f + seriesOffset;
				if (!categoryAxis.AxisBetweenCategories && !chart.IsDataTableShown)
				{
					barTop -= (float)(categoryHeight / 2.0);
				}
				if (!categoryAxis.IsPlotOrderReversed)
				{
					barTop = (float)plotArea.Y + (float)plotArea.Height - barTop - barHeight;
				}
				else
				{
					barTop = (float)plotArea.Y + barTop;
				}
				ArrayList currentBar = new ArrayList();
				if (point != null)
				{
					double yValue = point.YValue;
					double stackTotal = yValue;
					// Sum of the absolute values of every percent-stacked series at this category,
					// this one included. With 30, -10 and 20 it is 60.
					double categoryTotal = 0.0;
					if (yValue >= 0.0)
					{
						for (int j = 0; j < seriesPosition; j++)
						{
							DataPoint2 lowerPoint = ((ChartSeries)stackedSeries[j]).GetPoints().GetPoint(i);
							if (lowerPoint != null)
							{
								double lowerValue = lowerPoint.YValue;
								if (lowerValue > 0.0)
								{
									stackTotal += lowerValue;
								}
							}
						}
					}
					else
					{
						for (int k = 0; k < seriesPosition; k++)
						{
							DataPoint2 lowerPoint = ((ChartSeries)stackedSeries[k]).GetPoints().GetPoint(i);
							if (lowerPoint != null)
							{
								double lowerValue = lowerPoint.YValue;
								if (lowerValue <= 0.0)
								{
									stackTotal += lowerValue;
								}
							}
						}
					}
					for (int l = 0; l < stackedSeries.Count; l++)
					{
						DataPoint2 otherPoint = ((ChartSeries)stackedSeries[l]).GetPoints().GetPoint(i);
						if (otherPoint != null)
						{
							double otherValue = otherPoint.YValue;
							categoryTotal += Math.Abs(otherValue);
						}
					}
					float barLength = 0f;
					float barX = 0f;
					// A zero total leaves length and far end at zero, so the bar is marked empty
					// instead of dividing by zero.
					if (categoryTotal != 0.0)
					{
						// Converts to a percent of the total and then to pixels. Position 2 above
						// has 20 of 60, or 33.3 percent, and a far end of 50 of 60, or 83.3
						// percent. On an axis of 0 to 100 over 400 pixels that is a 133 pixel bar
						// ending 333 pixels from the base.
						barLength = (float)Math.Abs(yValue) * 100f / (float)categoryTotal / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Width;
						barX = (float)Math.Abs(stackTotal) * 100f / (float)categoryTotal / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Width;
					}
					bool isEmpty = false;
					if (barLength == 0f)
					{
						isEmpty = true;
					}
					ErrorBars errorBars = series.GetYErrorBars();
					PointF errorOrigin = new PointF(baseX, barTop + barHeight / 2f);
					double minusAmount = 0.0;
					double plusAmount = 0.0;
					float minusLength = 0f;
					float plusLength = 0f;
					double amount;
					if (errorBars != null)
					{
						switch (errorBars.Type)
						{
						case ErrorBarType2.Custom:
							amount = ((errorBars.MinusValue.Count > i) ? errorBars.ToAmount(errorBars.MinusValue[i]) : 0.0);
							minusAmount = amount;
							amount = ((errorBars.PlusValue.Count > i) ? errorBars.ToAmount(errorBars.PlusValue[i]) : 0.0);
							plusAmount = amount;
							break;
						case ErrorBarType2.FixedValue:
							minusAmount = errorBars.Amount;
							plusAmount = minusAmount;
							break;
						case ErrorBarType2.Percentage:
							minusAmount = errorBars.Amount * yValue / 100.0;
							plusAmount = minusAmount;
							break;
						}
						// Error amounts are put on the same percent scale as the bar: 6 units in a
						// category totalling 60 become 10 percent.
						plusAmount = plusAmount * 100.0 / categoryTotal;
						minusAmount = minusAmount * 100.0 / categoryTotal;
						minusLength = (float)minusAmount / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Width;
						plusLength = (float)plusAmount / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Width;
						if (!valueAxis.IsPlotOrderReversed)
						{
							if (yValue <= 0.0)
							{
								errorOrigin.X -= barX;
							}
							else
							{
								errorOrigin.X += barX;
							}
						}
						else if (yValue <= 0.0)
						{
							errorOrigin.X += barX;
						}
						else
						{
							errorOrigin.X -= barX;
						}
					}
					errorBars.AddAnchor(errorOrigin, minusLength, plusLength);
					if (!valueAxis.IsPlotOrderReversed)
					{
						if (yValue >= 0.0)
						{
							barX = baseX + barX - barLength;
						}
						else
						{
							barX = baseX - barX;
						}
					}
					else if (yValue >= 0.0)
					{
						barX = baseX - barX;
					}
					else
					{
						barX = baseX + barX - barLength;
					}
					RectangleF bar = new RectangleF(barX, barTop, barLength, barHeight);
					RectangleF barBounds = new RectangleF(bar.X, bar.Y, bar.Width, bar.Height);
					if (bar.X < (float)plotArea.X)
					{
						bar.Width -= (float)plotArea.X - bar.X;
						bar.X = plotArea.X;
					}
					if (bar.Right > (float)(plotArea.Right + 1))
					{
						bar.Width -= bar.Right - (float)plotArea.Right;
					}
					if (bar.Bottom >= (float)plotArea.Y && bar.Y <= (float)plotArea.Bottom)
					{
						if (bar.Y < (float)plotArea.Y)
						{
							bar.Height -= (float)plotArea.Y - bar.Y;
							bar.Y = plotArea.Y;
						}
						else if (bar.Bottom > (float)plotArea.Bottom)
						{
							bar.Height -= bar.Bottom - (float)plotArea.Bottom;
						}
						if ((float)(bar.Height + 1f) >= (barHeight - 1f) / 3f)
						{
							if (!isEmpty)
							{
								DrawBar(graphics, point, bar, chart.GetPalette(series.GetColorScheme()).GetColor(seriesIndex), baseX, valueAxis);
							}
							bool labelAfterBar = barBounds.X + barBounds.Width / 2f >= baseX && (yValue != 0.0 || !valueAxis.IsPlotOrderReversed);
							object[] value = new object[4]
							{
								seriesIndex,
								i,
								barBounds,
								labelAfterBar
							};
							if (!point.IsBlank())
							{
								labels.Add(value);
							}
							if (series.HasSeriesLines)
							{
								currentBar.Add(bar);
								currentBar.Add(labelAfterBar);
							}
						}
					}
				}
				DrawSeriesLine(graphics, series, ref previousBar, currentBar);
			}
			return labels;
		}

		/// <summary>
		/// Date-axis counterpart of LayoutPercentStackedBars. Slots come from base units counted
		/// from the axis minimum, and stacking and percent totals work as in the index version.
		/// </summary>
		private static ArrayList LayoutPercentStackedDateBars(IGraphicsContext graphics, Chart2 chart, ChartSeries series, Rectangle plotArea, float baseX)
		{
			AxisGroup axisGroup = series.GetAxisGroup();
			ChartTypeChart chartType = ChartTypeChart.Bar100PercentStacked;
			SeriesCollection seriesCollection = chart.GetSeries();
			_ = seriesCollection.Count;
			ChartAxis categoryAxis;
			ChartAxis valueAxis;
			int clusterCount;
			ArrayList categories;
			if (axisGroup == AxisGroup.Primary)
			{
				categoryAxis = chart.GetCategoryAxis();
				valueAxis = chart.GetValueAxis();
				clusterCount = seriesCollection.CountOfType(AxisGroup.Primary, ChartTypeChart.Bar100PercentStacked);
				categories = SeriesHelper.GetCategoryDates(chart.GetSeries().GetCategories(), chart.IsDate1904());
			}
			else
			{
				categoryAxis = chart.GetSecondCategoryAxis();
				valueAxis = chart.GetSecondValueAxis();
				clusterCount = seriesCollection.CountOfType(AxisGroup.Secondary, ChartTypeChart.Bar100PercentStacked);
				categories = SeriesHelper.GetCategoryDates(chart.GetSeries().GetSecondaryCategories(), chart.IsDate1904());
			}
			_ = valueAxis.MinValue;
			_ = valueAxis.MaxValue;
			float overlap = (float)series.Overlap / 100f;
			float gapWidth = (float)series.GapWidth / 100f;
			ArrayList labels = new ArrayList();
			int count = categories.Count;
			ScaleUnit baseUnit = categoryAxis.BaseUnitScale;
			int minCategory = (int)categoryAxis.MinValue;
			int maxCategory = (int)categoryAxis.MaxValue;
			int slotCount = 0;
			if (!categoryAxis.AxisBetweenCategories && !chart.IsDataTableShown)
			{
				slotCount = AxisScaleHelper.CountBaseUnits(baseUnit, maxCategory, minCategory, chart.IsDate1904());
				if (slotCount == 0)
				{
					slotCount = 1;
				}
			}
			else
			{
				slotCount = AxisScaleHelper.CountBaseUnits(baseUnit, maxCategory, minCategory, chart.IsDate1904()) + 1;
			}
			double categoryHeight = (double)plotArea.Height / (double)slotCount;
			ArrayList previousBar = new ArrayList();
			for (int i = 0; i < count; i++)
			{
				DataPoint2 point = series.GetPoints().GetPoint(i);
				float barHeight = (float)(categoryHeight / (double)((float)clusterCount - overlap * (float)(clusterCount - 1) + gapWidth));
				float overlapHeight = barHeight * overlap;
				float gapHeight = barHeight * gapWidth;
				int category = int.Parse(categories[i].ToString());
				category = AxisScaleHelper.StartOfBaseUnit(baseUnit, category, chart.IsDate1904());
				int slot = AxisScaleHelper.CountBaseUnits(baseUnit, category, minCategory, chart.IsDate1904());
				float slotOffset = (float)(categoryHeight * (double)slot);
				if (!categoryAxis.AxisBetweenCategories && !chart.IsDataTableShown)
				{
					slotOffset -= (float)(categoryHeight / 2.0);
				}
				float barTop = 0f;
				barTop = ((!categoryAxis.IsPlotOrderReversed) ? ((float)plotArea.Y + (float)plotArea.Height - barHeight - slotOffset - gapHeight / 2f) : ((float)plotArea.Y + slotOffset + gapHeight / 2f));
				IList stackedSeries = seriesCollection.GetSeriesOfTypes(axisGroup, new ChartTypeChart[1] { chartType });
				int seriesPosition = seriesCollection.IndexAmongTypes(series, axisGroup, new ChartTypeChart[1] { chartType });
				if (seriesPosition == -1)
				{
					return labels;
				}
				int seriesIndex = series.Index;
				if (categoryAxis.IsPlotOrderReversed)
				{
					barTop += (float)seriesPosition * (barHeight - overlapHeight);
				}
				else
				{
					barTop -= (float)seriesPosition * (barHeight - overlapHeight);
				}
				ArrayList currentBar = new ArrayList();
				if (point != null)
				{
					double yValue = point.YValue;
					double stackTotal = yValue;
					double categoryTotal = 0.0;
					if (yValue >= 0.0)
					{
						for (int j = 0; j < seriesPosition; j++)
						{
							DataPoint2 lowerPoint = ((ChartSeries)stackedSeries[j]).GetPoints().GetPoint(i);
							if (lowerPoint != null)
							{
								double lowerValue = lowerPoint.YValue;
								if (lowerValue > 0.0)
								{
									stackTotal += lowerValue;
								}
							}
						}
					}
					else
					{
						for (int k = 0; k < seriesPosition; k++)
						{
							DataPoint2 lowerPoint = ((ChartSeries)stackedSeries[k]).GetPoints().GetPoint(i);
							if (lowerPoint != null)
							{
								double lowerValue = lowerPoint.YValue;
								if (lowerValue <= 0.0)
								{
									stackTotal += lowerValue;
								}
							}
						}
					}
					for (int l = 0; l < stackedSeries.Count; l++)
					{
						DataPoint2 otherPoint = ((ChartSeries)stackedSeries[l]).GetPoints().GetPoint(i);
						if (otherPoint != null)
						{
							double otherValue = otherPoint.YValue;
							categoryTotal += Math.Abs(otherValue);
						}
					}
					float barLength = 0f;
					float barX = 0f;
					if (categoryTotal != 0.0)
					{
						barLength = (float)Math.Abs(yValue) * 100f / (float)categoryTotal / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Width;
						barX = (float)Math.Abs(stackTotal) * 100f / (float)categoryTotal / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Width;
					}
					bool isEmpty = false;
					if (barLength == 0f)
					{
						isEmpty = true;
					}
					ErrorBars errorBars = series.GetYErrorBars();
					PointF errorOrigin = new PointF(baseX, barTop + barHeight / 2f);
					double minusAmount = 0.0;
					double plusAmount = 0.0;
					float minusLength = 0f;
					float plusLength = 0f;
					double amount;
					if (errorBars != null)
					{
						switch (errorBars.Type)
						{
						case ErrorBarType2.Custom:
							amount = ((errorBars.MinusValue.Count > i) ? errorBars.ToAmount(errorBars.MinusValue[i]) : 0.0);
							minusAmount = amount;
							amount = ((errorBars.PlusValue.Count > i) ? errorBars.ToAmount(errorBars.PlusValue[i]) : 0.0);
							plusAmount = amount;
							break;
						case ErrorBarType2.FixedValue:
							minusAmount = errorBars.Amount;
							plusAmount = minusAmount;
							break;
						case ErrorBarType2.Percentage:
							minusAmount = errorBars.Amount * yValue / 100.0;
							plusAmount = minusAmount;
							break;
						}
						plusAmount = plusAmount * 100.0 / categoryTotal;
						minusAmount = minusAmount * 100.0 / categoryTotal;
						minusLength = (float)minusAmount / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Width;
						plusLength = (float)plusAmount / (float)(valueAxis.MaxValue - valueAxis.MinValue) * (float)plotArea.Width;
						if (!valueAxis.IsPlotOrderReversed)
						{
							if (yValue <= 0.0)
							{
								errorOrigin.X -= barX;
							}
							else
							{
								errorOrigin.X += barX;
							}
						}
						else if (yValue <= 0.0)
						{
							errorOrigin.X += barX;
						}
						else
						{
							errorOrigin.X -= barX;
						}
					}
					errorBars.AddAnchor(errorOrigin, minusLength, plusLength);
					if (!valueAxis.IsPlotOrderReversed)
					{
						if (yValue >= 0.0)
						{
							barX = baseX + barX - barLength;
						}
						else
						{
							barX = baseX - barX;
						}
					}
					else if (yValue >= 0.0)
					{
						barX = baseX - barX;
					}
					else
					{
						barX = baseX + barX - barLength;
					}
					RectangleF bar = new RectangleF(barX, barTop, barLength, barHeight);
					RectangleF barBounds = new RectangleF(bar.X, bar.Y, bar.Width, bar.Height);
					if (bar.Y < (float)plotArea.Y)
					{
						bar.Height -= (float)plotArea.Y - bar.Y;
						bar.Y = plotArea.Y;
					}
					if (bar.Bottom > (float)(plotArea.Bottom + 1))
					{
						bar.Height -= bar.Bottom - (float)plotArea.Bottom;
					}
					if (bar.Right >= (float)plotArea.X && bar.Left <= (float)plotArea.Right)
					{
						if (bar.X < (float)plotArea.X)
						{
							bar.Width -= (float)plotArea.X - bar.X;
							bar.X = plotArea.X;
						}
						else if (bar.Right > (float)plotArea.Right)
						{
							bar.Width -= bar.Right - (float)plotArea.Right;
						}
						if ((float)(bar.Height + 1f) >= (barHeight - 1f) / 3f)
						{
							if (!isEmpty)
							{
								DrawBar(graphics, point, bar, chart.GetPalette(series.GetColorScheme()).GetColor(seriesIndex), baseX, valueAxis);
							}
							bool labelAfterBar = barBounds.X + barBounds.Width / 2f >= baseX && (yValue != 0.0 || !valueAxis.IsPlotOrderReversed);
							object[] value = new object[4]
							{
								seriesIndex,
								i,
								barBounds,
								labelAfterBar
							};
							if (!point.IsBlank())
							{
								labels.Add(value);
							}
							if (series.HasSeriesLines)
							{
								currentBar.Add(bar);
								currentBar.Add(labelAfterBar);
							}
						}
					}
				}
				DrawSeriesLine(graphics, series, ref previousBar, currentBar);
			}
			return labels;
		}

		/// <summary>
		/// Draws 3-D bars on the primary axes, with every series on its own row within each
		/// category, then draws all labels in one pass. Bars are not clipped, and each label is
		/// anchored at its bar's far end.
		/// </summary>
		internal static void PlaceLineMarkers(IGraphicsContext graphics, Chart2 chart, float baseX, double baseValue, int categoryCount)
		{
			SeriesCollection seriesCollection = chart.GetSeries();
			int seriesCount = seriesCollection.Count;
			ChartAxis valueAxis = chart.GetValueAxis();
			ChartAxis categoryAxis = chart.GetCategoryAxis();
			if (categoryAxis.CategoryType == AxisCategoryType.TimeScale)
			{
				PlaceDateLineMarkers(graphics, chart, baseX, baseValue);
				return;
			}
			ArrayList labels = new ArrayList();
			float categoryHeight = chart.GetPlotBox().Height / categoryCount;
			float barThickness = chart.GetPlotBox().GetBarThickness(true, categoryCount, seriesCount);
			float barDepth = chart.GetPlotBox().GetBarDepth();
			// The gap is a share of one bar thickness taken from the chart-level gap width. 150
			// percent of a 20 pixel thickness is 30 pixels, half of which comes before the first
			// row.
			float gap = barThickness * (float)chart.GapWidth / 100f;
			for (int i = 0; i < categoryCount; i++)
			{
				ArrayList seriesList = seriesCollection.GetList();
				for (int j = 0; j < seriesList.Count; j++)
				{
					ChartSeries current = (ChartSeries)seriesList[j];
					int seriesIndex = current.Index;
					// Series rows follow one another a full thickness apart, with no overlap.
					float seriesOffset = (float)j * barThickness;
					float rowY = categoryHeight * (float)i + gap / 2f + seriesOffset;
					// Each row position is the plot box Y value less the category offset, half the
					// gap and the series offset.
					rowY = chart.GetPlotBox().Y - rowY;
					DataPointCollection points = current.GetPoints();
					int pointIndex = i;
					// On a reversed category axis the point index is mirrored, so with 5
					// categories row 0 draws point 4. The label entry records the mirrored index.
					if (categoryAxis.IsPlotOrderReversed)
					{
						pointIndex = categoryCount - 1 - pointIndex;
					}
					DataPoint2 point = points.GetPoint(pointIndex);
					// Null, excluded and IsNotNumeric points are skipped without a bar or a label.
					if (point == null || point.IsBlank() || point.IsNotNumeric())
					{
						continue;
					}
					// ToScale maps the value onto the axis scale before the base value is
					// subtracted, so logarithmic axes are handled here rather than by the caller.
					double value = valueAxis.ToScale(point.YValue);
					// Signed length from the base value over the axis range. A reversed value axis
					// flips the sign so the bar runs the other way.
					float barLength = (float)(value - baseValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.GetPlotBox().Width;
					if (valueAxis.IsPlotOrderReversed)
					{
						barLength = 0f - barLength;
					}
					// No stack end applies to these bars, so NaN is passed as the stack value.
					Draw3DBar(graphics, point, chart, rowY, barThickness, barDepth, baseX, barLength, double.NaN);
					PointF labelPoint = GetMarkerLabelPoint(chart, rowY, barThickness, barDepth, baseX, barLength);
					object[] entry = new object[3] { seriesIndex, pointIndex, labelPoint };
					labels.Add(entry);
				}
			}
			DrawPointLabels(graphics, chart, labels);
		}

		/// <summary>
		/// Date-axis counterpart of PlaceLineMarkers. It always uses the between-categories slot
		/// count, base units plus one, and places each category's rows from its slot.
		/// </summary>
		private static void PlaceDateLineMarkers(IGraphicsContext graphics, Chart2 chart, float baseX, double baseValue)
		{
			SeriesCollection seriesCollection = chart.GetSeries();
			var plotFrame = chart.GetPlotBox();
			int seriesCount = seriesCollection.Count;
			ChartAxis valueAxis = chart.GetValueAxis();
			ChartAxis categoryAxis = chart.GetCategoryAxis();
			ArrayList labels = new ArrayList();
			int maxCategory = (int)categoryAxis.MaxValue;
			int minCategory = (int)categoryAxis.MinValue;
			ScaleUnit baseUnit = categoryAxis.BaseUnitScale;
			int slotCount = AxisScaleHelper.CountBaseUnits(baseUnit, maxCategory, minCategory, chart.IsDate1904()) + 1;
			float categoryHeight = plotFrame.Height / (float)slotCount;
			float barThickness = chart.GetPlotBox().GetBarThickness(true, slotCount, seriesCount);
			float barDepth = chart.GetPlotBox().GetBarDepth();
			float gap = barThickness * (float)chart.GapWidth / 100f;
			ArrayList categories = SeriesHelper.GetCategoryDates(chart.GetSeries().GetCategories(), chart.IsDate1904());
			int count = categories.Count;
			for (int i = 0; i < count; i++)
			{
				int category = int.Parse(categories[i].ToString());
				category = AxisScaleHelper.StartOfBaseUnit(baseUnit, category, chart.IsDate1904());
				int slot = AxisScaleHelper.CountBaseUnits(baseUnit, category, (int)categoryAxis.MinValue, chart.IsDate1904());
				float slotOffset = categoryHeight * (float)slot;
				float rowY = slotOffset + gap / 2f;
				// The row starts one thickness past the slot offset, and each series steps back
				// one thickness before drawing. The first series therefore sits at Y minus the
				// slot offset and half the gap, and the step is taken even for skipped points, so
				// every series keeps its own row.
				rowY = chart.GetPlotBox().Y - rowY + barThickness;
				IList seriesList = seriesCollection.GetList();
				for (int j = 0; j < seriesList.Count; j++)
				{
					ChartSeries current = (ChartSeries)seriesList[j];
					int seriesIndex = current.Index;
					float step = barThickness;
					rowY -= step;
					DataPointCollection points = current.GetPoints();
					int pointIndex = i;
					if (categoryAxis.IsPlotOrderReversed)
					{
						// Reversal mirrors over the number of date categories, not over the slot
						// count.
						pointIndex = count - 1 - pointIndex;
					}
					DataPoint2 point = points.GetPoint(pointIndex);
					if (point == null || point.IsBlank() || point.IsNotNumeric())
					{
						continue;
					}
					double value = valueAxis.ToScale(point.YValue);
					float barLength = (float)(value - baseValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.GetPlotBox().Width;
					if (valueAxis.IsPlotOrderReversed)
					{
						barLength = 0f - barLength;
					}
					Draw3DBar(graphics, point, chart, rowY, barThickness, barDepth, baseX, barLength, double.NaN);
					PointF labelPoint = GetMarkerLabelPoint(chart, rowY, barThickness, barDepth, baseX, barLength);
					object[] entry = new object[3] { seriesIndex, pointIndex, labelPoint };
					labels.Add(entry);
				}
			}
			DrawPointLabels(graphics, chart, labels);
		}

		/// <summary>
		/// Draws floating 3-D bars: all series share one row per category, and each bar covers the
		/// span ClampStackedValue reports for it. The bars of a category are collected, ordered by
		/// their right end and drawn in that order, then all labels are drawn.
		/// </summary>
		internal static void PlaceFloatingBars(IGraphicsContext graphics, Chart2 chart, double baseValue, int categoryCount)
		{
			SeriesCollection seriesCollection = chart.GetSeries();
			ChartAxis valueAxis = chart.GetValueAxis();
			ChartAxis categoryAxis = chart.GetCategoryAxis();
			float baseX = 0f;
			// On a normal value axis the base column sits |Min| / (Max - Min) of the width in from
			// the left: min -100, max 300 and width 400 put it 100 pixels in. A reversed axis uses
			// |Max| instead.
			baseX = ((!chart.GetValueAxis().IsPlotOrderReversed) ? (chart.GetPlotBox().X + (float)Math.Abs(valueAxis.MinValue / (float)(valueAxis.MaxValue - valueAxis.MinValue)) * chart.GetPlotBox().Width) : (chart.GetPlotBox().X + (float)Math.Abs(valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue)) * chart.GetPlotBox().Width));
			if (categoryAxis.CategoryType == AxisCategoryType.TimeScale)
			{
				PlaceDateFloatingBars(graphics, chart, baseX, baseValue);
				return;
			}
			ArrayList labels = new ArrayList();
			float categoryHeight = chart.GetPlotBox().Height / categoryCount;
			// Thickness is computed for a single series, since every series of a category is drawn
			// on the same row.
			float barThickness = chart.GetPlotBox().GetBarThickness(true, categoryCount, 1);
			float barDepth = chart.GetPlotBox().GetBarDepth();
			float gap = barThickness * (float)chart.GapWidth / 100f;
			for (int i = 0; i < categoryCount; i++)
			{
				ArrayList pending = new ArrayList();
				IList seriesList = seriesCollection.GetList();
				for (int j = 0; j < seriesList.Count; j++)
				{
					ChartSeries current = (ChartSeries)seriesList[j];
					int seriesIndex = current.Index;
					float rowY = categoryHeight * (float)i + gap / 2f;
					rowY = chart.GetPlotBox().Y - rowY;
					DataPointCollection points = current.GetPoints();
					int pointIndex = i;
					if (categoryAxis.IsPlotOrderReversed)
					{
						pointIndex = categoryCount - 1 - pointIndex;
					}
					DataPoint2 point = points.GetPoint(pointIndex);
					int stackPosition = j;
					if (point == null || point.IsBlank() || point.IsNotNumeric())
					{
						continue;
					}
					double value = point.YValue;
					double stackEnd;
					// ClampStackedValue may change value and sets stackEnd. A false result drops
					// the point, with no bar and no label.
					if (!ChartSeriesHelper.ClampStackedValue(ref value, out stackEnd, seriesList, stackPosition, pointIndex, valueAxis.MaxValue, valueAxis.MinValue))
					{
						continue;
					}
					// Both the bar's own value and its stack end become pixels, and the bar is
					// placed so that it ends stackEnd from the base. With stackEnd 50 and value 20
					// on a 400-unit axis over 400 pixels, it spans base + 30 to base + 50. On a
					// reversed axis it spans base - 30 to base - 50 with a negative length.
					float barLength = (float)value / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.GetPlotBox().Width;
					float endOffset = (float)stackEnd / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.GetPlotBox().Width;
					float barStart;
					if (valueAxis.IsPlotOrderReversed)
					{
						barStart = baseX - (endOffset - barLength);
						barLength = 0f - barLength;
					}
					else
					{
						barStart = baseX + (endOffset - barLength);
					}
					float barEnd = barStart + barLength;
					// Both ends are clamped horizontally to the plot box and the length is
					// recomputed. A bar lying wholly outside collapses to zero length at the
					// nearest edge.
					if (barStart < chart.GetPlotBox().X)
					{
						barStart = chart.GetPlotBox().X;
					}
					if (barStart > chart.GetPlotBox().X + chart.GetPlotBox().Width)
					{
						barStart = chart.GetPlotBox().X + chart.GetPlotBox().Width;
					}
					if (barEnd < chart.GetPlotBox().X)
					{
						barEnd = chart.GetPlotBox().X;
					}
					if (barEnd > chart.GetPlotBox().X + chart.GetPlotBox().Width)
					{
						barEnd = chart.GetPlotBox().X + chart.GetPlotBox().Width;
					}
					barLength = barEnd - barStart;
					// Pending entry: point, row Y, clamped start, clamped length and stack end.
					// The drawing loop reads them back in that order for Draw3DBar.
					object[] entry = new object[5] { point, rowY, barStart, barLength, stackEnd };
					InsertByEnd(value, entry, pending, valueAxis);
					// The label anchor is taken from the clamped bar.
					PointF labelPoint = GetFloatingLabelPoint(chart, rowY, barThickness, barDepth, barStart, barLength);
					object[] label = new object[3] { seriesIndex, pointIndex, labelPoint };
					labels.Add(label);
				}
				// Drawing waits until every series of the category has been inserted. Overlapping
				// bars are therefore painted in InsertByEnd order, not series order.
				for (int k = 0; k < pending.Count; k++)
				{
					object[] entry = (object[])pending[k];
					DataPoint2 pendingPoint = (DataPoint2)entry[0];
					Draw3DBar(graphics, pendingPoint, chart, (float)entry[1], barThickness, barDepth, (float)entry[2], (float)entry[3], (double)entry[4]);
				}
				pending.Clear();
			}
			DrawPointLabels(graphics, chart, labels);
		}

		/// <summary>
		/// Date-axis counterpart of PlaceFloatingBars. Each category's row comes from its base-unit
		/// slot counted from the axis minimum, and on a reversed axis the point index is mirrored
		/// over the date count.
		/// </summary>
		private static void PlaceDateFloatingBars(IGraphicsContext graphics, Chart2 chart, float baseX, double baseValue)
		{
			SeriesCollection seriesCollection = chart.GetSeries();
			_ = seriesCollection.Count;
			ChartAxis valueAxis = chart.GetValueAxis();
			ChartAxis categoryAxis = chart.GetCategoryAxis();
			ArrayList labels = new ArrayList();
			int maxCategory = (int)categoryAxis.MaxValue;
			int minCategory = (int)categoryAxis.MinValue;
			ScaleUnit baseUnit = categoryAxis.BaseUnitScale;
			int slotCount = AxisScaleHelper.CountBaseUnits(baseUnit, maxCategory, minCategory, chart.IsDate1904()) + 1;
			float categoryHeight = chart.GetPlotBox().Height / slotCount;
			float barThickness = chart.GetPlotBox().GetBarThickness(true, slotCount, 1);
			float barDepth = chart.GetPlotBox().GetBarDepth();
			float gap = barThickness * (float)chart.GapWidth / 100f;
			ArrayList categories = SeriesHelper.GetCategoryDates(chart.GetSeries().GetCategories(), chart.IsDate1904());
			int count = categories.Count;
			for (int i = 0; i < count; i++)
			{
				ArrayList pending = new ArrayList();
				int category = int.Parse(categories[i].ToString());
				category = AxisScaleHelper.StartOfBaseUnit(baseUnit, category, chart.IsDate1904());
				int slot = AxisScaleHelper.CountBaseUnits(baseUnit, category, (int)categoryAxis.MinValue, chart.IsDate1904());
				float slotOffset = categoryHeight * (float)slot;
				float rowY = slotOffset + gap / 2f;
				rowY = chart.GetPlotBox().Y - rowY;
				IList seriesList = seriesCollection.GetList();
				for (int j = 0; j < seriesList.Count; j++)
				{
					ChartSeries current = (ChartSeries)seriesList[j];
					int seriesIndex = current.Index;
					DataPointCollection points = current.GetPoints();
					int pointIndex = i;
					if (categoryAxis.IsPlotOrderReversed)
					{
						pointIndex = count - 1 - pointIndex;
					}
					DataPoint2 point = points.GetPoint(pointIndex);
					int stackPosition = j;
					if (point == null || point.IsBlank() || point.IsNotNumeric())
					{
						continue;
					}
					double value = point.YValue;
					double stackEnd;
					if (!ChartSeriesHelper.ClampStackedValue(ref value, out stackEnd, seriesList, stackPosition, pointIndex, valueAxis.MaxValue, valueAxis.MinValue))
					{
						continue;
					}
					float barLength = (float)value / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.GetPlotBox().Width;
					float endOffset = (float)stackEnd / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.GetPlotBox().Width;
					float barStart;
					if (valueAxis.IsPlotOrderReversed)
					{
						barStart = baseX - (endOffset - barLength);
						barLength = 0f - barLength;
					}
					else
					{
						barStart = baseX + (endOffset - barLength);
					}
					float barEnd = barStart + barLength;
					if (barStart < chart.GetPlotBox().X)
					{
						barStart = chart.GetPlotBox().X;
					}
					if (barStart > chart.GetPlotBox().X + chart.GetPlotBox().Width)
					{
						barStart = chart.GetPlotBox().X + chart.GetPlotBox().Width;
					}
					if (barEnd < chart.GetPlotBox().X)
					{
						barEnd = chart.GetPlotBox().X;
					}
					if (barEnd > chart.GetPlotBox().X + chart.GetPlotBox().Width)
					{
						barEnd = chart.GetPlotBox().X + chart.GetPlotBox().Width;
					}
					barLength = barEnd - barStart;
					object[] entry = new object[5] { point, rowY, barStart, barLength, stackEnd };
					InsertByEnd(value, entry, pending, valueAxis);
					PointF labelPoint = GetFloatingLabelPoint(chart, rowY, barThickness, barDepth, barStart, barLength);
					object[] label = new object[3] { seriesIndex, pointIndex, labelPoint };
					labels.Add(label);
				}
				for (int k = 0; k < pending.Count; k++)
				{
					object[] entry = (object[])pending[k];
					DataPoint2 pendingPoint = (DataPoint2)entry[0];
					Draw3DBar(graphics, pendingPoint, chart, (float)entry[1], barThickness, barDepth, (float)entry[2], (float)entry[3], (double)entry[4]);
				}
				pending.Clear();
			}
			DrawPointLabels(graphics, chart, labels);
		}

		/// <summary>
		/// Percent form of PlaceFloatingBars: each span is scaled to a percent of the category's
		/// absolute total before it is converted to pixels.
		/// </summary>
		internal static void PlacePercentFloatingBars(IGraphicsContext graphics, Chart2 chart, double baseValue, int categoryCount)
		{
			SeriesCollection seriesCollection = chart.GetSeries();
			ChartAxis valueAxis = chart.GetValueAxis();
			ChartAxis categoryAxis = chart.GetCategoryAxis();
			float baseX = 0f;
			// The base column is the position of zero. On a normal axis it lies |Max| / (Max -
			// Min) of the width left of the right edge; on a reversed axis it lies the same share
			// in from the left.
			baseX = ((!chart.GetValueAxis().IsPlotOrderReversed) ? (chart.GetPlotBox().X + chart.GetPlotBox().Width - (float)Math.Abs(valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue)) * chart.GetPlotBox().Width) : (chart.GetPlotBox().X + (float)Math.Abs(valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue)) * chart.GetPlotBox().Width));
			if (categoryAxis.CategoryType == AxisCategoryType.TimeScale)
			{
				PlacePercentDateFloatingBars(graphics, chart, baseX, baseValue);
				return;
			}
			ArrayList labels = new ArrayList();
			float categoryHeight = chart.GetPlotBox().Height / categoryCount;
			float barThickness = chart.GetPlotBox().GetBarThickness(true, categoryCount, 1);
			float barDepth = chart.GetPlotBox().GetBarDepth();
			float gap = barThickness * (float)chart.GapWidth / 100f;
			for (int i = 0; i < categoryCount; i++)
			{
				ArrayList pending = new ArrayList();
				IList seriesList = seriesCollection.GetList();
				for (int j = 0; j < seriesList.Count; j++)
				{
					ChartSeries current = (ChartSeries)seriesList[j];
					int seriesIndex = current.Index;
					float rowY = categoryHeight * (float)i + gap / 2f;
					rowY = chart.GetPlotBox().Y - rowY;
					DataPointCollection points = current.GetPoints();
					int pointIndex = i;
					if (categoryAxis.IsPlotOrderReversed)
					{
						pointIndex = categoryCount - 1 - pointIndex;
					}
					DataPoint2 point = points.GetPoint(pointIndex);
					int stackPosition = j;
					if (point == null || point.IsBlank() || point.IsNotNumeric())
					{
						continue;
					}
					// Absolute total over all series at this point index. A zero total skips the
					// point.
					double total = ChartSeriesHelper.SumAbsoluteValues(seriesList, pointIndex);
					if (total == 0.0)
					{
						continue;
					}
					double value = point.YValue;
					double stackEnd = value;
					if (!ChartSeriesHelper.ClampStackedValuePercent(ref value, out stackEnd, seriesList, stackPosition, pointIndex, valueAxis, total))
					{
						continue;
					}
					// Value and stack end first become percents of the total. A value of 20 in a
					// total of 50 is 40 percent, which on an axis of 0 to 100 over 400 pixels is
					// 160 pixels.
					float barLength = (float)value * 100f / (float)total / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.GetPlotBox().Width;
					float endOffset = (float)stackEnd * 100f / (float)total / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.GetPlotBox().Width;
					float barStart;
					if (valueAxis.IsPlotOrderReversed)
					{
						barStart = baseX - (endOffset - barLength);
						barLength = 0f - barLength;
					}
					else
					{
						barStart = baseX + (endOffset - barLength);
					}
					float barEnd = barStart + barLength;
					if (barStart < chart.GetPlotBox().X)
					{
						barStart = chart.GetPlotBox().X;
					}
					if (barStart > chart.GetPlotBox().X + chart.GetPlotBox().Width)
					{
						barStart = chart.GetPlotBox().X + chart.GetPlotBox().Width;
					}
					if (barEnd < chart.GetPlotBox().X)
					{
						barEnd = chart.GetPlotBox().X;
					}
					if (barEnd > chart.GetPlotBox().X + chart.GetPlotBox().Width)
					{
						barEnd = chart.GetPlotBox().X + chart.GetPlotBox().Width;
					}
					barLength = barEnd - barStart;
					object[] entry = new object[5] { point, rowY, barStart, barLength, stackEnd };
					InsertByEnd(value, entry, pending, valueAxis);
					PointF labelPoint = GetFloatingLabelPoint(chart, rowY, barThickness, barDepth, barStart, barLength);
					object[] label = new object[3] { seriesIndex, pointIndex, labelPoint };
					labels.Add(label);
				}
				for (int k = 0; k < pending.Count; k++)
				{
					object[] entry = (object[])pending[k];
					DataPoint2 pendingPoint = (DataPoint2)entry[0];
					Draw3DBar(graphics, pendingPoint, chart, (float)entry[1], barThickness, barDepth, (float)entry[2], (float)entry[3], (double)entry[4]);
				}
				pending.Clear();
			}
			DrawPointLabels(graphics, chart, labels);
		}

		/// <summary>
		/// Date-axis counterpart of PlacePercentFloatingBars. Rows come from base-unit slots, and
		/// on a reversed axis the point index is mirrored over the date count.
		/// </summary>
		private static void PlacePercentDateFloatingBars(IGraphicsContext graphics, Chart2 chart, float baseX, double baseValue)
		{
			SeriesCollection seriesCollection = chart.GetSeries();
			ChartAxis valueAxis = chart.GetValueAxis();
			ChartAxis categoryAxis = chart.GetCategoryAxis();
			ArrayList labels = new ArrayList();
			int maxCategory = (int)categoryAxis.MaxValue;
			int minCategory = (int)categoryAxis.MinValue;
			ScaleUnit baseUnit = categoryAxis.BaseUnitScale;
			int slotCount = AxisScaleHelper.CountBaseUnits(baseUnit, maxCategory, minCategory, chart.IsDate1904()) + 1;
			float categoryHeight = chart.GetPlotBox().Height / slotCount;
			float barThickness = chart.GetPlotBox().GetBarThickness(true, slotCount, 1);
			float barDepth = chart.GetPlotBox().GetBarDepth();
			float gap = barThickness * (float)chart.GapWidth / 100f;
			ArrayList categories = SeriesHelper.GetCategoryDates(chart.GetSeries().GetCategories(), chart.IsDate1904());
			int count = categories.Count;
			for (int i = 0; i < count; i++)
			{
				ArrayList pending = new ArrayList();
				int category = int.Parse(categories[i].ToString());
				category = AxisScaleHelper.StartOfBaseUnit(baseUnit, category, chart.IsDate1904());
				int slot = AxisScaleHelper.CountBaseUnits(baseUnit, category, (int)categoryAxis.MinValue, chart.IsDate1904());
				float slotOffset = categoryHeight * (float)slot;
				float rowY = slotOffset + gap / 2f;
				rowY = chart.GetPlotBox().Y - rowY;
				IList seriesList = seriesCollection.GetList();
				for (int j = 0; j < seriesList.Count; j++)
				{
					ChartSeries current = (ChartSeries)seriesList[j];
					int seriesIndex = current.Index;
					DataPointCollection points = current.GetPoints();
					int pointIndex = i;
					if (categoryAxis.IsPlotOrderReversed)
					{
						pointIndex = count - 1 - pointIndex;
					}
					DataPoint2 point = points.GetPoint(pointIndex);
					int stackPosition = j;
					if (point == null || point.IsBlank() || point.IsNotNumeric())
					{
						continue;
					}
					double total = ChartSeriesHelper.SumAbsoluteValues(seriesList, pointIndex);
					if (total == 0.0)
					{
						continue;
					}
					double value = point.YValue;
					double stackEnd = value;
					if (!ChartSeriesHelper.ClampStackedValuePercent(ref value, out stackEnd, seriesList, stackPosition, pointIndex, valueAxis, total))
					{
						continue;
					}
					float barLength = (float)value * 100f / (float)total / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.GetPlotBox().Width;
					float endOffset = (float)stackEnd * 100f / (float)total / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.GetPlotBox().Width;
					float barStart;
					if (valueAxis.IsPlotOrderReversed)
					{
						barStart = baseX - (endOffset - barLength);
						barLength = 0f - barLength;
					}
					else
					{
						barStart = baseX + (endOffset - barLength);
					}
					float barEnd = barStart + barLength;
					if (barStart < chart.GetPlotBox().X)
					{
						barStart = chart.GetPlotBox().X;
					}
					if (barStart > chart.GetPlotBox().X + chart.GetPlotBox().Width)
					{
						barStart = chart.GetPlotBox().X + chart.GetPlotBox().Width;
					}
					if (barEnd < chart.GetPlotBox().X)
					{
						barEnd = chart.GetPlotBox().X;
					}
					if (barEnd > chart.GetPlotBox().X + chart.GetPlotBox().Width)
					{
						barEnd = chart.GetPlotBox().X + chart.GetPlotBox().Width;
					}
					barLength = barEnd - barStart;
					object[] entry = new object[5] { point, rowY, barStart, barLength, stackEnd };
					InsertByEnd(value, entry, pending, valueAxis);
					PointF labelPoint = GetFloatingLabelPoint(chart, rowY, barThickness, barDepth, barStart, barLength);
					object[] label = new object[3] { seriesIndex, pointIndex, labelPoint };
					labels.Add(label);
				}
				for (int k = 0; k < pending.Count; k++)
				{
					object[] entry = (object[])pending[k];
					DataPoint2 pendingPoint = (DataPoint2)entry[0];
					Draw3DBar(graphics, pendingPoint, chart, (float)entry[1], barThickness, barDepth, (float)entry[2], (float)entry[3], (double)entry[4]);
				}
				pending.Clear();
			}
			DrawPointLabels(graphics, chart, labels);
		}

		/// <summary>
		/// Inserts a pending bar into a list kept in ascending order of right end (start plus
		/// length), so later entries are painted over earlier ones. With ends 100 and 150 pending,
		/// a bar ending at 120 goes between them, and one ending past all of them is appended.
		/// </summary>
		private static void InsertByEnd(double value, object[] entry, ArrayList pending, ChartAxis valueAxis)
		{
			_ = valueAxis.Chart;
			float end = (float)entry[2] + (float)entry[3];
			if (pending.Count == 0)
			{
				pending.Add(entry);
				return;
			}
			for (int i = 0; i < pending.Count; i++)
			{
				object[] other = (object[])pending[i];
				float otherEnd = (float)other[2] + (float)other[3];
				// The first entry that ends after the new one marks its place. A NaN end fails
				// every comparison and lands at the front.
				if (!(end >= otherEnd))
				{
					pending.Insert(i, entry);
					return;
				}
				// On an equal end, the sign decides the order against that first equal entry. On a
				// normal axis negatives go before it and other values after; on a reversed axis
				// non-negative values go before and negatives after.
				if (end == otherEnd)
				{
					if (valueAxis.IsPlotOrderReversed)
					{
						if (value >= 0.0)
						{
							pending.Insert(i, entry);
						}
						else
						{
							pending.Insert(i + 1, entry);
						}
					}
					else if (value < 0.0)
					{
						pending.Insert(i, entry);
					}
					else
					{
						pending.Insert(i + 1, entry);
					}
					return;
				}
				// Reaching the last entry without finding a larger or equal end appends the new
				// one.
				if (i == pending.Count - 1)
				{
					pending.Add(entry);
					return;
				}
			}
		}

		/// <summary>
		/// Label anchor at the far end of a 3-D marker bar. The horizontal distance is twice the
		/// gap between that end and the plot box centre. The corner passed to GetRotatedPoint
		/// depends on whether the end lies left or right of the centre and whether the bar runs
		/// left or right.
		/// </summary>
		private static PointF GetMarkerLabelPoint(Chart2 chart, float rowY, float barThickness, float barDepth, float barStart, float barLength)
		{
			float barEnd = barStart + barLength;
			float center = chart.GetPlotBox().GetCenterX();
			float distance;
			PointF endPoint;
			if (barEnd <= center)
			{
				distance = 2f * (center - barEnd);
				int corner = ((!(barStart > barEnd)) ? 3 : 0);
				endPoint = StackedChartRenderer.GetRotatedPoint(chart, rowY, distance, barDepth, corner);
			}
			else
			{
				int corner = ((!(barStart > barEnd)) ? 2 : 1);
				distance = 2f * (barEnd - center);
				endPoint = StackedChartRenderer.GetRotatedPoint(chart, rowY, distance, barDepth, corner);
			}
			PointF rowPoint = StackedChartRenderer.GetRotatedPoint(chart, rowY, 1f, barDepth, 0);
			// The anchor's Y is the row point's Y less half of the thickness plus the depth's
			// rise. A depth of 20 at elevation 30 rises 10, so with a thickness of 30 the anchor
			// is 20 above the row point.
			float depthRise = barDepth * (float)Math.Sin((double)chart.Elevation * Math.PI / 180.0);
			return new PointF(endPoint.X, rowPoint.Y - (barThickness + depthRise) / 2f);
		}

		/// <summary>
		/// Label anchor for a floating bar, taken at the bar's midpoint and half a thickness from
		/// the row. Corner 0 is used left of the plot box centre and corner 1 right of it, at twice
		/// the horizontal distance from the centre.
		/// </summary>
		private static PointF GetFloatingLabelPoint(Chart2 chart, float rowY, float barThickness, float barDepth, float barStart, float barLength)
		{
			barStart += barLength / 2f;
			float center = chart.GetPlotBox().GetCenterX();
			float distance;
			if (barStart <= center)
			{
				distance = 2f * (center - barStart);
				return StackedChartRenderer.GetRotatedPoint(chart, rowY - barThickness / 2f, distance, barDepth, 0);
			}
			distance = 2f * (barStart - center);
			return StackedChartRenderer.GetRotatedPoint(chart, rowY - barThickness / 2f, distance, barDepth, 1);
		}

		/// <summary>
		/// Measures each collected label, places it centred on its anchor and stores the rounded
		/// rectangle on the series' data label frame, then draws it with the unrounded rectangle.
		/// The frame belongs to the series, not the point, so each entry overwrites the previous
		/// layout bounds of that series.
		/// </summary>
		private static void DrawPointLabels(IGraphicsContext graphics, Chart2 chart, ArrayList labels)
		{
			SeriesCollection seriesCollection = chart.GetSeries();
			for (int i = 0; i < labels.Count; i++)
			{
				object[] entry = (object[])labels[i];
				int seriesIndex = (int)entry[0];
				int pointIndex = (int)entry[1];
				PointF labelPoint = (PointF)entry[2];
				DataLabel dataLabel = seriesCollection.GetSeries(seriesIndex).GetDataLabel();
				SizeF labelSize = DataLabelLayout.MeasureLabel(graphics, chart.GetCategoryAxis(), seriesCollection, seriesIndex, pointIndex, (int)chart.GetPlotBox().Width);
				// Centring example: an anchor at (200, 100) with a 40 by 12 label gives a
				// rectangle starting at (180, 94).
				RectangleF labelBounds = new RectangleF(labelPoint.X - labelSize.Width / 2f, labelPoint.Y - labelSize.Height / 2f, labelSize.Width, labelSize.Height);
				dataLabel.GetFrame().layoutBounds = new Rectangle(MathHelper.RoundAwayFromZero(labelBounds.X), MathHelper.RoundAwayFromZero(labelBounds.Y), MathHelper.CeilingToInt(labelBounds.Width), MathHelper.CeilingToInt(labelBounds.Height));
				dataLabel.GetFrame().ApplyOffset();
				DataLabelLayout.DrawLabel(graphics, chart.GetCategoryAxis(), seriesCollection, seriesIndex, pointIndex, labelBounds);
			}
		}

		/// <summary>
		/// Chooses the 3-D solid for the series' bar shape and works out how much its start and end
		/// faces shrink. A scale of 1 means full size; a shape not listed draws nothing.
		/// </summary>
		private static void Draw3DBar(IGraphicsContext graphics, DataPoint2 point, Chart2 chart, float rowY, float barThickness, float barDepth, float barStart, float barLength, double stackValue)
		{
			ChartSeries series = point.GetCollection().GetSeries();
			double endScale = 1.0;
			double startScale = 1.0;
			switch (series.BarShape)
			{
			case BarShape.Rectangle2:
				DrawBox(graphics, point, chart, rowY, barThickness, barDepth, barStart, barLength, (float)endScale, (float)startScale);
				break;
			case BarShape.Stacked:
				// For stacked series each face shrinks toward the stack total: the end face keeps
				// (total - stackValue) / total and the start face (total - (stackValue - value)) /
				// total. With a positive total of 100, a stack end of 60 and a value of 20, the
				// end is 0.4 and the start 0.6. Values at or below zero use the negative total,
				// and a zero total keeps scale 1.
				if (series.IsStacked() || series.IsPercentStacked())
				{
					StackedChartRenderer.GetStackedTotalsAtIndex(series.NSeries, point.Index, out var positiveTotal, out var negativeTotal);
					if (point.YValue > 0.0)
					{
						endScale = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - stackValue) / positiveTotal));
						startScale = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - (stackValue - point.YValue)) / positiveTotal));
					}
					else
					{
						endScale = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - stackValue) / negativeTotal));
						startScale = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - (stackValue - point.YValue)) / negativeTotal));
					}
				}
				else
				{
					// A series that is not stacked tapers from full size at the start to nothing
					// at the end.
					endScale = 0.0;
				}
				DrawBox(graphics, point, chart, rowY, barThickness, barDepth, barStart, barLength, (float)endScale, (float)startScale);
				break;
			case BarShape.StackedPercent:
				// Stacked series here take their totals from GetMaxStackedTotals, and
				// percent-stacked ones from GetStackedTotalsAtIndex. Other series shrink only the
				// end face, to GetYValueRatio of the point.
				if (series.IsStacked())
				{
					StackedChartRenderer.GetMaxStackedTotals(series.NSeries, point.Index, out var positiveTotal, out var negativeTotal);
					if (point.YValue > 0.0)
					{
						endScale = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - stackValue) / positiveTotal));
						startScale = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - (stackValue - point.YValue)) / positiveTotal));
					}
					else
					{
						endScale = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - stackValue) / negativeTotal));
						startScale = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - (stackValue - point.YValue)) / negativeTotal));
					}
				}
				else if (series.IsPercentStacked())
				{
					StackedChartRenderer.GetStackedTotalsAtIndex(series.NSeries, point.Index, out var positiveTotal, out var negativeTotal);
					if (point.YValue > 0.0)
					{
						endScale = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - stackValue) / positiveTotal));
						startScale = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - (stackValue - point.YValue)) / positiveTotal));
					}
					else
					{
						endScale = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - stackValue) / negativeTotal));
						startScale = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - (stackValue - point.YValue)) / negativeTotal));
					}
				}
				else
				{
					endScale = (float)StackedChartRenderer.GetYValueRatio(point);
					startScale = 1.0;
				}
				DrawBox(graphics, point, chart, rowY, barThickness, barDepth, barStart, barLength, (float)endScale, (float)startScale);
				break;
			// Pyramid2 draws the rounded solid at full size on both faces.
			case BarShape.Pyramid2:
				DrawCylinder(graphics, point, chart, rowY, barThickness, barDepth, barStart, barLength, (float)endScale, (float)startScale);
				break;
			case BarShape.Cone2:
				// Cone2 uses the same scales as the Stacked shape but draws the rounded solid.
				if (series.IsStacked() || series.IsPercentStacked())
				{
					StackedChartRenderer.GetStackedTotalsAtIndex(series.NSeries, point.Index, out var positiveTotal, out var negativeTotal);
					if (point.YValue > 0.0)
					{
						endScale = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - stackValue) / positiveTotal));
						startScale = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - (stackValue - point.YValue)) / positiveTotal));
					}
					else
					{
						endScale = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - stackValue) / negativeTotal));
						startScale = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - (stackValue - point.YValue)) / negativeTotal));
					}
				}
				else
				{
					endScale = 0.0;
				}
				DrawCylinder(graphics, point, chart, rowY, barThickness, barDepth, barStart, barLength, (float)endScale, (float)startScale);
				break;
			// ConePercent uses the StackedPercent scales with the rounded solid.
			case BarShape.ConePercent:
				if (series.IsStacked())
				{
					StackedChartRenderer.GetMaxStackedTotals(series.NSeries, point.Index, out var positiveTotal, out var negativeTotal);
					if (point.YValue > 0.0)
					{
						endScale = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - stackValue) / positiveTotal));
						startScale = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - (stackValue - point.YValue)) / positiveTotal));
					}
					else
					{
						endScale = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - stackValue) / negativeTotal));
						startScale = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - (stackValue - point.YValue)) / negativeTotal));
					}
				}
				else if (series.IsPercentStacked())
				{
					StackedChartRenderer.GetStackedTotalsAtIndex(series.NSeries, point.Index, out var positiveTotal, out var negativeTotal);
					if (point.YValue > 0.0)
					{
						endScale = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - stackValue) / positiveTotal));
						startScale = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - (stackValue - point.YValue)) / positiveTotal));
					}
					else
					{
						endScale = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - stackValue) / negativeTotal));
						startScale = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - (stackValue - point.YValue)) / negativeTotal));
					}
				}
				else
				{
					endScale = (float)StackedChartRenderer.GetYValueRatio(point);
					startScale = 1.0;
				}
				DrawCylinder(graphics, point, chart, rowY, barThickness, barDepth, barStart, barLength, (float)endScale, (float)startScale);
				break;
			}
		}

		/// <summary>
		/// Draws a 3-D box from eight projected corners. Corners 0 and 3 are the front and back of
		/// the start face, and 1 and 2 of the end face. Corners 4 to 7 are the same four raised by
		/// the face thickness, and the start and end faces take their own scales, so a box can
		/// taper.
		/// </summary>
		private static void DrawBox(IGraphicsContext graphics, DataPoint2 point, Chart2 chart, float rowY, float barThickness, float barDepth, float barStart, float barLength, float endScale, float startScale)
		{
			ChartFillFormat fill = point.GetFill();
			PointF[] corners = new PointF[8];
			float center = chart.GetPlotBox().GetCenterX();
			float position = barStart;
			int backOffset = 3;
			float depth = barDepth * startScale;
			float thickness = barThickness * startScale;
			// A scaled face is centred within the full thickness: a 30 pixel thickness at scale
			// 0.4 becomes 12 pixels, with its row moved by 9 pixels.
			float faceY = rowY - barThickness * (1f - startScale) / 2f;
			for (int i = 0; i < 2; i++)
			{
				float distance;
				// Points at or left of the plot box centre are projected with corner codes 0 and
				// 3, at twice their distance from the centre. Points to the right use codes 1 and
				// 2.
				if (position <= center)
				{
					distance = 2f * (center - position);
					corners[i] = StackedChartRenderer.GetRotatedPoint(chart, faceY, distance, depth, 0);
					corners[i + 4].X = corners[i].X;
					corners[i + 4].Y = corners[i].Y - thickness;
					corners[i + backOffset] = StackedChartRenderer.GetRotatedPoint(chart, faceY, distance, depth, 3);
					corners[i + backOffset + 4].X = corners[i + backOffset].X;
					corners[i + backOffset + 4].Y = corners[i + backOffset].Y - thickness;
				}
				else
				{
					distance = 2f * (position - center);
					corners[i] = StackedChartRenderer.GetRotatedPoint(chart, faceY, distance, depth, 1);
					corners[i + 4].X = corners[i].X;
					corners[i + 4].Y = corners[i].Y - thickness;
					corners[i + backOffset] = StackedChartRenderer.GetRotatedPoint(chart, faceY, distance, depth, 2);
					corners[i + backOffset + 4].X = corners[i + backOffset].X;
					corners[i + backOffset + 4].Y = corners[i + backOffset].Y - thickness;
				}
				// After the start face the loop moves to the end face: the back corner goes to
				// slot 2 instead of 3, and the end scale takes over.
				backOffset = 1;
				position += barLength;
				faceY = rowY - barThickness * (1f - endScale) / 2f;
				depth = barDepth * endScale;
				thickness = barThickness * endScale;
			}
			// The four lower corners go to OutlinePoints and the four raised corners to
			// arrayList_1 on the point.
			point.OutlinePoints.Add(new PointF(corners[0].X, corners[0].Y));
			point.OutlinePoints.Add(new PointF(corners[1].X, corners[1].Y));
			point.OutlinePoints.Add(new PointF(corners[2].X, corners[2].Y));
			point.OutlinePoints.Add(new PointF(corners[3].X, corners[3].Y));
			point.arrayList_1.Add(new PointF(corners[4].X, corners[4].Y));
			point.arrayList_1.Add(new PointF(corners[5].X, corners[5].Y));
			point.arrayList_1.Add(new PointF(corners[6].X, corners[6].Y));
			point.arrayList_1.Add(new PointF(corners[7].X, corners[7].Y));
			using (Pen pen = PenFactory.CreatePen(point.GetLine()))
			{
				// A zero-length box draws no front or top face. Otherwise the front takes the
				// plain fill and the top a fill shaded at 2/3.
				if (barLength != 0f)
				{
					GraphicsPath frontFace = new GraphicsPath();
					frontFace.AddPolygon(new PointF[4] { corners[0], corners[1], corners[5], corners[4] });
					using (Brush brush = BrushFactory.CreateBrush(fill, GraphicsPathHelper.GetBounds(frontFace)))
					{
						graphics.FillPath(brush, frontFace);
					}
					GraphicsPath topFace = new GraphicsPath();
					topFace.AddPolygon(new PointF[4] { corners[4], corners[5], corners[6], corners[7] });
					using (Brush brush = BrushFactory.CreateShadedBrush(fill, GraphicsPathHelper.GetBounds(topFace), 2f / 3f))
					{
						graphics.FillPath(brush, topFace);
					}
					graphics.DrawPath(pen, frontFace);
					graphics.DrawPath(pen, topFace);
				}
				// The visible end cap depends on direction. A bar running right shows its end face
				// shaded at 0.5, a bar running left shows its start face at 0, and a zero-length
				// bar shows its start face at 0.5, so it still appears as a flat slab.
				if (barLength > 0f)
				{
					GraphicsPath endFace = new GraphicsPath();
					endFace.AddPolygon(new PointF[4] { corners[1], corners[2], corners[6], corners[5] });
					using (Brush brush = BrushFactory.CreateShadedBrush(fill, GraphicsPathHelper.GetBounds(endFace), 0.5f))
					{
						graphics.FillPath(brush, endFace);
					}
					graphics.DrawPath(pen, endFace);
				}
				else if (barLength < 0f)
				{
					GraphicsPath endFace = new GraphicsPath();
					endFace.AddPolygon(new PointF[4] { corners[0], corners[3], corners[7], corners[4] });
					using (Brush brush = BrushFactory.CreateShadedBrush(fill, GraphicsPathHelper.GetBounds(endFace), 0f))
					{
						graphics.FillPath(brush, endFace);
					}
					graphics.DrawPath(pen, endFace);
				}
				else
				{
					GraphicsPath endFace = new GraphicsPath();
					endFace.AddPolygon(new PointF[4] { corners[0], corners[3], corners[7], corners[4] });
					using (Brush brush = BrushFactory.CreateShadedBrush(fill, GraphicsPathHelper.GetBounds(endFace), 0.5f))
					{
						graphics.FillPath(brush, endFace);
					}
					graphics.DrawPath(pen, endFace);
				}
			}
		}

		/// <summary>
		/// Draws a rounded 3-D bar between two elliptical faces sampled once per degree. It fills
		/// the side in shaded strips and then outlines the solid. The start and end faces take
		/// their own scales, so the solid can taper.
		/// </summary>
		private static void DrawCylinder(IGraphicsContext graphics, DataPoint2 point, Chart2 chart, float rowY, float barThickness, float barDepth, float barStart, float barLength, float endScale, float startScale)
		{
			ChartFillFormat fill = point.GetFill();
			float start = barStart;
			float center = chart.GetPlotBox().GetCenterX();
			Hashtable startPoints = new Hashtable();
			Hashtable endPoints = new Hashtable();
			float middle = rowY - barThickness / 2f;
			// Each quarter-turn step is mirrored into four angles: 180 - i and 180 + i use corner
			// codes 0 or 1, while i and 360 - i use codes 3 or 2. Depth shrinks with cos and the
			// vertical spread grows with sin, so at i = 90 a point lies half a thickness from the
			// middle at zero depth. Angles met twice, such as 180 at i = 0, keep their first
			// point, giving 361 keys from 0 to 360.
			for (int i = 0; i <= 90; i++)
			{
				double radians = (double)i * Math.PI / 180.0;
				float depth = (float)(barDepth * startScale * Math.Cos(radians));
				float upper = (float)((double)middle - (double)(barThickness * startScale) / 2.0 * Math.Sin(radians));
				float lower = (float)((double)middle + (double)(barThickness * startScale) / 2.0 * Math.Sin(radians));
				if (start <= center)
				{
					float distance = 2f * (center - start);
					if (!startPoints.ContainsKey(180 - i))
					{
						startPoints.Add(180 - i, StackedChartRenderer.GetRotatedPoint(chart, upper, distance, depth, 0));
					}
					if (!startPoints.ContainsKey(180 + i))
					{
						startPoints.Add(180 + i, StackedChartRenderer.GetRotatedPoint(chart, lower, distance, depth, 0));
					}
					if (!startPoints.ContainsKey(i))
					{
						startPoints.Add(i, StackedChartRenderer.GetRotatedPoint(chart, upper, distance, depth, 3));
					}
					if (!startPoints.ContainsKey(360 - i))
					{
						startPoints.Add(360 - i, StackedChartRenderer.GetRotatedPoint(chart, lower, distance, depth, 3));
					}
				}
				else
				{
					float distance = 2f * (start - center);
					if (!startPoints.ContainsKey(180 - i))
					{
						startPoints.Add(180 - i, StackedChartRenderer.GetRotatedPoint(chart, upper, distance, depth, 1));
					}
					if (!startPoints.ContainsKey(180 + i))
					{
						startPoints.Add(180 + i, StackedChartRenderer.GetRotatedPoint(chart, lower, distance, depth, 1));
					}
					if (!startPoints.ContainsKey(i))
					{
						startPoints.Add(i, StackedChartRenderer.GetRotatedPoint(chart, upper, distance, depth, 2));
					}
					if (!startPoints.ContainsKey(360 - i))
					{
						startPoints.Add(360 - i, StackedChartRenderer.GetRotatedPoint(chart, lower, distance, depth, 2));
					}
				}
				float end = start + barLength;
				float endDepth = (float)(barDepth * endScale * Math.Cos(radians));
				upper = (float)((double)middle - (double)(barThickness * endScale) / 2.0 * Math.Sin(radians));
				lower = (float)((double)middle + (double)(barThickness * endScale) / 2.0 * Math.Sin(radians));
				if (end <= center)
				{
					float distance = 2f * (center - end);
					if (!endPoints.ContainsKey(180 - i))
					{
						endPoints.Add(180 - i, StackedChartRenderer.GetRotatedPoint(chart, upper, distance, endDepth, 0));
					}
					if (!endPoints.ContainsKey(180 + i))
					{
						endPoints.Add(180 + i, StackedChartRenderer.GetRotatedPoint(chart, lower, distance, endDepth, 0));
					}
					if (!endPoints.ContainsKey(i))
					{
						endPoints.Add(i, StackedChartRenderer.GetRotatedPoint(chart, upper, distance, endDepth, 3));
					}
					if (!endPoints.ContainsKey(360 - i))
					{
						endPoints.Add(360 - i, StackedChartRenderer.GetRotatedPoint(chart, lower, distance, endDepth, 3));
					}
				}
				else
				{
					float distance = 2f * (end - center);
					if (!endPoints.ContainsKey(180 - i))
					{
						endPoints.Add(180 - i, StackedChartRenderer.GetRotatedPoint(chart, upper, distance, endDepth, 1));
					}
					if (!endPoints.ContainsKey(180 + i))
					{
						endPoints.Add(180 + i, StackedChartRenderer.GetRotatedPoint(chart, lower, distance, endDepth, 1));
					}
					if (!endPoints.ContainsKey(i))
					{
						endPoints.Add(i, StackedChartRenderer.GetRotatedPoint(chart, upper, distance, endDepth, 2));
					}
					if (!endPoints.ContainsKey(360 - i))
					{
						endPoints.Add(360 - i, StackedChartRenderer.GetRotatedPoint(chart, lower, distance, endDepth, 2));
					}
				}
			}
			// Angles 0 to 359 are copied in order: start-face points go to arrayList_1 and
			// end-face points to OutlinePoints.
			for (int j = 0; j < 360; j++)
			{
				point.arrayList_1.Add(startPoints[j]);
				point.OutlinePoints.Add(endPoints[j]);
			}
			// Finds the topmost and lowest points on screen of each face. The start face also
			// reports their angles for the outline arc.
			GetExtremePoints(startPoints, out var startMax, out var startMin, out var startMaxAngle, out var startMinAngle);
			GetExtremePoints(endPoints, out var endMax, out var endMin, out _, out _);
			// The side is filled in strips from angle 90 - elevation to 270 - elevation, normally
			// 7.5 degrees wide. The first strip begins at the faces' topmost points and the last
			// ends at their lowest. Strips at offsets 30, 75 or 120 from 90 are doubled, depending
			// on the elevation.
			if (barLength != 0f)
			{
				int firstAngle = 90;
				int lastAngle = 270;
				float shade = 0.5f;
				int elevation = chart.Elevation;
				float step = 7.5f;
				float angle = 90 - elevation;
				while (angle <= (float)(lastAngle - elevation))
				{
					int from = (int)(angle % 360f);
					PointF startFrom = (PointF)startPoints[from];
					PointF endFrom = (PointF)endPoints[from];
					if (angle == (float)(firstAngle - elevation))
					{
						startFrom = startMin;
						endFrom = endMin;
					}
					float span = step;
					if ((angle - (float)firstAngle == 30f && elevation <= 30) || angle - (float)firstAngle == 75f || (angle - (float)firstAngle == 120f && elevation > 30))
					{
						span = 2f * step;
					}
					// When the elevation is not a multiple of 7.5, the first strip is shortened to
					// the remainder. At elevation 20 it spans 5 degrees, which brings the later
					// strips onto multiples of 7.5.
					if (angle == (float)(firstAngle - elevation) && (float)elevation % step != 0f)
					{
						span = (float)elevation % step;
					}
					int to = ((angle + span <= (float)(lastAngle - elevation)) ? ((int)((angle + span) % 360f)) : ((lastAngle - elevation) % 360));
					PointF startTo = (PointF)startPoints[to];
					PointF endTo = (PointF)endPoints[to];
					if (angle + span >= (float)(lastAngle - elevation))
					{
						startTo = startMax;
						endTo = endMax;
					}
					GraphicsPath side = new GraphicsPath();
					side.AddLine(startFrom, startTo);
					side.AddLine(startTo, endTo);
					side.AddLine(endTo, endFrom);
					side.AddLine(endFrom, startFrom);
					// Shade follows the strip's offset from 90. For elevations 0 to 30 it rises
					// from 0.9167 until the offset reaches 30 and then falls; otherwise it rises
					// from 0.6667 until 120 and then falls. At elevation 15 the first strip has
					// offset -15 and a shade of 0.9167 - 0.0417 = 0.875. A shade of exactly 1 is
					// lowered by 1/90.
					if (elevation >= 0 && elevation <= 30)
					{
						shade = ((!(angle - (float)firstAngle <= 30f)) ? (1.0833334f - 0.5f * ((angle - (float)firstAngle) / 180f)) : (0.9166667f + 0.5f * ((angle - (float)firstAngle) / 180f)));
					}
					else if (angle - (float)firstAngle <= 120f)
					{
						shade = 0.6666667f + 0.5f * ((angle - (float)firstAngle) / 180f);
					}
					else
					{
						shade = 1.3333334f - 0.5f * ((angle - (float)firstAngle) / 180f);
					}
					if (shade == 1f)
					{
						shade -= 0.011111111f;
					}
					using (Brush brush = BrushFactory.CreateShadedBrush(fill, GraphicsPathHelper.GetBounds(side), shade))
					{
						graphics.FillPath(brush, side);
					}
					// The angle advances by the strip's full span.
					angle += span - step;
					angle += step;
				}
			}
			using (Pen pen = PenFactory.CreatePen(point.GetLine()))
			{
				// Both outlines take all 361 sampled points, 0 through 360. Angle 360 lands on the
				// same spot as angle 0, so each curve closes on itself.
				PointF[] startOutline = new PointF[startPoints.Count];
				PointF[] endOutline = new PointF[endPoints.Count];
				for (int m = 0; m <= 360; m++)
				{
					startOutline[m] = (PointF)startPoints[m];
					endOutline[m] = (PointF)endPoints[m];
				}
				GraphicsPath startCurve = new GraphicsPath();
				startCurve.AddCurve(startOutline);
				GraphicsPath endCurve = new GraphicsPath();
				endCurve.AddCurve(endOutline);
				// With rotation 0 the faces are drawn only as lines between their extreme points.
				// Otherwise a bar running right fills and outlines the end face and draws an arc
				// of the start face between its extreme angles. A bar running left fills and
				// outlines the start face and takes the arc from the end face, and a zero-length
				// bar shows only the start face.
				if (chart.Rotation == 0)
				{
					graphics.DrawLine(pen, startMin.X, startMin.Y, startMax.X, startMax.Y);
					graphics.DrawLine(pen, endMin.X, endMin.Y, endMax.X, endMax.Y);
				}
				else if (barLength > 0f)
				{
					using (Brush brush = BrushFactory.CreateShadedBrush(fill, GraphicsPathHelper.GetBounds(endCurve), 0.7f))
					{
						graphics.FillPath(brush, endCurve);
					}
					graphics.DrawPath(pen, endCurve);
					StackedChartRenderer.DrawArc(graphics, startMaxAngle, startMinAngle, startPoints, pen);
				}
				else if (barLength < 0f)
				{
					using (Brush brush = BrushFactory.CreateShadedBrush(fill, GraphicsPathHelper.GetBounds(endCurve), 0f))
					{
						graphics.FillPath(brush, startCurve);
					}
					graphics.DrawPath(pen, startCurve);
					StackedChartRenderer.DrawArc(graphics, startMaxAngle, startMinAngle, endPoints, pen);
				}
				else
				{
					using (Brush brush = BrushFactory.CreateShadedBrush(fill, GraphicsPathHelper.GetBounds(endCurve), 0.7f))
					{
						graphics.FillPath(brush, startCurve);
					}
					graphics.DrawPath(pen, startCurve);
				}
				// Two lines join the faces' topmost points and their lowest points, giving the
				// side its silhouette.
				if (barLength != 0f)
				{
					graphics.DrawLine(pen, startMin.X, startMin.Y, endMin.X, endMin.Y);
					graphics.DrawLine(pen, startMax.X, startMax.Y, endMax.X, endMax.Y);
				}
			}
		}

		/// <summary>
		/// Finds the points with the largest and smallest Y and their angle keys. PointF.Empty
		/// marks an unset result, so a result sitting at (0, 0) is treated as unset and replaced by
		/// the next point. Ties keep whichever point the table enumerates first, and Hashtable
		/// enumeration order is not defined.
		/// </summary>
		private static void GetExtremePoints(Hashtable htPoint, out PointF max, out PointF min, out int maxAngle, out int minAngle)
		{
			max = PointF.Empty;
			min = PointF.Empty;
			maxAngle = 0;
			minAngle = 0;
			IDictionaryEnumerator enumerator = htPoint.GetEnumerator();
			while (enumerator.MoveNext())
			{
				PointF current = (PointF)enumerator.Value;
				if (max == PointF.Empty || current.Y > max.Y)
				{
					max = current;
					maxAngle = (int)enumerator.Key;
				}
				if (min == PointF.Empty || current.Y < min.Y)
				{
					min = current;
					minAngle = (int)enumerator.Key;
				}
			}
		}
	}
}

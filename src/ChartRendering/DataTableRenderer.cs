/*
 * Measures and draws a chart's data table: a header row of category labels, optional multi-level
 * category labels, and one row per series with an optional legend key, the series name and each
 * point's value per column. The measuring methods must run before drawing: MeasureLegendSize
 * stores each series' entrySize and MeasureTableHeight stores the legend's category row height,
 * and DrawDataTable reads both to place rows and grid lines. Columns share the table width
 * equally, one per category, and every step mirrors its column order when the category axis plots
 * in reverse.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using App.Rendering;
using App.DrawingSurfaces;
using Aspose.Cells.Render;
using ChartRendering.Model;
using ChartRendering.Helpers;

namespace ChartRendering
{
	internal struct DataTableRenderer
	{
		/// <summary>
		/// Draws the whole table inside legend.drawBounds, with the series-name column placed to
		/// the left of those bounds. It reads series.entrySize and the category row height, so the
		/// measuring methods below must have run first for the same legend.
		/// </summary>
		internal static void DrawDataTable(IGraphicsContext graphics, ChartLegend legend, bool entryFlag)
		{
			// A hidden data table or a hidden plot area draws nothing and leaves the text
			// rendering hint untouched.
			if (!legend.Chart.IsDataTableShown || legend.Chart.GetPlotArea().IsHidden())
			{
				return;
			}
			Chart2 chart = legend.Chart;
			// Kept so the hint can be put back at the end; the chart's shared graphics is switched
			// to anti-aliased text only while drawing over a chart area with no fill.
			TextRenderingHint textRenderingHint = chart.GetGraphics().TextRenderingHint;
			if (chart.GetChartArea().GetFill().IsNoFill() && chart.GetGraphics().TextRenderingHint != TextRenderingHint.AntiAlias)
			{
				chart.GetGraphics().TextRenderingHint = TextRenderingHint.AntiAlias;
			}
			bool isPlotOrderReversed = chart.GetCategoryAxis().IsPlotOrderReversed;
			int x = legend.drawBounds.X;
			int y = legend.drawBounds.Y;
			int width = legend.drawBounds.Width;
			// The series block has the width of the name column and the summed heights of all
			// series rows, so tableHeight covers the header plus every row.
			Size headerSize = legend.GetSeriesBlockSize();
			int tableHeight = headerSize.Height + legend.GetHeaderHeight();
			MarkerPainter.FitLegendKeys(graphics, legend.Chart.GetDataTable());
			ArrayList entries = legend.LegendEntries.GetEntries(true, entryFlag);
			Rectangle tableRect = new Rectangle(x, y, width, tableHeight);
			// The series rectangle starts below the header and is widened leftward by the name
			// column, so its Left is x - headerSize.Width.
			Rectangle seriesRect = new Rectangle(x - headerSize.Width, y + legend.GetHeaderHeight(), width + headerSize.Width, headerSize.Height);
			if (legend.IsOutlineShown)
			{
				PenFactory.DrawWholePixelOutline(graphics, tableRect, legend.GetLine());
				PenFactory.DrawWholePixelOutline(graphics, seriesRect, legend.GetLine());
			}
			if (legend.HasHorizontalLines())
			{
				float lineY = (float)seriesRect.Top;
				// Draws Count - 1 separators, one under each row but the last. Each one moves down
				// by that row's entrySize height, the same step the series loop below uses, so
				// lines and rows stay aligned.
				for (int i = 0; i < entries.Count - 1; i++)
				{
					LegendEntry entry = (LegendEntry)entries[i];
					ChartSeries series = entry.GetSeries();
					float lineLeft = (float)seriesRect.Left;
					lineY += (float)series.entrySize.Height;
					float lineRight = (float)seriesRect.Right;
					float lineEndY = lineY;
					PenFactory.DrawLine(graphics, lineLeft, lineY, lineRight, lineEndY, legend.GetLine());
				}
			}
			int categoryCount = chart.GetSeries().GetCategoryCount();
			Font font = legend.Font;
			IDataPointList categories = chart.GetSeries().GetCategoryPoints();
			ArrayList categoryPoints = chart.GetSeries().GetCategories();
			using (Brush brush = new SolidBrush(legend.FontColor))
			{
				// Equal columns: a 300-pixel table with 4 categories gives 75-pixel columns, and
				// column j starts at x + 75 * j.
				float columnWidth = (float)width / (float)categoryCount;
				for (int j = 0; j < categoryCount; j++)
				{
					// Only the left edge of each column is drawn in the header row; the right
					// edges of the value rows are drawn in the series loop.
					if (legend.HasVerticalLines())
					{
						float lineX = (float)x + columnWidth * (float)j;
						float lineTop = (float)tableRect.Top;
						float lineEndX = lineX;
						float lineBottom = (float)(tableRect.Top + legend.GetCategoryRowHeight());
						PenFactory.DrawLine(graphics, lineX, lineTop, lineEndX, lineBottom, legend.GetLine());
					}
					int index = j;
					// With reversed plot order the columns read right to left: with 4 categories,
					// column 0 shows category 3.
					if (isPlotOrderReversed)
					{
						index = categoryCount - j - 1;
					}
					// Text stays empty when the index is outside both category lists.
					string text = "";
					// Flat category points are used only when there are no category levels;
					// otherwise the label comes from the GetCategories list, if the index lies in
					// it.
					if (index < categories.Count && chart.GetSeries().GetCategoryLevels() == null)
					{
						IDataPoint category = categories[index];
						text = DataLabelLayout.FormatValue(chart.GetOptions(), category.GetValue(), category.GetNumberFormat(), category.IsFormatLinked());
					}
					else if (index < categoryPoints.Count)
					{
						DataPoint point = (DataPoint)categoryPoints[index];
						text = DataLabelLayout.FormatValue(chart.GetOptions(), point.GetValue(), point.GetNumberFormat(), point.IsFormatLinked());
					}
					// The label sits below the vertical padding, centred across its column and
					// aligned to the top of the row.
					RectangleF textRect = new RectangleF((float)x + (float)j * columnWidth, (float)(y + legend.GetVerticalPadding()), columnWidth, (float)(legend.GetCategoryRowHeight() - legend.GetVerticalPadding()));
					StringFormat stringFormat = new StringFormat(StringFormat.GenericTypographic);
					stringFormat.LineAlignment = StringAlignment.Near;
					stringFormat.Alignment = StringAlignment.Center;
					graphics.DrawFormattedString(text, font, brush, textRect, stringFormat);
				}
				ArrayList[] levels = chart.GetSeries().GetCategoryLevels();
				// Multi-level labels are drawn only when at least one level exists and there is at
				// least one category.
				if (levels != null && levels.Length > 0 && chart.GetSeries().GetCategories().Count > 0)
				{
					ChartAxis axis = chart.GetCategoryAxis();
					float levelSpacing = (float)legend.GetVerticalPadding();
					ArrayList firstLevel = levels[0];
					DataPoint firstPoint = (DataPoint)firstLevel[0];
					string strValue = DataLabelLayout.FormatValue(chart.GetOptions(), firstPoint.GetValue(), firstPoint.GetNumberFormat(), firstPoint.IsFormatLinked());
					TextMetrics.MeasureTextWithinSize(axis.Chart.GetGraphics(), strValue, 0, font, new Size(width, legend.GetHeaderHeight()), TextPlacement.Center, TextPlacement.Center);
					float gridTop = (float)y;
					// With downward false and levelTop at the top of the series block,
					// DrawCategoryLevels stacks levels upward from the series block into the
					// header, drawing grid lines from the table's top edge.
					bool downward = false;
					float levelTop = (float)seriesRect.Top;
					float levelStart = 0f;
					// Reversed plot order starts level layout at the table's right edge and moves
					// left.
					if (!isPlotOrderReversed)
					{
						levelStart = (float)tableRect.Left;
					}
					else
					{
						levelStart = (float)tableRect.Right;
					}
					DataTableRenderer.DrawCategoryLevels(graphics, levels, levelStart, levelTop, levelSpacing, downward, axis, (double)columnWidth, legend, TextPlacement.Center, gridTop, tableRect, false);
				}
				float rowTop = (float)seriesRect.Top;
				for (int k = 0; k < entries.Count; k++)
				{
					LegendEntry entry = (LegendEntry)entries[k];
					ChartSeries series = entry.GetSeries();
					// Name text starts inside the row by the horizontal and vertical padding.
					PointF location = new PointF((float)(seriesRect.Left + legend.GetHorizontalPadding()), rowTop + (float)legend.GetVerticalPadding());
					float textWidth = (float)series.entrySize.Width;
					float textHeight = (float)series.entrySize.Height;
					// With keys shown, the key sits after the key margin and the name moves right
					// by margin plus key width, narrowing its box by the same amount.
					if (legend.ShowsLegendKeys())
					{
						RectangleF markerRect = new RectangleF((float)(seriesRect.Left + legend.GetKeyMargin()), rowTop + (float)legend.GetVerticalPadding(), (float)legend.GetKeyWidth(), legend.GetKeyHeight());
						DataTableRenderer.DrawLegendMarker(graphics, legend, markerRect, series);
						location.X += (float)(legend.GetKeyMargin() + legend.GetKeyWidth());
						textWidth -= (float)(legend.GetKeyMargin() + legend.GetKeyWidth());
					}
					string text = series.Name;
					RectangleF nameRect = new RectangleF(location.X, location.Y, textWidth, textHeight);
					StringFormat nameFormat = new StringFormat(StringFormat.GenericTypographic);
					graphics.DrawFormattedString(text, font, brush, nameRect, nameFormat);
					for (int l = 0; l < series.GetPoints().Count; l++)
					{
						// Draws each column's right edge except after the last point, where the
						// outline already closes the row.
						if (legend.HasVerticalLines() && l < series.GetPoints().Count - 1)
						{
							float lineX = (float)x + (float)(l + 1) * columnWidth;
							float lineEndX = lineX;
							float lineBottom = rowTop + (float)series.entrySize.Height;
							PenFactory.DrawLine(graphics, lineX, rowTop, lineEndX, lineBottom, legend.GetLine());
						}
						int pointIndex = l;
						// Same mirroring as the header: with 5 points, column 0 shows point 4.
						if (isPlotOrderReversed)
						{
							pointIndex = series.GetPoints().Count - 1 - l;
						}
						DataPoint2 point = series.GetPoints().GetPoint(pointIndex);
						// Blank points leave their cell empty but still get their grid line.
						if (!point.IsBlank())
						{
							string format = point.GetNumberFormat();
							bool sourceLinked = point.IsFormatLinked();
							text = DataLabelLayout.FormatValue(chart.GetOptions(), (object)point.YValue, format, sourceLinked);
							// Value cells are shrunk by the vertical padding top and bottom and
							// centred horizontally.
							RectangleF valueRect = new RectangleF((float)x + (float)l * columnWidth, rowTop + (float)legend.GetVerticalPadding(), columnWidth, (float)(series.entrySize.Height - 2 * legend.GetVerticalPadding()));
							StringFormat valueFormat = new StringFormat(StringFormat.GenericTypographic);
							valueFormat.Alignment = StringAlignment.Center;
							valueFormat.LineAlignment = StringAlignment.Near;
							graphics.DrawFormattedString(text, font, brush, valueRect, valueFormat);
						}
					}
					// Advances by the measured row height, matching the separator positions drawn
					// earlier.
					rowTop += (float)series.entrySize.Height;
				}
			}
			// The saved hint is restored only while the chart area still has no fill, mirroring
			// the condition that changed it.
			if (chart.GetChartArea().GetFill().IsNoFill() && chart.GetGraphics().TextRenderingHint != textRenderingHint)
			{
				chart.GetGraphics().TextRenderingHint = textRenderingHint;
			}
		}

		/// <summary>
		/// Draws the legend key for one series in the given box: a circle for bubble types, a line
		/// with an optional marker for line types, and a filled bar for everything else.
		/// </summary>
		internal static void DrawLegendMarker(IGraphicsContext graphics, ChartLegend legend, RectangleF bounds, ChartSeries series)
		{
			if (series.Type != ChartTypeChart.Bubble && series.Type != ChartTypeChart.Bubble3D)
			{
				if (series.IsLineType())
				{
					if (series.GetLine().IsVisible)
					{
						PenFactory.DrawLine(graphics, bounds.X, bounds.Y + bounds.Height / 2f, bounds.X + bounds.Width, bounds.Y + bounds.Height / 2f, series.GetLine());
					}
					// A line series with no marker style shows only the line.
					if (series.GetMarker().MarkerStyle == MarkerStyle.None)
					{
						return;
					}
					float centerX = bounds.X + bounds.Width / 2f;
					float centerY = bounds.Y + bounds.Height / 2f;
					float markerSize;
					// MarkerSize 0 takes a size from the key box height times
					// MarkerPainter.DefaultMarkerHeightRatio.
					if (series.GetMarker().MarkerSize == 0)
					{
						markerSize = bounds.Height * MarkerPainter.DefaultMarkerHeightRatio;
					}
					else
					{
						// Converts MarkerSize by 72 / dpiX and truncates: size 7 at 96 dpi gives
						// 504 / 96 = 5.25, so 5.
						int scaledSize = (int)((double)(series.Marker.MarkerSize * 72) / graphics.GetDpiX());
						// If the converted size fits the default height, MarkerSize itself is used
						// unchanged.
						if ((float)scaledSize <= bounds.Height * MarkerPainter.DefaultMarkerHeightRatio)
						{
							markerSize = (float)series.GetMarker().MarkerSize;
						}
						else
						{
							// Larger markers grow the default size by their share of the chart
							// area height, capped at 1, so a key marker never exceeds twice the
							// default.
							float ratio = scaledSize / series.Chart.GetChartArea().Height;
							if (ratio > 1f)
							{
								ratio = 1f;
							}
							markerSize = bounds.Height * MarkerPainter.DefaultMarkerHeightRatio * (1f + ratio);
							// Scales by dpiX / 72 and rounds: a default of 6 with ratio 0.5 gives
							// 9, then 9 * 96 / 72 = 12, plus 0.5 truncated to 12.
							markerSize = (float)((int)((double)markerSize * graphics.GetDpiX() / 72.0 + 0.5));
						}
					}
					MarkerPainter.DrawMarker(graphics, (double)centerX, (double)centerY, series.GetMarker(), (double)markerSize, true);
					return;
				}
				// Bars fill the key width and are vertically centred with the legend's bar height.
				float barHeight = (float)legend.GetBarHeight();
				RectangleF barRect = new RectangleF(bounds.X, bounds.Y + bounds.Height / 2f - barHeight / 2f, bounds.Width, barHeight);
				BrushFactory.FillRectangle(graphics, barRect, series.GetFill());
				PenFactory.DrawOutline(graphics, barRect, series.GetLine());
				return;
			}
			// Bubble keys are a square of bar height, left-aligned and vertically centred, filled
			// and outlined as an ellipse.
			float symbolSize = (float)legend.GetBarHeight();
			RectangleF symbolRect = new RectangleF(bounds.X, bounds.Y + (bounds.Height - symbolSize) / 2f, symbolSize, symbolSize);
			using (Brush brush = BrushFactory.CreateBrush(series.GetFill(), symbolRect))
			{
				graphics.FillEllipseInRect(brush, symbolRect);
			}
			using (Pen pen = PenFactory.CreatePen(series.GetLine()))
			{
				graphics.DrawEllipseInRect(pen, symbolRect);
			}
		}

		/// <summary>
		/// Draws multi-level category labels one level per pass, each group centred over the
		/// columns it spans, with optional grid lines at group edges. Each pass moves top_Y by the
		/// level's label height plus levelSpacing, upward when downward is false.
		/// </summary>
		private static void DrawCategoryLevels(IGraphicsContext graphics, ArrayList[] levels, float startX, float startY, float levelSpacing, bool downward, ChartAxis axis, double columnWidth, ChartLegend legend, TextPlacement verticalPlacement, float gridTop, Rectangle bounds, bool option)
		{
			Chart2 chart = legend.Chart;
			int pointIndex = 0;
			float top_Y = startY;
			// Labels are measured within one column width and half the table height.
			SizeF rectangleSize = new SizeF((float)columnWidth, (float)bounds.Height / 2f);
			for (int i = 0; i < levels.Length; i++)
			{
				IList level = levels[i];
				// One size serves the whole level, so every label in it shares the same box.
				Size size = DataTableRenderer.MeasureLabelBlock(graphics, level, pointIndex, legend, rectangleSize);
				float currentX = startX;
				for (int j = 0; j < level.Count; j++)
				{
					DataPoint point = (DataPoint)level[j];
					string text = DataLabelLayout.FormatValue(chart.GetOptions(), point.GetValue(), point.GetNumberFormat(), point.IsFormatLinked());
					// The span count times the column width gives the group's width and how far
					// currentX advances.
					int span = AxisScaleHelper.CountLowestCategories(point);
					float spanWidth = (float)((double)span * columnWidth);
					float labelX;
					if (!axis.IsPlotOrderReversed)
					{
						// Centres the label over the span: columns of 40 with span 3 give 120, so
						// from currentX 100 a 30-wide label starts at 100 + 60 - 15 = 145. In
						// reverse, currentX is the span's right edge.
						labelX = currentX + spanWidth / 2f - (float)(size.Width / 2);
					}
					else
					{
						labelX = currentX - spanWidth / 2f - (float)(size.Width / 2);
					}
					// Upward stacking places the label just above top_Y.
					float labelY = downward ? top_Y : (top_Y - (float)size.Height);
					RectangleF rect = new RectangleF(labelX, labelY, (float)size.Width, (float)size.Height);
					AxisScaleHelper.DrawCategoryLabel(graphics, Rectangle.Round(rect), text, pointIndex, legend.Font, legend.FontColor, TextPlacement.Center, verticalPlacement);
					if (axis.Chart.ChartDataTable.HasVerticalLines())
					{
						// Vertical line at the group's starting edge, from the table top down to
						// this level.
						PenFactory.DrawLine(graphics, currentX, gridTop, currentX, top_Y, legend.GetLine());
					}
					if (axis.Chart.ChartDataTable.HasVerticalLines())
					{
						// Child grid lines reach one level beyond this one: top_Y shifted by
						// spacing plus label height.
						float topPointY = top_Y;
						if (downward)
						{
							topPointY = top_Y + (levelSpacing + (float)size.Height);
						}
						else
						{
							topPointY = top_Y - (levelSpacing + (float)size.Height);
						}
						DataTableRenderer.DrawLevelGridLines(graphics, point.GetChildren(), currentX, gridTop, topPointY, downward, axis, columnWidth);
					}
					if (!axis.IsPlotOrderReversed)
					{
						currentX += spanWidth;
					}
					else
					{
						currentX -= spanWidth;
					}
				}
				// After the last group, one line closes the level's far edge.
				if (axis.Chart.ChartDataTable.HasVerticalLines())
				{
					PenFactory.DrawLine(graphics, currentX, gridTop, currentX, top_Y, legend.GetLine());
				}
				if (downward)
				{
					top_Y += levelSpacing + (float)size.Height;
				}
				else
				{
					top_Y -= levelSpacing + (float)size.Height;
				}
			}
		}

		/// <summary>
		/// Returns the widest width and the tallest height among the formatted labels, taken
		/// independently, so the result may match no single label; an empty list gives 0 by 0.
		/// </summary>
		internal static Size MeasureLabelBlock(IGraphicsContext graphics, IList points, int pointIndex, ChartLegend legend, SizeF availableSize)
		{
			int maxWidth = 0;
			int maxHeight = 0;
			for (int i = 0; i < points.Count; i++)
			{
				DataPoint point = (DataPoint)points[i];
				string strValue = DataLabelLayout.FormatValue(legend.Chart.GetOptions(), point.GetValue(), point.GetNumberFormat(), point.IsFormatLinked());
				Size size = TextMetrics.MeasureText(graphics, strValue, pointIndex, legend.Font, availableSize, TextPlacement.Center, TextPlacement.Center);
				if (size.Width > maxWidth)
				{
					maxWidth = size.Width;
				}
				if (size.Height > maxHeight)
				{
					maxHeight = size.Height;
				}
			}
			return new Size(maxWidth, maxHeight);
		}

		/// <summary>
		/// Draws a vertical line at the far edge of each child group, stepping by each child's
		/// span, using the chart walls' line instead of the legend line. The last line falls on the
		/// parent group's far edge.
		/// </summary>
		private static void DrawLevelGridLines(IGraphicsContext graphics, IDataPointList points, float startX, float top_Y, float bottomY, bool downward, ChartAxis axis, double columnWidth)
		{
			float currentX = startX;
			for (int i = 0; i < points.Count; i++)
			{
				DataPoint point = (DataPoint)(object)points[i];
				int span = AxisScaleHelper.CountLowestCategories(point);
				float spanWidth = (float)((double)span * columnWidth);
				if (!axis.IsPlotOrderReversed)
				{
					currentX += spanWidth;
				}
				else
				{
					currentX -= spanWidth;
				}
				PenFactory.DrawLine(graphics, currentX, top_Y, currentX, bottomY, axis.Chart.GetWalls().GetLine());
			}
		}

		/// <summary>
		/// Measures every series row and stores its rounded-up size in series.entrySize for
		/// DrawDataTable. Returns the widest row and the summed heights, or 0 by 0 when the data
		/// table is hidden.
		/// </summary>
		internal static Size MeasureLegendSize(IGraphicsContext graphics, ChartLegend legend, Rectangle bounds)
		{
			if (!legend.Chart.IsDataTableShown)
			{
				return new Size(0, 0);
			}
			// Names wrap within a third of the bounds in each dimension, truncated to whole
			// pixels.
			SizeF availableSize = new SizeF((float)((int)((double)bounds.Width / 3.0)), (float)((int)((double)bounds.Height / 3.0)));
			int markerWidth = legend.GetKeyWidth();
			// The key takes room from the wrap width here and is added back to the row width
			// below.
			if (legend.ShowsLegendKeys())
			{
				availableSize.Width -= (float)(legend.GetKeyMargin() + markerWidth);
			}
			SizeF totalSize = new SizeF(0f, 0f);
			LegendEntryCollection legendEntries = legend.LegendEntries;
			for (int i = 0; i < legendEntries.Count; i++)
			{
				LegendEntry entry = legendEntries.GetEntry(i);
				ChartSeries series = entry.GetSeries();
				string text = series.Name;
				SizeF entrySize = MathHelper.MeasureWrapped(graphics, text, legend.Font, availableSize);
				entrySize.Width += 2f * (float)legend.GetHorizontalPadding();
				// A 50 by 12 name with paddings of 2 and 3, key margin 4 and key width 10 gives 50
				// + 4 + 14 = 68 wide and 12 + 6 = 18 high.
				entrySize.Height += 2f * (float)legend.GetVerticalPadding();
				if (legend.ShowsLegendKeys())
				{
					entrySize.Width += (float)(legend.GetKeyMargin() + markerWidth);
				}
				series.entrySize = new Size(MathHelper.CeilingToInt(entrySize.Width), MathHelper.CeilingToInt(entrySize.Height));
				if (totalSize.Width < entrySize.Width)
				{
					totalSize.Width = entrySize.Width;
				}
				// Width is the maximum over rows, height the sum, each kept unrounded until the
				// final ceiling.
				totalSize.Height += entrySize.Height;
			}
			return new Size(MathHelper.CeilingToInt(totalSize.Width), MathHelper.CeilingToInt(totalSize.Height));
		}

		/// <summary>
		/// Computes the header height, the category row plus any level rows, and stores the
		/// category row height on the legend, which DrawDataTable later reads.
		/// </summary>
		internal static int MeasureTableHeight(IGraphicsContext graphics, ChartLegend legend, Rectangle bounds)
		{
			// The height of a single "a" serves as the line height for capping category labels at
			// two lines.
			Size charSize = TextMetrics.MeasureLine(graphics, "a", legend.Font);
			int height = 0;
			Font font = legend.Font;
			Chart2 chart = legend.Chart;
			ArrayList categoryPoints = chart.GetSeries().GetCategories();
			ArrayList[] levels = chart.GetSeries().GetCategoryLevels();
			// Each category gets an equal share of the width; labels wrap within that column and
			// half the bounds height.
			float columnWidth = (float)bounds.Width / (float)categoryPoints.Count;
			SizeF availableSize = new SizeF(columnWidth, (float)bounds.Height / 2f);
			Size labelSize = new Size(0, 0);
			if (categoryPoints.Count > 0)
			{
				for (int i = 0; i < categoryPoints.Count; i++)
				{
					DataPoint point = (DataPoint)categoryPoints[i];
					string strValue = DataLabelLayout.FormatValue(legend.Chart.GetOptions(), point.GetValue(), point.GetNumberFormat(), point.IsFormatLinked());
					Size size = TextMetrics.MeasureText(graphics, strValue, 0, font, availableSize, TextPlacement.Center, TextPlacement.Center);
					if (size.Width > labelSize.Width)
					{
						labelSize.Width = size.Width;
					}
					if (size.Height > labelSize.Height)
					{
						labelSize.Height = size.Height;
					}
				}
			}
			else
			{
				// With no categories, "123" stands in so the row still has a text height.
				labelSize = TextMetrics.MeasureText(graphics, "123", 0, font, availableSize, TextPlacement.Center, TextPlacement.Center);
			}
			// With a 10-pixel line, a 25-pixel label is cut to 20, giving a row of 20 plus twice
			// the vertical padding.
			if (labelSize.Height > charSize.Height * 2)
			{
				labelSize.Height = charSize.Height * 2;
			}
			legend.SetCategoryRowHeight(labelSize.Height + legend.GetVerticalPadding() * 2);
			height += legend.GetCategoryRowHeight();
			int levelsHeight = 0;
			// Each level adds one vertical padding plus its tallest label, matching the
			// levelSpacing step in DrawCategoryLevels: a 26-pixel row with two 12-pixel levels and
			// padding 3 totals 26 + 6 + 24 = 56.
			if (levels != null && levels.Length > 0 && categoryPoints.Count > 0)
			{
				height += legend.GetVerticalPadding() * levels.Length;
				for (int j = 0; j < levels.Length; j++)
				{
					IList level = levels[j];
					Size levelSize = DataTableRenderer.MeasureLabelBlock(graphics, level, 0, legend, availableSize);
					levelsHeight += levelSize.Height;
				}
			}
			return height + levelsHeight;
		}
	}
}

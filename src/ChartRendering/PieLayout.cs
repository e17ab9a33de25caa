/*
 * Lays out and draws a pie chart from the first series. RenderPie gathers each slice's color,
 * absolute value and label text, then shrinks the plot area through ResolvePieArea before
 * PieRenderer draws. ResolvePieArea places labels on a trial pie with LayoutLabels, which stores
 * each label rectangle in the data label's pieLabelBounds. On an auto-sized plot area,
 * MeasureLabelOverflow then reads those rectangles to inset the area. FitPieToBounds reshapes a
 * rectangle to the tilted pie's projected shape and records the depth ratio on the chart.
 */
using System;
using System.Collections;
using System.Drawing;
using App.Rendering;
using App.DrawingSurfaces;
using Aspose.Cells.Render;
using ChartRendering.Model;
using ChartRendering.Helpers;

namespace ChartRendering
{
	internal struct PieLayout
	{
		/// <summary>
		/// Applies only to 3-D pie types with a positive size. The margin grows with the chart's
		/// shorter side: a 300-pixel side gives 6 + 14 = 20, and a 70-pixel side gives 6. An
		/// auto-positioned plot area is inset by the margin here, and FitPieToBounds may inset by
		/// it again.
		/// </summary>
		internal static void InsetForPie3D(Chart2 chart, ref Rectangle bounds)
		{
			if (bounds.Width > 0 && bounds.Height > 0)
			{
				if (chart.Type == ChartTypeChart.Pie3D || chart.Type == ChartTypeChart.Pie3DExploded)
				{
					int minSide = chart.Width;
					if (chart.Height < minSide)
					{
						minSide = chart.Height;
					}
					int margin = 6 + MathHelper.CeilingToInt((float)(minSide - 70) * 14f / 230f);
					if (chart.GetPlotArea().IsAutoPosition())
					{
						bounds.X += margin;
						bounds.Y += margin;
						bounds.Width -= 2 * margin;
						bounds.Height -= 2 * margin;
					}
					PieLayout.FitPieToBounds(ref bounds, chart, margin);
				}
			}
		}

		/// <summary>
		/// The pie's projected height per unit width is sin(elevation) plus
		/// depthFactor*HeightPercent/100*cos(elevation), where depthFactor is 1/7 divided by
		/// cos(10°). For elevation 30° and HeightPercent 100 the factor is about 0.6256, so a width
		/// of 200 needs a height of about 125. If the rectangle is tall enough, it is inset by
		/// margin and its height is shrunk and centered. Otherwise its width is shrunk to fit the
		/// height and centered, with no margin.
		/// </summary>
		internal static void FitPieToBounds(ref Rectangle bounds, Chart2 chart, int margin)
		{
			double depthFactor = 0.14285714285714285 / Math.Cos(0.17453292519943295);
			double elevation = (double)chart.Elevation * Math.PI / 180.0;
			double fittedHeight = (double)bounds.Width * (Math.Sin(elevation) + depthFactor * (double)chart.HeightPercent / 100.0 * Math.Cos(elevation));
			double fittedWidth = (double)bounds.Height / (Math.Sin(elevation) + depthFactor * (double)chart.HeightPercent / 100.0 * Math.Cos(elevation));
			if (fittedHeight <= (double)bounds.Height)
			{
				bounds.X += margin;
				bounds.Y += margin;
				bounds.Width -= 2 * margin;
				bounds.Height -= 2 * margin;
				fittedHeight = (double)bounds.Width * (Math.Sin(elevation) + depthFactor * (double)chart.HeightPercent / 100.0 * Math.Cos(elevation));
				bounds.Y = MathHelper.RoundAwayFromZero((double)bounds.Y + (double)bounds.Height / 2.0 - fittedHeight / 2.0);
				bounds.Height = MathHelper.RoundAwayFromZero(fittedHeight);
			}
			else
			{
				bounds.X = MathHelper.RoundAwayFromZero((double)bounds.X + (double)bounds.Width / 2.0 - fittedWidth / 2.0);
				bounds.Width = MathHelper.RoundAwayFromZero(fittedWidth);
			}
			// The depth stored on the chart is the side wall's projected height divided by the
			// final height. For the example above this is about 25.1 / 125, roughly 0.20.
			double depthHeight = (double)bounds.Width * depthFactor * (double)chart.HeightPercent / 100.0 * Math.Cos(elevation);
			double depth = depthHeight / (double)bounds.Height;
			chart.SetPieDepth((float)depth);
		}

		/// <summary>
		/// Only the first series is drawn. Each point's fill foreground is overwritten with palette
		/// color i when IsColorVaried is set, otherwise with the series fill color.
		/// </summary>
		internal static void RenderPie(IGraphicsContext graphics, Chart2 chart)
		{
			ChartSeries series = (ChartSeries)chart.GetSeries().GetList()[0];
			DataPointCollection points = series.GetPoints();
			Color[] colors = new Color[points.Count];
			for (int i = 0; i < points.Count; i++)
			{
				DataPoint2 point = points.GetPoint(i);
				if (series.IsColorVaried)
				{
					point.GetFill().SetForegroundColor(chart.GetPalette(series.GetColorScheme()).GetColor(i));
				}
				else
				{
					point.GetFill().SetForegroundColor(series.GetFill().ForegroundColor);
				}
				colors[i] = point.GetFill().ForegroundColor;
			}
			double[] values = new double[points.Count];
			for (int j = 0; j < points.Count; j++)
			{
				DataPoint2 valuePoint = points.GetPoint(j);
				// Slices are sized by absolute values, so -5 and 5 give equal slices.
				values[j] = (double)Math.Abs(valuePoint.YValue);
			}
			string[] labels = new string[points.Count];
			double total = 0.0;
			// The total of absolute values turns each value into a fraction: values 1 and 3 give
			// 0.25 and 0.75.
			for (int k = 0; k < points.Count; k++)
			{
				total += Math.Abs(points[k].YValue);
			}
			for (int l = 0; l < points.Count; l++)
			{
				DataPoint2 labelPoint = points.GetPoint(l);
				double yvalue = labelPoint.YValue;
				double fraction = (double)Math.Abs(yvalue) / total;
				labels[l] = PieLayout.BuildLabelText(series, l, fraction);
			}
			Rectangle plotArea = chart.GetPlotArea().layoutBounds;
			// Exploded 3-D pies lose 5 pixels at the top and 5 at the bottom before the area is
			// resolved.
			if (chart.Type == ChartTypeChart.Pie3DExploded)
			{
				plotArea.Y += 5;
				plotArea.Height -= 10;
			}
			plotArea = PieLayout.ResolvePieArea(graphics, series, plotArea, values, colors, labels);
			// The resolved area is written back before DrawPlotArea, so the plot area is drawn
			// with the shrunken bounds.
			chart.GetPlotArea().layoutBounds = new Rectangle(plotArea.X, plotArea.Y, plotArea.Width, plotArea.Height);
			PlotAreaRenderer.DrawPlotArea(graphics, chart.GetPlotArea());
			// A new renderer is built on the final area, and its labels are laid out again. The
			// trial renderer in ResolvePieArea used the unshrunk bounds.
			PieRenderer pie = new PieRenderer((float)plotArea.X, (float)plotArea.Y, (float)plotArea.Width, (float)plotArea.Height, values, colors, chart.GetFirstSliceAngle(), labels, points);
			pie.LayOutLabels(series);
			pie.Draw(graphics);
			pie.DrawLabels(graphics);
		}

		/// <summary>
		/// Joins series name, category, value and percentage in that order, each only when the data
		/// label shows it. SeparatorValue is added only after non-empty text, so an empty first
		/// piece adds no separator. When the percentage is shown, the category and value use an
		/// empty number format. The percentage uses the label's format, or "0%" when that is empty.
		/// </summary>
		private static string BuildLabelText(ChartSeries series, int index, double fraction)
		{
			Chart2 chart = series.Chart;
			DataPoint2 point = series.GetPoints().GetPoint(index);
			ArrayList categoryPoints = chart.GetSeries().GetCategories();
			ChartAxis axis = chart.GetCategoryAxis();
			ChartRendering.Model.DataLabel label = point.GetDataLabel();
			bool formatFlag = label.IsFormatLinked();
			bool linkedSource = label.LinkedSource;
			string numberFormat = label.IsPercentageShown ? "" : label.GetNumberFormat();
			string percentFormat = (label.GetNumberFormat() == "") ? "0%" : label.GetNumberFormat();
			string name = series.Name;
			string categoryText = (index < axis.LabelValues.Count) ? DataLabelLayout.FormatValue(chart.GetOptions(), axis.LabelValues[index], numberFormat, formatFlag) : "";
			// With LinkedSource, the category is reformatted with the category point's own format
			// and linked flag, and only for an index inside both lists.
			if (linkedSource)
			{
				string categoryFormat = (index >= 0 && index < categoryPoints.Count) ? ((DataPoint)categoryPoints[index]).GetNumberFormat() : "";
				bool categoryFlag = index >= 0 && index < categoryPoints.Count && ((DataPoint)categoryPoints[index]).IsFormatLinked();
				categoryText = ((index >= 0 && index < axis.LabelValues.Count) ? DataLabelLayout.FormatValue(chart.GetOptions(), axis.LabelValues[index], categoryFormat, categoryFlag) : "");
			}
			string valueText = DataLabelLayout.FormatValue(chart.GetOptions(), point.YValue, numberFormat, formatFlag);
			// With LinkedSource, the value is reformatted with the data point's own number format
			// and linked flag.
			if (linkedSource)
			{
				valueText = DataLabelLayout.FormatValue(chart.GetOptions(), point.YValue, point.GetNumberFormat(), point.IsFormatLinked());
			}
			string percentText = DataLabelLayout.FormatValue(chart.GetOptions(), fraction, percentFormat, formatFlag);
			string separatorValue = label.SeparatorValue;
			string text = "";
			if (label.IsSeriesNameShown)
			{
				text += name;
			}
			if (label.IsCategoryNameShown)
			{
				if (text != "")
				{
					text += separatorValue;
				}
				text += categoryText;
			}
			if (label.IsValueShown)
			{
				if (text != "")
				{
					text += separatorValue;
				}
				text += valueText;
			}
			if (label.IsPercentageShown)
			{
				if (text != "")
				{
					text += separatorValue;
				}
				text += percentText;
			}
			return text;
		}

		/// <summary>
		/// Lays out labels on a trial renderer at the given bounds so each pieLabelBounds is set
		/// before overflow is measured. Without auto size the bounds are returned unchanged.
		/// </summary>
		internal static Rectangle ResolvePieArea(IGraphicsContext graphics, ChartSeries series, Rectangle bounds, double[] values, Color[] colors, string[] labels)
		{
			Chart2 chart = series.Chart;
			DataPointCollection points = series.GetPoints();
			PieRenderer pie = new PieRenderer((float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height, values, colors, chart.GetFirstSliceAngle(), labels, points);
			pie.LayOutLabels(series);
			Rectangle area = bounds;
			PieLayout.LayoutLabels(graphics, pie);
			if (series.Chart.GetPlotArea().IsAutoSize())
			{
				SizeF size = PieLayout.MeasureLabelOverflowInBounds(bounds, series);
				// Overflow is capped at 30% of each side and removed from both ends. A width of
				// 400 with 150 overflow is capped to 120, leaving X+120 and width 160.
				if (size.Width > (float)bounds.Width * 0.3f)
				{
					size.Width = (float)bounds.Width * 0.3f;
				}
				if (size.Height > (float)bounds.Height * 0.3f)
				{
					size.Height = (float)bounds.Height * 0.3f;
				}
				area.X = bounds.X + (int)size.Width;
				area.Width = bounds.Width - 2 * (int)size.Width;
				area.Y = bounds.Y + (int)size.Height;
				area.Height = bounds.Height - 2 * (int)size.Height;
				// FitPieToBounds runs here with margin 0 for any pie type. It reshapes the inset
				// area and sets the pie depth.
				PieLayout.FitPieToBounds(ref area, chart, 0);
			}
			return area;
		}

		/// <summary>
		/// For each slice label with text, measures the label and places its top-left corner from
		/// the point and angle returned by sliceLabel.vmethod_0. The rectangle is then stored in
		/// the data label's pieLabelBounds, and the returned list holds the same rectangles.
		/// </summary>
		private static ArrayList LayoutLabels(IGraphicsContext graphics, PieRenderer pie)
		{
			Chart2 chart = pie.GetSeries().Chart;
			double total = 0.0;
			foreach (double value in pie.Values)
			{
				total += (double)value;
			}
			ArrayList labelRects = new ArrayList();
			foreach (DataLabel sliceLabel in pie.GetSliceLabels())
			{
				if (sliceLabel != null && sliceLabel.Text.Length >= 1)
				{
					DataPoint2 point = sliceLabel.GetPoint();
					ChartSeries series = point.GetCollection().GetSeries();
					ChartRendering.Model.DataLabel label = point.GetDataLabel();
					double fraction;
					// With a zero total, every label is measured with fraction 0.01 instead of
					// dividing by zero.
					if (total == 0.0)
					{
						fraction = 0.01;
					}
					else
					{
						fraction = (double)Math.Abs(point.YValue) / total;
					}
					float width;
					// Text may wrap at 17.5% of the chart width when GetLine() is visible,
					// otherwise at 20%, whatever IsAutoSize returns.
					if (chart.GetPlotArea().IsAutoSize())
					{
						if (label.GetFrame().GetLine().IsVisible)
						{
							width = chart.Width * 0.175f;
						}
						else
						{
							width = chart.Width * 0.2f;
						}
					}
					else if (label.GetFrame().GetLine().IsVisible)
					{
						width = chart.Width * 0.175f;
					}
					else
					{
						width = chart.Width * 0.2f;
					}
					// The label height limit is the whole chart height.
					float height = chart.Height;
					SizeF sizeF = DataLabelLayout.MeasurePieLabel(graphics, chart.GetSeries(), series.Index, point.Index, fraction, width, height, 0.0);
					RectangleF labelRect = RectangleF.Empty;
					float angle;
					PointF pointF;
					switch (label.vmethod_0())
					{
					case LabelPosition.Center:
					{
						// Center labels are centered on the point taken at 0.25.
						pointF = sliceLabel.vmethod_0(0.25f, out angle);
						pointF.X -= sizeF.Width / 2f;
						pointF.Y -= sizeF.Height / 2f;
						break;
					}
					default:
					{
						// Horizontally, angles from 67.5 to 112.5 slide the label left by a
						// growing share, half its width at 90. From 112.5 to 247.5 the label sits
						// fully left, and from 247.5 to 292.5 it slides back, half its width at
						// 270.
						pointF = sliceLabel.vmethod_0(0.5f, out angle);
						if (angle > 67.5 && angle < 112.5)
						{
							pointF.X = (float)(pointF.X - (angle - 67.5) * sizeF.Width / 45.0);
						}
						else if (angle >= 112.5 && angle <= 247.5)
						{
							pointF.X -= sizeF.Width;
						}
						else if (angle > 247.5 && angle < 292.5)
						{
							pointF.X = (float)(pointF.X - sizeF.Width + (angle - 247.5) * sizeF.Width / 45.0);
						}
						// Vertically, angles from 0 to 180 move the label down by the slice depth.
						// From 180 to 225 it moves up by 0.5 to 1 of its height, from 225 to 315
						// by its full height, and from 315 to 360 by 1 down to 0.5.
						if (angle >= 0f && angle <= 180f)
						{
							pointF.Y += sliceLabel.GetSliceDepth();
						}
						else if (angle < 225f && angle > 180f)
						{
							pointF.Y -= (angle - 135f) * sizeF.Height / 90f;
						}
						else if (angle >= 225f && angle <= 315f)
						{
							pointF.Y -= sizeF.Height;
						}
						else if (angle > 315f && angle <= 360f)
						{
							pointF.Y -= sizeF.Height - (angle - 315f) * sizeF.Height / 90f;
						}
						break;
					}
					case LabelPosition.OutsideEnd:
					{
						pointF = sliceLabel.vmethod_0(0.5f, out angle);
						// On the right half, X drops by width*cos, and for angles 0 to 180, Y
						// drops by height*sin. At 45° each drops by about 0.71 of the label's
						// size.
						double radians = (double)angle * Math.PI / 180.0;
						if (angle > 270f || angle < 90f)
						{
							pointF.X -= (float)((double)sizeF.Width * Math.Cos(radians));
						}
						if (angle > 0f && angle < 180f)
						{
							pointF.Y -= (float)((double)sizeF.Height * Math.Sin(radians));
						}
						break;
					}
					}
					labelRect = new RectangleF(pointF, sizeF);
					label.pieLabelBounds = new RectangleF(labelRect.X, labelRect.Y, labelRect.Width, labelRect.Height);
					labelRects.Add(labelRect);
				}
			}
			return labelRects;
		}

		/// <summary>
		/// Returns the farthest any Automatic, Custom or BestFit label's pieLabelBounds sticks out
		/// past bounds. Left and right share Width, and top and bottom share Height. LayoutLabels
		/// must have set the rectangles first.
		/// </summary>
		private static SizeF MeasureLabelOverflow(RectangleF bounds, ChartSeries series)
		{
			SizeF result = new SizeF(0f, 0f);
			for (int i = 0; i < series.GetPoints().Count; i++)
			{
				DataPoint2 point = series.GetPoints().GetPoint(i);
				ChartRendering.Model.DataLabel label = point.GetDataLabel();
				if (label.vmethod_0() == LabelPosition.Automatic || label.vmethod_0() == LabelPosition.Custom || label.vmethod_0() == LabelPosition.BestFit)
				{
					PieLayout.ExtendOverflow(bounds, label.pieLabelBounds, ref result);
				}
			}
			return result;
		}

		private static SizeF MeasureLabelOverflowInBounds(Rectangle bounds, ChartSeries series)
		{
			RectangleF boundsF = new RectangleF((float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height);
			return PieLayout.MeasureLabelOverflow(boundsF, series);
		}

		/// <summary>
		/// Empty rectangles are ignored. With bounds spanning 0 to 100 and a label spanning 90 to
		/// 130, a right overflow of 30 replaces Width only if Width is smaller.
		/// </summary>
		private static void ExtendOverflow(RectangleF bounds, RectangleF labelRect, ref SizeF overflow)
		{
			if (!labelRect.IsEmpty)
			{
				if (labelRect.Left < bounds.Left)
				{
					float left = bounds.Left - labelRect.Left;
					if (left > overflow.Width)
					{
						overflow.Width = left;
					}
				}
				if (labelRect.Right > bounds.Right)
				{
					float right = labelRect.Right - bounds.Right;
					if (right > overflow.Width)
					{
						overflow.Width = right;
					}
				}
				if (labelRect.Top < bounds.Top)
				{
					float top = bounds.Top - labelRect.Top;
					if (top > overflow.Height)
					{
						overflow.Height = top;
					}
				}
				if (labelRect.Bottom > bounds.Bottom)
				{
					float bottom = labelRect.Bottom - bounds.Bottom;
					if (bottom > overflow.Height)
					{
						overflow.Height = bottom;
					}
				}
			}
		}
	}
}

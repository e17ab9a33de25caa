/*
 * Lays out and draws a 3D pie for a chart's first series. ApplyPie3DInset shrinks the plot area.
 * DrawPie gathers slice colors, absolute values and label text, then fits the bounds to the
 * chart's elevation and height percent through FitPie3DBounds. It draws with PieRenderer2 between
 * saving a graphics state and passing it to imethod_43. BuildLabelText joins the visible label
 * parts with the label's separator.
 */
using System;
using System.Drawing;

using App.Rendering;
using App.DrawingSurfaces;
using ns44;
using ChartRendering.Helpers;


namespace ChartRendering2
{
	internal struct Pie3DLayout
	{
		internal static void ApplyPie3DInset(ChartModel chart, ref Rectangle plotArea, ChartSeries series)
		{
			// Empty or inverted plot areas and charts other than Pie3D and Pie3DExploded are left
			// unchanged.
			if (plotArea.Width <= 0 || plotArea.Height <= 0)
			{
				return;
			}
			if (chart.Type != Aspose.Cells.Render.ChartTypeChart.Pie3D && chart.Type != Aspose.Cells.Render.ChartTypeChart.Pie3DExploded)
			{
				return;
			}
			if (chart.method_8().imethod_3())
			{
				// The 4-pixel inset on each side is written to plotArea before the label check, so
				// it stays even when the extra inset below is skipped.
				Rectangle inner = (plotArea = new Rectangle(plotArea.X + 4, plotArea.Y + 4, plotArea.Width - 8, plotArea.Height - 8));
				if (!series.method_37() || (series.method_2().vmethod_0() != LabelPosition.const_4 && (int)series.method_2().vmethod_0() != 0))
				{
					return;
				}
				// The extra inset per side is 6% of chart width and height, passed through
				// smethod_6; a 500-wide chart gives insetX 30, so the area loses 60 in width.
				int insetX = MathHelper.smethod_6(chart.Width / 100f * 6f);
				int insetY = MathHelper.smethod_6(chart.Height / 100f * 6f);
				plotArea = new Rectangle(inner.X + insetX, inner.Y + insetY, inner.Width - 2 * insetX, inner.Height - 2 * insetY);
			}
		}

		private static void FitPie3DBounds(ref Rectangle bounds, ChartModel chart)
		{
			// The margins are 3/400 of each dimension per side.
			int marginX = MathHelper.smethod_6(bounds.Width / 400f * 3f);
			int marginY = MathHelper.smethod_6(bounds.Height / 400f * 3f);
			bounds.X += marginX;
			bounds.Y += marginY;
			bounds.Width -= 2 * marginX;
			bounds.Height -= 2 * marginY;
			double depthFactor = 0.14285714285714285 / Math.Cos(0.17453292519943295);
			double elevation = (double)chart.Elevation * Math.PI / 180.0;
			// The vertical extent needed for the current width is the width times sin(elevation)
			// plus the depth term times cos(elevation); dividing the height by that same sum gives
			// the width the current height allows.
			double fittedHeight = (double)bounds.Width * (Math.Sin(elevation) + depthFactor * (double)chart.HeightPercent / 100.0 * Math.Cos(elevation));
			double fittedWidth = (double)bounds.Height / (Math.Sin(elevation) + depthFactor * (double)chart.HeightPercent / 100.0 * Math.Cos(elevation));
			// If the needed height fits, the box keeps its width and is centered vertically;
			// otherwise it keeps its height and is narrowed and centered horizontally.
			if (fittedHeight <= (double)bounds.Height)
			{
				bounds.Y = MathHelper.smethod_8(bounds.Y + bounds.Height / 2f - fittedHeight / 2.0);
				bounds.Height = MathHelper.smethod_8(fittedHeight);
			}
			else
			{
				bounds.X = MathHelper.smethod_8(bounds.X + bounds.Width / 2f - fittedWidth / 2.0);
				bounds.Width = MathHelper.smethod_8(fittedWidth);
			}
			double depth = (double)bounds.Width * depthFactor * (double)chart.HeightPercent / 100.0 * Math.Cos(elevation);
			// The depth is stored as a ratio of the final height through method_26.
			float depthRatio = (float)(depth / (double)bounds.Height);
			chart.method_26(depthRatio);
		}

		internal static void DrawPie(IGraphicsContext graphics, ChartModel chart)
		{
			// Only the first series in method_16() is drawn.
			ChartSeries series = (ChartSeries)chart.method_7().method_16()[0];
			DataPointCollection points = series.method_9();
			Color[] sliceColors = new Color[points.Count];
			Color[] palette = chart.method_16().method_0().method_4(chart.imethod_9(), points.Count);
			for (int i = 0; i < points.Count; i++)
			{
				DataPoint point = points.method_1(i);
				if (series.IsColorVaried)
				{
					// The chosen color is written onto the point's format and then read back, so
					// sliceColors matches what the point now holds.
					point.method_3().method_5(palette[i]);
				}
				else
				{
					point.method_3().method_5(series.method_6().ForegroundColor);
				}
				sliceColors[i] = point.method_3().ForegroundColor;
			}
			double[] values = new double[points.Count];
			for (int j = 0; j < points.Count; j++)
			{
				DataPoint point = points.method_1(j);
				// Absolute values make negative points count as positive slices.
				values[j] = Math.Abs(point.YValue);
			}
			string[] labels = new string[points.Count];
			double total = 0.0;
			for (int k = 0; k < points.Count; k++)
			{
				total += Math.Abs(points[k].YValue);
			}
			// When every value is zero, nothing is drawn and the graphics state is never saved or
			// changed.
			if (total == 0.0)
			{
				return;
			}
			for (int l = 0; l < points.Count; l++)
			{
				DataPoint point = points.method_1(l);
				double value = Math.Abs(point.YValue);
				double percentage = 0.0;
				if (total != 0.0)
				{
					percentage = value / total;
				}
				labels[l] = BuildLabelText(series, l, percentage);
			}
			Rectangle bounds = chart.method_8().rectangle_1;
			FitPie3DBounds(ref bounds, chart);
			// The smoothing change happens after the save, and the saved state is passed to
			// imethod_43 once the renderer is disposed.
			System.Drawing.Drawing2D.GraphicsState state = graphics.Save();
			graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			using (PieRenderer2 renderer = new PieRenderer2(bounds.X, bounds.Y, bounds.Width, bounds.Height, values, sliceColors, chart.method_25(), labels, points))
			{
				renderer.method_2(series);
				renderer.Draw(graphics);
				renderer.vmethod_0(graphics);
			}
			graphics.imethod_43(state);
		}

		private static string BuildLabelText(ChartSeries series, int index, double percentage)
		{
			ChartModel chart = series.Chart;
			DataPoint point = series.method_9().method_1(index);
			System.Collections.ArrayList linkedCategories = chart.method_7().method_0();
			ChartAxis axis = chart.method_1();
			DataLabel label = point.method_6();
			bool isFormatLinked = label.vmethod_1();
			bool linkedSource = label.LinkedSource;
			// When the percentage is shown, the value format is blanked; the percentage uses the
			// label's format, or "0%" when that format is empty.
			string valueFormat = label.IsPercentageShown ? "" : label.imethod_3();
			string percentFormat = ((label.imethod_3() == "") ? "0%" : label.imethod_3());
			string name = series.Name;
			// An index past the axis category list yields empty category text.
			string categoryText = ((index >= axis.arrayList_1.Count) ? "" : LabelLayout.smethod_3(chart.vmethod_2(), axis.arrayList_1[index], valueFormat, isFormatLinked));
			// For linked-source labels, each category is reformatted with that category's own
			// format, and the value uses the point's own format and link flag.
			if (linkedSource)
			{
				string categoryFormat = ((index < 0 || index >= linkedCategories.Count) ? "" : ((LinkedValue)linkedCategories[index]).imethod_3());
				bool isCategoryFormatLinked = index >= 0 && index < linkedCategories.Count && ((LinkedValue)linkedCategories[index]).imethod_1();
				categoryText = ((index >= axis.arrayList_1.Count || index < 0) ? "" : LabelLayout.smethod_3(chart.vmethod_2(), axis.arrayList_1[index], categoryFormat, isCategoryFormatLinked));
			}
			string valueText = LabelLayout.smethod_3(chart.vmethod_2(), point.YValue, valueFormat, isFormatLinked);
			if (linkedSource)
			{
				valueText = LabelLayout.smethod_3(chart.vmethod_2(), point.YValue, point.vmethod_6(), point.vmethod_7());
			}
			string percentText = LabelLayout.smethod_3(chart.vmethod_2(), percentage, percentFormat, isFormatLinked);
			string separatorValue = label.SeparatorValue;
			Font font = label.method_0().Font;
			int rotation = label.Rotation;
			var textHorizontalAlignment = label.TextHorizontalAlignment;
			var textVerticalAlignment = label.TextVerticalAlignment;
			// Parts are appended in order: series name, category, value, percentage. A separator
			// goes in only when text already exists, so name "S", category "A" and value "5" with
			// ", " give "S, A, 5".
			string result = "";
			if (label.IsSeriesNameShown)
			{
				result += name;
			}
			if (label.IsCategoryNameShown)
			{
				if (result != "")
				{
					result += separatorValue;
				}
				result += categoryText;
			}
			if (label.IsValueShown)
			{
				if (result != "")
				{
					result += separatorValue;
				}
				result += valueText;
			}
			if (label.IsPercentageShown)
			{
				if (result != "")
				{
					result += separatorValue;
				}
				result += percentText;
			}
			return result;
		}
	}
}

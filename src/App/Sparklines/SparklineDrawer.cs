using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Aspose.Cells.Charts;
using App.DrawingSurfaces;

namespace App.Sparklines
{
	/// <summary>
	/// Draws one sparkline's values in a box of the given pixels, 2 pixels in from its edges: a
	/// line through the values (Line), a column from zero to each value
	/// (Column), or an upward bar for each positive and a red downward bar for each negative
	/// value (Stacked). A value that is NaN is left out (a line breaks there).
	/// </summary>
	internal class SparklineDrawer
	{
		private const float Margin = 2f;

		private static readonly Color SeriesColor = Color.FromArgb(0x37, 0x60, 0x92);

		private static readonly Color NegativeColor = Color.FromArgb(0xD0, 0x00, 0x00);

		private SparklineGroup group;

		private double[] values;

		private int width;

		private int height;

		private IGraphicsContext host;

		internal SparklineDrawer(SparklineGroup group, double[] values, int width, int height, IGraphicsContext host)
		{
			this.group = group;
			this.values = values;
			this.width = width;
			this.height = height;
			this.host = host;
		}

		internal void Draw()
		{
			double min = double.MaxValue;
			double max = double.MinValue;
			foreach (double value in this.values)
			{
				if (!double.IsNaN(value))
				{
					min = Math.Min(min, value);
					max = Math.Max(max, value);
				}
			}
			float plotWidth = this.width - 2f * Margin;
			float plotHeight = this.height - 2f * Margin;
			if (min > max || plotWidth <= 0f || plotHeight <= 0f)
			{
				return;
			}
			int count = this.values.Length;
			if (this.group.Type == SparklineType.Line)
			{
				this.DrawLine(min, max, plotWidth, plotHeight);
				return;
			}
			float slot = plotWidth / count;
			float barWidth = Math.Max(1f, slot * 0.8f);
			Brush brush = new SolidBrush(SeriesColor);
			Brush negativeBrush = new SolidBrush(NegativeColor);
			for (int i = 0; i < count; i++)
			{
				double value = this.values[i];
				if (double.IsNaN(value))
				{
					continue;
				}
				float x = Margin + i * slot + (slot - barWidth) / 2f;
				if (this.group.Type == SparklineType.Stacked)
				{
					float half = plotHeight / 2f;
					if (value > 0)
					{
						this.host.FillRectangle(brush, x, Margin, barWidth, half);
					}
					else if (value < 0)
					{
						this.host.FillRectangle(negativeBrush, x, Margin + half, barWidth, half);
					}
					continue;
				}
				double low = Math.Min(0, min);
				double high = Math.Max(0, max);
				float top = this.ToY(value, low, high, plotHeight);
				float bottom = this.ToY(0, low, high, plotHeight);
				this.host.FillRectangle(brush, x, Math.Min(top, bottom), barWidth, Math.Max(1f, Math.Abs(bottom - top)));
			}
		}

		private void DrawLine(double min, double max, float plotWidth, float plotHeight)
		{
			int count = this.values.Length;
			Pen pen = new Pen(SeriesColor, 1.5f);
			GraphicsState state = this.host.Save();
			this.host.SmoothingMode = SmoothingMode.AntiAlias;
			PointF? last = null;
			for (int i = 0; i < count; i++)
			{
				if (double.IsNaN(this.values[i]))
				{
					last = null;
					continue;
				}
				float x = Margin + ((count == 1) ? plotWidth / 2f : i * plotWidth / (count - 1));
				PointF point = new PointF(x, this.ToY(this.values[i], min, max, plotHeight));
				if (last.HasValue)
				{
					this.host.DrawLineBetween(pen, last.Value, point);
				}
				last = point;
			}
			this.host.Restore(state);
		}

		/// <summary>
		/// The y of value when low sits at the bottom of the plot and high at its top; all in the
		/// middle when they are equal.
		/// </summary>
		private float ToY(double value, double low, double high, float plotHeight)
		{
			if (high <= low)
			{
				return Margin + plotHeight / 2f;
			}
			return Margin + (float)((high - value) / (high - low)) * plotHeight;
		}
	}
}

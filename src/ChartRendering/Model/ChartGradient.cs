using System.Drawing;
using System.Drawing.Drawing2D;
using App.Rendering;

namespace ChartRendering.Model
{
	/// <summary>
	/// A two-colour gradient fill: linear at an angle, or from the centre of a path outwards.
	/// </summary>
	internal class ChartGradient
	{
		private GradientFillKind kind;

		private Color color1;

		private Color color2;

		private float angle;

		internal ChartGradient(GradientFillKind kind, Color color1, Color color2, float angle)
		{
			this.kind = kind;
			this.color1 = color1;
			this.color2 = color2;
			this.angle = angle;
		}

		/// <summary>
		/// A brush over the path's bounds. useBackground starts from the second colour; scale
		/// multiplies each RGB channel (0.5 halves it), as the shaded faces of 3-D charts need.
		/// </summary>
		internal Brush CreateBrush(GraphicsPath path, bool useBackground, float scale)
		{
			Color start = Scale(useBackground ? this.color2 : this.color1, scale);
			Color end = Scale(useBackground ? this.color1 : this.color2, scale);
			if (this.kind == GradientFillKind.Linear)
			{
				RectangleF bounds = path.GetBounds();
				// A brush over an empty rectangle cannot be made; one pixel is the least it takes.
				bounds.Width = System.Math.Max(bounds.Width, 1f);
				bounds.Height = System.Math.Max(bounds.Height, 1f);
				return new LinearGradientBrush(bounds, start, end, this.angle);
			}
			PathGradientBrush brush = new PathGradientBrush(path);
			brush.CenterColor = start;
			brush.SurroundColors = new Color[] { end };
			return brush;
		}

		private static Color Scale(Color color, float scale)
		{
			return Color.FromArgb(color.A, Clamp(color.R * scale), Clamp(color.G * scale), Clamp(color.B * scale));
		}

		private static int Clamp(float value)
		{
			return value < 0f ? 0 : (value > 255f ? 255 : (int)value);
		}
	}
}

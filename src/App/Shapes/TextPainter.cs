using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	/// <summary>
	/// Paints WordArt text as outlined glyph paths: a fill brush, an outline colour and width, and
	/// an optional shadow drawn first at an offset.
	/// </summary>
	internal class TextPainter
	{
		/// <summary>
		/// Sets a solid fill colour with the outline.
		/// </summary>
		internal virtual void SetColorAndOutline(Color fillColor, Color outlineColor, int outlineWidth)
		{
			this.SetBrushAndOutline(new SolidBrush(fillColor), outlineColor, outlineWidth);
		}

		internal virtual void SetBrushAndOutline(Brush fillBrush, Color outlineColor, int outlineWidth)
		{
			this.fillBrush = fillBrush;
			this.outlineColor = outlineColor;
			this.outlineWidth = outlineWidth;
		}

		/// <summary>
		/// Clears the shadow settings before new ones are given.
		/// </summary>
		internal virtual void ClearShadow()
		{
			this.shadowColor = Color.Empty;
			this.shadowDistance = 0;
			this.shadowOffset = Point.Empty;
		}

		internal virtual void SetShadowEnabled(bool value)
		{
			this.shadow = value;
		}

		internal void SetShadow(Color color, int distance, Point offset)
		{
			this.shadowColor = color;
			this.shadowDistance = distance;
			this.shadowOffset = offset;
		}

		/// <summary>
		/// Draws the text at origin: the shadow, then the fill, then the outline.
		/// </summary>
		internal virtual void DrawText(IGraphicsContext graphics, FontFamily family, FontStyle style, double size, string text, Point origin, StringFormat format)
		{
			if (text == null || text == "")
			{
				return;
			}
			GraphicsPath path = CreatePath(family, style, size, text, origin, format);
			if (this.shadow)
			{
				GraphicsPath shadowPath = (GraphicsPath)path.Clone();
				Matrix matrix = new Matrix();
				matrix.Translate((float)(this.shadowOffset.X + this.shadowDistance), (float)(this.shadowOffset.Y + this.shadowDistance));
				shadowPath.Transform(matrix);
				graphics.FillPath(new SolidBrush(this.shadowColor), shadowPath);
			}
			if (this.fillBrush != null)
			{
				graphics.FillPath(this.fillBrush, path);
			}
			if (this.outlineWidth > 0)
			{
				graphics.DrawPath(new Pen(this.outlineColor, (float)this.outlineWidth), path);
			}
		}

		/// <summary>
		/// Measures the text as DrawText would draw it: width and height of its glyph outline,
		/// from the origin.
		/// </summary>
		internal virtual void MeasureText(IGraphicsContext graphics, FontFamily family, FontStyle style, double size, string text, Point origin, StringFormat format, ref float width, ref float height)
		{
			if (text == null || text == "")
			{
				width = 0f;
				height = 0f;
				return;
			}
			RectangleF bounds = CreatePath(family, style, size, text, origin, format).GetBounds();
			width = bounds.Right - (float)origin.X;
			height = bounds.Bottom - (float)origin.Y;
		}

		private static GraphicsPath CreatePath(FontFamily family, FontStyle style, double size, string text, Point origin, StringFormat format)
		{
			GraphicsPath path = new GraphicsPath();
			path.AddString(text, family, (int)style, (float)size, origin, format);
			return path;
		}

		private Brush fillBrush;

		private Color outlineColor;

		private int outlineWidth;

		private bool shadow;

		private Color shadowColor;

		private int shadowDistance;

		private Point shadowOffset;
	}
}

using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
using App.Shapes;

namespace Shapes
{
	/// <summary>
	/// Brushes, pens, text and turned bounds of the legacy drawing shapes, made from a shape's
	/// fill, line and font the way the preset painters make them.
	/// </summary>
	internal class GeometryHelper
	{
		internal static Brush CreateFillBrush(ShapeFill fill, GraphicsPath path)
		{
			return ShapeRenderer3.CreatePathFillBrush(fill, path);
		}

		internal static Brush CreateFillBrush(ShapeFill fill, RectangleF bounds)
		{
			return ShapeRenderer3.CreateSolidOrFillBrush(fill, bounds);
		}

		/// <summary>
		/// A plain colour fill darkened or lightened: each channel plus offset, times factor.
		/// </summary>
		internal static Brush CreateShadedBrush(ShapeFill fill, GraphicsPath path, float factor, float offset)
		{
			return ShapeRenderer3.CreateFillBrush(fill, path.GetBounds(), factor, offset);
		}

		internal static Brush CreateShadedBrush(ShapeFill fill, RectangleF bounds, float factor, float offset)
		{
			return ShapeRenderer3.CreateFillBrush(fill, bounds, factor, offset);
		}

		internal static Pen CreateLinePen(LineFormat line)
		{
			return ShapeRenderer3.CreateLinePen(line);
		}

		/// <summary>
		/// The text indent for a font: a quarter of its size.
		/// </summary>
		internal static float GetTextIndent(Font font)
		{
			return ShapeRenderer3.GetFontScaleFactor(font);
		}

		/// <summary>
		/// Draws text wrapped in rect. Upward and downward text is turned a quarter about the
		/// centre of rect and laid out in the turned box.
		/// </summary>
		internal static void DrawText(IGraphicsContext graphics, ShapeInfo shape, RectangleF rect, string text, TextOrientation orientation, Font font, Color color, TextAlignment alignment, TextAlignment lineAlignment)
		{
			if (string.IsNullOrEmpty(text) || text.Equals("\n") || font == null)
			{
				return;
			}
			GraphicsState state = graphics.Save();
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			float angle = 0f;
			if (orientation == TextOrientation.Upward)
			{
				angle = -90f;
			}
			else if (orientation == TextOrientation.Downward)
			{
				angle = 90f;
			}
			if (angle != 0f)
			{
				float centerX = rect.X + rect.Width / 2f;
				float centerY = rect.Y + rect.Height / 2f;
				graphics.TranslateTransform(centerX, centerY);
				graphics.RotateTransform(angle);
				graphics.TranslateTransform(-centerX, -centerY);
				rect = new RectangleF(centerX - rect.Height / 2f, centerY - rect.Width / 2f, rect.Height, rect.Width);
			}
			ShapeRenderer3.DrawWrappedText(graphics, text, font, color, rect.X, rect.Y, rect.Width, rect.Height, alignment, lineAlignment, TextDirection.LeftToRight);
			graphics.Restore(state);
		}

		/// <summary>
		/// The box that holds rect turned by angle degrees about its centre; a quarter turn swaps
		/// its width and height.
		/// </summary>
		internal static RectangleF RotateRectangle(RectangleF rect, int angle)
		{
			PointF[] corners = new PointF[]
			{
				new PointF(rect.Left, rect.Top),
				new PointF(rect.Right, rect.Top),
				new PointF(rect.Right, rect.Bottom),
				new PointF(rect.Left, rect.Bottom)
			};
			return GetRotatedBounds(corners, new PointF(rect.X + rect.Width / 2f, rect.Y + rect.Height / 2f), angle);
		}

		/// <summary>
		/// The points of list (PointF) as an array, without null entries.
		/// </summary>
		internal static PointF[] ToPointArray(ArrayList list)
		{
			return ShapeRenderer3.ToPointArray(list);
		}

		/// <summary>
		/// The bounds of polygon turned by rotation degrees clockwise about center.
		/// </summary>
		internal static RectangleF GetRotatedBounds(PointF[] polygon, PointF center, int rotation)
		{
			PointF[] points = (PointF[])polygon.Clone();
			using (Matrix matrix = new Matrix())
			{
				matrix.RotateAt(rotation, center);
				matrix.TransformPoints(points);
			}
			float left = points[0].X;
			float top = points[0].Y;
			float right = left;
			float bottom = top;
			foreach (PointF point in points)
			{
				left = System.Math.Min(left, point.X);
				top = System.Math.Min(top, point.Y);
				right = System.Math.Max(right, point.X);
				bottom = System.Math.Max(bottom, point.Y);
			}
			return RectangleF.FromLTRB(left, top, right, bottom);
		}
	}
}

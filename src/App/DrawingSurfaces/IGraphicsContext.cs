using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace App.DrawingSurfaces
{
	/// <summary>
	/// The drawing surface charts, shapes and pages draw on. Its members follow
	/// System.Drawing.Graphics; an implementer decides where the drawing goes (a bitmap, a
	/// metafile) and DrawToStream/DrawToBitmap have the sink draw and hand the result over.
	/// </summary>
	internal interface IGraphicsContext
	{
		/// <summary>
		/// Sets the measurer that MeasureString and the text helpers use.
		/// </summary>
		void SetTextMeasurer(ITextMeasurer measurer);

		/// <summary>
		/// Has the sink draw on this context, then writes the image to the stream in the
		/// context's format.
		/// </summary>
		void DrawToStream();

		/// <summary>
		/// Has the sink draw on this context and returns the drawn bitmap.
		/// </summary>
		Bitmap DrawToBitmap();

		void DrawArcInRect(Pen pen, RectangleF rect, float startAngle, float sweepAngle);

		void DrawArc(Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle);

		void DrawCurve(Pen pen, PointF[] points, float tension);

		void DrawCurveSegments(Pen pen, PointF[] points, int offset, int numberOfSegments, float tension);

		void DrawEllipseInRect(Pen pen, RectangleF rect);

		void DrawEllipse(Pen pen, float x, float y, float width, float height);

		void DrawImage(Image image, float x, float y, float width, float height);

		void DrawImagePart(Image image, RectangleF destRect, RectangleF srcRect, GraphicsUnit srcUnit);

		void DrawLineBetween(Pen pen, PointF pt1, PointF pt2);

		void DrawLine(Pen pen, float x1, float y1, float x2, float y2);

		void DrawPath(Pen pen, GraphicsPath path);

		void DrawPie(Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle);

		void DrawPolygon(Pen pen, PointF[] points);

		void DrawRectInt(Pen pen, Rectangle rect);

		void DrawRectangleInt(Pen pen, int x, int y, int width, int height);

		void DrawRectangle(Pen pen, float x, float y, float width, float height);

		void DrawStringInRect(string s, Font font, Brush brush, RectangleF layoutRectangle);

		void DrawString(string s, Font font, Brush brush, float x, float y);

		void DrawFormattedString(string s, Font font, Brush brush, RectangleF layoutRectangle, StringFormat format);

		void DrawFormattedStringInt(string s, Font font, Brush brush, Rectangle layoutRectangle, StringFormat format);

		void FillEllipseInRect(Brush brush, RectangleF rect);

		void FillEllipse(Brush brush, float x, float y, float width, float height);

		void FillPath(Brush brush, GraphicsPath path);

		void FillPie(Brush brush, float x, float y, float width, float height, float startAngle, float sweepAngle);

		void FillPolygon(Brush brush, PointF[] points);

		void FillRectInt(Brush brush, Rectangle rect);

		void FillRect(Brush brush, RectangleF rect);

		void FillRectangle(Brush brush, float x, float y, float width, float height);

		SizeF MeasureString(string text, Font font);

		SizeF MeasureStringInArea(string text, Font font, SizeF layoutArea, StringFormat format);

		SizeF MeasureString(string text, Font font, int width, StringFormat format);

		void Restore(GraphicsState state);

		void RotateTransform(float angle);

		void SetClipInt(Rectangle rect);

		void SetClip(RectangleF rect);

		void TranslateTransform(float dx, float dy);

		/// <summary>
		/// The bounds of the current clip.
		/// </summary>
		RectangleF GetClipBounds();

		/// <summary>
		/// The horizontal resolution in dots per inch.
		/// </summary>
		float GetDpiX();

		GraphicsUnit GetPageUnit();

		/// <summary>
		/// A copy of the current world transform.
		/// </summary>
		Matrix GetTransform();

		/// <summary>
		/// Replaces the world transform.
		/// </summary>
		void SetTransform(Matrix matrix);

		GraphicsState Save();

		void ResetTransform();

		void MultiplyTransform(Matrix matrix);

		SmoothingMode SmoothingMode { get; set; }

		TextRenderingHint TextRenderingHint { get; set; }
	}
}

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace App.DrawingSurfaces
{
	/// <summary>
	/// The drawing surface charts, shapes and pages draw on. Its members follow
	/// System.Drawing.Graphics; an implementer decides where the drawing goes (a bitmap, a
	/// metafile) and imethod_2/imethod_3 have the sink draw and hand the result over.
	/// </summary>
	internal interface IGraphicsContext
	{
		/// <summary>
		/// Sets the measurer that MeasureString and the text helpers use.
		/// </summary>
		void imethod_1(ITextMeasurer measurer);

		/// <summary>
		/// Has the sink draw on this context, then writes the image to the stream in the
		/// context's format.
		/// </summary>
		void imethod_2();

		/// <summary>
		/// Has the sink draw on this context and returns the drawn bitmap.
		/// </summary>
		Bitmap imethod_3();

		void imethod_4(Pen pen, RectangleF rect, float startAngle, float sweepAngle);

		void imethod_5(Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle);

		void imethod_7(Pen pen, PointF[] points, float tension);

		void imethod_8(Pen pen, PointF[] points, int offset, int numberOfSegments, float tension);

		void imethod_9(Pen pen, RectangleF rect);

		void imethod_10(Pen pen, float x, float y, float width, float height);

		void imethod_12(Image image, float x, float y, float width, float height);

		void imethod_14(Image image, RectangleF destRect, RectangleF srcRect, GraphicsUnit srcUnit);

		void imethod_15(Pen pen, PointF pt1, PointF pt2);

		void imethod_16(Pen pen, float x1, float y1, float x2, float y2);

		void imethod_18(Pen pen, GraphicsPath path);

		void imethod_19(Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle);

		void imethod_20(Pen pen, PointF[] points);

		void imethod_21(Pen pen, Rectangle rect);

		void imethod_22(Pen pen, int x, int y, int width, int height);

		void imethod_23(Pen pen, float x, float y, float width, float height);

		void imethod_25(string s, Font font, Brush brush, RectangleF layoutRectangle);

		void DrawString(string s, Font font, Brush brush, float x, float y);

		void imethod_27(string s, Font font, Brush brush, RectangleF layoutRectangle, StringFormat format);

		void imethod_28(string s, Font font, Brush brush, Rectangle layoutRectangle, StringFormat format);

		void imethod_31(Brush brush, RectangleF rect);

		void imethod_32(Brush brush, float x, float y, float width, float height);

		void imethod_33(Brush brush, GraphicsPath path);

		void imethod_34(Brush brush, float x, float y, float width, float height, float startAngle, float sweepAngle);

		void imethod_35(Brush brush, PointF[] points);

		void imethod_36(Brush brush, Rectangle rect);

		void imethod_37(Brush brush, RectangleF rect);

		void imethod_38(Brush brush, float x, float y, float width, float height);

		SizeF MeasureString(string text, Font font);

		SizeF imethod_41(string text, Font font, SizeF layoutArea, StringFormat format);

		SizeF MeasureString(string text, Font font, int width, StringFormat format);

		void imethod_43(GraphicsState state);

		void RotateTransform(float angle);

		void imethod_45(Rectangle rect);

		void imethod_46(RectangleF rect);

		void imethod_47(float dx, float dy);

		/// <summary>
		/// The bounds of the current clip.
		/// </summary>
		RectangleF imethod_48();

		/// <summary>
		/// The horizontal resolution in dots per inch.
		/// </summary>
		float imethod_49();

		GraphicsUnit imethod_51();

		/// <summary>
		/// A copy of the current world transform.
		/// </summary>
		Matrix imethod_52();

		/// <summary>
		/// Replaces the world transform.
		/// </summary>
		void imethod_53(Matrix matrix);

		GraphicsState Save();

		void ResetTransform();

		void MultiplyTransform(Matrix matrix);

		SmoothingMode SmoothingMode { get; set; }

		TextRenderingHint TextRenderingHint { get; set; }
	}
}

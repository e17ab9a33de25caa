using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using Aspose.Cells.Rendering;

namespace App.DrawingSurfaces
{
	/// <summary>
	/// A drawing surface over a System.Drawing.Graphics. Created on its own it draws on a
	/// bitmap of the given size; BitmapRenderer and EmfRenderer give it their own Graphics.
	/// </summary>
	internal class DrawingSurface : IGraphicsContext
	{
		protected Graphics graphics;

		protected Image image;

		protected ImageFormat imageFormat;

		protected ImageOrPrintOptions options;

		protected Stream stream;

		protected ISparklineItem sink;

		private ITextMeasurer measurer;

		private int width;

		private int height;

		internal DrawingSurface(int width, int height, ImageFormat imageFormat, ImageOrPrintOptions options, Stream stream, ISparklineItem sink)
		{
			this.width = width;
			this.height = height;
			this.image = new Bitmap(width, height);
			this.graphics = Graphics.FromImage(this.image);
			this.imageFormat = imageFormat;
			this.options = options;
			this.stream = stream;
			this.sink = sink;
		}

		protected DrawingSurface(Graphics graphics, Image image, int width, int height, ImageFormat imageFormat, ImageOrPrintOptions options, Stream stream, ISparklineItem sink)
		{
			this.graphics = graphics;
			this.image = image;
			this.width = width;
			this.height = height;
			this.imageFormat = imageFormat;
			this.options = options;
			this.stream = stream;
			this.sink = sink;
		}

		internal int Width
		{
			get
			{
				return this.width;
			}
		}

		internal int Height
		{
			get
			{
				return this.height;
			}
		}

		/// <summary>
		/// Has the sink draw on this surface; a surface without a sink keeps what was drawn on it.
		/// </summary>
		protected void DrawSink()
		{
			if (this.sink != null)
			{
				this.sink.Draw();
			}
		}

		public void imethod_1(ITextMeasurer measurer)
		{
			this.measurer = measurer;
		}

		public virtual void imethod_2()
		{
			this.DrawSink();
			this.graphics.Flush();
			if (this.stream != null)
			{
				this.image.Save(this.stream, this.imageFormat);
			}
		}

		public virtual Bitmap imethod_3()
		{
			this.DrawSink();
			this.graphics.Flush();
			return this.image as Bitmap;
		}

		public void imethod_4(Pen pen, RectangleF rect, float startAngle, float sweepAngle)
		{
			this.graphics.DrawArc(pen, rect, startAngle, sweepAngle);
		}

		public void imethod_5(Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
		{
			this.graphics.DrawArc(pen, x, y, width, height, startAngle, sweepAngle);
		}

		public void imethod_7(Pen pen, PointF[] points, float tension)
		{
			this.graphics.DrawCurve(pen, points, tension);
		}

		public void imethod_8(Pen pen, PointF[] points, int offset, int numberOfSegments, float tension)
		{
			this.graphics.DrawCurve(pen, points, offset, numberOfSegments, tension);
		}

		public void imethod_9(Pen pen, RectangleF rect)
		{
			this.graphics.DrawEllipse(pen, rect);
		}

		public void imethod_10(Pen pen, float x, float y, float width, float height)
		{
			this.graphics.DrawEllipse(pen, x, y, width, height);
		}

		public void imethod_12(Image image, float x, float y, float width, float height)
		{
			this.graphics.DrawImage(image, x, y, width, height);
		}

		public void imethod_14(Image image, RectangleF destRect, RectangleF srcRect, GraphicsUnit srcUnit)
		{
			this.graphics.DrawImage(image, destRect, srcRect, srcUnit);
		}

		public void imethod_15(Pen pen, PointF pt1, PointF pt2)
		{
			this.graphics.DrawLine(pen, pt1, pt2);
		}

		public void imethod_16(Pen pen, float x1, float y1, float x2, float y2)
		{
			this.graphics.DrawLine(pen, x1, y1, x2, y2);
		}

		public void imethod_18(Pen pen, GraphicsPath path)
		{
			this.graphics.DrawPath(pen, path);
		}

		public void imethod_19(Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
		{
			this.graphics.DrawPie(pen, x, y, width, height, startAngle, sweepAngle);
		}

		public void imethod_20(Pen pen, PointF[] points)
		{
			this.graphics.DrawPolygon(pen, points);
		}

		public void imethod_21(Pen pen, Rectangle rect)
		{
			this.graphics.DrawRectangle(pen, rect);
		}

		public void imethod_22(Pen pen, int x, int y, int width, int height)
		{
			this.graphics.DrawRectangle(pen, x, y, width, height);
		}

		public void imethod_23(Pen pen, float x, float y, float width, float height)
		{
			this.graphics.DrawRectangle(pen, x, y, width, height);
		}

		public void imethod_25(string s, Font font, Brush brush, RectangleF layoutRectangle)
		{
			this.graphics.DrawString(s, font, brush, layoutRectangle);
		}

		public void DrawString(string s, Font font, Brush brush, float x, float y)
		{
			this.graphics.DrawString(s, font, brush, x, y);
		}

		public void imethod_27(string s, Font font, Brush brush, RectangleF layoutRectangle, StringFormat format)
		{
			this.graphics.DrawString(s, font, brush, layoutRectangle, format);
		}

		public void imethod_28(string s, Font font, Brush brush, Rectangle layoutRectangle, StringFormat format)
		{
			this.graphics.DrawString(s, font, brush, layoutRectangle, format);
		}

		public void imethod_31(Brush brush, RectangleF rect)
		{
			this.graphics.FillEllipse(brush, rect);
		}

		public void imethod_32(Brush brush, float x, float y, float width, float height)
		{
			this.graphics.FillEllipse(brush, x, y, width, height);
		}

		public void imethod_33(Brush brush, GraphicsPath path)
		{
			this.graphics.FillPath(brush, path);
		}

		public void imethod_34(Brush brush, float x, float y, float width, float height, float startAngle, float sweepAngle)
		{
			this.graphics.FillPie(brush, x, y, width, height, startAngle, sweepAngle);
		}

		public void imethod_35(Brush brush, PointF[] points)
		{
			this.graphics.FillPolygon(brush, points);
		}

		public void imethod_36(Brush brush, Rectangle rect)
		{
			this.graphics.FillRectangle(brush, rect);
		}

		public void imethod_37(Brush brush, RectangleF rect)
		{
			this.graphics.FillRectangle(brush, rect);
		}

		public void imethod_38(Brush brush, float x, float y, float width, float height)
		{
			this.graphics.FillRectangle(brush, x, y, width, height);
		}

		/// <summary>
		/// Text is measured by the measurer when one is set, else by the surface's Graphics.
		/// </summary>
		public SizeF MeasureString(string text, Font font)
		{
			if (this.measurer != null)
			{
				return this.measurer.MeasureString(text, font);
			}
			return this.graphics.MeasureString(text, font);
		}

		public SizeF imethod_41(string text, Font font, SizeF layoutArea, StringFormat format)
		{
			if (this.measurer != null)
			{
				return this.measurer.MeasureString(text, font, layoutArea, format);
			}
			return this.graphics.MeasureString(text, font, layoutArea, format);
		}

		public SizeF MeasureString(string text, Font font, int width, StringFormat format)
		{
			if (this.measurer != null)
			{
				return this.measurer.MeasureString(text, font, width, format);
			}
			return this.graphics.MeasureString(text, font, width, format);
		}

		public void imethod_43(GraphicsState state)
		{
			this.graphics.Restore(state);
		}

		public void RotateTransform(float angle)
		{
			this.graphics.RotateTransform(angle);
		}

		public void imethod_45(Rectangle rect)
		{
			this.graphics.SetClip(rect);
		}

		public void imethod_46(RectangleF rect)
		{
			this.graphics.SetClip(rect);
		}

		public void imethod_47(float dx, float dy)
		{
			this.graphics.TranslateTransform(dx, dy);
		}

		public RectangleF imethod_48()
		{
			return this.graphics.ClipBounds;
		}

		public float imethod_49()
		{
			return this.graphics.DpiX;
		}

		public GraphicsUnit imethod_51()
		{
			return this.graphics.PageUnit;
		}

		public Matrix imethod_52()
		{
			return this.graphics.Transform;
		}

		public void imethod_53(Matrix matrix)
		{
			this.graphics.Transform = matrix;
		}

		internal virtual float vmethod_8()
		{
			return this.graphics.PageScale;
		}

		public GraphicsState Save()
		{
			return this.graphics.Save();
		}

		public void ResetTransform()
		{
			this.graphics.ResetTransform();
		}

		public void MultiplyTransform(Matrix matrix)
		{
			this.graphics.MultiplyTransform(matrix);
		}

		public SmoothingMode SmoothingMode
		{
			get
			{
				return this.graphics.SmoothingMode;
			}
			set
			{
				this.graphics.SmoothingMode = value;
			}
		}

		public TextRenderingHint TextRenderingHint
		{
			get
			{
				return this.graphics.TextRenderingHint;
			}
			set
			{
				this.graphics.TextRenderingHint = value;
			}
		}
	}
}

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

		public void SetTextMeasurer(ITextMeasurer measurer)
		{
			this.measurer = measurer;
		}

		public virtual void DrawToStream()
		{
			this.DrawSink();
			this.graphics.Flush();
			if (this.stream != null)
			{
				this.image.Save(this.stream, this.imageFormat);
			}
		}

		public virtual Bitmap DrawToBitmap()
		{
			this.DrawSink();
			this.graphics.Flush();
			return this.image as Bitmap;
		}

		public void DrawArcInRect(Pen pen, RectangleF rect, float startAngle, float sweepAngle)
		{
			this.graphics.DrawArc(pen, rect, startAngle, sweepAngle);
		}

		public void DrawArc(Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
		{
			this.graphics.DrawArc(pen, x, y, width, height, startAngle, sweepAngle);
		}

		public void DrawCurve(Pen pen, PointF[] points, float tension)
		{
			this.graphics.DrawCurve(pen, points, tension);
		}

		public void DrawCurveSegments(Pen pen, PointF[] points, int offset, int numberOfSegments, float tension)
		{
			this.graphics.DrawCurve(pen, points, offset, numberOfSegments, tension);
		}

		public void DrawEllipseInRect(Pen pen, RectangleF rect)
		{
			this.graphics.DrawEllipse(pen, rect);
		}

		public void DrawEllipse(Pen pen, float x, float y, float width, float height)
		{
			this.graphics.DrawEllipse(pen, x, y, width, height);
		}

		public void DrawImage(Image image, float x, float y, float width, float height)
		{
			this.graphics.DrawImage(image, x, y, width, height);
		}

		public void DrawImagePart(Image image, RectangleF destRect, RectangleF srcRect, GraphicsUnit srcUnit)
		{
			this.graphics.DrawImage(image, destRect, srcRect, srcUnit);
		}

		public void DrawLineBetween(Pen pen, PointF pt1, PointF pt2)
		{
			this.graphics.DrawLine(pen, pt1, pt2);
		}

		public void DrawLine(Pen pen, float x1, float y1, float x2, float y2)
		{
			this.graphics.DrawLine(pen, x1, y1, x2, y2);
		}

		public void DrawPath(Pen pen, GraphicsPath path)
		{
			this.graphics.DrawPath(pen, path);
		}

		public void DrawPie(Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
		{
			this.graphics.DrawPie(pen, x, y, width, height, startAngle, sweepAngle);
		}

		public void DrawPolygon(Pen pen, PointF[] points)
		{
			this.graphics.DrawPolygon(pen, points);
		}

		public void DrawRectInt(Pen pen, Rectangle rect)
		{
			this.graphics.DrawRectangle(pen, rect);
		}

		public void DrawRectangleInt(Pen pen, int x, int y, int width, int height)
		{
			this.graphics.DrawRectangle(pen, x, y, width, height);
		}

		public void DrawRectangle(Pen pen, float x, float y, float width, float height)
		{
			this.graphics.DrawRectangle(pen, x, y, width, height);
		}

		public void DrawStringInRect(string s, Font font, Brush brush, RectangleF layoutRectangle)
		{
			this.graphics.DrawString(s, font, brush, layoutRectangle);
		}

		public void DrawString(string s, Font font, Brush brush, float x, float y)
		{
			this.graphics.DrawString(s, font, brush, x, y);
		}

		public void DrawFormattedString(string s, Font font, Brush brush, RectangleF layoutRectangle, StringFormat format)
		{
			this.graphics.DrawString(s, font, brush, layoutRectangle, format);
		}

		public void DrawFormattedStringInt(string s, Font font, Brush brush, Rectangle layoutRectangle, StringFormat format)
		{
			this.graphics.DrawString(s, font, brush, layoutRectangle, format);
		}

		public void FillEllipseInRect(Brush brush, RectangleF rect)
		{
			this.graphics.FillEllipse(brush, rect);
		}

		public void FillEllipse(Brush brush, float x, float y, float width, float height)
		{
			this.graphics.FillEllipse(brush, x, y, width, height);
		}

		public void FillPath(Brush brush, GraphicsPath path)
		{
			this.graphics.FillPath(brush, path);
		}

		public void FillPie(Brush brush, float x, float y, float width, float height, float startAngle, float sweepAngle)
		{
			this.graphics.FillPie(brush, x, y, width, height, startAngle, sweepAngle);
		}

		public void FillPolygon(Brush brush, PointF[] points)
		{
			this.graphics.FillPolygon(brush, points);
		}

		public void FillRectInt(Brush brush, Rectangle rect)
		{
			this.graphics.FillRectangle(brush, rect);
		}

		public void FillRect(Brush brush, RectangleF rect)
		{
			this.graphics.FillRectangle(brush, rect);
		}

		public void FillRectangle(Brush brush, float x, float y, float width, float height)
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

		public SizeF MeasureStringInArea(string text, Font font, SizeF layoutArea, StringFormat format)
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

		public void Restore(GraphicsState state)
		{
			this.graphics.Restore(state);
		}

		public void RotateTransform(float angle)
		{
			this.graphics.RotateTransform(angle);
		}

		public void SetClipInt(Rectangle rect)
		{
			this.graphics.SetClip(rect);
		}

		public void SetClip(RectangleF rect)
		{
			this.graphics.SetClip(rect);
		}

		public void TranslateTransform(float dx, float dy)
		{
			this.graphics.TranslateTransform(dx, dy);
		}

		public RectangleF GetClipBounds()
		{
			return this.graphics.ClipBounds;
		}

		public float GetDpiX()
		{
			return this.graphics.DpiX;
		}

		public GraphicsUnit GetPageUnit()
		{
			return this.graphics.PageUnit;
		}

		public Matrix GetTransform()
		{
			return this.graphics.Transform;
		}

		public void SetTransform(Matrix matrix)
		{
			this.graphics.Transform = matrix;
		}

		internal virtual float GetPageScale()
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

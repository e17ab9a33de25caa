using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace Shapes
{
	/// <summary>
	/// Base of the legacy drawing shapes: draws the shape described by a ShapeInfo on a graphics
	/// context at the given origin. By default the outline comes from CreatePath over the shape's
	/// box, filled and stroked unless the fill or line is off, then the text is drawn.
	/// </summary>
	internal abstract class ShapeBase
	{
		internal ShapeInfo info;

		internal IGraphicsContext graphics;

		/// <summary>
		/// The left and top the shape is drawn from.
		/// </summary>
		internal float Left;

		internal float Top;

		internal ShapeBase(IGraphicsContext graphics, float x, float y, ShapeInfo info)
		{
			this.graphics = graphics;
			this.Left = x;
			this.Top = y;
			this.info = info;
		}

		/// <summary>
		/// Fills and strokes the outline inside a saved state, turned by the shape's rotation
		/// about the centre of its box, then draws the text.
		/// </summary>
		internal virtual void Draw()
		{
			RectangleF bounds = new RectangleF(this.Left, this.Top, this.info.Width, this.info.Height);
			GraphicsState state = this.graphics.Save();
			this.graphics.SmoothingMode = SmoothingMode.AntiAlias;
			if (this.info.Rotation != 0)
			{
				float centerX = bounds.X + bounds.Width / 2f;
				float centerY = bounds.Y + bounds.Height / 2f;
				this.graphics.TranslateTransform(centerX, centerY);
				this.graphics.RotateTransform(this.info.Rotation);
				this.graphics.TranslateTransform(-centerX, -centerY);
			}
			GraphicsPath path = this.CreatePath(bounds);
			if (path != null)
			{
				if (!this.info.Fill.IsNoFill())
				{
					Brush brush = GeometryHelper.CreateFillBrush(this.info.Fill, path);
					this.graphics.FillPath(brush, path);
				}
				if (!this.info.Line.IsHidden())
				{
					Pen pen = GeometryHelper.CreateLinePen(this.info.Line);
					this.graphics.DrawPath(pen, path);
				}
			}
			this.DrawText();
			this.graphics.Restore(state);
		}

		/// <summary>
		/// The outline of the shape in bounds; a rectangle unless a shape gives its own.
		/// </summary>
		internal virtual GraphicsPath CreatePath(RectangleF bounds)
		{
			GraphicsPath path = new GraphicsPath();
			path.AddRectangle(bounds);
			return path;
		}

		/// <summary>
		/// Draws the text in the shape's box less the text margins.
		/// </summary>
		internal virtual void DrawText()
		{
			RectangleF box = new RectangleF(this.Left, this.Top, this.info.Width, this.info.Height);
			if (this.info.TextFrame != null)
			{
				box = RectangleF.FromLTRB(box.Left + (float)this.info.TextFrame.LeftMargin, box.Top + (float)this.info.TextFrame.TopMargin, box.Right - (float)this.info.TextFrame.RightMargin, box.Bottom - (float)this.info.TextFrame.BottomMargin);
			}
			this.ApplyBounds(box);
		}

		/// <summary>
		/// Draws the text inside bounds; shapes narrow bounds to the part of their outline that
		/// holds text before calling this.
		/// </summary>
		internal virtual void ApplyBounds(RectangleF bounds)
		{
			if (string.IsNullOrEmpty(this.info.Text) || bounds.Width <= 0f || bounds.Height <= 0f)
			{
				return;
			}
			GeometryHelper.DrawText(this.graphics, this.info, bounds, this.info.Text, this.info.GetTextOrientation(), this.info.Font, this.info.FontColor, this.info.TextHorizontalAlignment, this.info.TextVerticalAlignment);
		}
	}
}

/*
 * Draws one shape on a graphics context. The constructor chooses a coordinate transform from the
 * shape's AutoShapeType and applies it to Context before anything is drawn: a flip matrix, a
 * rotation matrix, a connector matrix, or a translate-rotate-translate about the centre of the
 * shape's bounds. Draw then fills, outlines and writes text through virtual methods, and
 * CreatePath supplies the geometry each of them uses. The Rotated flag is set by the rotation
 * paths and read by DrawFill, so the transform has to be in place before Draw is called.
 */
using Aspose.Cells.Drawing;
using Shapes;
using ChartRendering.Helpers;
using App.DrawingSurfaces;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace App.Shapes;

internal class ShapeRenderer : IDisposable
{
	/// <summary>
	/// Draw's Save and Restore happen after the constructor has set the transform, so that
	/// transform stays on the context after Draw returns.
	/// </summary>
	protected IGraphicsContext Context;

	protected bool Disposed;

	protected float Left;

	protected float Top;

	protected ShapeElement Shape;

	protected float Offset;

	protected float OriginX;

	protected float OriginY;

	/// <summary>
	/// Set by every path that rotates the context. DrawFill reads it to adjust a gradient's angle.
	/// </summary>
	protected bool Rotated;

	internal ShapeRenderer()
	{
	}

	/// <summary>
	/// Cases that return pick their transform inside the switch. Cases that break fall through to
	/// the centre rotation at the end of the constructor.
	/// </summary>
	internal ShapeRenderer(IGraphicsContext graphics, float left, float top, ShapeElement shape)
	{
		Offset = 0f;
		Context = graphics;
		Shape = shape;
		Left = left;
		Top = top;
		OriginX = Left;
		OriginY = Top;
		switch (Shape.AutoShapeType)
		{
		case AutoShapeType.RoundedRectangle:
		case AutoShapeType.RightArrow:
		case AutoShapeType.Line:
		case AutoShapeType.SnipSameSideCornerRectangle:
			break;
		case AutoShapeType.NotPrimitive:
			// An unflipped, unrotated NotPrimitive keeps the current transform. Otherwise
			// SetTransform replaces the context transform with the flip matrix.
			if (!Shape.IsFlippedHorizontally() && !Shape.IsFlippedVertically() && Shape.Rotation == 0)
			{
				return;
			}
			Context.SetTransform(BuildFlipTransform(Shape));
			return;
		case AutoShapeType.Rectangle:
			// A rectangle rotated 180 degrees and flipped by IsFlippedVertically already looks unrotated, so
			// no transform is applied.
			if (Shape.Rotation <= 0 || (Shape.Rotation == 180 && Shape.IsFlippedVertically()))
			{
				return;
			}
			// A free-standing shape gets an absolute matrix through SetTransform. A grouped or
			// rotated-anchor shape is rotated on top of the existing transform, about a centre
			// taken from Left and Top.
			if (!Shape.IsInGroup && !Shape.IsRotatedAnchor)
			{
				Context.SetTransform(BuildRotationTransform(Shape));
			}
			else
			{
				RotateAroundCenter(shape.Rotation);
			}
			return;
		case AutoShapeType.DownRibbon:
			if (!Shape.IsFlippedVertically())
			{
				// The sum is written back to the shape, so later readers such as DrawFill see it.
				// For example, a rotation of 30 becomes 210.
				Shape.Rotation += 180;
				RotateAroundCenter(Shape.Rotation);
			}
			else if (Shape.Rotation > 0)
			{
				RotateAroundCenter(Shape.Rotation);
			}
			return;
		case AutoShapeType.UpRibbon:
			// Mirrors DownRibbon: here the extra 180 is added only when the shape is flipped
			// vertically.
			if (Shape.IsFlippedVertically())
			{
				Shape.Rotation += 180;
				RotateAroundCenter(Shape.Rotation);
			}
			else if (Shape.Rotation > 0)
			{
				RotateAroundCenter(Shape.Rotation);
			}
			return;
		case AutoShapeType.StraightConnector:
			break;
		case AutoShapeType.BentConnector2:
		case AutoShapeType.ElbowConnector:
		case AutoShapeType.BentConnector4:
		case AutoShapeType.BentConnector5:
		case AutoShapeType.CurvedConnector2:
		case AutoShapeType.CurvedConnector:
		case AutoShapeType.CurvedConnector4:
		case AutoShapeType.CurvedConnector5:
			// Connectors always get the matrix, even with no flip and no rotation. In that case it
			// reduces to RotateAt(0) on an identity matrix.
			Context.SetTransform(BuildConnectorTransform(Shape));
			return;
		default:
			// Same as Rectangle, but without the 180-degree vertical-flip exception.
			if (Shape.Rotation <= 0)
			{
				return;
			}
			if (!Shape.IsInGroup && !Shape.IsRotatedAnchor)
			{
				Context.SetTransform(BuildRotationTransform(Shape));
			}
			else
			{
				RotateAroundCenter(shape.Rotation);
			}
			return;
		}
		// Reached only by the shape types that break out of the switch.
		if (shape.Rotation != 0)
		{
			RectangleF rectangleF = new RectangleF(Left, Top, Shape.GetBounds().Width, Shape.GetBounds().Height);
			// A zero width or height cannot give a usable centre, so GetImageBounds's rectangle is used
			// instead.
			if (Shape.GetBounds().Height == 0f || Shape.GetBounds().Width == 0f)
			{
				rectangleF = new RectangleF(Shape.GetImageBounds().X, Shape.GetImageBounds().Y, Shape.GetImageBounds().Width, Shape.GetImageBounds().Height);
			}
			// Left 10, Top 20 and bounds of 100 by 40 give a centre of (60, 40). Translating
			// there, rotating and translating back turns the drawing about that point.
			PointF pointF = new PointF(rectangleF.X + rectangleF.Width / 2f, rectangleF.Y + rectangleF.Height / 2f);
			Context.TranslateTransform(pointF.X, pointF.Y);
			Context.RotateTransform(shape.Rotation);
			Context.TranslateTransform(0f - pointF.X, 0f - pointF.Y);
			Rotated = true;
		}
	}

	/// <summary>
	/// For rotation 90 with IsChanged, X 0, Y 0, Width 100 and Height 40, the centre is (20, 50).
	/// The later Translate then shifts by (-30, 30) before rounding. Both values go through
	/// MathHelper.RoundToPixel.
	/// </summary>
	private Matrix BuildRotationTransform(ShapeElement shape)
	{
		Matrix matrix = new Matrix();
		int rotation = shape.Rotation;
		float x;
		float y;
		// Between 45 and 135 or 225 and 315 degrees the shape lies on its side, so when IsChanged
		// holds the centre is taken with X and Y swapped.
		if ((rotation >= 45 && rotation < 135) || (rotation >= 225 && rotation < 315))
		{
			if (shape.IsChanged())
			{
				x = shape.Y + shape.Height / 2f;
				y = shape.X + shape.Width / 2f;
			}
			else
			{
				x = shape.X + shape.Width / 2f;
				y = shape.Y + shape.Height / 2f;
			}
		}
		else
		{
			x = shape.X + shape.Width / 2f;
			y = shape.Y + shape.Height / 2f;
		}
		matrix.RotateAt(rotation, new PointF(MathHelper.RoundToPixel(x), MathHelper.RoundToPixel(y)));
		if (((rotation >= 45 && rotation < 135) || (rotation >= 225 && rotation < 315)) && shape.IsChanged())
		{
			matrix.Translate(MathHelper.RoundToPixel(shape.Height / 2f - shape.Width / 2f), MathHelper.RoundToPixel(shape.Width / 2f - shape.Height / 2f));
		}
		Rotated = true;
		return matrix;
	}

	/// <summary>
	/// The adjust value at index, in 1/100000 of size; a list too short to hold it gives the
	/// default fraction of size.
	/// </summary>
	protected float AdjustFraction(int index, float size, float defaultFraction)
	{
		// A stored value of 25000 with size 200 gives 50. An empty list with a default of 0.5 and
		// size 200 gives 100.
		return Shape.adjustValues.Values.Count > index ? Convert.ToSingle(Shape.adjustValues.Values[index]) / 100000f * size : defaultFraction * size;
	}

	/// <summary>
	/// The base path is empty, so base fills and outlines draw nothing until a subclass overrides
	/// this.
	/// </summary>
	internal virtual GraphicsPath CreatePath(RectangleF bounds)
	{
		return new GraphicsPath();
	}

	internal virtual void DrawOutline(IGraphicsContext graphics, float x, float y, float width, float height)
	{
		RectangleF rectangleF = new RectangleF(x, y, width, height);
		GraphicsPath graphicsPath = CreatePath(rectangleF);
		// The path is stored on the shape before the outline is drawn.
		Shape.SetOutline(graphicsPath);
		GraphicsState gstate = graphics.Save();
		Pen pen = ShapeRenderer3.CreateLinePen(Shape.Line);
		// Lines of weight 2 or more get high-quality smoothing. The Save and Restore around this
		// keep that setting from leaking out.
		if (Shape.Line.Weight >= 2f)
		{
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			graphics.SmoothingMode = SmoothingMode.HighQuality;
		}
		graphics.DrawPath(pen, graphicsPath);
		graphics.Restore(gstate);
	}

	internal virtual void DrawFill(IGraphicsContext graphics, float x, float y, float width, float height)
	{
		RectangleF rectangleF = new RectangleF(x, y, width, height);
		GraphicsPath graphicsPath = CreatePath(rectangleF);
		GraphicsState gstate = graphics.Save();
		graphics.SmoothingMode = SmoothingMode.AntiAlias;
		bool flag = false;
		// Only a visible gradient fill whose angle is not fixed has its angle adjusted.
		if (!Shape.Fill.IsNoFill() && Shape.Fill.FillFormat.GetFillKind() == FillKind.Gradient && !Shape.Fill.FillFormat.GetGradientFill().IsFixedAngle())
		{
			flag = true;
		}
		// The angle is read before any change so that it can be put back after drawing.
		float angle = Shape.Fill.FillFormat.GetGradientFill().Angle;
		if (Rotated && flag)
		{
			// This undoes the context rotation for the gradient. An angle of 90 in a shape rotated
			// 30 is drawn with 60, which the rotated context turns back to 90.
			Shape.Fill.FillFormat.GetGradientFill().Angle -= Shape.Rotation;
		}
		Brush brush = ShapeRenderer3.CreatePathFillBrush(Shape.Fill, graphicsPath);
		graphics.FillPath(brush, graphicsPath);
		graphics.Restore(gstate);
		// Restores the angle whenever the flag is set. When Rotated was false the angle is
		// unchanged, so this writes the same value back.
		if (flag)
		{
			Shape.Fill.FillFormat.GetGradientFill().Angle = angle;
		}
	}

	/// <summary>
	/// Fill comes first, then the outline over it, then text on top. Fill and outline are placed at
	/// Left and Top, while text uses the position from GetBounds.
	/// </summary>
	internal virtual void Draw()
	{
		new RectangleF(Left, Top, Shape.GetBounds().Width, Shape.GetBounds().Height);
		GraphicsState gstate = Context.Save();
		Context.SmoothingMode = SmoothingMode.AntiAlias;
		if (!Shape.Fill.IsNoFill())
		{
			DrawFill(Context, Left, Top, Shape.GetBounds().Width, Shape.GetBounds().Height);
		}
		if (!Shape.Line.IsHidden())
		{
			DrawOutline(Context, Left, Top, Shape.GetBounds().Width, Shape.GetBounds().Height);
		}
		DrawText();
		Context.Restore(gstate);
	}

	internal virtual void DrawText()
	{
		DrawTextInBounds(Shape.GetBounds());
	}

	internal virtual void DrawTextInBounds(RectangleF bounds)
	{
		// Text made of a single newline is not drawn.
		if (Shape.Text.Equals("\n"))
		{
			return;
		}
		bounds.X += (float)Shape.TextFrame.LeftMargin;
		bounds.Width -= (float)Shape.TextFrame.LeftMargin + (float)Shape.TextFrame.RightMargin;
		bounds.Y += (float)Shape.TextFrame.TopMargin;
		bounds.Height -= (float)Shape.TextFrame.TopMargin + (float)Shape.TextFrame.BottomMargin;
		// A box shorter than one line is grown to one font height, centred on the old box unless
		// overflow is allowed. With height 10 and font height 16, Y moves up 3 and the height
		// becomes 16.
		if (bounds.Height < (float)Shape.Font.Height && Shape.SourceShape.TextVerticalOverflow != TextOverflowType.Overflow)
		{
			float num = ((float)Shape.Font.Height - bounds.Height) / 2f;
			bounds = new RectangleF(bounds.X, bounds.Y - num, bounds.Width, Shape.Font.Height);
		}
		// A box between 80% and 100% of two lines is grown to exactly two lines. With font height
		// 10, a height of 18 becomes 20 and Y moves up 1.
		if (bounds.Height > 2 * (float)Shape.Font.Height * 0.8f && bounds.Height < (float)(2 * Shape.Font.Height))
		{
			float num2 = ((float)(2 * Shape.Font.Height) - bounds.Height) / 2f;
			bounds = new RectangleF(bounds.X, bounds.Y - num2, bounds.Width, 2 * Shape.Font.Height);
		}
		// Vertical text in an unrotated shape is given at least one font height of width, centred
		// on the old box.
		if (Shape.Rotation == 0 && IsTextPerpendicular() && bounds.Width < (float)Shape.Font.Height)
		{
			float num3 = ((float)Shape.Font.Height - bounds.Width) / 2f;
			bounds = new RectangleF(bounds.X - num3, bounds.Y, Shape.Font.Height, bounds.Height);
		}
		if (Shape.TextRotation != 0)
		{
			// Each unit of TextRotation shifts the text 48 units right.
			bounds.X += (float)((int)Shape.TextRotation * 48);
		}
		ShapeRenderer3.DrawShapeText(Context, Shape, bounds, Shape.Text, Shape.GetTextOrientation(), Shape.Font, Shape.FontColor, Shape.TextHorizontalAlignment, Shape.TextVerticalAlignment, Shape.TextDirection);
	}

	private bool IsTextPerpendicular()
	{
		if (Shape.GetTextOrientation() == TextOrientation.Horizontal)
		{
			return false;
		}
		int num = 0;
		// Upward is -90 and Downward is 90; GetTextRotation is subtracted, and the text counts as
		// perpendicular only when the result is 90 or 270 modulo 360.
		num = Shape.GetTextOrientation() switch
		{
			TextOrientation.Upward => -90, 
			TextOrientation.Downward => 90, 
			_ => 0, 
		};
		// Upward with text rotation 0 gives |-90| = 90, so it counts as perpendicular. Downward
		// with text rotation 90 gives 0, so it does not.
		num -= (int)Shape.GetTextRotation();
		num = Math.Abs(num) % 360;
		if (num != 90 && num != 270)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// The centre comes from Left and Top rather than the shape's X and Y. The rotation composes
	/// with the current context transform instead of replacing it.
	/// </summary>
	private void RotateAroundCenter(int angle)
	{
		RectangleF rectangleF = new RectangleF(Left, Top, Shape.GetBounds().Width, Shape.GetBounds().Height);
		PointF pointF = new PointF(rectangleF.X + rectangleF.Width / 2f, rectangleF.Y + rectangleF.Height / 2f);
		Context.TranslateTransform(pointF.X, pointF.Y);
		Context.RotateTransform(angle);
		Context.TranslateTransform(0f - pointF.X, 0f - pointF.Y);
		Rotated = true;
	}

	internal Matrix BuildConnectorTransform(ShapeElement shape)
	{
		float x;
		float y;
		if ((shape.Rotation >= 45 && shape.Rotation < 135) || (shape.Rotation >= 225 && shape.Rotation < 315))
		{
			x = shape.Y + shape.Height / 2f;
			y = shape.X + shape.Width / 2f;
		}
		else
		{
			x = shape.X + shape.Width / 2f;
			y = shape.Y + shape.Height / 2f;
		}
		// A scale of -1 with a translation of twice the centre mirrors about the centre: x' = 2cx
		// - x, so with cx 60 a point at 50 maps to 70.
		Matrix matrix = new Matrix(shape.IsFlippedHorizontally() ? (-1) : 1, 0f, 0f, shape.IsFlippedVertically() ? (-1) : 1, shape.IsFlippedHorizontally() ? MathHelper.RoundToPixel(x * 2f) : 0f, shape.IsFlippedVertically() ? MathHelper.RoundToPixel(y * 2f) : 0f);
		// With exactly one flip, the mirror reverses the turning direction, so the angle is
		// negated.
		matrix.RotateAt((shape.IsFlippedHorizontally() ^ shape.IsFlippedVertically()) ? (-shape.Rotation) : shape.Rotation, new PointF(x, y));
		if ((shape.Rotation >= 45 && shape.Rotation < 135) || (shape.Rotation >= 225 && shape.Rotation < 315))
		{
			// Free-standing side-lying connectors get the same width/height correction as
			// BuildRotationTransform. Grouped or anchored connectors get a correction only at
			// exactly 270 with no flip.
			if (!shape.IsRotatedAnchor && !shape.IsInGroup)
			{
				matrix.Translate(MathHelper.RoundToPixel(shape.Height / 2f - shape.Width / 2f), MathHelper.RoundToPixel(shape.Width / 2f - shape.Height / 2f));
			}
			else if (shape.Rotation == 270 && !shape.IsFlippedVertically() && !shape.IsFlippedHorizontally())
			{
				matrix.Translate(MathHelper.RoundToPixel(shape.Height / 2f - shape.Width / 2f), MathHelper.RoundToPixel(shape.X + shape.Width / 2f));
			}
		}
		return matrix;
	}

	/// <summary>
	/// Builds the same flip and rotation as BuildConnectorTransform, but with no translation step
	/// afterwards.
	/// </summary>
	internal Matrix BuildFlipTransform(ShapeElement shape)
	{
		float x;
		float y;
		// When IsInGroup is set the unswapped centre is always used, whatever the rotation.
		if (shape.IsInGroup)
		{
			x = shape.X + shape.Width / 2f;
			y = shape.Y + shape.Height / 2f;
		}
		else if ((shape.Rotation >= 45 && shape.Rotation < 135) || (shape.Rotation >= 225 && shape.Rotation < 315))
		{
			x = shape.Y + shape.Height / 2f;
			y = shape.X + shape.Width / 2f;
		}
		else
		{
			x = shape.X + shape.Width / 2f;
			y = shape.Y + shape.Height / 2f;
		}
		Matrix matrix = new Matrix(shape.IsFlippedHorizontally() ? (-1) : 1, 0f, 0f, shape.IsFlippedVertically() ? (-1) : 1, shape.IsFlippedHorizontally() ? MathHelper.RoundToPixel(x * 2f) : 0f, shape.IsFlippedVertically() ? MathHelper.RoundToPixel(y * 2f) : 0f);
		matrix.RotateAt((shape.IsFlippedHorizontally() ^ shape.IsFlippedVertically()) ? (-shape.Rotation) : shape.Rotation, new PointF(x, y));
		return matrix;
	}

	/// <summary>
	/// Dispose(bool) only sets Disposed, and repeated calls leave it unchanged. SuppressFinalize
	/// keeps the finalizer from running after an explicit Dispose.
	/// </summary>
	public void Dispose()
	{
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
	}

	protected virtual void Dispose(bool disposing)
	{
		if (!Disposed)
		{
			Disposed = true;
		}
	}

	/// <summary>
	/// Runs only when Dispose was never called, and goes through the same Dispose(bool) path.
	/// </summary>
	~ShapeRenderer()
	{
		Dispose(disposing: true);
	}
}

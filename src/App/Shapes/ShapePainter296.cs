using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter296 : ShapeRenderer
	{
		internal ShapePainter296(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The math multiply preset: the plus sign of bars adj1 (23520, of the shorter side) thick turned 45 degrees about the centre.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float w = bounds.Width;
			float h = bounds.Height;
			float ss = Math.Min(w, h);
			float t = ss * PresetAdjust.Get(Shape, 0, 23520);
			float hc = x + w / 2f;
			float vc = y + h / 2f;
			float dx = w * 0.36745f;
			float arm = ss * 0.36745f;
			GraphicsPath path = new GraphicsPath();
			path.AddPolygon(new PointF[]
			{
				new PointF(hc - t / 2f, vc - arm),
				new PointF(hc + t / 2f, vc - arm),
				new PointF(hc + t / 2f, vc - t / 2f),
				new PointF(hc + arm, vc - t / 2f),
				new PointF(hc + arm, vc + t / 2f),
				new PointF(hc + t / 2f, vc + t / 2f),
				new PointF(hc + t / 2f, vc + arm),
				new PointF(hc - t / 2f, vc + arm),
				new PointF(hc - t / 2f, vc + t / 2f),
				new PointF(hc - arm, vc + t / 2f),
				new PointF(hc - arm, vc - t / 2f),
				new PointF(hc - t / 2f, vc - t / 2f)
			});
			Matrix turn = new Matrix();
			turn.RotateAt(45f, new PointF(hc, vc));
			path.Transform(turn);
			return path;
		}
	}
}

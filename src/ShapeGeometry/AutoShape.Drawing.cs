using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
using Shapes;

namespace ShapeGeometry
{
	internal partial class AutoShape
	{
		/// <summary>
		/// Fills the fillable paths with the fill colour and strokes the strokable ones with the
		/// line colour and weight, unless the shape's fill or line is off. The paths are mirrored
		/// by the flips, then turned by the rotation, about the centre of the box.
		/// </summary>
		internal void Draw(IGraphicsContext graphics, ShapeInfo info, RectangleF bounds)
		{
			GraphicsPath fillPath;
			GraphicsPath strokePath;
			this.BuildPaths(out fillPath, out strokePath);
			Matrix matrix = this.GetTransform();
			fillPath.Transform(matrix);
			strokePath.Transform(matrix);
			if (fillPath.PointCount > 0 && !info.Fill.IsNoFill())
			{
				graphics.FillPath(new SolidBrush(this.fillColor), fillPath);
			}
			if (strokePath.PointCount > 0 && !info.Line.IsHidden())
			{
				graphics.DrawPath(new Pen(this.lineColor, this.lineWeight), strokePath);
			}
		}
	}
}

/*
 * Renders a shape whose outline comes from custom geometry data. BuildPaths turns each stored
 * geometry path into a GraphicsPath, scaling every point from that path's own width and height
 * into a target rectangle. Draw then fills and strokes those paths with a brush and pen built from
 * the shape's fill and line settings. It saves the graphics state and turns on anti-aliasing
 * first, draws the shape's text last and then restores the state.
 */
using System;
using System.Web;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class CustomGeometryShape : App.Shapes.ShapeRenderer
	{
		#region 构造函数

		/// <summary>
		/// 构造函数
		/// </summary>
		internal CustomGeometryShape(App.DrawingSurfaces.IGraphicsContext graphics, float originX, float originY, App.Shapes.ShapeElement shape) : base(graphics, originX, originY, shape)
		{
		
		}

		#endregion

		#region 方法

		/// <summary>
		/// Returns one GraphicsPath per geometry path in the same order, or null when the shape has
		/// no custom geometry. The current point is declared outside the path loop, so it carries
		/// over between paths: a path without a leading MoveTo continues from the previous path's
		/// end, or from (0, 0) for the first path.
		/// </summary>
		private GraphicsPath[] BuildPaths(RectangleF bounds)
		{
			if (this.Shape.GetCustomGeometry() == null)
			{
				return null;
			}

			App.Shapes.CustomGeometryData geometry = this.Shape.GetCustomGeometry();

			int pathCount = geometry.GetPaths().Count;
			GraphicsPath[] results_ = new GraphicsPath[pathCount];
			int pathWidth = 0;
			int pathHeight = 0;
			float currentX = 0f;
			float currentY = 0f;
			float x1 = 0f;
			float y1 = 0f;
			float x2 = 0f;
			float y2 = 0f;
			float x3 = 0f;
			float y3 = 0f;
			// The target rectangle is truncated to whole pixels before scaling.
			int left = (int)bounds.X;
			int top = (int)bounds.Y;
			int width = (int)bounds.Width;
			int height = (int)bounds.Height;

			for (int i = 0; i < pathCount; i++)
			{
				GraphicsPath graphicsPath_ = new GraphicsPath();
				pathWidth = (int)((App.Shapes.GeometryPath)geometry.GetPaths()[i]).Width;
				pathHeight = (int)((App.Shapes.GeometryPath)geometry.GetPaths()[i]).Height;

				// A width of 0 becomes 1, so the scaling below does not divide by zero.
				if (pathWidth <= 0)
				{
					pathWidth = pathWidth + 1;
				}

				if (pathHeight <= 0)
				{
					pathHeight = pathHeight + 1;
				}

				foreach (App.Shapes.GeometrySegment pathCommand_ in ((App.Shapes.GeometryPath)geometry.GetPaths()[i]).GetSegments())
				{
					// Up to four points are copied. Slots with no source point stay at (0, 0), and
					// every slot stays at (0, 0) when a segment has more than four points.
					Point[] points = new Point[4];
					if (pathCommand_.GetPoints().Count == 1)
					{
						points[0] = (Point)pathCommand_.GetPoints()[0];

					}
					else if (pathCommand_.GetPoints().Count == 2)
					{
						points[0] = (Point)pathCommand_.GetPoints()[0];
						points[1] = (Point)pathCommand_.GetPoints()[1];

					}
					else if (pathCommand_.GetPoints().Count == 3)
					{
						points[0] = (Point)pathCommand_.GetPoints()[0];
						points[1] = (Point)pathCommand_.GetPoints()[1];
						points[2] = (Point)pathCommand_.GetPoints()[2];
					}
					else if (pathCommand_.GetPoints().Count == 4)
					{
						points[0] = (Point)pathCommand_.GetPoints()[0];
						points[1] = (Point)pathCommand_.GetPoints()[1];
						points[2] = (Point)pathCommand_.GetPoints()[2];
						points[3] = (Point)pathCommand_.GetPoints()[3];
					}

					switch (pathCommand_.Type)
					{
						case PathSegmentKind.LineTo:
							// Example mapping: with X 50, path width 100, rectangle width 200 and
							// left 10, the result is 50 / 100 * 200 + 10 = 110. A line takes its
							// end point from slot 1.
							x1 = (float)points[1].X / (float)pathWidth * width + left;
							y1 = (float)points[1].Y / (float)pathHeight * height + top;
							graphicsPath_.AddLine(currentX, currentY, x1, y1);
							currentX = x1;
							currentY = y1;
							break;
						case PathSegmentKind.CubicBezierTo:
							// The curve runs from the current point through the control points in
							// slots 1 and 2 to slot 3, which becomes the new current point.
							x1 = (float)points[1].X / (float)pathWidth * width + left;
							y1 = (float)points[1].Y / (float)pathHeight * height + top;
							x2 = (float)points[2].X / (float)pathWidth * width + left;
							y2 = (float)points[2].Y / (float)pathHeight * height + top;
							x3 = (float)points[3].X / (float)pathWidth * width + left;
							y3 = (float)points[3].Y / (float)pathHeight * height + top;
							graphicsPath_.AddBezier(currentX, currentY, x1, y1, x2, y2, x3, y3);
							currentX = x3;
							currentY = y3;
							break;
						case PathSegmentKind.MoveTo:
							// A new figure keeps the next segment from joining the previous one;
							// the move target is read from slot 0.
							graphicsPath_.StartFigure();
							currentX = (float)points[0].X / (float)pathWidth * width + left;							
                            currentY = (float)points[0].Y / (float)pathHeight * height + top;
							break;
						case PathSegmentKind.Close:
							graphicsPath_.CloseFigure();
							break;
						case PathSegmentKind.ArcTo:
							// An arc moves the current point to the rectangle's top-left corner.
							// It passes the scaled slot 1 values, doubled, as the ellipse size and
							// the scaled slot 2 values as the start and sweep angles. The current
							// point is not advanced to the arc's end.
							currentX = left;
							currentY = top;
							x1 = (float)points[1].X / (float)pathWidth * width + left;
							y1 = (float)points[1].Y / (float)pathHeight * height + top;
							x2 = (float)points[2].X / (float)pathWidth * width + left;
							y2 = (float)points[2].Y / (float)pathHeight * height + top;
							graphicsPath_.AddArc(currentX, currentY, x1 * 2, y1 * 2, x2, y2);
							break;
						default:
							break;
					}
				}

				results_[i] = graphicsPath_;
			}

			return results_;
		}

		internal override void Draw()
		{
			// The paths and the rectangle that the fill brush is built over both use the shape's
			// own bounds.
			RectangleF rect = this.Shape.GetBounds();
			float left = rect.X;
			float top = rect.Y;
			float width = rect.Width;
			float height = rect.Height;

			RectangleF Rect = new RectangleF(left, top, width, height);
			GraphicsState state = this.Context.Save();
			this.Context.SmoothingMode = SmoothingMode.AntiAlias;

			GraphicsPath gp = new GraphicsPath();
			gp.AddRectangle(Rect);
			
			System.Drawing.Brush brush_ = App.Shapes.ShapeRenderer3.CreatePathFillBrush(this.Shape.Fill, gp);
           
			Pen pen_ = App.Shapes.ShapeRenderer3.CreateLinePen(this.Shape.Line);

			
			GraphicsPath[] gps = BuildPaths(Rect);
			if( gps == null ) return;
			int length = gps.Length;
			if( length == 0 ) return;
			for( int i = 0; i < length; i++ )

			{
				// Each path is filled before it is stroked, so the outline lies over the fill.
				// Either step is skipped when the fill is off or the line is hidden.
				if( !this.Shape.Fill.IsNoFill() )
					this.Context.FillPath(brush_, gps[i]);
				

				if( !this.Shape.Line.IsHidden() )
					this.Context.DrawPath(pen_, gps[i]);
				
			}
			// Text is drawn before the state is restored, so it is anti-aliased too.
			base.DrawText();
			this.Context.Restore(state);
		}


		#endregion
	}
}

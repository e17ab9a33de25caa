/*
 * Builds ConnectorShape paths out of Figure objects, either from point lists and curve points or
 * from elliptical arcs joined by straight PolylineShape pieces. Each arc is described by a
 * bounding rectangle and two points, and the private CreateArc helper turns those into a start
 * angle and a sweep angle. The arc-based builders set the figure's start point from the arc before
 * adding the arc, so that each figure begins where its first arc starts.
 */
using System;
using System.Drawing;
namespace App.Nodes
{
	internal class PathBuilder
	{
        internal static ConnectorShape FromPoints(PointF[] pointF_0, bool bool_0)
		{
            ConnectorShape graphicsPath = new ConnectorShape();
            Figure value = Figure.FromPoints(pointF_0, bool_0);
            graphicsPath.Add(value);
            return graphicsPath;
		}

        /// <summary>
        /// Adds one figure per row of the jagged array, and passes the same flag to every row; an
        /// empty outer array gives a shape with no figures.
        /// </summary>
        internal static ConnectorShape FromPointArrays(PointF[][] pointF_0, bool bool_0)
		{
            ConnectorShape graphicsPath = new ConnectorShape();
            for (int i = 0; i < pointF_0.GetLength(0); i++)
			{
                Figure value = Figure.FromPoints(pointF_0[i], bool_0);
                graphicsPath.Add(value);
			}
            return graphicsPath;
		}

        internal static ConnectorShape FromCurvePoints(PointF[] pointF_0)
		{
            ConnectorShape graphicsPath = new ConnectorShape();
            Figure value = Figure.FromCurvePoints(pointF_0);
            graphicsPath.Add(value);
            return graphicsPath;
		}

        internal static ConnectorShape CreateCornerArcFigure(RectangleF rectangleF_0, PointF pointF_0, PointF pointF_1)
		{
            ConnectorShape graphicsPath = new ConnectorShape();
            Figure figure = new Figure();
            graphicsPath.Add(figure);
            ArcSegment arc = PathBuilder.CreateArc(rectangleF_0, pointF_0, pointF_1);
            figure.SetStartPoint(arc.GetStartPoint());
            figure.Add(arc);
            return graphicsPath;
		}

        /// <summary>
        /// Both end points are (0,0), so CreateArc gets two equal angles and makes a full 360°
        /// ellipse starting at the direction of the origin from the centre. For example, rect
        /// (0,0,100,100) gives atan2(-50,-50), which is -135°.
        /// </summary>
        internal static ConnectorShape CreateArcFigure(RectangleF rectangleF_0)
		{
            ConnectorShape graphicsPath = new ConnectorShape();
            Figure figure = new Figure();
            graphicsPath.Add(figure);
            ArcSegment arc = PathBuilder.CreateArc(rectangleF_0, Point.Empty, Point.Empty);
            figure.SetStartPoint(arc.GetStartPoint());
            figure.Add(arc);
            return graphicsPath;
		}

        internal static ConnectorShape CreateClosedArcFigure(RectangleF rectangleF_0, PointF pointF_0, PointF pointF_1)
		{
            ConnectorShape graphicsPath = new ConnectorShape();
            Figure gp_Figure = new Figure();
            graphicsPath.Add(gp_Figure);
            ArcSegment value = PathBuilder.CreateArc(rectangleF_0, pointF_0, pointF_1);
            gp_Figure.SetStartPoint(value.GetStartPoint());
            gp_Figure.Add(value);
            // A straight piece from the arc's end back to the figure's start, together with
            // SetClosed, shuts the region off along that line.
            PolylineShape value2 = new PolylineShape();
            value2.Points.Add(value.GetEndPoint());
            value2.Points.Add(gp_Figure.GetStartPoint());
            gp_Figure.Add(value2);
            gp_Figure.SetClosed(true);
            return graphicsPath;
		}

        internal static ConnectorShape CreateOpenArcFigure(RectangleF rectangleF_0, PointF pointF_0, PointF pointF_1)
		{
            ConnectorShape graphicsPath = new ConnectorShape();
            Figure figure = new Figure();
            graphicsPath.Add(figure);
            ArcSegment arc = PathBuilder.CreateArc(rectangleF_0, pointF_0, pointF_1);
            figure.SetStartPoint(arc.GetStartPoint());
            figure.Add(arc);
            // The polyline holds only the figure's start point, and the figure is left unclosed.
            PolylineShape line = new PolylineShape();
            line.Points.Add(figure.GetStartPoint());
            figure.Add(line);
            return graphicsPath;
		}

        /// <summary>
        /// Walks clockwise starting at the top edge, taking in the top-right, bottom-right,
        /// bottom-left and top-left corners. Each corner arc is given its exact end points, so
        /// CreateArc yields a 90° sweep, and the last arc ends at the start point.
        /// </summary>
        internal static ConnectorShape CreateRoundedRectangle(RectangleF rectangleF_0, SizeF sizeF_0)
		{
            ConnectorShape graphicsPath = new ConnectorShape();
            Figure gp_Figure = new Figure();
            graphicsPath.Add(gp_Figure);
            // The second argument is the full size of a corner ellipse, and halving it gives the
            // corner radii. For example, (20,10) makes the straight edges stop 10 in from the left
            // and right sides and 5 in from the top and bottom.
            SizeF size = new SizeF(sizeF_0.Width / 2f, sizeF_0.Height / 2f);
            gp_Figure.SetStartPoint(new PointF(rectangleF_0.Left + size.Width, rectangleF_0.Top));
            PolylineShape value = new PolylineShape();
            value.Points.Add(new PointF(rectangleF_0.Right - size.Width, rectangleF_0.Top));
            gp_Figure.Add(value);
            // Top-right corner: the start point is straight above the corner ellipse's centre
            // (-90°), and the end point is straight to its right (0°), giving a 90° sweep.
            ArcSegment value2 = PathBuilder.CreateArc(new RectangleF(rectangleF_0.Right - sizeF_0.Width, rectangleF_0.Top, sizeF_0.Width, sizeF_0.Height), new PointF(rectangleF_0.Right - size.Width, rectangleF_0.Top), new PointF(rectangleF_0.Right, rectangleF_0.Top + size.Height));
            gp_Figure.Add(value2);
            PolylineShape value3 = new PolylineShape();
            value3.Points.Add(new PointF(rectangleF_0.Right, rectangleF_0.Bottom - size.Height));
            gp_Figure.Add(value3);
            ArcSegment value4 = PathBuilder.CreateArc(new RectangleF(rectangleF_0.Right - sizeF_0.Width, rectangleF_0.Bottom - sizeF_0.Height, sizeF_0.Width, sizeF_0.Height), new PointF(rectangleF_0.Right, rectangleF_0.Bottom - size.Height), new PointF(rectangleF_0.Right - size.Width, rectangleF_0.Bottom));
            gp_Figure.Add(value4);
            PolylineShape value5 = new PolylineShape();
            value5.Points.Add(new PointF(rectangleF_0.Left + size.Width, rectangleF_0.Bottom));
            gp_Figure.Add(value5);
            ArcSegment value6 = PathBuilder.CreateArc(new RectangleF(rectangleF_0.Left, rectangleF_0.Bottom - sizeF_0.Height, sizeF_0.Width, sizeF_0.Height), new PointF(rectangleF_0.Left + size.Width, rectangleF_0.Bottom), new PointF(rectangleF_0.Left, rectangleF_0.Bottom - size.Height));
            gp_Figure.Add(value6);
            PolylineShape value7 = new PolylineShape();
            value7.Points.Add(new PointF(rectangleF_0.Left, rectangleF_0.Top + size.Height));
            gp_Figure.Add(value7);
            ArcSegment value8 = PathBuilder.CreateArc(new RectangleF(rectangleF_0.Left, rectangleF_0.Top, sizeF_0.Width, sizeF_0.Height), new PointF(rectangleF_0.Left, rectangleF_0.Top + size.Height), new PointF(rectangleF_0.Left + size.Width, rectangleF_0.Top));
            gp_Figure.Add(value8);
            return graphicsPath;
		}

        /// <summary>
        /// Only the direction of each point from the rectangle's centre is used, so the points need
        /// not lie on the ellipse.
        /// </summary>
        private static ArcSegment CreateArc(RectangleF rectangleF_0, PointF pointF_0, PointF pointF_1)
		{
            SizeF sizeF = new SizeF(rectangleF_0.Width / 2f, rectangleF_0.Height / 2f);
            PointF pointF = new PointF(rectangleF_0.X + sizeF.Width, rectangleF_0.Y + sizeF.Height);
            // Y is taken as point minus centre, so angles grow clockwise on screen as Y points
            // down. Example: rect (0,0,100,100) has centre (50,50), and point (50,0)
            // gives atan2(-50,0), which is -90°.
            float num = (float)Math.Atan2((double)(pointF_0.Y - pointF.Y), (double)(pointF_0.X - pointF.X));
            float num2 = (float)Math.Atan2((double)(pointF_1.Y - pointF.Y), (double)(pointF_1.X - pointF.X));
            ArcSegment gLArc = new ArcSegment();
            gLArc.SetLocation(rectangleF_0.Location);
            gLArc.Size = rectangleF_0.Size;
            // The start angle is converted from the radians that Atan2 returns, which range from
            // -π to π.
            gLArc.SetStartAngle((float)AngleMath2.RadiansToDegrees((double)num));
            // Adding 2π keeps the sweep positive, in the range [0, 2π). For example, the top-left
            // corner runs from 180° (π) to -90° (-π/2); -π/2 becomes 3π/2, so the sweep is π/2, or
            // 90°.
            if (num2 < num)
			{
                num2 += 6.28318548f;
			}
            float num3 = num2 - num;
            // Equal angles are read as a full circle rather than an empty arc, which is the case
            // CreateArcFigure relies on.
            if (num3 == 0f)
			{
                gLArc.SetSweepAngle(360f);
			}
            else
			{
                gLArc.SetSweepAngle((float)AngleMath2.RadiansToDegrees((double)num3));
			}
            return gLArc;
		}
	}
}

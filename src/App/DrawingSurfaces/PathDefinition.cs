using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Snapshots;

namespace App.DrawingSurfaces
{
	/// <summary>
	/// One path of a DrawingML geometry: its commands and their operands, its own coordinate size
	/// (0 means the shape's size), its fill mode and whether it is stroked.
	/// </summary>
	internal class PathDefinition
	{
		internal PathDefinition(GeometryPathCommand[] commands, long[] operands, long width, long height, PathFillMode fillMode, bool stroke, bool extrusionOk)
		{
			this.Commands = commands;
			this.Operands = operands;
			this.Width = width;
			this.Height = height;
			this.FillMode = fillMode;
			this.Stroke = stroke;
			this.ExtrusionOk = extrusionOk;
		}

		/// <summary>
		/// Builds the path in the box (x, y, width, height). Operands are read in order through
		/// the shape's guide values. hasCurves tells whether an arc or a Bezier was added.
		/// </summary>
		internal GraphicsPath CreatePath(GeometryPresetShape shape, double[] guideValues, GuideFlags[] guideFlags, float x, float y, float width, float height, out bool hasCurves)
		{
			hasCurves = false;
			GraphicsPath path = new GraphicsPath();
			// A path with its own size is scaled from that size into the box.
			float scaleX = (this.Width > 0L) ? (width / (float)this.Width) : 1f;
			float scaleY = (this.Height > 0L) ? (height / (float)this.Height) : 1f;
			PointF current = new PointF(x, y);
			PointF start = current;
			bool open = false;
			int next = 0;
			for (int i = 0; i < this.Commands.Length; i++)
			{
				switch (this.Commands[i])
				{
				case GeometryPathCommand.Close:
					if (open)
					{
						path.CloseFigure();
						open = false;
					}
					current = start;
					break;
				case GeometryPathCommand.MoveTo:
					if (open)
					{
						path.StartFigure();
					}
					current = this.ReadPoint(shape, guideValues, guideFlags, ref next, x, y, scaleX, scaleY);
					start = current;
					open = false;
					break;
				case GeometryPathCommand.LineTo:
				{
					PointF point = this.ReadPoint(shape, guideValues, guideFlags, ref next, x, y, scaleX, scaleY);
					path.AddLine(current, point);
					current = point;
					open = true;
					break;
				}
				case GeometryPathCommand.ArcTo:
				{
					float radiusX = shape.GetValue(guideValues, guideFlags, this.Operands[next++]) * scaleX;
					float radiusY = shape.GetValue(guideValues, guideFlags, this.Operands[next++]) * scaleY;
					float startAngle = shape.GetAngle(guideValues, guideFlags, this.Operands[next++]);
					float sweepAngle = shape.GetAngle(guideValues, guideFlags, this.Operands[next++]);
					current = AddArc(path, current, radiusX, radiusY, startAngle, sweepAngle);
					hasCurves = true;
					open = true;
					break;
				}
				case GeometryPathCommand.QuadBezierTo:
				{
					PointF control = this.ReadPoint(shape, guideValues, guideFlags, ref next, x, y, scaleX, scaleY);
					PointF end = this.ReadPoint(shape, guideValues, guideFlags, ref next, x, y, scaleX, scaleY);
					// A quadratic Bezier is the cubic whose controls lie two thirds of the way to
					// the quadratic control.
					PointF first = new PointF(current.X + 2f / 3f * (control.X - current.X), current.Y + 2f / 3f * (control.Y - current.Y));
					PointF second = new PointF(end.X + 2f / 3f * (control.X - end.X), end.Y + 2f / 3f * (control.Y - end.Y));
					path.AddBezier(current, first, second, end);
					current = end;
					hasCurves = true;
					open = true;
					break;
				}
				case GeometryPathCommand.CubicBezierTo:
				{
					PointF first = this.ReadPoint(shape, guideValues, guideFlags, ref next, x, y, scaleX, scaleY);
					PointF second = this.ReadPoint(shape, guideValues, guideFlags, ref next, x, y, scaleX, scaleY);
					PointF end = this.ReadPoint(shape, guideValues, guideFlags, ref next, x, y, scaleX, scaleY);
					path.AddBezier(current, first, second, end);
					current = end;
					hasCurves = true;
					open = true;
					break;
				}
				}
			}
			return path;
		}

		private PointF ReadPoint(GeometryPresetShape shape, double[] guideValues, GuideFlags[] guideFlags, ref int next, float x, float y, float scaleX, float scaleY)
		{
			float pointX = shape.GetValue(guideValues, guideFlags, this.Operands[next++]);
			float pointY = shape.GetValue(guideValues, guideFlags, this.Operands[next++]);
			return new PointF(x + pointX * scaleX, y + pointY * scaleY);
		}

		/// <summary>
		/// Adds an arc of the ellipse with the given radii that starts at the current point, which
		/// lies on the ellipse at startAngle (degrees, clockwise from the x axis). Returns the end.
		/// </summary>
		private static PointF AddArc(GraphicsPath path, PointF current, float radiusX, float radiusY, float startAngle, float sweepAngle)
		{
			PointF startOffset = EllipsePoint(radiusX, radiusY, startAngle);
			PointF center = new PointF(current.X - startOffset.X, current.Y - startOffset.Y);
			PointF endOffset = EllipsePoint(radiusX, radiusY, startAngle + sweepAngle);
			PointF end = new PointF(center.X + endOffset.X, center.Y + endOffset.Y);
			if (radiusX <= 0f || radiusY <= 0f || sweepAngle == 0f)
			{
				// A flat ellipse or no sweep leaves only the chord.
				path.AddLine(current, end);
				return end;
			}
			path.AddArc(center.X - radiusX, center.Y - radiusY, radiusX * 2f, radiusY * 2f, startAngle, sweepAngle);
			return end;
		}

		/// <summary>
		/// The point of the ellipse seen from its centre at the given angle: the parametric angle
		/// is found from the visual one, so a 45 degree ray on a wide ellipse meets it correctly.
		/// </summary>
		private static PointF EllipsePoint(float radiusX, float radiusY, float angle)
		{
			double radians = angle * Math.PI / 180.0;
			double parameter = Math.Atan2(radiusX * Math.Sin(radians), radiusY * Math.Cos(radians));
			return new PointF((float)(radiusX * Math.Cos(parameter)), (float)(radiusY * Math.Sin(parameter)));
		}

		internal GeometryPathCommand[] Commands;

		internal long[] Operands;

		internal long Width;

		internal long Height;

		internal PathFillMode FillMode;

		internal bool Stroke;

		internal bool ExtrusionOk;
	}
}

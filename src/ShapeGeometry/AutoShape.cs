using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ShapeGeometry
{
	/// <summary>
	/// A legacy drawing shape laid out in its box: turns a path definition's grid coordinates and
	/// segment commands into outlines and draws them with one line colour, weight and fill colour.
	/// </summary>
	internal partial class AutoShape
	{
		private ShapePresetType type;

		private int x;

		private int y;

		private int width;

		private int height;

		private Color lineColor;

		private float lineWeight;

		private Color fillColor;

		private ShapePathDefinition definition;

		/// <summary>
		/// Degrees clockwise about the centre of the box.
		/// </summary>
		internal float Rotation;

		private bool flipVertical;

		private bool flipHorizontal;

		internal AutoShape(ShapePresetType type, int x, int y, int width, int height, Color lineColor, float lineWeight, Color fillColor, ShapePathDefinition definition)
		{
			this.type = type;
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
			this.lineColor = lineColor;
			this.lineWeight = lineWeight;
			this.fillColor = fillColor;
			this.definition = definition;
		}

		internal void SetFlipVertical(bool value)
		{
			this.flipVertical = value;
		}

		internal void SetFlipHorizontal(bool value)
		{
			this.flipHorizontal = value;
		}

		private Matrix GetTransform()
		{
			Matrix matrix = new Matrix();
			PointF center = new PointF(this.x + this.width / 2f, this.y + this.height / 2f);
			if (this.Rotation != 0f)
			{
				matrix.RotateAt(this.Rotation, center);
			}
			if (this.flipHorizontal || this.flipVertical)
			{
				matrix.Translate(center.X, center.Y);
				matrix.Scale(this.flipHorizontal ? -1f : 1f, this.flipVertical ? -1f : 1f);
				matrix.Translate(-center.X, -center.Y);
			}
			return matrix;
		}

		/// <summary>
		/// Reads the segment commands. Each command's type is its top three bits: 0 lines, 1
		/// Bezier curves (three vertices each), 2 move, 3 close, 4 end of a path, 5 escape. A path
		/// starts at its first vertex without a move command. An escape's code is bits 8-12 and its
		/// vertex count the low byte: 3 and 4 draw counter-clockwise arcs, 5 and 6 clockwise ones
		/// (rectangle corners, start and end point; 4 and 6 begin a new figure), 0x0A leaves the
		/// path unfilled, 0x0B unstroked. An end command with bit 0x10 leaves its path unstroked,
		/// and a path without a close command is only stroked.
		/// </summary>
		internal void BuildPaths(out GraphicsPath fillPath, out GraphicsPath strokePath)
		{
			fillPath = new GraphicsPath();
			strokePath = new GraphicsPath();
			GraphicsPath current = new GraphicsPath();
			bool fill = true;
			bool stroke = true;
			bool started = false;
			bool closed = false;
			PointF last = PointF.Empty;
			int vertex = 0;
			ushort[] segments = this.definition.Segments ?? new ushort[0];
			foreach (ushort segment in segments)
			{
				int count = segment & 0x1FFF;
				switch (segment >> 13)
				{
				case 0:
					if (!started)
					{
						last = this.GetVertex(vertex++);
						current.StartFigure();
						started = true;
					}
					for (int i = 0; i < count; i++)
					{
						PointF point = this.GetVertex(vertex++);
						current.AddLine(last, point);
						last = point;
					}
					break;
				case 1:
					if (!started)
					{
						last = this.GetVertex(vertex++);
						current.StartFigure();
						started = true;
					}
					for (int i = 0; i < count; i++)
					{
						PointF first = this.GetVertex(vertex++);
						PointF second = this.GetVertex(vertex++);
						PointF end = this.GetVertex(vertex++);
						current.AddBezier(last, first, second, end);
						last = end;
					}
					break;
				case 2:
					current.StartFigure();
					last = this.GetVertex(vertex++);
					started = true;
					break;
				case 3:
					current.CloseFigure();
					started = false;
					closed = true;
					break;
				case 4:
					if ((segment & 0x10) != 0)
					{
						stroke = false;
					}
					if (fill && closed)
					{
						fillPath.AddPath(current, false);
					}
					if (stroke)
					{
						strokePath.AddPath(current, false);
					}
					current = new GraphicsPath();
					fill = true;
					stroke = true;
					started = false;
					closed = false;
					break;
				case 5:
				{
					int code = (segment >> 8) & 0x1F;
					int vertices = segment & 0xFF;
					if (code == 0x0A)
					{
						fill = false;
					}
					else if (code == 0x0B)
					{
						stroke = false;
					}
					else if (code >= 3 && code <= 6)
					{
						for (int i = 0; i + 4 <= vertices; i += 4)
						{
							if (code == 4 || code == 6)
							{
								current.StartFigure();
							}
							last = this.AddArc(current, vertex, code >= 5, last, started);
							started = true;
							vertex += 4;
						}
					}
					else
					{
						vertex += vertices;
					}
					break;
				}
				}
			}
			// A table without a final end command still gives its outline.
			if (current.PointCount > 0)
			{
				if (fill && closed)
				{
					fillPath.AddPath(current, false);
				}
				if (stroke)
				{
					strokePath.AddPath(current, false);
				}
			}
		}

		/// <summary>
		/// An arc of the ellipse inside the rectangle of the first two vertices, from the ray
		/// through the third vertex to the ray through the fourth.
		/// </summary>
		private PointF AddArc(GraphicsPath path, int vertex, bool clockwise, PointF last, bool started)
		{
			PointF corner1 = this.GetVertex(vertex);
			PointF corner2 = this.GetVertex(vertex + 1);
			PointF start = this.GetVertex(vertex + 2);
			PointF end = this.GetVertex(vertex + 3);
			RectangleF rect = RectangleF.FromLTRB(Math.Min(corner1.X, corner2.X), Math.Min(corner1.Y, corner2.Y), Math.Max(corner1.X, corner2.X), Math.Max(corner1.Y, corner2.Y));
			if (rect.Width <= 0f || rect.Height <= 0f)
			{
				path.AddLine(started ? last : start, end);
				return end;
			}
			float centerX = rect.X + rect.Width / 2f;
			float centerY = rect.Y + rect.Height / 2f;
			double startAngle = Math.Atan2(start.Y - centerY, start.X - centerX) * 180.0 / Math.PI;
			double endAngle = Math.Atan2(end.Y - centerY, end.X - centerX) * 180.0 / Math.PI;
			double sweep = clockwise ? endAngle - startAngle : startAngle - endAngle;
			sweep %= 360.0;
			if (sweep <= 0.0)
			{
				sweep += 360.0;
			}
			path.AddArc(rect, (float)startAngle, (float)(clockwise ? sweep : -sweep));
			return path.GetLastPoint();
		}

		/// <summary>
		/// Maps a vertex from the grid into the box. With a stretch reference set and the box
		/// longer on that axis than the grid's proportions, the axis is scaled like the other one
		/// and coordinates past the reference move by the spare length.
		/// </summary>
		private PointF GetVertex(int index)
		{
			Point[] vertices = this.definition.Vertices;
			if (vertices == null || index < 0 || index >= vertices.Length)
			{
				return new PointF(this.x, this.y);
			}
			return this.ToBox(this.definition.ResolveCoordinate(vertices[index].X), this.definition.ResolveCoordinate(vertices[index].Y));
		}

		private PointF ToBox(double gridX, double gridY)
		{
			double scaleX = this.definition.CoordWidth == 0 ? 0.0 : (double)this.width / this.definition.CoordWidth;
			double scaleY = this.definition.CoordHeight == 0 ? 0.0 : (double)this.height / this.definition.CoordHeight;
			double left = gridX * scaleX;
			double top = gridY * scaleY;
			if (this.definition.XRef != int.MinValue && scaleX > scaleY)
			{
				left = gridX * scaleY + (gridX > this.definition.XRef ? this.width - this.definition.CoordWidth * scaleY : 0.0);
			}
			if (this.definition.YRef != int.MinValue && scaleY > scaleX)
			{
				top = gridY * scaleX + (gridY > this.definition.YRef ? this.height - this.definition.CoordHeight * scaleX : 0.0);
			}
			return new PointF((float)(this.x + left), (float)(this.y + top));
		}
	}
}

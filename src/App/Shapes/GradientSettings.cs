using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace App.Shapes
{
	/// <summary>
	/// A gradient fill of the render model: its stops, angle, shape (linear, radial, rectangular,
	/// path), the corner or centre it starts from, and whether it turns with the shape.
	/// </summary>
	internal class GradientSettings
	{
		/// <summary>
		/// Whether the gradient keeps its angle when the shape turns.
		/// </summary>
		internal bool IsFixedAngle()
		{
			return this.fixedAngle;
		}

		internal void SetFixedAngle(bool value)
		{
			this.fixedAngle = value;
		}

		internal void SetGradientShape(GradientShape value)
		{
			this.shape = value;
		}

		internal void SetDirection(GradientDirection value)
		{
			this.direction = value;
		}

		internal float Angle
		{
			get
			{
				return this.angle;
			}
			set
			{
				this.angle = value;
			}
		}

		internal GradientColorStops GradientStops
		{
			get
			{
				return this.stops;
			}
		}

		/// <summary>
		/// A brush over the path's bounds: linear at Angle, or from the centre or a corner for the
		/// other shapes. With fewer than two stops the first colour (or white) fills solid.
		/// </summary>
		internal Brush CreateBrush(GraphicsPath path, Pen pen, bool flag, float brightness)
		{
			RectangleF bounds = path.GetBounds();
			if (this.stops.Count < 2 || bounds.Width <= 0f || bounds.Height <= 0f)
			{
				Color color = (this.stops.Count > 0) ? this.stops.GetColor(0) : Color.White;
				return new SolidBrush(GradientColorStops.Scale(color, brightness));
			}
			if (this.shape == GradientShape.Linear)
			{
				LinearGradientBrush linear = new LinearGradientBrush(bounds, Color.Black, Color.White, this.angle, true);
				linear.InterpolationColors = this.stops.CreateBlend(brightness, false);
				return linear;
			}
			GraphicsPath area = new GraphicsPath();
			if (this.shape == GradientShape.Radial)
			{
				area.AddEllipse(bounds);
			}
			else
			{
				area.AddRectangle(bounds);
			}
			PathGradientBrush gradient = new PathGradientBrush(area);
			gradient.CenterPoint = this.GetStartPoint(bounds);
			// A path brush runs from its edge (position 0) to its centre (position 1), so the stops
			// are laid in reverse.
			gradient.InterpolationColors = this.stops.CreateBlend(brightness, true);
			return gradient;
		}

		private PointF GetStartPoint(RectangleF bounds)
		{
			switch (this.direction)
			{
			case GradientDirection.FromCorner1:
				return new PointF(bounds.Left, bounds.Top);
			case GradientDirection.FromCorner2:
				return new PointF(bounds.Right, bounds.Top);
			case GradientDirection.FromCorner3:
				return new PointF(bounds.Left, bounds.Bottom);
			case GradientDirection.FromCorner4:
				return new PointF(bounds.Right, bounds.Bottom);
			default:
				return new PointF(bounds.X + bounds.Width / 2f, bounds.Y + bounds.Height / 2f);
			}
		}

		private bool fixedAngle;

		private float angle;

		private GradientShape shape;

		private GradientDirection direction = GradientDirection.FromCenter;

		private GradientColorStops stops = new GradientColorStops();
	}
}

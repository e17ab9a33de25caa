using System.Drawing;

namespace ShapeGeometry
{
	/// <summary>
	/// A rectangle of a shape's coordinate grid, such as its text area. Either corner value may
	/// name a guide result (0x80000000 + n).
	/// </summary>
	internal class ShapeRectangle
	{
		internal Point TopLeft;

		internal Point BottomRight;

		internal ShapeRectangle(int left, int top, int right, int bottom)
		{
			this.TopLeft = new Point(left, top);
			this.BottomRight = new Point(right, bottom);
		}

		internal ShapeRectangle(Point topLeft, Point bottomRight)
		{
			this.TopLeft = topLeft;
			this.BottomRight = bottomRight;
		}
	}
}

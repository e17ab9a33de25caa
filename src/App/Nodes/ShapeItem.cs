using System.Drawing;

namespace App.Nodes
{
	/// <summary>
	/// A shape of a ShapeCollection2 and the pen it is stroked with (width in points).
	/// </summary>
	internal class ShapeItem
	{
		internal Node Shape;

		internal Color Color;

		internal float Width;

		internal ShapeItem(Node shape, Color color, float width)
		{
			this.Shape = shape;
			this.Color = color;
			this.Width = width;
		}
	}
}

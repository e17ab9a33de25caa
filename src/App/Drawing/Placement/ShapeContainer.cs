using Aspose.Cells.Drawing;

namespace App.Drawing.Placement
{
	/// <summary>
	/// What a ShapeAnchor is anchored for: the drawing object it places.
	/// </summary>
	internal class ShapeContainer
	{
		internal ShapeContainer(Shape shape)
		{
			this.shape = shape;
		}

		internal Shape GetShape()
		{
			return this.shape;
		}

		private Shape shape;
	}
}

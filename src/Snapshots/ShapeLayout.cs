/*
 * Plain snapshot of a shape's placement: start and end cells with row and column offsets, plus
 * width and height.
 */
using Aspose.Cells.Drawing;

namespace Snapshots
{
	internal class ShapeLayout
	{
		internal PlacementType Placement;

		internal int FromColumn;

		internal int FromColumnOffset;

		internal int FromRow;

		internal int FromRowOffset;

		internal int ToColumn;

		internal int ToColumnOffset;

		internal int ToRow;

		internal int ToRowOffset;

		internal double Width;

		internal double Height;

		public ShapeLayout()
		{
		}
	}
}

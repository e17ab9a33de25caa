using System.Runtime.InteropServices;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// A point of a path segment, in the path's coordinate space.
	/// </summary>
	[ComVisible(true)]
	public class ShapePathPoint
	{
		private int x;

		private int y;

		public int X
		{
			get
			{
				return this.x;
			}
		}

		public int Y
		{
			get
			{
				return this.y;
			}
		}
	}
}

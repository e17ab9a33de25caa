using System.Runtime.InteropServices;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// One segment of a shape path: its kind and the points it goes through.
	/// </summary>
	[ComVisible(true)]
	public class ShapeSegmentPath
	{
		private ShapePathType type;

		private ShapePathPointCollection points = new ShapePathPointCollection();

		public ShapePathType Type
		{
			get
			{
				return this.type;
			}
		}

		public ShapePathPointCollection Points
		{
			get
			{
				return this.points;
			}
		}
	}
}

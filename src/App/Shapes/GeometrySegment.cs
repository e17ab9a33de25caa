using System.Collections;

namespace App.Shapes
{
	/// <summary>
	/// One segment of a custom geometry path: its kind and its points (System.Drawing.Point) in
	/// the path's coordinates.
	/// </summary>
	internal class GeometrySegment
	{
		internal PathSegmentKind Type;

		internal ArrayList GetPoints()
		{
			return this.points;
		}

		internal void SetPoints(ArrayList value)
		{
			this.points = value;
		}

		private ArrayList points = new ArrayList();
	}
}

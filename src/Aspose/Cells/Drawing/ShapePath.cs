using System.Runtime.InteropServices;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// One path of a custom geometry: its segments in a coordinate space long_1 wide and long_0
	/// high.
	/// </summary>
	[ComVisible(true)]
	public class ShapePath
	{
		/// <summary>
		/// The height of the path's coordinate space.
		/// </summary>
		internal long long_0;

		/// <summary>
		/// The width of the path's coordinate space.
		/// </summary>
		internal long long_1;

		/// <summary>
		/// Whether the path is drawn; the exporter carries over only these.
		/// </summary>
		internal bool bool_1;

		/// <summary>
		/// How the path is filled; Normal until set.
		/// </summary>
		internal Snapshots.PathFillMode fillMode = Snapshots.PathFillMode.Normal;

		private ShapeSegmentPathCollection segments = new ShapeSegmentPathCollection();

		public ShapeSegmentPathCollection PathSegementList
		{
			get
			{
				return this.segments;
			}
		}
	}
}

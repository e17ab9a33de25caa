using System.Runtime.InteropServices;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// One path of a custom geometry: its segments in a coordinate space width wide and height
	/// high.
	/// </summary>
	[ComVisible(true)]
	public class ShapePath
	{
		/// <summary>
		/// The height of the path's coordinate space.
		/// </summary>
		internal long height;

		/// <summary>
		/// The width of the path's coordinate space.
		/// </summary>
		internal long width;

		/// <summary>
		/// Whether the path is drawn; the exporter carries over only these.
		/// </summary>
		internal bool isDrawn;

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

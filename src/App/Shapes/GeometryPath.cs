using System.Collections;

namespace App.Shapes
{
	/// <summary>
	/// One path of a custom geometry: its own coordinate size and its segments (GeometrySegment).
	/// </summary>
	internal class GeometryPath
	{
		internal double Width;

		internal double Height;

		internal ArrayList GetSegments()
		{
			return this.segments;
		}

		internal void SetSegments(ArrayList value)
		{
			this.segments = value;
		}

		private ArrayList segments = new ArrayList();
	}
}

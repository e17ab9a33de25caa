using System.Collections;

namespace Shapes
{
	/// <summary>
	/// One path of a custom geometry: its segments (PathSegmentInfo), whether it is closed and
	/// filled, and the width and height of its coordinate space.
	/// </summary>
	internal class PathInfo
	{
		private ArrayList segments;

		private bool closed;

		private bool filled;

		internal long Width;

		internal long Height;

		internal ArrayList method_0()
		{
			return this.segments;
		}

		internal void method_1(ArrayList value)
		{
			this.segments = value;
		}

		internal bool method_2()
		{
			return this.closed;
		}

		internal void method_3(bool value)
		{
			this.closed = value;
		}

		internal bool method_4()
		{
			return this.filled;
		}

		internal void method_5(bool value)
		{
			this.filled = value;
		}
	}
}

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

		internal ArrayList GetSegments()
		{
			return this.segments;
		}

		internal void SetSegments(ArrayList value)
		{
			this.segments = value;
		}

		internal bool IsClosed()
		{
			return this.closed;
		}

		internal void SetClosed(bool value)
		{
			this.closed = value;
		}

		internal bool IsFilled()
		{
			return this.filled;
		}

		internal void SetFilled(bool value)
		{
			this.filled = value;
		}
	}
}

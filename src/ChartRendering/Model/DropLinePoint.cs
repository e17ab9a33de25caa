using System.Drawing;

namespace ChartRendering.Model
{
	/// <summary>
	/// Where one error bar is drawn: its anchor point and its minus and plus lengths in pixels.
	/// </summary>
	internal class DropLinePoint
	{
		internal PointF point;

		internal float minusLength;

		internal float plusLength;

		internal DropLinePoint(PointF point, float minusLength, float plusLength)
		{
			this.point = point;
			this.minusLength = minusLength;
			this.plusLength = plusLength;
		}
	}
}

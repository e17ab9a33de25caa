using System.Drawing;

namespace ChartRendering.Model
{
	/// <summary>
	/// Where one error bar is drawn: its anchor point and its minus and plus lengths in pixels.
	/// </summary>
	internal class DropLinePoint
	{
		internal PointF pointF_0;

		internal float float_0;

		internal float float_1;

		internal DropLinePoint(PointF point, float minusLength, float plusLength)
		{
			this.pointF_0 = point;
			this.float_0 = minusLength;
			this.float_1 = plusLength;
		}
	}
}

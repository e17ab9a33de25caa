using System.Drawing;
using App.Rendering;

namespace ChartRendering.Model
{
	/// <summary>
	/// The data label of a point (or the default of a series): what it shows, where it sits and
	/// its frame.
	/// </summary>
	internal class DataLabel
	{
		private ChartBarFormat frame;

		private DataPoint2 point;

		internal LabelPosition position = LabelPosition.BestFit;

		internal bool IsValueShown;

		internal bool IsCategoryNameShown;

		internal bool IsSeriesNameShown;

		internal bool IsPercentageShown;

		internal bool IsLegendKeyShown;

		internal bool LinkedSource = true;

		internal string SeparatorValue = ", ";

		internal string numberFormat = "";

		/// <summary>
		/// The text the label shows, set when its chart lays it out.
		/// </summary>
		internal string Text = "";

		/// <summary>
		/// True when the label shows a leader line back to its point.
		/// </summary>
		internal bool showLeaderLine;

		/// <summary>
		/// The rectangle a pie label was placed in.
		/// </summary>
		internal RectangleF pieLabelBounds;

		/// <summary>
		/// The slice of a pie the label belongs to, set when the pie is laid out.
		/// </summary>
		internal PointF sliceCenter;

		internal float sliceRadiusX;

		internal float sliceRadiusY;

		internal float sliceAngle;

		internal float sliceDepth;

		internal DataLabel(DataPoint2 point)
		{
			this.point = point;
			this.frame = new ChartBarFormat(this);
		}

		internal ChartBarFormat GetFrame()
		{
			return this.frame;
		}

		internal bool ShowsLeaderLine()
		{
			return this.showLeaderLine;
		}

		/// <summary>
		/// The thickness of the 3-D pie the label's slice belongs to; labels on the lower half
		/// move down by it.
		/// </summary>
		internal float GetSliceDepth()
		{
			return this.sliceDepth;
		}

		/// <summary>
		/// A point on the middle line of the label's slice, the given share of the radius in from
		/// the rim (0.25 lies three quarters out), and that middle angle in degrees clockwise
		/// from three o'clock (90 is straight down).
		/// </summary>
		internal PointF vmethod_0(float fraction, out float angle)
		{
			angle = this.sliceAngle;
			double radians = (double)this.sliceAngle * System.Math.PI / 180.0;
			double share = 1.0 - (double)fraction;
			return new PointF((float)((double)this.sliceCenter.X + (double)this.sliceRadiusX * share * System.Math.Cos(radians)), (float)((double)this.sliceCenter.Y + (double)this.sliceRadiusY * share * System.Math.Sin(radians)));
		}

		internal DataPoint2 GetPoint()
		{
			return this.point;
		}

		internal string GetNumberFormat()
		{
			return this.numberFormat;
		}

		internal LabelPosition vmethod_0()
		{
			return this.position;
		}

		/// <summary>
		/// True when the number format is the source cell's.
		/// </summary>
		internal bool IsFormatLinked()
		{
			return this.LinkedSource;
		}
	}
}

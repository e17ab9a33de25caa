using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// An axis of a chart and its scale. While automatic, the minimum and maximum follow the
	/// chart's values when it is drawn.
	/// </summary>
	[ComVisible(true)]
	public class Axis
	{
		private double minValue;

		private double maxValue;

		private bool isAutomaticMinValue = true;

		private bool isAutomaticMaxValue = true;

		public double MinValue
		{
			get
			{
				return this.minValue;
			}
			set
			{
				this.minValue = value;
				this.isAutomaticMinValue = false;
			}
		}

		public double MaxValue
		{
			get
			{
				return this.maxValue;
			}
			set
			{
				this.maxValue = value;
				this.isAutomaticMaxValue = false;
			}
		}

		public bool IsAutomaticMinValue
		{
			get
			{
				return this.isAutomaticMinValue;
			}
			set
			{
				this.isAutomaticMinValue = value;
			}
		}

		public bool IsAutomaticMaxValue
		{
			get
			{
				return this.isAutomaticMaxValue;
			}
			set
			{
				this.isAutomaticMaxValue = value;
			}
		}

		/// <summary>
		/// Sets the automatic bounds from the lowest and highest value shown: the scale starts at
		/// zero unless all values are below it, and its ends are whole steps of about a fifth of
		/// the range, each step 1, 2 or 5 times a power of ten. Returns the step.
		/// </summary>
		internal double AutoScale(double low, double high)
		{
			if (low > 0.0)
			{
				low = 0.0;
			}
			if (high < 0.0)
			{
				high = 0.0;
			}
			if (high <= low)
			{
				high = low + 1.0;
			}
			double raw = (high - low) / 5.0;
			double magnitude = System.Math.Pow(10.0, System.Math.Floor(System.Math.Log10(raw)));
			double norm = raw / magnitude;
			double step = (norm <= 1.0 ? 1.0 : (norm <= 2.0 ? 2.0 : (norm <= 5.0 ? 5.0 : 10.0))) * magnitude;
			if (this.isAutomaticMinValue)
			{
				this.minValue = System.Math.Floor(low / step) * step;
			}
			if (this.isAutomaticMaxValue)
			{
				this.maxValue = System.Math.Ceiling(high / step) * step;
			}
			return step;
		}
	}
}

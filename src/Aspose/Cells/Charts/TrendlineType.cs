using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// The kinds of trendline.
	/// </summary>
	[ComVisible(true)]
	public enum TrendlineType
	{
		Exponential,
		Linear,
		Logarithmic,
		MovingAverage,
		Polynomial,
		Power
	}
}

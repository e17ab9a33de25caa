using System.Runtime.InteropServices;
using Aspose.Cells.Drawing;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// The floor of a 3-D chart: an area of the chart.
	/// </summary>
	[ComVisible(true)]
	public class Floor : Area
	{
		private Chart chart;

		internal Floor(Chart chart)
		{
			this.chart = chart;
		}
	}
}

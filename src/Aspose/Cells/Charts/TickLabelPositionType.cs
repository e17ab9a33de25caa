using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// Where an axis' tick labels stand.
	/// </summary>
	[ComVisible(true)]
	public enum TickLabelPositionType
	{
		High,
		Low,
		None
	}
}

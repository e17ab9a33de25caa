using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// Where an axis draws its tick labels.
	/// </summary>
	[ComVisible(true)]
	public enum TickLabelPositionType
	{
		High,
		Low,
		None
	}
}

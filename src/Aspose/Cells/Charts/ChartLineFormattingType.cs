using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// Whether a chart line is automatic, solid, gradient or none.
	/// </summary>
	[ComVisible(true)]
	public enum ChartLineFormattingType
	{
		Automatic,
		Solid,
		None,
		Gradient
	}
}

using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// Where a data label stands beside its point.
	/// </summary>
	[ComVisible(true)]
	public enum LabelPositionType
	{
		Center,
		InsideBase,
		InsideEnd,
		OutsideEnd,
		Above,
		Below,
		Left,
		Right
	}
}

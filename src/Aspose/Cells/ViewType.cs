using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// How a worksheet is viewed: the normal grid, or laid out as printed pages.
	/// </summary>
	[ComVisible(true)]
	public enum ViewType
	{
		NormalView,
		PageLayoutView
	}
}

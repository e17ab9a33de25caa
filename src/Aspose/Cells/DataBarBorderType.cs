using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// Whether data bars have a border.
	/// </summary>
	[ComVisible(true)]
	public enum DataBarBorderType
	{
		DataBarBorderNone,
		DataBarBorderSolid
	}
}

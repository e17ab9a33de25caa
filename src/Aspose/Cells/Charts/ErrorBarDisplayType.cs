using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// Which ends of an error bar are shown.
	/// </summary>
	[ComVisible(true)]
	public enum ErrorBarDisplayType
	{
		Both,
		Minus,
		Plus
	}
}

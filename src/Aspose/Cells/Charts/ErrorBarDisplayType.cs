using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// Which side of a point its error bars stand on.
	/// </summary>
	[ComVisible(true)]
	public enum ErrorBarDisplayType
	{
		Both,
		Minus,
		Plus
	}
}

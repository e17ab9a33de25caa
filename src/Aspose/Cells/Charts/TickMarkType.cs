using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// How an axis' tick marks are drawn.
	/// </summary>
	[ComVisible(true)]
	public enum TickMarkType
	{
		Cross,
		Inside,
		None,
		Outside
	}
}

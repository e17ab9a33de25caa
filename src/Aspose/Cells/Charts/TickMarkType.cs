using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// How an axis draws its tick marks.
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

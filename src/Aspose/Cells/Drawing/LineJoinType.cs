using System.Runtime.InteropServices;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// How a line's segments are joined.
	/// </summary>
	[ComVisible(true)]
	public enum LineJoinType
	{
		Round,
		Bevel,
		Miter,
		None
	}
}

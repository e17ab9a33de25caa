using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// Reading order of a cell's text.
	/// </summary>
	[ComVisible(true)]
	public enum TextDirectionType
	{
		Context,
		LeftToRight,
		RightToLeft
	}
}

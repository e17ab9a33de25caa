using System.Runtime.InteropServices;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// The end of a line.
	/// </summary>
	[ComVisible(true)]
	public enum LineCapType
	{
		Square,
		Round,
		Flat,
		None
	}
}

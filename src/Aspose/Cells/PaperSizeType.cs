using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// The paper a sheet is printed on; the values are those of System.Drawing.Printing.PaperKind.
	/// </summary>
	[ComVisible(true)]
	public enum PaperSizeType
	{
		PaperLetter = 1,
		PaperA4 = 9
	}
}

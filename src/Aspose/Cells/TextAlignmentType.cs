using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// Horizontal and vertical alignments of a cell's text.
	/// </summary>
	[ComVisible(true)]
	public enum TextAlignmentType
	{
		General,
		Bottom,
		Center,
		CenterAcross,
		Distributed,
		Fill,
		Justify,
		Left,
		Right,
		Top
	}
}

using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// Whether a chart element takes the automatic, a custom or no formatting.
	/// </summary>
	[ComVisible(true)]
	public enum FormattingType
	{
		Automatic,
		Custom,
		None
	}
}

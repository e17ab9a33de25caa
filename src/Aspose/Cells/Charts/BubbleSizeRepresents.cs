using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// Whether a bubble's size value gives its area or its width.
	/// </summary>
	[ComVisible(true)]
	public enum BubbleSizeRepresents
	{
		SizeIsArea
	}
}

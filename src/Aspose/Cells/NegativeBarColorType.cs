using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// Where the colour of negative data bars comes from.
	/// </summary>
	[ComVisible(true)]
	public enum NegativeBarColorType
	{
		Color,
		SameAsPositive
	}
}

using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// Where the other axis crosses an axis.
	/// </summary>
	[ComVisible(true)]
	public enum CrossType
	{
		Automatic,
		Maximum,
		Custom
	}
}

using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// Where an axis crosses the other.
	/// </summary>
	[ComVisible(true)]
	public enum CrossType
	{
		Automatic,
		Maximum,
		Custom
	}
}

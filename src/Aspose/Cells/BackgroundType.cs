using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// Fill patterns of a cell's background.
	/// </summary>
	[ComVisible(true)]
	public enum BackgroundType
	{
		None,
		Solid
	}
}

using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// Whether a printed page stands upright or lies on its side.
	/// </summary>
	[ComVisible(true)]
	public enum PageOrientationType
	{
		Landscape,
		Portrait
	}
}

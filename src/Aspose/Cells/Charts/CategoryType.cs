using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// Whether a category axis is a plain category scale or a time scale.
	/// </summary>
	[ComVisible(true)]
	public enum CategoryType
	{
		CategoryScale,
		TimeScale
	}
}

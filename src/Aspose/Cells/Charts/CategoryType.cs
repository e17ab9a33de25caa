using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// How a category axis places its categories.
	/// </summary>
	[ComVisible(true)]
	public enum CategoryType
	{
		CategoryScale,
		TimeScale
	}
}

using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// Where the axis of a data bar rule lies.
	/// </summary>
	[ComVisible(true)]
	public enum DataBarAxisPosition
	{
		DataBarAxisAutomatic,
		DataBarAxisMidpoint,
		DataBarAxisNone
	}
}

using System.Runtime.InteropServices;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// The weights of a chart line.
	/// </summary>
	[ComVisible(true)]
	public enum WeightType
	{
		HairLine,
		SingleLine,
		MediumLine,
		WideLine
	}
}

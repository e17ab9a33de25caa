using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// How a colour is given: automatic, by red-green-blue value, by theme colour, by palette
	/// index, or by the automatic palette index.
	/// </summary>
	[ComVisible(true)]
	public enum ColorType
	{
		Automatic,
		RGB,
		Theme,
		IndexedColor,
		AutomaticIndex
	}
}

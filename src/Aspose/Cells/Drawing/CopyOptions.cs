using System.Runtime.InteropServices;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// Options of copying a drawing object.
	/// </summary>
	[ComVisible(true)]
	public class CopyOptions
	{
	}
}

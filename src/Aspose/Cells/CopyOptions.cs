using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// Options passed along when objects are copied; no option is read yet.
	/// </summary>
	[ComVisible(true)]
	public class CopyOptions
	{
	}
}

using System.Runtime.InteropServices;

namespace Aspose.Cells.Rendering.PdfSecurity
{
	/// <summary>
	/// The security settings of a saved PDF.
	/// </summary>
	[ComVisible(true)]
	public class PdfSecurityOptions
	{
	}
}

using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// Options for saving as PDF.
	/// </summary>
	[ComVisible(true)]
	public class PdfSaveOptions: SaveOptions
	{
		internal PdfSaveOptions(SaveOptions saveOptions)
		{
			this.m_SaveFormat = SaveFormat.Pdf;
			this.Copy(saveOptions);
		}
	}
}

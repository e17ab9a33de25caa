using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// Options for saving as Excel 2003 XML (SpreadsheetML).
	/// </summary>
	[ComVisible(true)]
	public class SpreadsheetML2003SaveOptions: SaveOptions
	{
		internal SpreadsheetML2003SaveOptions(SaveOptions saveOptions)
		{
			this.m_SaveFormat = SaveFormat.SpreadsheetML;
			this.Copy(saveOptions);
		}
	}
}

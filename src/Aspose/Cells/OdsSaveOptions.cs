using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// Options for saving as an OpenDocument spreadsheet.
	/// </summary>
	[ComVisible(true)]
	public class OdsSaveOptions: SaveOptions
	{
		internal OdsSaveOptions(SaveOptions saveOptions)
		{
			this.m_SaveFormat = SaveFormat.ODS;
			this.Copy(saveOptions);
		}
	}
}

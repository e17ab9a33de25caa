using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// Options for saving as delimited text (CSV or tab-delimited).
	/// </summary>
	[ComVisible(true)]
	public class TxtSaveOptions: SaveOptions
	{
		internal TxtSaveOptions(SaveFormat saveFormat, SaveOptions saveOptions)
		{
			this.m_SaveFormat = saveFormat;
			this.Copy(saveOptions);
		}
	}
}

using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// Options for saving as xlsb.
	/// </summary>
	[ComVisible(true)]
	public class XlsbSaveOptions: SaveOptions
	{
		internal XlsbSaveOptions(SaveOptions saveOptions)
		{
			this.m_SaveFormat = SaveFormat.Xlsb;
			this.Copy(saveOptions);
		}
	}
}

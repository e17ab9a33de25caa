using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// Options for saving in the Office Open XML spreadsheet formats (xlsx, xlsm, xltx, xltm, xlam).
	/// </summary>
	[ComVisible(true)]
	public class OoxmlSaveOptions: SaveOptions
	{
		/// <summary>
		/// Options for saving as xlsx.
		/// </summary>
		public OoxmlSaveOptions()
		{
			this.m_SaveFormat = SaveFormat.Xlsx;
		}

		internal OoxmlSaveOptions(SaveOptions saveOptions)
		{
			this.m_SaveFormat = SaveFormat.Xlsx;
			this.Copy(saveOptions);
		}

		internal OoxmlSaveOptions(SaveFormat saveFormat, SaveOptions saveOptions)
		{
			this.m_SaveFormat = saveFormat;
			this.Copy(saveOptions);
		}
	}
}

using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// Options for saving as DIF.
	/// </summary>
	[ComVisible(true)]
	public class DifSaveOptions: SaveOptions
	{
		/// <summary>
		/// Options for saving as DIF.
		/// </summary>
		public DifSaveOptions()
		{
			this.m_SaveFormat = SaveFormat.Dif;
		}

		internal DifSaveOptions(SaveOptions saveOptions)
		{
			this.m_SaveFormat = SaveFormat.Dif;
			this.Copy(saveOptions);
		}
	}
}

using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// Options for saving as XPS.
	/// </summary>
	[ComVisible(true)]
	public class XpsSaveOptions: SaveOptions
	{
		/// <summary>
		/// Options for saving in the given format.
		/// </summary>
		public XpsSaveOptions(SaveFormat saveFormat)
		{
			this.m_SaveFormat = saveFormat;
		}

		/// <summary>
		/// The options themselves when they are already XPS options, else new XPS options with
		/// their shared settings.
		/// </summary>
		internal static XpsSaveOptions FromSaveOptions(SaveOptions saveOptions)
		{
			XpsSaveOptions result = saveOptions as XpsSaveOptions;
			if (result == null)
			{
				result = new XpsSaveOptions(SaveFormat.XPS);
				result.Copy(saveOptions);
			}
			return result;
		}
	}
}

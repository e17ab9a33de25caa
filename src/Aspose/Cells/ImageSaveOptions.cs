using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// Options for saving as an image (TIFF).
	/// </summary>
	[ComVisible(true)]
	public class ImageSaveOptions: SaveOptions
	{
		/// <summary>
		/// Options for saving in the given format.
		/// </summary>
		public ImageSaveOptions(SaveFormat saveFormat)
		{
			this.m_SaveFormat = saveFormat;
		}

		/// <summary>
		/// The options themselves when they are already image options, else new image options in
		/// the same format with their shared settings.
		/// </summary>
		internal static ImageSaveOptions FromSaveOptions(SaveOptions saveOptions)
		{
			ImageSaveOptions result = saveOptions as ImageSaveOptions;
			if (result == null)
			{
				result = new ImageSaveOptions(saveOptions.SaveFormat);
				result.Copy(saveOptions);
			}
			return result;
		}
	}
}

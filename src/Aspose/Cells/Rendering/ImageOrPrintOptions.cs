using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Aspose.Cells.Rendering
{
	/// <summary>
	/// How a chart, shape or sheet is turned into an image.
	/// </summary>
	[ComVisible(true)]
	public class ImageOrPrintOptions
	{
		private ImageFormat imageFormat = ImageFormat.Png;

		/// <summary>
		/// The format of the image written; PNG unless set.
		/// </summary>
		public ImageFormat ImageFormat
		{
			get
			{
				return this.imageFormat;
			}
			set
			{
				this.imageFormat = value;
			}
		}
	}
}

using System.Drawing.Imaging;
using System.Drawing.Printing;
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

		private PrintPageEventHandler customPrintPageEventHandler;

		private QueryPageSettingsEventHandler customQueryPageSettingsEventHandler;

		private bool printWithStatusDialog = true;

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

		/// <summary>
		/// When set, printing calls this handler for each page instead of drawing the sheet's pages.
		/// </summary>
		public PrintPageEventHandler CustomPrintPageEventHandler
		{
			get
			{
				return this.customPrintPageEventHandler;
			}
			set
			{
				this.customPrintPageEventHandler = value;
			}
		}

		/// <summary>
		/// When set, printing calls this handler before each page to change its page settings.
		/// </summary>
		public QueryPageSettingsEventHandler CustomQueryPageSettingsEventHandler
		{
			get
			{
				return this.customQueryPageSettingsEventHandler;
			}
			set
			{
				this.customQueryPageSettingsEventHandler = value;
			}
		}

		/// <summary>
		/// Whether printing shows the print controller's status dialog; true unless set.
		/// </summary>
		public bool PrintWithStatusDialog
		{
			get
			{
				return this.printWithStatusDialog;
			}
			set
			{
				this.printWithStatusDialog = value;
			}
		}
	}
}

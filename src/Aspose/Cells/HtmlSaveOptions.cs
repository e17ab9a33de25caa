using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// Options for saving as HTML or MHTML.
	/// </summary>
	[ComVisible(true)]
	public class HtmlSaveOptions: SaveOptions
	{
		/// <summary>
		/// Options for saving in the given format, Html or MHtml.
		/// </summary>
		public HtmlSaveOptions(SaveFormat saveFormat)
		{
			this.m_SaveFormat = saveFormat;
		}

		internal HtmlSaveOptions(SaveOptions saveOptions)
		{
			this.m_SaveFormat = SaveFormat.Html;
			this.Copy(saveOptions);
		}

		internal HtmlSaveOptions(SaveOptions saveOptions, bool mhtml)
		{
			this.m_SaveFormat = mhtml ? SaveFormat.MHtml : SaveFormat.Html;
			this.Copy(saveOptions);
		}
	}
}

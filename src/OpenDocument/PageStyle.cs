using Aspose.Cells;

namespace OpenDocument
{
	/// <summary>
	/// A page layout of an OpenDocument spreadsheet: the orientation and the paper it sets, each
	/// only when the layout names it.
	/// </summary>
	internal class PageStyle
	{
		internal PageOrientationType? Orientation;

		internal PaperSizeType? PaperSize;

		internal void ApplyTo(PageSetup pageSetup)
		{
			if (this.Orientation.HasValue)
			{
				pageSetup.Orientation = this.Orientation.Value;
			}
			if (this.PaperSize.HasValue)
			{
				pageSetup.PaperSize = this.PaperSize.Value;
			}
		}
	}
}

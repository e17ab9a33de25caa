namespace App.Nodes
{
	/// <summary>
	/// An outline (bookmark) entry of a PDF, which PdfSaveOptions keeps; nothing sets one, so it
	/// holds nothing.
	/// </summary>
	internal class PdfBookmarkEntry
	{
	}
}

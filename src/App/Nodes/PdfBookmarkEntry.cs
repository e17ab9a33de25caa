namespace App.Nodes
{
	/// <summary>
	/// An outline (bookmark) entry of a PDF.
	/// </summary>
	internal class PdfBookmarkEntry
	{
	}
}

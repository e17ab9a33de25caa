namespace App.Nodes
{
	/// <summary>
	/// The document's pages (PdfPage) in order.
	/// </summary>
	internal class PageCollection : ContainerNode
	{
	}
}

using System.Drawing;

namespace App.Nodes
{
	/// <summary>
	/// A page of the document: its size in points and the nodes drawn on it, placed in points from
	/// its top-left corner.
	/// </summary>
	internal class PdfPage : ContainerNode
	{
		internal SizeF Size;

		internal PdfPage(SizeF size)
		{
			this.Size = size;
		}
	}
}

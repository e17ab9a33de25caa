using System.Drawing;
using System.IO;

namespace App.Nodes
{
	/// <summary>
	/// An image on a page: its top-left corner and size in points, and the stream of its encoded
	/// image.
	/// </summary>
	internal class PictureDrawing : Node
	{
		internal PointF Location;

		internal SizeF Size;

		internal MemoryStream Stream;

		internal static PictureDrawing Create(PointF location, SizeF size, MemoryStream stream)
		{
			PictureDrawing picture = new PictureDrawing();
			picture.Location = location;
			picture.Size = size;
			picture.Stream = stream;
			return picture;
		}

		public override void Visit(NodeVisitor visitor)
		{
			visitor.VisitPicture(this);
		}
	}
}

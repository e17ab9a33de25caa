/*
 * Adds a fixed-size picture from an image stream to an element list; its size also sets Height and
 * Width.
 */
using System.Drawing;
using System.IO;
using Aspose.Cells;
using App.Nodes;

namespace ArabicShaping
{
	internal class ImageElement : DrawingElement
	{
		public ImageElement(MemoryStream imageStream, SizeF size)
		{
			this.Height = size.Height;
			this.Width = size.Width;
			this.imageStream = imageStream;
			this.size = size;
		}

		public override void Draw(ref ElementList elements, PointF location)
		{
			// The location is taken as the bottom edge; e.g. Y 100 with height 30 places the
			// picture at Y 70.
			PointF pointF = new PointF(location.X, location.Y - this.size.Height);
			PictureDrawing item = PictureDrawing.Create(pointF, this.size, this.imageStream);
			elements.Add(item);
		}

		private MemoryStream imageStream;

		private SizeF size;
	}
}

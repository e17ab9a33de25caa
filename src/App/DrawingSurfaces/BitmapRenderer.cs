using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Aspose.Cells.Rendering;

namespace App.DrawingSurfaces
{
	/// <summary>
	/// A drawing surface over a bitmap: DrawToStream writes the bitmap to the stream in the given
	/// format, DrawToBitmap hands the bitmap back.
	/// </summary>
	internal class BitmapRenderer : DrawingSurface
	{
		internal BitmapRenderer(Graphics graphics, Bitmap bitmap, ImageFormat imageFormat, ImageOrPrintOptions options, Stream stream, ISparklineItem sink)
			: base(graphics, bitmap, bitmap.Width, bitmap.Height, imageFormat, options, stream, sink)
		{
		}
	}
}

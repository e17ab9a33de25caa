/*
 * Creates the drawing target for an image. In RasterMode, EMF output gets an EmfRenderer and any
 * other format gets a BitmapRenderer over a new bitmap of the given size with a GraphicsCanvas
 * text measurer. Raster renderers are set as the sink's Host.
 */
namespace App.DrawingSurfaces
{
	using System;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.IO;

	internal class ImageRenderFactory
	{
		internal static readonly int RasterMode = 1;

		internal static readonly int VectorMode = 2;

		public static IGraphicsContext CreateRenderer(int mode, int width, int height, ImageFormat imageFormat, Aspose.Cells.Rendering.ImageOrPrintOptions options, Stream stream, ISparklineItem sink)
		{
			// Any other mode value, including VectorMode, builds a DrawingSurface that measures
			// its own text.
			if (mode == RasterMode)
			{
				IGraphicsContext renderer = null;
				if (imageFormat.Equals(ImageFormat.Emf))
				{
					renderer = new EmfRenderer(width, height, options, stream, sink);
				}
				else
				{
					Bitmap bitmap = new Bitmap(width, height);
					Graphics graphics = Graphics.FromImage(bitmap);
					graphics.FillRectangle(new SolidBrush(Color.Empty), 0, 0, width, height);
					renderer = new BitmapRenderer(graphics, bitmap, imageFormat, options, stream, sink);
					renderer.SetTextMeasurer(new GraphicsCanvas(graphics));
				}
				sink.Host = renderer;
				return renderer;
			}
			DrawingSurface surface = new DrawingSurface(width, height, imageFormat, options, stream, sink);
			surface.SetTextMeasurer(new TextMeasurer(surface));
			return surface;
		}
	}
}

using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Aspose.Cells.Rendering;

namespace App.DrawingSurfaces
{
	/// <summary>
	/// A drawing surface that records an enhanced metafile into the stream. Under libgdiplus
	/// (Mono) a recording metafile takes the drawing calls but writes nothing, so the stream
	/// stays empty there.
	/// </summary>
	internal class EmfRenderer : DrawingSurface
	{
		internal EmfRenderer(int width, int height, ImageOrPrintOptions options, Stream stream, ISparklineItem sink)
			: base(null, null, width, height, ImageFormat.Emf, options, stream, sink)
		{
			// A metafile is recorded against a reference device context; a 1x1 bitmap gives one.
			using (Bitmap reference = new Bitmap(1, 1))
			{
				using (Graphics referenceGraphics = Graphics.FromImage(reference))
				{
					IntPtr hdc = referenceGraphics.GetHdc();
					try
					{
						this.image = new Metafile(stream, hdc, new RectangleF(0f, 0f, width, height), MetafileFrameUnit.Pixel, EmfType.EmfPlusDual);
					}
					finally
					{
						referenceGraphics.ReleaseHdc(hdc);
					}
				}
			}
			this.graphics = Graphics.FromImage(this.image);
		}

		/// <summary>
		/// The recording ends when its Graphics is released; the metafile is then complete in the
		/// stream.
		/// </summary>
		public override void DrawToStream()
		{
			this.DrawSink();
			this.graphics.Dispose();
			this.image.Dispose();
		}
	}
}

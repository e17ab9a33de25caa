using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using App.Rendering2;
using Aspose.Cells.Rendering;
using Xunit;

namespace Cells.Tests
{
	public class GraphicsTests
	{
		/// <summary>
		/// A drawing that draws through the surface it is given as Host, as a shape or chart does.
		/// </summary>
		private class RecordingSink : ISparklineItem
		{
			internal System.Action<IGraphicsContext> drawing;

			public IGraphicsContext Host { get; set; }

			public void Draw()
			{
				this.drawing(this.Host);
			}

			public bool Visible { get; set; }

			public int Priority
			{
				get { return 0; }
			}
		}

		private static IGraphicsContext CreateRaster(int width, int height, ImageFormat format, Stream stream, RecordingSink sink)
		{
			return ImageRenderFactory.CreateRenderer(ImageRenderFactory.RasterMode, width, height, format, new ImageOrPrintOptions(), stream, sink);
		}

		[Fact]
		public void RasterRendererWritesWhatTheSinkDrawsAsPng()
		{
			RecordingSink sink = new RecordingSink();
			sink.drawing = g =>
			{
				g.imethod_37(Brushes.Red, new RectangleF(10f, 10f, 20f, 10f));
				g.imethod_16(new Pen(Color.Blue, 1f), 0f, 25.5f, 40f, 25.5f);
			};
			MemoryStream stream = new MemoryStream();
			IGraphicsContext context = CreateRaster(40, 30, ImageFormat.Png, stream, sink);
			Assert.Same(context, sink.Host);
			context.imethod_2();
			stream.Position = 0;
			using (Bitmap png = new Bitmap(stream))
			{
				Assert.Equal(new Size(40, 30), png.Size);
				Assert.Equal(Color.Red.ToArgb(), png.GetPixel(20, 15).ToArgb());
				Assert.Equal(Color.Blue.ToArgb(), png.GetPixel(5, 25).ToArgb());
				// The surface starts transparent, so untouched pixels have no alpha.
				Assert.Equal(0, png.GetPixel(2, 2).A);
			}
		}

		[Fact]
		public void RotationAboutCentreIsUndoneByRestore()
		{
			// A 40x10 bar rotated 90 degrees about its centre (50, 50), the way a rotated shape is
			// drawn, stands upright; after the state is restored the same bar lies flat again.
			RecordingSink sink = new RecordingSink();
			sink.drawing = g =>
			{
				GraphicsState state = g.Save();
				g.imethod_47(50f, 50f);
				g.RotateTransform(90f);
				g.imethod_47(-50f, -50f);
				g.imethod_38(Brushes.Black, 30f, 45f, 40f, 10f);
				g.imethod_43(state);
				g.imethod_38(Brushes.Green, 30f, 85f, 40f, 10f);
			};
			Bitmap bitmap = CreateRaster(100, 100, ImageFormat.Bmp, null, sink).imethod_3();
			Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(50, 33).ToArgb());
			Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(50, 67).ToArgb());
			Assert.Equal(0, bitmap.GetPixel(35, 50).A);
			Assert.Equal(Color.Green.ToArgb(), bitmap.GetPixel(35, 90).ToArgb());
		}

		[Fact]
		public void ClipToPlotAreaKeepsDrawingInside()
		{
			// A series is clipped to the plot area: a fill over the whole surface only lands inside
			// the clip, and the clip bounds report that area.
			RectangleF clip = RectangleF.Empty;
			RecordingSink sink = new RecordingSink();
			sink.drawing = g =>
			{
				g.imethod_45(new Rectangle(10, 10, 20, 20));
				clip = g.imethod_48();
				g.imethod_33(Brushes.Red, Rect(0, 0, 50, 50));
			};
			Bitmap bitmap = CreateRaster(50, 50, ImageFormat.Bmp, null, sink).imethod_3();
			Assert.Equal(new RectangleF(10f, 10f, 20f, 20f), clip);
			Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(20, 20).ToArgb());
			Assert.Equal(0, bitmap.GetPixel(5, 20).A);
			Assert.Equal(0, bitmap.GetPixel(40, 40).A);
		}

		[Fact]
		public void SetTransformReplacesWhileMultiplyComposes()
		{
			// A flip matrix set on the surface replaces an earlier translation; multiplied in, it
			// composes with it.
			Matrix flip = new Matrix(-1f, 0f, 0f, 1f, 20f, 0f);
			RecordingSink sink = new RecordingSink();
			sink.drawing = g =>
			{
				g.imethod_47(20f, 0f);
				g.imethod_53(flip);
				g.imethod_38(Brushes.Red, 0f, 0f, 5f, 5f);
				g.ResetTransform();
				g.imethod_47(20f, 10f);
				g.MultiplyTransform(flip);
				g.imethod_38(Brushes.Blue, 0f, 0f, 5f, 5f);
			};
			Bitmap bitmap = CreateRaster(50, 20, ImageFormat.Bmp, null, sink).imethod_3();
			Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(17, 2).ToArgb());
			Assert.Equal(0, bitmap.GetPixel(22, 2).A);
			Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(37, 12).ToArgb());
		}

		private static GraphicsPath Rect(float x, float y, float width, float height)
		{
			GraphicsPath path = new GraphicsPath();
			path.AddRectangle(new RectangleF(x, y, width, height));
			return path;
		}
	}
}

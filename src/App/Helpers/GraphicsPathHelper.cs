/*
 * Static helpers for image sizing, geometry copies and text measurement. Image sizes are read from
 * encoded image bytes and scaled to a target DPI. Text and character widths come from a
 * FallbackFontInfo resolved by FontFallbackResolver, which is either passed in by the caller or
 * looked up again on each call from a font name and style.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using FontData;
using App.Nodes;
namespace App.Helpers
{
	internal class GraphicsPathHelper
	{
		internal static int[] ComputeImagePixelSize(bool keepPixelsWithoutDpi, byte[] imageData, int targetDpi)
		{
			MemoryStream memoryStream = new MemoryStream(imageData);
			Image image = Image.FromStream(memoryStream);
			int[] size = new int[2];
			// Tests the image's real-DPI flag bit; without it the 96 DPI defaults below stay in
			// force.
			bool hasRealDpi = (image.Flags & 0x1000) == 0x1000;
			double dpiX = 96.0;
			double dpiY = 96.0;
			if (hasRealDpi)
			{
				dpiX = image.HorizontalResolution;
				dpiY = image.VerticalResolution;
			}
			// With the flag set, pixels are rescaled to targetDpi; without it the raw pixel size
			// is kept. Example: 200x100 pixels stored at 300 DPI with targetDpi 96 gives
			// 200*96/300+0.5 = 64 and 100*96/300+0.5 = 32.
			if (keepPixelsWithoutDpi)
			{
				if (hasRealDpi)
				{
					size[0] = (int)((double)(image.Width * targetDpi) / dpiX + 0.5);
					size[1] = (int)((double)(image.Height * targetDpi) / dpiY + 0.5);
				}
				else
				{
					size[0] = image.Width;
					size[1] = image.Height;
				}
			}
			else
			{
				// Always rescales, treating an image without real DPI as 96 DPI, so the pixel size
				// is multiplied by targetDpi/96.
				size[0] = (int)((double)(image.Width * targetDpi) / dpiX + 0.5);
				size[1] = (int)((double)(image.Height * targetDpi) / dpiY + 0.5);
			}
			// The image is disposed before the stream is closed, because Image.FromStream needs
			// its stream for the image's whole lifetime.
			image.Dispose();
			memoryStream.Close();
			return size;
		}

		internal static RectangleF GetBounds(GraphicsPath path)
		{
			return path.GetBounds();
		}

		internal static Size CloneSize(Size size)
		{
			return new Size(size.Width, size.Height);
		}

		internal static RectangleF CloneRectangleF(RectangleF rect)
		{
			return new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
		}

		internal static Rectangle CloneRectangle(Rectangle rect)
		{
			return new Rectangle(rect.X, rect.Y, rect.Width, rect.Height);
		}

		internal static RectangleF ToRectangleF(Rectangle rect)
		{
			// Relies on the implicit Rectangle-to-RectangleF conversion.
			return rect;
		}

		internal static FallbackFontInfo CreateFontMetrics(string fontName, FontStyle style)
		{
			return FontFallbackResolver.GetFallbackFont(fontName, style, false);
		}

		internal static int MeasureTextWidth(string text, FallbackFontInfo fontInfo, float fontSize)
		{
			return fontInfo.GetTextWidth(text, fontSize);
		}

		internal static int MeasureTextWidth(string text, string fontName, float fontSize, FontStyle style)
		{
			FallbackFontInfo fontInfo = FontFallbackResolver.GetFallbackFont(fontName, style, false);
			return fontInfo.GetTextWidth(text, fontSize);
		}

		internal static float MeasureCharWidth(char character, FallbackFontInfo fontInfo, int fontSize)
		{
			return fontInfo.GetCharWidth(character, fontSize);
		}

		internal static float MeasureCharWidth(char character, string fontName, int fontSize, FontStyle style)
		{
			FallbackFontInfo fontInfo = FontFallbackResolver.GetFallbackFont(fontName, style, false);
			return fontInfo.GetCharWidth(character, fontSize);
		}

		internal static float MeasureMaxDigitWidth(string fontName, int fontSize, FontStyle style)
		{
			// Starts below any real width, so the first digit's width replaces it even when that
			// width is zero.
			float maxWidth = -1f;
			FallbackFontInfo fontInfo = FontFallbackResolver.GetFallbackFont(fontName, style, false);
			for (int i = 0; i < 10; i++)
			{
				// Codes 48 to 57 are the characters '0' to '9'.
				float width = fontInfo.GetCharWidth((char)(48 + i), fontSize);
				if (width > maxWidth)
				{
					maxWidth = width;
				}
			}
			return maxWidth;
		}

		internal static IMeasurementSource CreateMeasurementSource(string name)
		{
			return new MeasurementSource();
		}
	}
}

using System;
using System.Drawing;
using App.Rendering;
using App.DrawingSurfaces;
using TextDirectionType = Aspose.Cells.TextDirectionType;

namespace ChartRendering.Helpers
{
	/// <summary>
	/// Sizes of chart text on a drawing surface, straight or turned.
	/// </summary>
	internal class TextMetrics
	{
		private TextMetrics()
		{
		}

		/// <summary>
		/// The size of a text on one line, rounded up to whole pixels.
		/// </summary>
		internal static Size MeasureLine(IGraphicsContext graphics, string text, Font font)
		{
			SizeF size = graphics.MeasureString(text, font);
			return new Size((int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height));
		}

		/// <summary>
		/// The box a text takes when wrapped to the available width and turned by rotation
		/// degrees; 255 stacks the letters one above the other.
		/// </summary>
		internal static Size MeasureText(IGraphicsContext graphics, string text, int rotation, Font font, SizeF maxSize, TextPlacement horizontalAlignment, TextPlacement verticalAlignment)
		{
			if (string.IsNullOrEmpty(text))
			{
				return new Size(0, 0);
			}
			using (StringFormat format = new StringFormat())
			{
				format.Alignment = ToStringAlignment(horizontalAlignment);
				format.LineAlignment = ToStringAlignment(verticalAlignment);
				if (rotation == 255)
				{
					float width = 0f;
					float height = 0f;
					foreach (char letter in text)
					{
						SizeF letterSize = graphics.MeasureStringInArea(letter.ToString(), font, maxSize, format);
						width = Math.Max(width, letterSize.Width);
						height += letterSize.Height;
					}
					return new Size((int)Math.Ceiling(width), (int)Math.Ceiling(height));
				}
				// A turned text wraps along its own direction, so a quarter turn wraps to the
				// available height; an unbounded size (a table of no categories) does not wrap.
				float wrapSize = Math.Abs(rotation) == 90 ? maxSize.Height : maxSize.Width;
				int wrapWidth = wrapSize < int.MaxValue ? (int)wrapSize : int.MaxValue;
				SizeF size = graphics.MeasureString(text, font, Math.Max(wrapWidth, 1), format);
				double radians = (double)rotation * Math.PI / 180.0;
				double cos = Math.Abs(Math.Cos(radians));
				double sin = Math.Abs(Math.Sin(radians));
				double turnedWidth = (double)size.Width * cos + (double)size.Height * sin;
				double turnedHeight = (double)size.Width * sin + (double)size.Height * cos;
				return new Size((int)Math.Ceiling(turnedWidth - 1E-06), (int)Math.Ceiling(turnedHeight - 1E-06));
			}
		}

		/// <summary>
		/// MeasureText for a whole-pixel available size.
		/// </summary>
		internal static Size MeasureTextWithinSize(IGraphicsContext graphics, string text, int rotation, Font font, Size maxSize, TextPlacement horizontalAlignment, TextPlacement verticalAlignment)
		{
			return MeasureText(graphics, text, rotation, font, new SizeF((float)maxSize.Width, (float)maxSize.Height), horizontalAlignment, verticalAlignment);
		}

		/// <summary>
		/// The string alignment of a chart text alignment: left and top are Near, right and
		/// bottom Far, the centred kinds Center.
		/// </summary>
		internal static StringAlignment ToStringAlignment(TextPlacement placement)
		{
			switch (placement)
			{
				case TextPlacement.Center:
				case TextPlacement.CenterAcross:
				case TextPlacement.Distributed:
				case TextPlacement.Justify:
					return StringAlignment.Center;
				case TextPlacement.Right:
				case TextPlacement.Bottom:
					return StringAlignment.Far;
			}
			return StringAlignment.Near;
		}
		/// <summary>
		/// Draws a text stacked one letter per line, the stack centred in the box; right-to-left
		/// text stacks from its last letter.
		/// </summary>
		internal static void DrawStackedText(IGraphicsContext graphics, string text, Font font, Color color, int x, int y, int width, int height, TextDirectionType direction)
		{
			if (string.IsNullOrEmpty(text))
			{
				return;
			}
			char[] letters = text.ToCharArray();
			if (direction == TextDirectionType.RightToLeft)
			{
				Array.Reverse(letters);
			}
			float total = 0f;
			SizeF[] sizes = new SizeF[letters.Length];
			for (int i = 0; i < letters.Length; i++)
			{
				sizes[i] = graphics.MeasureString(letters[i].ToString(), font);
				total += sizes[i].Height;
			}
			float top = (float)y + ((float)height - total) / 2f;
			using (Brush brush = new SolidBrush(color))
			{
				for (int i = 0; i < letters.Length; i++)
				{
					graphics.DrawString(letters[i].ToString(), font, brush, (float)x + ((float)width - sizes[i].Width) / 2f, top);
					top += sizes[i].Height;
				}
			}
		}
	}
}

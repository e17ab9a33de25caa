/*
 * Estimates the pixel size a shape needs to show its text. Margins are converted from points to
 * pixels, and the text is measured with GDI+ when it is plain or through the layout engine when it
 * is rich. The margins, plus a small pad, are then added back to the measured size.
 */
using Aspose.Cells.Drawing;
using App.Formatting.Tokens;
using App.Rendering;
using App.DrawingSurfaces;
using App.Shapes;
using FontData;
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Snapshots;

internal struct TextMeasure
{
	/// <summary>
	/// Returns {width, height} in pixels. Height always comes from the measured text. Width does
	/// too when isTextWrapped is false; otherwise the shape's own width is kept.
	/// </summary>
	internal static int[] ComputeTextSize(Shape shape)
	{
		MsoTextFrame msoTextFrame = shape.TextFrame;
		// Each margin is rounded up on its own; at 96 DPI a 7.2 pt margin gives 9.6, which rounds
		// up to 10 pixels.
		int leftMargin = RoundUp(ToPixels(shape, msoTextFrame.LeftMarginPt));
		int rightMargin = RoundUp(ToPixels(shape, msoTextFrame.RightMarginPt));
		int topMargin = RoundUp(ToPixels(shape, msoTextFrame.TopMarginPt));
		int bottomMargin = RoundUp(ToPixels(shape, msoTextFrame.BottomMarginPt));
		int num = shape.Width - leftMargin - rightMargin;
		// With isTextWrapped false the text is measured without wrapping to the shape's width.
		if (!shape.GetRichText().isTextWrapped)
		{
			num = 2147483647;
		}
		SizeF empty = new SizeF(0f, 0f);
		RichTextCell richTextCell = shape.GetRichText();
		Font font = ToDrawingFont(richTextCell.Font);
		SizeF sizeF;
		if (!richTextCell.IsRichText)
		{
			using Bitmap bitmap = new Bitmap(1, 1);
			using Graphics graphics = Graphics.FromImage(bitmap);
			// Plain text is measured on a 1x1 bitmap only to obtain a Graphics object, and num
			// caps the layout width.
			StringFormat stringFormat = new StringFormat(StringFormat.GenericTypographic);
			sizeF = (empty = graphics.MeasureString(richTextCell.Text, font, num, stringFormat));
		}
		else
		{
			ArrayList textItems = new ArrayList();
			// Rich text is split into runs from its character formatting and laid out in a
			// rectangle num wide with an effectively unbounded height. The layout uses a renderer
			// that writes into a throwaway memory stream.
			TextLayoutEngine layoutEngine = new TextLayoutEngine(richTextCell.Font);
			layoutEngine.AddTextRuns(richTextCell.GetCharacters(), richTextCell.Text, textItems);
			TextBodyProperties textFormat = new TextBodyProperties();
			textFormat.TextHorizontalAlignment = StringAlignment.Near;
			textFormat.TextVerticalAlignment = StringAlignment.Near;
			RectangleF rect = new RectangleF(0f, 0f, num, 2.14748365E+09f);
			TextLayout calculator = new TextLayout(rect, textFormat, textItems, font);
			int rasterMode = ImageRenderFactory.RasterMode;
			ShapeElement shapeElement = new ShapeElement(ShapeKind.TextBox);
			using MemoryStream stream = new MemoryStream();
			IGraphicsContext graphicsContext = ImageRenderFactory.CreateRenderer(rasterMode, 1, 1, ImageFormat.Bmp, null, stream, shapeElement);
			sizeF = (empty = calculator.Calculate(graphicsContext).Size);
		}
		int num2 = shape.Width;
		if (!shape.GetRichText().isTextWrapped)
		{
			// Example: margins of 10 and 10 with a measured width of 100.4 give ceil(120.4) = 121,
			// and the non-zero margins add 3, for 124.
			num2 = RoundUp(leftMargin + rightMargin + sizeF.Width);
			if (leftMargin + rightMargin != 0)
			{
				num2 += 3;
			}
		}
		int num3 = RoundUp(topMargin + bottomMargin + sizeF.Height);
		if (topMargin + bottomMargin != 0)
		{
			num3 += 3;
		}
		return new int[]
		{
			num2,
			num3
		};
	}

	private static Font ToDrawingFont(Aspose.Cells.Font sourceFont)
	{
		FontStyle fontStyle = FontStyle.Regular;
		if (sourceFont.IsBold)
		{
			fontStyle |= FontStyle.Bold;
		}
		if (sourceFont.IsItalic)
		{
			fontStyle |= FontStyle.Italic;
		}
		if (sourceFont.IsStrikeout)
		{
			fontStyle |= FontStyle.Strikeout;
		}
		// Every underline type other than None maps to a single underline.
		if (sourceFont.Underline != Aspose.Cells.FontUnderlineType.None)
		{
			fontStyle |= FontStyle.Underline;
		}
		double doubleSize = sourceFont.DoubleSize;
		Font result;
		try
		{
			result = new Font(sourceFont.Name, (float)doubleSize, fontStyle);
		}
		catch
		{
			// When building the font throws, the same name is kept and only the style from the
			// fallback lookup is used.
			FallbackFontInfo fallback = FontFallbackResolver.GetFallbackFont(sourceFont.Name, fontStyle, false);
			result = new Font(sourceFont.Name, (float)doubleSize, fallback.Style);
		}
		return result;
	}

	private static double ToPixels(Shape shape, double points)
	{
		return points * (shape.GetWorksheets().GetDpi() / 72.0);
	}

	/// <summary>
	/// Rounds toward positive infinity: 2.1 gives 3 and -2.5 gives -2.
	/// </summary>
	internal static int RoundUp(double value)
	{
		return (int)Math.Ceiling(value);
	}
}

using System.Drawing;

namespace ArabicShaping
{
	/// <summary>
	/// Measures header/footer text in pixels.
	/// </summary>
	internal static class TextMeasure
	{
		private static readonly Graphics graphics = Graphics.FromImage(new Bitmap(1, 1));

		/// <summary>
		/// Typographic layout that counts trailing spaces, so runs placed one after another keep
		/// the spaces between them.
		/// </summary>
		internal static readonly StringFormat Format = TextMeasure.CreateFormat();

		/// <summary>
		/// The size of text in font, scaled by scale (1 for 100%).
		/// </summary>
		internal static SizeF MeasureText(string text, Aspose.Cells.Font font, double scale)
		{
			using (Font drawingFont = CreateFont(font, scale))
			{
				lock (graphics)
				{
					return graphics.MeasureString(text, drawingFont, PointF.Empty, TextMeasure.Format);
				}
			}
		}

		private static StringFormat CreateFormat()
		{
			StringFormat format = (StringFormat)StringFormat.GenericTypographic.Clone();
			format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
			return format;
		}

		/// <summary>
		/// A System.Drawing font (sized in points) for a cell or header font.
		/// </summary>
		internal static Font CreateFont(Aspose.Cells.Font font, double scale)
		{
			FontStyle style = (font.IsBold ? FontStyle.Bold : FontStyle.Regular) | (font.IsItalic ? FontStyle.Italic : FontStyle.Regular) | (font.IsStrikeout ? FontStyle.Strikeout : FontStyle.Regular) | (font.Underline != Aspose.Cells.FontUnderlineType.None ? FontStyle.Underline : FontStyle.Regular);
			float size = (float)(System.Math.Max(1.0, font.DoubleSize) * scale);
			return new Font(font.Name, size, style, GraphicsUnit.Point);
		}
	}
}

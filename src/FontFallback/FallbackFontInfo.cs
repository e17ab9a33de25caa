using System.Drawing;

namespace FontFallback
{
	/// <summary>
	/// A font the text measures are taken from: a family name and the style it is used in, with
	/// the widths of characters and strings at a size in points.
	/// </summary>
	internal class FallbackFontInfo
	{
		internal FallbackFontInfo(string familyName, FontStyle style)
		{
			this.familyName = familyName;
			this.style = style;
		}

		/// <summary>
		/// The style the family is used in: the one asked for, or one the family has.
		/// </summary>
		internal FontStyle Style
		{
			get
			{
				return this.style;
			}
		}

		/// <summary>
		/// The advance width of a character at the size, in points.
		/// </summary>
		internal float method_42(char character, float size)
		{
			return smethod_2(this.familyName, size, character.ToString(), this.style).Width;
		}

		/// <summary>
		/// The width of a string at the size, in whole points.
		/// </summary>
		internal int method_44(string text, float size)
		{
			return (int)(smethod_2(this.familyName, size, text, this.style).Width + 0.5f);
		}

		/// <summary>
		/// The size of a string in the named font at the size, in points: the advance widths of
		/// its characters and the font's line height.
		/// </summary>
		internal static SizeF smethod_2(string familyName, float size, string text, FontStyle style)
		{
			using (Font font = new Font(familyName, size, style, GraphicsUnit.Point))
			using (Bitmap bitmap = new Bitmap(1, 1))
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.PageUnit = GraphicsUnit.Point;
				StringFormat format = new StringFormat(StringFormat.GenericTypographic);
				format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
				float width = (text == null || text == "") ? 0f : graphics.MeasureString(text, font, new PointF(0f, 0f), format).Width;
				return new SizeF(width, font.GetHeight(graphics));
			}
		}

		private string familyName;

		private FontStyle style;
	}
}

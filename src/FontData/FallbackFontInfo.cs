using System;
using System.Drawing;

namespace FontData
{
	/// <summary>
	/// The metrics of a font, in font units of UnitsPerEm to the em: its names, vertical metrics,
	/// each glyph's advance width and the glyph of each character. Widths are measured at a size
	/// given in pixels per em.
	/// </summary>
	internal class FallbackFontInfo
	{
		internal string FamilyName;

		internal string FullName;

		internal string DisplayName;

		internal string PostScriptName;

		internal string StyleName;

		internal int UnitsPerEm;

		internal int Ascent;

		internal int Descent;

		internal int LineSpacing;

		internal int StrikeoutSize;

		internal int StrikeoutPosition;

		internal int SubscriptSize;

		internal int SubscriptOffset;

		internal int SuperscriptSize;

		internal int SuperscriptOffset;

		internal int BoundsLeft;

		internal int BoundsBottom;

		internal int BoundsRight;

		internal int BoundsTop;

		internal int CapHeight;

		internal float ItalicAngle;

		internal int MaxAdvanceWidth;

		internal int DefaultAdvanceWidth;

		internal DeviceMetrics deviceMetrics;

		internal HorizontalMetricsTable horizontalMetrics;

		private EncodingTable encodingTable;

		private FontTableData tableData;

		private FontStyle style = FontStyle.Regular;

		/// <summary>
		/// The style of the font's face.
		/// </summary>
		internal FontStyle Style
		{
			get
			{
				return this.style;
			}
		}

		internal EncodingTable GetEncodingTable()
		{
			return this.encodingTable;
		}

		internal void SetEncodingTable(EncodingTable table)
		{
			this.encodingTable = table;
		}

		internal void SetTableData(FontTableData data)
		{
			this.tableData = data;
		}

		/// <summary>
		/// The advance width of a character's glyph in font units; a character without a glyph
		/// takes the default advance width.
		/// </summary>
		internal int GetAdvanceWidth(char character)
		{
			GlyphEntry glyph = this.encodingTable == null ? null : this.encodingTable.GetGlyph(character);
			if (glyph == null || this.horizontalMetrics == null)
			{
				return this.DefaultAdvanceWidth;
			}
			return this.horizontalMetrics.GetMetric(glyph.Kind()).AdvanceWidth;
		}

		/// <summary>
		/// The width of a character at a size in pixels per em: the font's own pixel width where its
		/// device metrics have that size, else the advance width scaled to the size.
		/// </summary>
		internal float GetCharWidth(char character, int fontSize)
		{
			if (this.deviceMetrics != null && this.encodingTable != null)
			{
				byte[] widths = this.deviceMetrics.GetRecord(fontSize);
				GlyphEntry glyph = this.encodingTable.GetGlyph(character);
				if (widths != null && glyph != null && glyph.Kind() < widths.Length)
				{
					return widths[glyph.Kind()];
				}
			}
			return (float)this.GetAdvanceWidth(character) * (float)fontSize / (float)this.UnitsPerEm;
		}

		/// <summary>
		/// The width of a text at a size in pixels per em, rounded to whole pixels.
		/// </summary>
		internal int GetTextWidth(string text, float fontSize)
		{
			long units = 0L;
			for (int i = 0; i < text.Length; i++)
			{
				units += this.GetAdvanceWidth(text[i]);
			}
			return (int)Math.Round((double)units * (double)fontSize / (double)this.UnitsPerEm);
		}

		/// <summary>
		/// The size of a string in the named font at the size, in points: the advance widths of
		/// its characters and the font's line height, measured through System.Drawing.
		/// </summary>
		internal static SizeF MeasureString(string familyName, float size, string text, FontStyle style)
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
	}
}

using System.Collections;

namespace FontData
{
	/// <summary>
	/// Maps characters to the font's glyphs; a character without a glyph of its own gets the
	/// default glyph.
	/// </summary>
	internal class EncodingTable
	{
		private Hashtable glyphs = new Hashtable();

		private GlyphEntry defaultGlyph;

		internal void Add(GlyphEntry glyph)
		{
			this.glyphs[glyph.Character()] = glyph;
		}

		internal void AddDefault(GlyphEntry glyph)
		{
			this.defaultGlyph = glyph;
		}

		internal GlyphEntry GetGlyph(char character)
		{
			GlyphEntry glyph = (GlyphEntry)this.glyphs[character];
			return glyph == null ? this.defaultGlyph : glyph;
		}
	}
}

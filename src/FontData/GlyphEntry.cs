/*
 * Immutable record of one glyph lookup entry, holding a character, a kind code, an offset and a
 * length, as read from the glyph hashtable by SimFontLoader.
 */
namespace FontData
{
	internal class GlyphEntry
	{
		private readonly char character;

		private readonly int kind;

		private readonly int offset;

		private readonly int length;

		public GlyphEntry(char character, int kind, int offset, int length)
		{
			this.character = character;
			this.kind = kind;
			this.offset = offset;
			this.length = length;
		}

		public char Character()
		{
			return character;
		}

		public int Kind()
		{
			return kind;
		}

		public int Offset()
		{
			return offset;
		}
	}
}

namespace Markup
{
	/// <summary>
	/// Property bytes of the UTF-16 code units for XmlWriter. Bit 128 marks a char that is
	/// written as it is, in text and in attribute values: every XML char except the markup chars
	/// &lt; &gt; &amp; " ', tab, CR, LF, '_' (the start of an "_xHHHH_" escape) and the
	/// surrogates, which the writer handles itself.
	/// </summary>
	internal class CharTypeTables
	{
		public static byte[] GetCharProperties()
		{
			byte[] properties = new byte[65536];
			for (int c = 0x20; c < 0xFFFE; c++)
			{
				if (c >= 0xD800 && c <= 0xDFFF)
				{
					continue;
				}
				switch (c)
				{
				case '<':
				case '>':
				case '&':
				case '"':
				case '\'':
				case '_':
					continue;
				}
				properties[c] = 128;
			}
			return properties;
		}
	}
}

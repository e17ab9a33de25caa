namespace Markup
{
	/// <summary>
	/// Text mode of a MarkupReader: TrimLeadingWhitespace drops leading whitespace of text, any other value
	/// keeps it (raw text mode).
	/// </summary>
	internal enum ReaderState
	{
		TrimLeadingWhitespace,
		RawText
	}
}

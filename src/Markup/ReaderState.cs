namespace Markup
{
	/// <summary>
	/// Text mode of a MarkupReader: const_0 drops leading whitespace of text, any other value
	/// keeps it (raw text mode).
	/// </summary>
	internal enum ReaderState
	{
		const_0,
		const_1
	}
}

namespace ArabicShaping
{
	/// <summary>
	/// What a header/footer code handler tells the parse loop: const_0 go on, const_1 the text is done.
	/// </summary>
	internal enum ParseResult
	{
		const_0,
		const_1
	}
}

namespace ArabicShaping
{
	/// <summary>
	/// What a header/footer code handler tells the parse loop: Continue go on, Done the text is done.
	/// </summary>
	internal enum ParseResult
	{
		Continue,
		Done
	}
}

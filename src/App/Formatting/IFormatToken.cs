namespace App.Formatting
{
	/// <summary>
	/// One piece of a parsed date section: literal text or an element that formats a value.
	/// </summary>
	internal interface IFormatToken
	{
		TokenKind GetKind();
	}
}

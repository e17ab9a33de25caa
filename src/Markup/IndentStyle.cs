namespace Markup
{
	/// <summary>
	/// Whether XmlWriter puts child elements on new, indented lines.
	/// </summary>
	internal enum IndentStyle
	{
		None,
		Indented
	}
}

namespace ShapeContent;

/// <summary>
/// What a content item holds: nothing, one character, bytes of text, or a number.
/// </summary>
internal enum ContentKind
{
	Empty2,
	Character,
	Text2,
	Number2
}

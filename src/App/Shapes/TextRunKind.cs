namespace App.Shapes
{
	/// <summary>
	/// The kind of a text run of a shape; runs of text (and their phonetic guides) are Text.
	/// </summary>
	internal enum TextRunKind
	{
		const_0 = 0,
		const_1 = 1,
		Text = 2,
		const_2 = Text
	}
}

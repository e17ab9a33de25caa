namespace Biff8Records
{
	/// <summary>
	/// One run of FormattedRunsRecord: the character it starts at and its font's index.
	/// </summary>
	internal struct TextRunSpan
	{
		internal int firstChar;

		internal int fontIndex;
	}
}

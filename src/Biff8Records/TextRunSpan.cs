namespace Biff8Records
{
	/// <summary>
	/// One run of FormattedRunsRecord: the character it starts at and its font's index.
	/// </summary>
	internal struct TextRunSpan
	{
		internal int int_0;

		internal int int_1;
	}
}

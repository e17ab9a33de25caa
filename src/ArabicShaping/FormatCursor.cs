/*
 * Holds three characters, a position, and a repeat count defaulting to one.
 */
namespace ArabicShaping
{
	internal class FormatCursor
	{
		internal char FirstChar;

		internal char SecondChar;

		internal char ThirdChar;

		internal int Position;

		internal int Repeat = 1;
	}
}

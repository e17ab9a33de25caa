using System.Text;

namespace App.Formatting
{
	/// <summary>
	/// Translates the date letters of one locale's format codes to the invariant letters and back.
	/// Each call reads one token at index, appends its translation and returns the next index.
	/// </summary>
	internal interface IDateTokenTranslator
	{
		int Translate(char[] format, int index, int end, StringBuilder output, DateTranslationState state);

		int TranslateReverse(char[] format, int index, int end, StringBuilder output, DateTranslationState state);
	}
}

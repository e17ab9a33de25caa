using System.Text;

namespace App.Formatting
{
	/// <summary>
	/// Date letters of the Russian and Finnish format codes: Г or v year, М or k month, Д or p
	/// day, ч or t hour, с second. The letters of both languages are read; the reverse direction
	/// cannot tell which language to write and copies the code unchanged.
	/// </summary>
	internal class LongDateFormatter : IDateTokenTranslator
	{
		public int Translate(char[] format, int index, int end, StringBuilder output, DateTranslationState state)
		{
			switch (format[index])
			{
				case 'Г':
				case 'г':
				case 'V':
				case 'v':
					output.Append('y');
					state.TokenKind = 17;
					return index + 1;
				case 'М':
				case 'м':
				case 'K':
				case 'k':
					output.Append('m');
					state.TokenKind = 18;
					return index + 1;
				case 'Д':
				case 'д':
				case 'P':
				case 'p':
					output.Append('d');
					state.TokenKind = 19;
					return index + 1;
				case 'Ч':
				case 'ч':
				case 'T':
				case 't':
					output.Append('h');
					state.TokenKind = 20;
					return index + 1;
				case 'С':
				case 'с':
					output.Append('s');
					state.TokenKind = 20;
					return index + 1;
				default:
					return DateTokenFallback.CopyLiteral(format, index, end, output);
			}
		}

		public int TranslateReverse(char[] format, int index, int end, StringBuilder output, DateTranslationState state)
		{
			return DateTokenFallback.CopyLiteral(format, index, end, output);
		}
	}
}

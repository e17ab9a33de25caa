    /*
     * Maps date-format letters one way only. Translate turns the letter in the first case into M
     * with TokenKind 18, and B or b into y with TokenKind 17, moving on one character each.
     * TranslateReverse has no mappings and passes every character to
     * DateTokenFallback.CopyLiteral.
     */
    using App.Formatting.Tokens;
    using System.Text;
    namespace App.Formatting
    {
        internal class MonthTokenTranslator : IDateTokenTranslator
        {
            public int Translate(char[] format, int index, int end, StringBuilder output, DateTranslationState state)
            {
                switch (format[index])
                {
                    case 'ด':
                    {
                        output.Append('M');
                        state.TokenKind = 18;
                        return index + 1;
                    }
                    case 'B':
                    case 'b':
                    {
                        output.Append('y');
                        state.TokenKind = 17;
                        return index + 1;
                    }
                    default:
                    {
                        // Characters with no mapping go to the shared fallback, and
                        // state.TokenKind keeps whatever value an earlier token gave it.
                        return DateTokenFallback.CopyLiteral(format, index, end, output);
                    }
                }
            }
    
            /// <summary>
            /// No letter is a token in this direction, so state is never read or changed.
            /// </summary>
            public int TranslateReverse(char[] format, int index, int end, StringBuilder output, DateTranslationState state)
                => DateTokenFallback.CopyLiteral(format, index, end, output);
        }
    }

    /*
     * Maps date-format letters in both directions, moving on one character per mapped letter.
     * Translate turns A or a into y (TokenKind 17) and G or g into d (TokenKind 19), and escapes
     * D, Y, d and y with a backslash (TokenKind 48). TranslateReverse turns D or d into g, Y or y
     * into a, and G or g into x (TokenKind 20), and escapes A and a. Other characters go to
     * DateTokenFallback.CopyLiteral.
     */
    using App.Formatting.Tokens;
    using System.Text;
    namespace App.Formatting
    {
        internal class MonthYearTokenTranslator : IDateTokenTranslator
        {
            public int Translate(char[] format, int index, int end, StringBuilder output, DateTranslationState state)
            {
                char current = format[index];
                switch (current)
                {
                    case 'A':
                    case 'a':
                    {
                        output.Append('y');
                        state.TokenKind = 17;
                        return index + 1;
                    }
                    case 'D':
                    case 'Y':
                    case 'd':
                    case 'y':
                    {
                        // D, Y, d and y are the letters TranslateReverse reads as tokens, so
                        // escaping them keeps them literal if the output is reversed.
                        output.Append("\\" + format[index]);
                        state.TokenKind = 48;
                        return index + 1;
                    }
                    case 'G':
                    case 'g':
                    {
                        output.Append('d');
                        state.TokenKind = 19;
                        return index + 1;
                    }
                    default:
                    {
                        return DateTokenFallback.CopyLiteral(format, index, end, output);
                    }
                }
            }
    
            /// <summary>
            /// Example: "ag" translates to "yd", and reversing "yd" gives "ag" again. A g in the
            /// reverse input is not escaped; it becomes x.
            /// </summary>
            public int TranslateReverse(char[] format, int index, int end, StringBuilder output, DateTranslationState state)
            {
                char current = format[index];
                switch (current)
                {
                    case 'D':
                    case 'd':
                    {
                        output.Append('g');
                        state.TokenKind = 19;
                        return index + 1;
                    }
                    case 'A':
                    case 'a':
                    {
                        // Only A and a are escaped in this direction; G and g, the other letters
                        // Translate maps, have their own mapping below.
                        output.Append("\\" + format[index]);
                        state.TokenKind = 48;
                        return index + 1;
                    }
                    case 'Y':
                    case 'y':
                    {
                        output.Append('a');
                        state.TokenKind = 17;
                        return index + 1;
                    }
                    case 'G':
                    case 'g':
                    {
                        output.Append('x');
                        state.TokenKind = 20;
                        return index + 1;
                    }
                    default:
                    {
                        return DateTokenFallback.CopyLiteral(format, index, end, output);
                    }
                }
            }
        }
    }

    /*
     * Maps date-format letters in both directions, moving on one character per mapped letter.
     * Translate turns J or j into y (TokenKind 17) and T or t into d (TokenKind 19), and escapes
     * D, Y, d and y with a backslash (TokenKind 48). TranslateReverse turns D or d into T and Y or
     * y into J, and escapes J, T, j and t. Other characters go to DateTokenFallback.CopyLiteral.
     */
    using App.Formatting.Tokens;
    using System.Text;
    namespace App.Formatting
    {
        internal class YearDayTokenTranslator : IDateTokenTranslator
        {
            public int Translate(char[] format, int index, int end, StringBuilder output, DateTranslationState state)
            {
                char current = format[index];
                switch (current)
                {
                    case 'J':
                    case 'j':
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
                        // These are the letters TranslateReverse reads as tokens, so escaping them
                        // keeps them literal when the output is reversed.
                        output.Append("\\" + format[index]);
                        state.TokenKind = 48;
                        return index + 1;
                    }
                    case 'T':
                    case 't':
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
            /// The reverse direction always writes uppercase letters: "jt" translates to "yd", and
            /// reversing "yd" gives "JT".
            /// </summary>
            public int TranslateReverse(char[] format, int index, int end, StringBuilder output, DateTranslationState state)
            {
                char current = format[index];
                switch (current)
                {
                    case 'D':
                    case 'd':
                    {
                        output.Append('T');
                        state.TokenKind = 19;
                        return index + 1;
                    }
                    case 'Y':
                    case 'y':
                    {
                        output.Append('J');
                        state.TokenKind = 17;
                        return index + 1;
                    }
                    case 'J':
                    case 'T':
                    case 'j':
                    case 't':
                    {
                        // J, T, j and t are what Translate maps, so they are escaped here to keep
                        // them literal.
                        output.Append("\\" + format[index]);
                        state.TokenKind = 48;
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

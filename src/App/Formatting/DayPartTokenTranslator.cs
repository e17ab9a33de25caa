    /*
     * Maps single date-format letters in both directions. Translate rewrites A or a as y and J or
     * j as d, and puts a backslash before D, Y, d and y. TranslateReverse rewrites D or d as j and
     * Y or y as a, and puts a backslash before A, J, a and j. Each mapped or escaped letter uses
     * up one character, sets state.TokenKind and returns index + 1. Any other character goes to
     * DateTokenFallback.CopyLiteral, which returns the next index itself, and TokenKind is not
     * touched.
     */
    using App.Formatting.Tokens;
    using System.Text;
    namespace App.Formatting
    {
        internal class DayPartTokenTranslator : IDateTokenTranslator
        {
            public int Translate(char[] format, int index, int end, StringBuilder output, DateTranslationState state)
            {
                // format[index] is read before any bounds check, so the caller must pass an index
                // inside the array.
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
                        // The escaped letters are exactly the ones TranslateReverse reads as
                        // tokens, so escaping them keeps them from being remapped when the result
                        // is reversed; TokenKind 48 marks this escaped case.
                        output.Append("\\" + format[index]);
                        state.TokenKind = 48;
                        return index + 1;
                    }
                    case 'J':
                    case 'j':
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
            /// Inverts Translate for lowercase letters: "aj" translates to "yd", and reversing "yd"
            /// gives "aj" again. "AJ" also translates to "yd", so case is not restored.
            /// </summary>
            public int TranslateReverse(char[] format, int index, int end, StringBuilder output, DateTranslationState state)
            {
                char current = format[index];
                switch (current)
                {
                    case 'D':
                    case 'd':
                    {
                        output.Append('j');
                        state.TokenKind = 19;
                        return index + 1;
                    }
                    case 'Y':
                    case 'y':
                    {
                        output.Append('a');
                        state.TokenKind = 17;
                        return index + 1;
                    }
                    case 'A':
                    case 'J':
                    case 'a':
                    case 'j':
                    {
                        // A, J, a and j are the letters Translate maps, so they are escaped here
                        // for the same reason D, Y, d and y are escaped there.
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

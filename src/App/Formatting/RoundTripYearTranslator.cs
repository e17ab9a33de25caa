    /*
     * Replaces a run of R and r letters, of any length, with yyyy and sets TokenKind 17. Every
     * other character is handed to DateTokenFallback.CopyLiteral, and so is every character in the
     * reverse direction.
     */
    using App.Formatting.Tokens;
    using System.Text;
    namespace App.Formatting
    {
        internal class RoundTripYearTranslator : IDateTokenTranslator
        {
            public int Translate(char[] format, int index, int end, StringBuilder output, DateTranslationState state)
            {
                char current = format[index];
                if (current != 'R' && current != 'r')
                {
                    return DateTokenFallback.CopyLiteral(format, index, end, output);
                }
                output.Append("yyyy");
                index++;
                // Uses up the rest of the run but stops at end. For "RRr-" with index 0 and end 4,
                // yyyy is appended once and 3 is returned, which points at the dash.
                while (index < end && (format[index] == 'r' || format[index] == 'R'))
                {
                    index++;
                }
                state.TokenKind = 17;
                return index;
            }
    
            public int TranslateReverse(char[] format, int index, int end, StringBuilder output, DateTranslationState state)
                => DateTokenFallback.CopyLiteral(format, index, end, output);
        }
    }

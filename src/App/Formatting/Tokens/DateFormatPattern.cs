/*
 * Decides whether an Excel-style number format string describes a date or time. IsDateFormatCode
 * first copies the format without quoted text, escape, padding and fill sequences, so that
 * characters shown verbatim cannot count as tokens. It then tests the remainder against the
 * case-insensitive alternation in DateFormatPattern2.
 */
using System.Text;
using System.Text.RegularExpressions;

namespace App.Formatting.Tokens
{
    internal class DateFormatPattern
    {
        internal DateFormatPattern()
        {
        }
        internal static bool IsDateFormatCode(string format)
        {
            int length = format.Length;
            StringBuilder builder = new StringBuilder(length);
            for (int index = 0; index < length; index++)
            {
                char current = format[index];
                switch (current)
                {
                    // Single-quoted text is skipped up to its closing quote, and the loop's
                    // increment then steps past that quote. An unclosed quote drops the rest of
                    // the string.
                    case '\'':
                    {
                        index++;
                        while (index < length)
                        {
                            if (format[index] == '\'')
                            {
                                break;
                            }
                            index++;
                        }
                        continue;
                    }
                    // Each of these markers also consumes the character after it, because index++
                    // here and the loop increment together advance by two; for example "0\d" keeps
                    // only "0".
                    case '_':
                    case '\\':
                    case '*':
                    {
                        index++;
                        continue;
                    }
                    case '"':
                    {
                        index++;
                        while (index < length)
                        {
                            if (format[index] == '"')
                            {
                                break;
                            }
                            index++;
                        }
                        continue;
                    }
                    default:
                    {
                        builder.Append(format[index]);
                        continue;
                    }
                }
            }
            string stripped = builder.ToString();
            // Because IgnoreCase is set, lowercase formats such as "yyyy-mm-dd" match, while
            // "0.00\"d\"" strips to "0.00" and matches nothing.
            return Regex.IsMatch(stripped, DateFormatPattern.DateFormatPattern2, RegexOptions.IgnoreCase);
        }

        internal static readonly string DateFormatPattern2 = @"MMM|DD|DDD|YYYY|M/|/M|D/|D\\|/D|Y/|/Y|-M|M-|-D|D-|-Y|Y-|MM|M/D|D/M|M-D|D-M|^D$|\[H\]|H:MM|MM:SS|年|月|日|时|分|秒|MD";
    }
}

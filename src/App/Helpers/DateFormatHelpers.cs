/*
 * Static helpers for building and reading date format strings. Two methods append literal text to
 * a StringBuilder so it is kept as literal text in a .NET custom format string, wrapping it in
 * single or double quotes and reopening a quote left at the end of the builder instead of opening
 * a new one. Other members test a character for a format specifier letter, return fixed day and
 * era patterns, and parse one fixed UTC timestamp layout.
 */
using System;
using System.Text;
using System.Globalization;

namespace App.Helpers
{
    internal class DateFormatHelpers
    {
        internal static bool IsDateTime(object value)
        {
            return value is DateTime;
        }
        /// <summary>
        /// Returns index + 1 when the character at index is one of the listed specifier letters,
        /// and index unchanged otherwise.
        /// </summary>
        internal static int AdvancePastDateSpecifier(char[] pattern, int index, int length)
        {
            char current = pattern[index];
            switch (current)
            {
                case 'F':
                case 'G':
                case 'H':
                case 'K':
                case 'M':
                case 'd':
                case 'f':
                case 'g':
                case 'h':
                case 'm':
                case 's':
                case 't':
                case 'y':
                case 'z':
                    return index + 1;
                default:
                    return index;
            }
        }
        /// <summary>
        /// Returns "gg" whatever year and era are passed.
        /// </summary>
        internal static string GetEraPattern(int year, short era)
        {
            return "gg";
        }
        internal static string AbbreviatedDayPattern()
        {
            return "ddd";
        }
        internal static string FullDayPattern()
        {
            return "dddd";
        }
        /// <summary>
        /// Quotes a single character, reusing a quote that ends the builder. For example, appending
        /// 'y' to "ab'x'" gives "ab'xy'". A double quote is wrapped in single quotes and a single
        /// quote in double quotes, because each cannot go inside a run opened by the same quote.
        /// </summary>
        internal static void AppendQuotedChar(StringBuilder builder, char value)
        {
            char last;
            if (value != '"')
            {
                if (value == '\'')
                {
                    if (builder.Length > 0 && 
                        builder[builder.Length - 1] == '"')
                    {
                        last = builder[builder.Length - 1];
                        builder.Length = builder.Length - 1;
                        builder.Append(value);
                        builder.Append(last);
                        return;
                    }
                    builder.Append('"');
                    builder.Append(value);
                    builder.Append('"');
                    return;
                }
            }
            else
            {
                if (builder.Length > 0 && builder[builder.Length - 1] == '\'')
                {
                    last = builder[builder.Length - 1];
                    builder.Length = builder.Length - 1;
                    builder.Append(value);
                    builder.Append(last);
                    return;
                }
                builder.Append('\'');
                builder.Append(value);
                builder.Append('\'');
                return;
            }
            // Any other character goes inside whichever quote ends the builder, or is wrapped in
            // single quotes when none does.
            if (builder.Length > 0)
            {
                last = builder[builder.Length - 1];
                if (last == '"' || last == '\'')
                {
                    builder.Length = builder.Length - 1;
                    builder.Append(value);
                    builder.Append(last);
                    return;
                }
            }
            builder.Append('\'');
            builder.Append(value);
            builder.Append('\'');
        }
        /// <summary>
        /// Appends text[start..end) quoted and does nothing for an empty range. Each time a
        /// character matches the open quote, that quote is closed and the other one opened. For
        /// example, "it's" on an empty builder yields 'it'"'s".
        /// </summary>
        internal static void AppendQuotedRun(StringBuilder builder, char[] text, int start, int end)
        {
            if (start >= end)
            {
                return;
            }
            char quote = ' ';
            // A trailing quote is removed so the run continues inside it, and the loop below then
            // writes the first character.
            if (builder.Length > 0 && (builder[builder.Length - 1] == '"' || builder[builder.Length - 1] == '\''))
            {
                quote = builder[builder.Length - 1];
                builder.Length = builder.Length - 1;
            }
            else
            {
                // Opening with the other quote lets a leading quote character be written as plain
                // content.
                if (text[start] == '\'')
                {
                    quote = '"';
                }
                else
                {
                    quote = '\'';
                }
                builder.Append(quote);
                builder.Append(text[start]);
                start++;
            }
            while (start < end)
            {
                if (text[start] == quote)
                {
                    builder.Append(quote);
                    char current = quote;
                    if (current != '"')
                    {
                        if (current == '\'')
                        {
                            quote = '"';
                        }
                    }
                    else
                    {
                        quote = '\'';
                    }
                    builder.Append(quote);
                }
                builder.Append(text[start]);
                start++;
            }
            builder.Append(quote);
        }
        /// <summary>
        /// Parses the exact layout yyyy-MM-ddTHH:mm:ssZ; the backslashes make T and Z literals.
        /// With AssumeUniversal and no AdjustToUniversal, the result is converted to local time.
        /// Input that does not match throws FormatException.
        /// </summary>
        internal static DateTime ParseRoundTripDateTime(string value)
        {
            return DateTime.ParseExact(value, "yyyy-MM-dd\\THH:mm:ss\\Z", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);
        }
    }
}

/*
 * Converts cell text and number format codes between a culture's local conventions and an
 * invariant form, and writes fixed-width date-time strings. TryParseCellValue tries the options'
 * number parser before its date parser, and Format hands a value to the options' formatter.
 * FormatWithCode reads a format code one character at a time. It passes date and time letters to a
 * translator picked from the options' language ID, and swaps decimal, group and date separators in
 * the direction set by fromLocal. It uses IsGeneralToken and AmPmTokenLength to copy "General" and
 * AM/PM markers unchanged, while AppendPadded zero-fills integers for the two date-time writers.
 */
namespace App.Formatting.Tokens
{
    using App.Formatting;
    using System;
    using System.Globalization;
    using System.Text;

    internal class NameResolver
    {
        /// <summary>
        /// Converts to UTC first, then formats with the invariant culture; the escaped T and Z are
        /// literals, so the output has the form yyyy-MM-ddTHH:mm:ssZ whatever the current culture
        /// is.
        /// </summary>
        internal static string FormatUtcIso(DateTime dateTime)
        {
            return dateTime.ToUniversalTime().ToString("yyyy-MM-dd\\THH:mm:ss\\Z", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the parser's result object rather than the parsed value. A number match wins
        /// even if the text could also be read as a date, and null comes back when neither parser
        /// accepts the text.
        /// </summary>
        public static ParsedNumber TryParseCellValue(string text, CalculationOptions options)
        {
            NumberParser numberParser = options.GetNumberParser();
            object value = numberParser.ParseObject(text);
            if (value != null)
            {
                return numberParser.GetResult();
            }
            DateTimeParser dateParser = options.GetDateTimeParser();
            value = dateParser.ParseObject(text);
            if (value != null)
            {
                // A date whose serial number under the options' 1900 or 1904 date system comes out
                // negative is rejected, so the text counts as not parseable.
                if (Aspose.Cells.CellsHelper.GetDoubleFromDateTime((DateTime)value, options.Date1904) < 0.0)
                {
                    return null;
                }
                return dateParser.GetResult();
            }
            return null;
        }

        /// <summary>
        /// The format code and value reach options.Format in the opposite order from this method's
        /// parameters, with false as the third argument.
        /// </summary>
        public static FormatResult Format(object value, string formatCode, CalculationOptions options)
        {
            return options.Format(formatCode, value, false);
        }

        /// <summary>
        /// Returns formatCode unchanged when the culture already uses '.' and ',' and no translator
        /// applies to the language; otherwise it rebuilds the code in a new builder. With fromLocal
        /// true the culture's separators become '.', ',' and '/'; with false they map the other
        /// way.
        /// </summary>
        public static string FormatWithCode(string formatCode, CalculationOptions options, bool fromLocal)
        {
            CultureFormatSettings settings = options.GetCultureSettings();
            // localized is true when the culture's separators differ from '.' and ','; only then
            // are decimal, group and date separators rewritten.
            bool localized = !settings.UsesDotCommaSeparators();
            short languageId = options.GetLanguageId();
            IDateTokenTranslator translator = null;
            // Each listed language ID, or a language tested through FormatCodeUtil.IsLanguage,
            // selects one translator for date and time letters; IDs that match none leave
            // translator null.
            switch (languageId)
            {
                case 12:
                case 1036:
                case 2060:
                case 4108:
                    translator = new DayPartTokenTranslator();
                    break;

                case 25:
                case 35:
                case 1049:
                case 1059:
                case 1092:
                    translator = new LongDateFormatter();
                    break;

                default:
                    if (FormatCodeUtil.IsLanguage(16, languageId))
                    {
                        translator = new MonthYearTokenTranslator();
                    }
                    else if (FormatCodeUtil.IsLanguage(7, languageId))
                    {
                        translator = new YearDayTokenTranslator();
                    }
                    else
                    {
                        // For an unmatched language the code is returned unchanged, unless
                        // separators still need rewriting, in which case the switch exits with no
                        // translator.
                        if (!FormatCodeUtil.IsLanguage(17, languageId) && !FormatCodeUtil.IsLanguage(2052, languageId))
                        {
                            if (localized)
                            {
                                break;
                            }
                            return formatCode;
                        }
                        translator = new RoundTripYearTranslator();
                    }
                    break;
            }
            // Past this check translator is non-null whenever localized is false, which the
            // non-localized path relies on when it calls the translator for the remaining
            // characters.
            if (!localized && (translator == null))
            {
                return formatCode;
            }
            char numberDecimalSeparator;
            char numberGroupSeparator;
            char sourceDateSeparator;
            char targetDecimalSeparator;
            char targetGroupSeparator;
            char targetDateSeparator;
            if (fromLocal)
            {
                numberDecimalSeparator = settings.NumberDecimalSeparator;
                numberGroupSeparator = settings.NumberGroupSeparator;
                sourceDateSeparator = settings.DateSeparator();
                targetDecimalSeparator = '.';
                targetGroupSeparator = ',';
                targetDateSeparator = '/';
            }
            else
            {
                numberDecimalSeparator = '.';
                numberGroupSeparator = ',';
                sourceDateSeparator = '/';
                targetDecimalSeparator = settings.NumberDecimalSeparator;
                targetGroupSeparator = settings.NumberGroupSeparator;
                targetDateSeparator = settings.DateSeparator();
            }
            // resultLen is the read position in chars; each branch advances it, or sets it from a
            // translator's return value, before continuing. builder starts at twice the input
            // length to leave room for translated tokens.
            char[] chars = formatCode.ToCharArray();
            StringBuilder builder = new StringBuilder(chars.Length << 1);
            DateTranslationState state = new DateTranslationState();
            // inNumber marks a run of digit placeholders. numberEnded blocks a new run after a
            // second decimal separator or a date token, and inDate turns on date separator
            // rewriting. index is the builder position of the translated decimal separator, or -1.
            bool numberEnded = false;
            bool inNumber = false;
            bool inDate = false;
            int index = -1;
            int resultLen = 0;
            while (resultLen < chars.Length)
            {
                char ch = chars[resultLen];
                if (localized)
                {
                    // ';' starts a new section, so all per-section state resets. If the section
                    // ended outside a number run with a separator recorded, that separator is put
                    // back to its source character.
                    if (ch == ';')
                    {
                        builder.Append(ch);
                        if (inNumber)
                        {
                            inNumber = false;
                        }
                        else if (index > -1)
                        {
                            builder[index] = numberDecimalSeparator;
                        }
                        numberEnded = false;
                        inDate = false;
                        index = -1;
                        resultLen++;
                        continue;
                    }
                    if (ch == '#' || ch == '0')
                    {
                        if (!numberEnded && !inNumber)
                        {
                            inNumber = true;
                            // A decimal separator right before the first placeholder was copied
                            // before the run began. For example, with ",00" read from a
                            // comma-decimal culture and fromLocal set, the last builder character
                            // is swapped to '.' and its position recorded.
                            if ((resultLen > 0) && (chars[resultLen - 1] == numberDecimalSeparator))
                            {
                                index = builder.Length - 1;
                                builder[index] = targetDecimalSeparator;
                            }
                        }
                        builder.Append(ch);
                        resultLen++;
                        continue;
                    }
                    if (ch == 'A' || ch == 'a')
                    {
                        // AM/PM markers are copied as written and switch the section into date
                        // mode.
                        int tokenLength = AmPmTokenLength(chars, resultLen, chars.Length);
                        if (tokenLength > 0)
                        {
                            builder.Append(chars, resultLen, tokenLength);
                            resultLen += tokenLength;
                            inDate = true;
                            inNumber = false;
                            numberEnded = true;
                            continue;
                        }
                    }
                    else if ("DHMSYdhmsyGg".IndexOf(ch) >= 0)
                    {
                        // "General" is copied whole so its letters are not read as date tokens.
                        if ((ch == 'G' || ch == 'g') && IsGeneralToken(chars, resultLen, chars.Length))
                        {
                            builder.Append(chars, resultLen, 7);
                            resultLen += 7;
                            continue;
                        }
                        if (translator != null)
                        {
                            state.Reset();
                            if (fromLocal)
                            {
                                resultLen = translator.Translate(chars, resultLen, chars.Length, builder, state);
                            }
                            else
                            {
                                resultLen = translator.TranslateReverse(chars, resultLen, chars.Length, builder, state);
                            }
                            // Any token kind other than 0x30 switches to date mode; one translator
                            // call may consume several characters.
                            if (state.TokenKind != 0x30)
                            {
                                inDate = true;
                                inNumber = false;
                                numberEnded = true;
                            }
                        }
                        else
                        {
                            inDate = true;
                            inNumber = false;
                            numberEnded = true;
                            builder.Append(ch);
                            resultLen++;
                        }
                        continue;
                    }
                    else if (inDate)
                    {
                        // The source date separator is replaced only in date mode, so the same
                        // character elsewhere is handled by the later branches.
                        if (ch == sourceDateSeparator)
                        {
                            builder.Append(targetDateSeparator);
                            resultLen++;
                            continue;
                        }
                    }
                    else if (inNumber)
                    {
                        if (ch == numberDecimalSeparator)
                        {
                            // The first decimal separator in a run is translated and its position
                            // recorded. A second one is copied raw and ends the run; for example,
                            // in "0.0.0" read with '.' as the source separator, the second '.'
                            // stays as written.
                            if (index < 0)
                            {
                                index = builder.Length;
                                builder.Append(targetDecimalSeparator);
                            }
                            else
                            {
                                builder.Append(ch);
                                numberEnded = true;
                                inNumber = false;
                            }
                            resultLen++;
                            continue;
                        }
                        if (ch == numberGroupSeparator)
                        {
                            builder.Append(targetGroupSeparator);
                            resultLen++;
                            continue;
                        }
                    }
                    if (translator == null)
                    {
                        // With no translator, unhandled characters go to
                        // DateTokenFallback.CopyLiteral, whose return value is the next read
                        // position.
                        resultLen = DateTokenFallback.CopyLiteral(chars, resultLen, chars.Length, builder);
                        continue;
                    }
                }
                else if ((ch == 'G' || ch == 'g') && IsGeneralToken(chars, resultLen, chars.Length))
                {
                    builder.Append(chars, resultLen, 7);
                    resultLen += 7;
                    continue;
                }
                else if (ch == 'A' || ch == 'a')
                {
                    int tokenLength = AmPmTokenLength(chars, resultLen, chars.Length);
                    if (tokenLength > 0)
                    {
                        builder.Append(chars, resultLen, tokenLength);
                        resultLen += tokenLength;
                        continue;
                    }
                }
                // Reached by localized characters that no branch consumed while a translator
                // exists, and by every non-localized character except "General" and AM/PM markers.
                state.Reset();
                if (fromLocal)
                {
                    resultLen = translator.Translate(chars, resultLen, chars.Length, builder, state);
                }
                else
                {
                    resultLen = translator.TranslateReverse(chars, resultLen, chars.Length, builder, state);
                }
                if (localized && state.IsDateTime)
                {
                    inDate = true;
                    inNumber = false;
                    numberEnded = true;
                }
            }
            // A number run that ended, through a second separator or a following date token, has
            // its recorded separator restored to the source character, as the ';' branch does for
            // earlier sections.
            if (numberEnded && (index > -1))
            {
                builder[index] = numberDecimalSeparator;
            }
            return builder.ToString();
        }

        /// <summary>
        /// Checks only the six characters after start, ignoring case: OR with a space (0x20) turns
        /// ASCII upper-case letters into lower-case. Callers have already checked that chars[start]
        /// is G or g. The test needs start + 6 &lt; chars.Length, so "General" at index 0 of a
        /// 7-character code passes.
        /// </summary>
        internal static bool IsGeneralToken(char[] chars, int start, int end)
        {
            return ((start + 6) < chars.Length)
                && ((chars[start + 1] | ' ') == 'e')
                && ((chars[start + 2] | ' ') == 'n')
                && ((chars[start + 3] | ' ') == 'e')
                && ((chars[start + 4] | ' ') == 'r')
                && ((chars[start + 5] | ' ') == 'a')
                && ((chars[start + 6] | ' ') == 'l');
        }

        /// <summary>
        /// Returns 5 for a form like "AM/PM" (second letter m, then '/', then p and m in either
        /// case), 3 for "A/P", and -1 when neither matches; chars[start] itself is not checked
        /// here. The five-character form is tested only when start + 4 is in range, and the
        /// three-character form is also tested near the end of the array.
        /// </summary>
        internal static int AmPmTokenLength(char[] chars, int start, int end)
        {
            if ((start + 4) < chars.Length)
            {
                if ((chars[start + 2] == '/') && ((chars[start + 1] | ' ') == 'm') && ((chars[start + 3] | ' ') == 'p') && ((chars[start + 4] | ' ') == 'm'))
                {
                    return 5;
                }
                if ((chars[start + 1] == '/') && ((chars[start + 2] | ' ') == 'p'))
                {
                    return 3;
                }
            }
            else if ((((start + 2) < chars.Length) && (chars[start + 1] == '/')) && ((chars[start + 2] | ' ') == 'p'))
            {
                return 3;
            }
            return -1;
        }

        /// <summary>
        /// Appends value and left-pads its digits with zeros up to width, putting the zeros after
        /// any minus sign, which width does not count. For example, 7 with width 2 gives "07" and
        /// -5 with width 3 gives "-005". If the digits already exceed width, nothing is added and
        /// nothing is cut.
        /// </summary>
        public static void AppendPadded(int value, int width, StringBuilder builder)
        {
            int length = builder.Length;
            builder.Append(value);
            if (value < 0)
            {
                length++;
            }
            // width becomes the number of zeros still needed; counts up to 10 are inserted from
            // fixed strings.
            width -= builder.Length - length;
            switch (width)
            {
                case 0:
                    return;

                case 1:
                    builder.Insert(length, '0');
                    return;

                case 2:
                    builder.Insert(length, "00");
                    return;

                case 3:
                    builder.Insert(length, "000");
                    return;

                case 4:
                    builder.Insert(length, "0000");
                    return;

                case 5:
                    builder.Insert(length, "00000");
                    return;

                case 6:
                    builder.Insert(length, "000000");
                    return;

                case 7:
                    builder.Insert(length, "0000000");
                    return;

                case 8:
                    builder.Insert(length, "00000000");
                    return;

                case 9:
                    builder.Insert(length, "000000000");
                    return;

                case 10:
                    builder.Insert(length, "0000000000");
                    return;
            }
            // For larger widths the digits are cut off, the zeros appended one at a time, and the
            // digits put back.
            if (width >= 0)
            {
                string str = builder.ToString(length, builder.Length - length);
                builder.Length = length;
                while (width > 0)
                {
                    builder.Append('0');
                    width--;
                }
                builder.Append(str);
            }
        }

        /// <summary>
        /// Writes the components as stored, without converting to UTC as FormatUtcIso does, then
        /// appends 'Z'. Year 5 is written as "0005".
        /// </summary>
        public static void AppendIsoDateTime(DateTime dateTime, StringBuilder builder)
        {
            AppendPadded(dateTime.Year, 4, builder);
            builder.Append('-');
            AppendPadded(dateTime.Month, 2, builder);
            builder.Append('-');
            AppendPadded(dateTime.Day, 2, builder);
            builder.Append('T');
            AppendPadded(dateTime.Hour, 2, builder);
            builder.Append(':');
            AppendPadded(dateTime.Minute, 2, builder);
            builder.Append(':');
            AppendPadded(dateTime.Second, 2, builder);
            builder.Append('Z');
        }

        /// <summary>
        /// Writes the same fields as AppendIsoDateTime with no separators, giving fourteen digits
        /// for a four-digit year, followed by 'Z'.
        /// </summary>
        public static void AppendCompactDateTime(DateTime dateTime, StringBuilder builder)
        {
            AppendPadded(dateTime.Year, 4, builder);
            AppendPadded(dateTime.Month, 2, builder);
            AppendPadded(dateTime.Day, 2, builder);
            AppendPadded(dateTime.Hour, 2, builder);
            AppendPadded(dateTime.Minute, 2, builder);
            AppendPadded(dateTime.Second, 2, builder);
            builder.Append('Z');
        }
    }
}

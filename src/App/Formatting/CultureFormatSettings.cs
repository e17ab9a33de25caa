/*
 * Reads a CultureInfo once and keeps the number separators, date and time separators, short date
 * element order, and date/time element patterns as read-only fields behind simple accessors. The
 * culture constructor parses ShortDatePattern and ShortTimePattern into per-element patterns and
 * an element order, falling back to fixed defaults when a pattern or separator is empty. The copy
 * constructor keeps every date/time value and only replaces the decimal and group separators,
 * working out whether each one still counts as custom. The dot/comma flag is recomputed in each
 * constructor from the final separators.
 */
using System;
using System.Globalization;

namespace App.Formatting
{
    internal class CultureFormatSettings
    {
        private readonly CultureInfo culture;
        private readonly char decimalSeparator;
        private readonly char groupSeparator;
        /// <summary>
        /// True when the decimal separator is flagged as differing from the culture's own; the copy
        /// constructor uses it to decide whether a new character stays custom.
        /// </summary>
        private readonly bool decimalSeparatorCustom;
        private readonly bool groupSeparatorCustom;
        /// <summary>
        /// Set from the first two date elements found in the short date pattern; any later element
        /// only updates its pattern string.
        /// </summary>
        private readonly DateElementOrder dateOrder;
        private readonly char dateSeparator;
        private readonly char timeSeparator;
        private readonly string yearPattern;
        private readonly string monthPattern;
        private readonly string dayPattern;
        private readonly string hourPattern;
        private readonly string minutePattern;
        private readonly string secondPattern;
        /// <summary>
        /// Worked out at construction: true only for decimal '.', group ',' and date separator '/'.
        /// </summary>
        private readonly bool dotCommaSeparators;

        /// <summary>
        /// Copies everything from source except the two number separators, whose custom flags are
        /// derived from source's flags.
        /// </summary>
        internal CultureFormatSettings(CultureFormatSettings source, char decimalChar, char groupChar)
        {
            culture = source.culture;
            dateOrder = source.dateOrder;
            dateSeparator = source.dateSeparator;
            timeSeparator = source.timeSeparator;
            yearPattern = source.yearPattern;
            monthPattern = source.monthPattern;
            dayPattern = source.dayPattern;
            hourPattern = source.hourPattern;
            minutePattern = source.minutePattern;
            secondPattern = source.secondPattern;
            // When source was already custom, keeping the same character stays custom, and a new
            // one is custom only if it differs from the culture default. For example, with culture
            // ',' and source custom '.', passing ',' clears the flag and passing ';' keeps it.
            // When source was not custom, any change from source's character sets the flag.
            if (source.decimalSeparatorCustom)
                decimalSeparatorCustom = decimalChar == source.decimalSeparator ? true : decimalChar != GetDecimalSeparator(culture);
            else
                decimalSeparatorCustom = decimalChar != source.decimalSeparator;
            if (source.groupSeparatorCustom)
                groupSeparatorCustom = groupChar == source.groupSeparator ? true : groupChar != GetGroupSeparator(culture);
            else
                groupSeparatorCustom = groupChar != source.groupSeparator;
            decimalSeparator = decimalChar;
            groupSeparator = groupChar;
            // Recomputed because the number separators may have changed while the date separator
            // is copied.
            dotCommaSeparators = decimalSeparator == '.' && groupSeparator == ',' && dateSeparator == '/';
        }
        /// <summary>
        /// Uses the culture's own separators, so neither is marked custom.
        /// </summary>
        internal CultureFormatSettings(CultureInfo cultureInfo): this(cultureInfo, GetDecimalSeparator(cultureInfo), GetGroupSeparator(cultureInfo), false, false)
        {
        }
        internal CultureFormatSettings(CultureInfo cultureInfo, char decimalChar, char groupChar, bool isDecimalCustom, bool isGroupCustom)
        {
            culture = cultureInfo;
            decimalSeparatorCustom = isDecimalCustom;
            groupSeparatorCustom = isGroupCustom;
            decimalSeparator = decimalChar;
            groupSeparator = groupChar;
            // Only the first character of a multi-character separator is kept; an empty or null
            // separator becomes '/'.
            dateSeparator = FirstCharOrDefault(cultureInfo.DateTimeFormat.DateSeparator, '/');
            dotCommaSeparators = decimalSeparator == '.' && groupSeparator == ',' && dateSeparator == '/';
            timeSeparator = FirstCharOrDefault(cultureInfo.DateTimeFormat.TimeSeparator, ':');
            DateElementOrder order = DateElementOrder.MonthDay;
            string year = "yyyy";
            string month = "M";
            string day = "d";
            // Splits on every character of the culture's DateSeparator; an empty pattern or
            // separator yields no parts, so the defaults below remain.
            string[] parts = SplitPattern(cultureInfo.DateTimeFormat.ShortDatePattern, cultureInfo.DateTimeFormat.DateSeparator);
            // 'N' means no element seen yet; 'y', 'M' or 'd' records which element came first; 'Y'
            // marks the order as settled, so later elements match only the default branches and
            // just store their pattern.
            char previous = 'N';
            int i;
            // Trace for "dd.MM.yyyy" split on ".": "dd" with 'N' sets previous to 'd'; "MM" after
            // 'd' gives DayMonth and 'Y'; "yyyy" then only sets the year pattern. For "M/d/yyyy"
            // the first two parts give MonthDay.
            for (i = 0; i < parts.Length; i++)
                if (parts[i].Length >= 1)
                {
                    switch (parts[i][0])
                    {
                        case 'Y':
                        case 'y':
                            year = parts[i];
                            switch (previous)
                            {
                                case 'd':
                                    order = DateElementOrder.DayYear;
                                    previous = 'Y';
                                    continue;
                                case 'M':
                                    order = DateElementOrder.MonthYear;
                                    previous = 'Y';
                                    continue;
                                case 'N':
                                    previous = 'y';
                                    continue;
                                default:
                                    continue;
                            }
                        case 'M':
                        case 'm':
                            month = parts[i];
                            switch (previous)
                            {
                                case 'y':
                                    order = DateElementOrder.YearMonth;
                                    previous = 'Y';
                                    continue;
                                case 'd':
                                    order = DateElementOrder.DayMonth;
                                    previous = 'Y';
                                    continue;
                                case 'N':
                                    previous = 'M';
                                    continue;
                                default:
                                    continue;
                            }
                        case 'D':
                        case 'd':
                            day = parts[i];
                            switch (previous)
                            {
                                case 'y':
                                    order = DateElementOrder.YearDay;
                                    previous = 'Y';
                                    continue;
                                case 'M':
                                    order = DateElementOrder.MonthDay;
                                    previous = 'Y';
                                    continue;
                                case 'N':
                                    // Leaves only the inner switch so the day branch can record
                                    // 'd' as the first element below.
                                    break;
                                default:
                                    continue;
                            }
                            // Reached only from the 'N' case; the other cases continue the loop
                            // before this line.
                            previous = 'd';
                            continue;
                        default:
                            continue;
                    }
                }
            dateOrder = order;
            yearPattern = year;
            monthPattern = month;
            dayPattern = day;
            string hour = "H";
            string minute = "mm";
            string second = "ss";
            // Each part is matched by its first letter, so a later part with the same letter
            // overwrites an earlier one; with no parts the defaults "H", "mm" and "ss" remain.
            parts = SplitPattern(cultureInfo.DateTimeFormat.ShortTimePattern, cultureInfo.DateTimeFormat.TimeSeparator);
            for (int k = 0; k < parts.Length; k++)
                if (parts[k].Length >= 1)
                {
                    switch (parts[k][0])
                    {
                        case 'H':
                        case 'h':
                            hour = parts[k];
                            continue;
                        case 'M':
                        case 'm':
                            minute = parts[k];
                            continue;
                        case 'S':
                        case 's':
                            second = parts[k];
                            continue;
                        default:
                            continue;
                    }
                }
            hourPattern = hour;
            minutePattern = minute;
            secondPattern = second;
        }
        internal static char GetDecimalSeparator(CultureInfo cultureInfo)
        {
            // Only the first character of the culture's decimal separator is used; empty or null
            // gives '.'.
            return FirstCharOrDefault(cultureInfo.NumberFormat.NumberDecimalSeparator, '.');
        }
        internal static char GetGroupSeparator(CultureInfo cultureInfo)
        {
            // Same first-character rule as the decimal separator, with ',' as the fallback.
            return FirstCharOrDefault(cultureInfo.NumberFormat.NumberGroupSeparator, ',');
        }
        private static char FirstCharOrDefault(string value, char fallback)
        {
            char result;
            if (value != null && value.Length > 0)
                result = value[0];
            else
                result = fallback;
            return result;
        }
        /// <summary>
        /// Returns an empty array rather than splitting when either input is null or empty, which
        /// the callers rely on to keep their defaults.
        /// </summary>
        private string[] SplitPattern(string pattern, string separator)
        {
            string[] result;
            if (pattern != null && pattern.Length >= 1 && separator != null && separator.Length >= 1)
                result = pattern.Split(separator.ToCharArray());
            else
                result = new string[0];
            return result;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public bool IsDecimalSeparatorCustom()
        {
            return decimalSeparatorCustom;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public bool IsGroupSeparatorCustom()
        {
            return groupSeparatorCustom;
        }

        public char NumberDecimalSeparator
        {
            get
            {
                return decimalSeparator;
            }
        }

        public char NumberGroupSeparator
        {
            get
            {
                return groupSeparator;
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        public DateElementOrder DateOrder()
        {
            return dateOrder;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public char DateSeparator()
        {
            return dateSeparator;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public char TimeSeparator()
        {
            return timeSeparator;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public string MonthPattern()
        {
            return monthPattern;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public string DayPattern()
        {
            return dayPattern;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public string HourPattern()
        {
            return hourPattern;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public string MinutePattern()
        {
            return minutePattern;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public string SecondPattern()
        {
            return secondPattern;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public bool UsesDotCommaSeparators()
        {
            return dotCommaSeparators;
        }
    }
}

/*
 * Answers per-cell queries by reading a cell and its style and returning short text codes or
 * 1.0/0.0 flags. Style lookups go through GetStyle, which falls back to a fixed slot when the
 * stored index is out of range. When a style has a custom pattern, the context parses it into a
 * number format. The private GetFormat and AppendNumberCode then turn that format into a letter
 * plus a decimal count, recursing into conditional sets; otherwise the built-in number index picks
 * the code from a fixed table.
 */
using System;
using System.Security;
using System.Text;
using System.Diagnostics;
using App.Formatting.Tokens;
using App.Formatting;
using App.Helpers;
namespace Formulas
{
    internal class CellFormatHelper
    {
        /// <summary>
        /// Only string cells get a mark; a missing cell, a non-string cell or an unlisted alignment
        /// yields an empty string. General, justify, distributed and left all share the apostrophe
        /// mark.
        /// </summary>
        internal static string GetAlignmentMark(Aspose.Cells.Cells cells, int row, int column, CalcContext2 context)
        {
            Aspose.Cells.Cell cell = cells.CheckCell(row, column);
            if (cell == null)
            {
                return "";
            }
            if (cell.Type == Aspose.Cells.CellValueType.IsString)
            {
                switch (cell.GetDisplayStyle().HorizontalAlignment)
                {
                    case Aspose.Cells.TextAlignmentType.Center:
                    case Aspose.Cells.TextAlignmentType.CenterAcross:
                        return "^";
                    case Aspose.Cells.TextAlignmentType.Fill:
                        return "\\";

                    case Aspose.Cells.TextAlignmentType.General:
                    case Aspose.Cells.TextAlignmentType.Justify:
                    case Aspose.Cells.TextAlignmentType.Distributed:
                    case Aspose.Cells.TextAlignmentType.Left:
                        return "'";

                    case Aspose.Cells.TextAlignmentType.Right:
                        return "\"";
                }
            }
            return "";
        }

        /// <summary>
        /// A conditional set counts as colored if any of its rules or its default rule has a
        /// non-empty color, so one colored section is enough. Without a custom pattern, only the
        /// listed built-in indices report 1.0.
        /// </summary>
        internal static double GetColor(Aspose.Cells.Cells cells, int row, int column, CalcContext2 context)
        {
            Aspose.Cells.Style style = CellFormatHelper.GetStyle(cells, row, column);
            if (style == null)
            {
                return 0.0;
            }
            string pattern = style.Custom;
            if (pattern != null && pattern != "")
            {
                INumberFormat format = context.GetNumberFormat(pattern);
                if (format.GetKind() == TokenKind.Conditional)
                {
                    ConditionalFormatSet conditionalSet = (ConditionalFormatSet)format;
                    foreach (INumberFormat rule in conditionalSet.GetRules())
                    {
                        if (!ColorHelper.IsEmpty(rule.GetInfo().Color))
                        {
                            return 1.0;
                        }
                    }
                    INumberFormat defaultRule = conditionalSet.GetDefaultRule();
                    if (defaultRule != null)
                    {
                        if (!ColorHelper.IsEmpty(defaultRule.GetInfo().Color))
                        {
                            return 1.0;
                        }
                        return 0.0;
                    }
                    return 0.0;
                }
                else
                {
                    if (!ColorHelper.IsEmpty(format.GetInfo().Color))
                    {
                        return 1.0;
                    }
                    return 0.0;
                }
            }
            else
            {
                switch (style.Number)
                {
                    case 6:
                    case 8:
                    case 38:
                    case 40:
                        return 1.0;
                }
            }
            return 0.0;
        }

        /// <summary>
        /// A custom pattern takes precedence over the built-in index and is converted by the
        /// private overload. A null style, or an index missing from the table, gives "G".
        /// </summary>
        internal static string GetFormat(Aspose.Cells.Cells cells, int row, int column, CalcContext2 context)
        {
            Aspose.Cells.Style style = CellFormatHelper.GetStyle(cells, row, column);
            if (style == null)
            {
                return "G";
            }
            string str = style.Custom;
            if (str != null && str != "")
            {
                return CellFormatHelper.GetFormat(str, context.GetNumberFormat(str), context);
            }
            // Several indices share a code: 14, 22, 27 to 31, 34 to 36 and 50 to 58 all give "D4",
            // and 3, 23, 37 and 41 all give ",0".
            switch (style.Number)
            {
                case 1:
                    return "F0";
                case 2:
                    return "F2";
                case 3:
                    return ",0";
                case 4:
                    return ",2";
                case 5:
                    return "C0";
                case 6:
                    return "C0-";
                case 7:
                    return "C2";
                case 8:
                    return "C2-";
                case 9:
                    return "P0";
                case 10:
                    return "P2";
                case 11:
                    return "S2";
                case 14:
                    return "D4";
                case 15:
                    return "D1";
                case 16:
                    return "D2";
                case 17:
                    return "D3";
                case 18:
                    return "D7";
                case 19:
                    return "D6";
                case 20:
                    return "D9";
                case 21:
                    return "D8";
                case 22:
                    return "D4";
                case 23:
                    return ",0";
                case 24:
                    return ",0-";
                case 25:
                    return ",2";
                case 26:
                    return ",2-";
                case 27:
                case 28:
                case 29:
                case 30:
                case 31:
                    return "D4";
                case 32:
                case 33:
                    return "D8";
                case 34:
                case 35:
                case 36:
                    return "D4";
                case 37:
                    return ",0";
                case 38:
                    return ",0-";
                case 39:
                    return ",2";
                case 40:
                    return ",2-";
                case 41:
                    return ",0";
                case 42:
                    return "C0";
                case 43:
                    return ",2";
                case 44:
                    return "C2";
                case 48:
                    return "S1";
                case 50:
                case 51:
                case 52:
                case 53:
                case 54:
                case 55:
                case 56:
                case 57:
                case 58:
                    return "D4";
                default:
                    return "G";
            }
        }

        /// <summary>
        /// A custom pattern is parsed only if it contains both '(' and ')'. It is then formatted
        /// with -111111, 111111 and 0 in that order, and the method returns 1.0 as soon as one
        /// output starts with '(' and ends with ')'. Without a custom pattern, only the listed
        /// built-in indices return 1.0.
        /// </summary>
        internal static double GetParenthesesFlag(Aspose.Cells.Cells cells, int row, int column, CalcContext2 context)
        {
            Aspose.Cells.Style style = CellFormatHelper.GetStyle(cells, row, column);
            if (style == null)
            {
                return 0.0;
            }
            string pattern = style.Custom;
            if (pattern != null && pattern != "")
            {
                if (pattern.IndexOf('(') > -1 && pattern.IndexOf(')') > -1)
                {
                    char[] cArray;
                    INumberFormat format = context.GetNumberFormat(pattern);
                    cArray = format.Format(context.GetSettings().GetFormatArgs(), -111111.0).Value;
                    if (cArray != null && cArray.Length > 1 && cArray[0] == '(' && cArray[cArray.Length - 1] == ')')
                    {
                        return 1.0;
                    }
                    cArray = format.Format(context.GetSettings().GetFormatArgs(), 111111.0).Value;
                    if (cArray != null && cArray.Length > 1 && cArray[0] == '(' && cArray[cArray.Length - 1] == ')')
                    {
                        return 1.0;
                    }
                    cArray = format.Format(context.GetSettings().GetFormatArgs(), 0.0).Value;
                    if (cArray != null && cArray.Length > 1 && cArray[0] == '(' && cArray[cArray.Length - 1] == ')')
                    {
                        return 1.0;
                    }
                }
                return 0.0;
            }
            switch (style.Number)
            {
                case 5:
                case 6:
                case 7:
                case 8:
                case 37:
                case 38:
                case 39:
                case 40:
                case 41:
                case 42:
                case 43:
                case 44:
                    return 1.0;
            }
            return 0.0;
        }

        internal static double GetLockedFlag(Aspose.Cells.Cells cells, int row, int column, CalcContext2 context)
        {
            Aspose.Cells.Style style = CellFormatHelper.GetStyle(cells, row, column);
            if (style == null)
            {
                return 0.0;
            }
            if (!style.IsLocked)
            {
                return 0.0;
            }
            return 1.0;
        }

        /// <summary>
        /// No cell or a null value gives "b", a string gives "l", and every other value type gives
        /// "v".
        /// </summary>
        internal static string GetCellTypeMark(Aspose.Cells.Cells cells, int row, int column, CalcContext2 context)
        {
            Aspose.Cells.Cell cell = cells.CheckCell(row, column);
            if (cell == null)
            {
                return "b";
            }
            switch (cell.Type)
            {
                case Aspose.Cells.CellValueType.IsNull:
                    return "b";
                case Aspose.Cells.CellValueType.IsString:
                    return "l";
            }
            return "v";
        }

        /// <summary>
        /// An index that is negative or past the end of the workbook's style list falls back to the
        /// entry at index 15 instead of indexing out of range.
        /// </summary>
        private static Aspose.Cells.Style GetStyle(Aspose.Cells.Cells cells, int row, int column)
        {
            int num = cells.GetStyleIndex(row, column);
            if (num >= 0 && num < cells.GetWorkbook().GetStyles().Count)
            {
                return cells.GetWorkbook().GetStyles()[num];
            }
            return cells.GetWorkbook().GetStyles()[15];
        }

        /// <summary>
        /// The pattern argument is read only on numeric paths, where AppendNumberCode scans it for
        /// a currency symbol. Kinds not listed below give "G".
        /// </summary>
        private static string GetFormat(string pattern, INumberFormat format, CalcContext2 context)
        {
            switch (format.GetKind())
            {
                case TokenKind.Number:
                    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(10);
                    CellFormatHelper.AppendNumberCode(pattern, (NumericFormat)format, context, stringBuilder);
                    // If formatting the sample 1.0 gives output starting with '(' and ending with
                    // ')', "()" is appended after the number code.
                    FormatResult result = format.Format(context.GetSettings().GetFormatArgs(), TypeCode.Double, 1.0);
                    char[] array = result.Value;
                    if (array != null && array.Length > 0 && array[0] == '(' && array[array.Length - 1] == ')')
                    {
                        stringBuilder.Append("()");
                    }
                    return stringBuilder.ToString();
                case TokenKind.Date:
                    FormatElement dateFormat = (FormatElement)format;
                    // Flag 1 splits first, then flags 2 and 4 together, then flag 128, and flags
                    // 4, 64 and 32 pick the final code. For example, flags 1, 4 and 64 give "D1",
                    // while flag 1 without 4 gives "D3".
                    if (dateFormat.HasPart(1))
                    {
                        if (dateFormat.HasPart(4))
                        {
                            if (dateFormat.HasPart(64))
                            {
                                return "D1";
                            }
                            return "D4";
                        }
                        else
                        {
                            return "D3";
                        }
                    }
                    else if (dateFormat.HasPart(2) && dateFormat.HasPart(4))
                    {
                        if (dateFormat.HasPart(64))
                        {
                            return "D2";
                        }
                        return "D5";
                    }
                    else
                    {
                        if (dateFormat.HasPart(128))
                        {
                            if (dateFormat.HasPart(32))
                            {
                                return "D6";
                            }
                            return "D7";
                        }
                        else
                        {
                            if (dateFormat.HasPart(32))
                            {
                                return "D8";
                            }
                            return "D9";
                        }
                    }
                case TokenKind.Scientific:
                    return "S" + ((NumericFormat)format).GetOptions().GetDecimals();
                case TokenKind.Conditional:
                    ConditionalFormatSet conditionalSet = (ConditionalFormatSet)format;
                    FormatCondition2[] conditions = conditionalSet.GetConditions();
                    INumberFormat[] rules = conditionalSet.GetRules();
                    // This path needs the first two conditions to compare against zero, the first
                    // with greater-than or greater-or-equal and the second with less-than; it then
                    // reads rules[0] and rules[1]. Any other shape falls through to converting the
                    // first rule alone, which requires at least one rule.
                    if (conditions.Length >= 2 && conditions[0].GetOperand() == 0.0 && conditions[1].GetOperand() == 0.0)
                    {
                        if ((conditions[0].Operator == Aspose.Cells.OperatorType.GreaterThan || conditions[0].Operator == Aspose.Cells.OperatorType.GreaterOrEqual) && conditions[1].Operator == Aspose.Cells.OperatorType.LessThan)
                        {
                            System.Text.StringBuilder conditionalBuilder = new System.Text.StringBuilder(10);
                            INumberFormat positiveRule = rules[0];
                            INumberFormat negativeRule = rules[1];
                            // The number code comes from the positive rule when it is numeric,
                            // otherwise from the negative rule. If neither is numeric, the
                            // positive rule is converted on its own with no '-' or '()' suffix.
                            if (positiveRule.GetKind() == TokenKind.Number)
                            {
                                CellFormatHelper.AppendNumberCode(positiveRule.GetInfo().Pattern, (NumericFormat)positiveRule, context, conditionalBuilder);
                            }
                            else if (negativeRule.GetKind() == TokenKind.Number)
                            {
                                CellFormatHelper.AppendNumberCode(positiveRule.GetInfo().Pattern, (NumericFormat)negativeRule, context, conditionalBuilder);
                            }
                            else
                            {
                                return CellFormatHelper.GetFormat(positiveRule.GetInfo().Pattern, positiveRule, context);
                            }
                            // A color on either section appends '-'. For example, a numeric
                            // positive section with a thousands separator and two decimals, plus a
                            // colored section, gives ",2-".
                            if (!ColorHelper.IsEmpty(positiveRule.GetInfo().Color) || !ColorHelper.IsEmpty(negativeRule.GetInfo().Color))
                            {
                                conditionalBuilder.Append('-');
                            }
                            FormatResult positiveResult = positiveRule.Format(context.GetSettings().GetFormatArgs(), TypeCode.Double, 1.0);
                            char[] chars = positiveResult.Value;
                            if (chars != null && chars.Length > 0 && chars[0] == '(' && chars[chars.Length - 1] == ')')
                            {
                                conditionalBuilder.Append("()");
                            }
                            return conditionalBuilder.ToString();
                        }
                    }
                    INumberFormat firstRule = rules[0];
                    return CellFormatHelper.GetFormat(firstRule.GetInfo().Pattern, firstRule, context);
                default:
                    return "G";
            }
        }

        /// <summary>
        /// Appends a code letter and then the decimal count. 'C' is chosen when the culture's
        /// currency symbol appears outside bracketed text, either bare or as the only character of
        /// a quoted run. Otherwise the scale, then the thousands separator, choose between 'P', ','
        /// and 'F'.
        /// </summary>
        private static void AppendNumberCode(string pattern, NumericFormat numericFormat, CalcContext2 context, System.Text.StringBuilder builder)
        {
            // IndexOf with the full symbol only gates the scan; the scan below compares characters
            // against the symbol's first character alone.
            int num = pattern.IndexOf(context.GetSettings().CultureInfo.NumberFormat.CurrencySymbol);
            if (num > -1)
            {
                char currencySymbol = context.GetSettings().CultureInfo.NumberFormat.CurrencySymbol[0];
                char[] array = pattern.ToCharArray();
                for (int i = 0; i < array.Length; i++)
                {
                    char c = array[i];
                    // Bracketed text is skipped up to its ']', and the loop's own increment then
                    // steps past it, so a symbol inside brackets is ignored. An unclosed bracket
                    // ends the scan.
                    if (c == '[')
                    {
                        i++;
                        while (i < array.Length && array[i] != ']')
                        {
                            i++;
                        }
                        if (i >= array.Length)
                        {
                            break;
                        }
                    }
                    else if (c == '"' || c == '\'')
                    {
                        // A quoted run of exactly one character equal to the symbol counts as
                        // currency. Any other quoted run is skipped to its closing quote, and an
                        // unclosed quote ends the scan.
                        if (i < array.Length - 2 && array[i + 2] == c && array[i + 1] == currencySymbol)
                        {
                            builder.Append('C');
                            builder.Append(numericFormat.GetOptions().GetDecimals());
                            return;
                        }
                        i++;
                        while (i < array.Length && array[i] != c)
                        {
                            i++;
                        }
                        if (i >= array.Length)
                        {
                            break;
                        }
                    }
                    else if (c == currencySymbol)
                    {
                        builder.Append('C');
                        builder.Append(numericFormat.GetOptions().GetDecimals());
                        return;
                    }
                }
            }
            // Scale 100 gives a rounded exponent of 2, and 2 % 3 is 2, so 'P' is appended. Scale
            // 1000 gives exponent 3 with remainder 0, so it falls through to the
            // thousands-separator check, where ',' with two decimals yields ",2".
            if (numericFormat.GetOptions().GetScale() != 1.0 && (int)Math.Round(Math.Log10(numericFormat.GetOptions().GetScale())) % 3 != 0)
            {
                builder.Append('P');
            }
            else if (numericFormat.GetOptions().HasThousandsSeparator())
            {
                builder.Append(',');
            }
            else
            {
                builder.Append('F');
            }
            builder.Append(numericFormat.GetOptions().GetDecimals());
        }
    }
}

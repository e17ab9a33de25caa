/*
 * Converts lists of raw values into CellEntry objects and into text forms. FillCellValues gives
 * each value a type: numeric, null, error or string. SplitIntoGrid splits values on newlines into
 * one entry list per line, and falls back to FillCellValues when no value spans more than one
 * line. NeedsRowHeightAdjust checks a source's range bounds first and its values for newlines
 * second. The remaining helpers read a row's style, join values inside braces, and split comma
 * lists outside single quotes.
 */
using System;
using System.Collections;
using System.Text;
using System.Globalization;
using Aspose.Cells;
using App.Calculation;
using App.Formatting.Tokens;
using App.Helpers;
using App.Web;

namespace App.CellTools
{
	internal class CellArrayHelper
	{
		internal static bool NeedsRowHeightAdjust(IErrorValueSource source, WorksheetCollection worksheets)
		{
			if (source.imethod_5() != null)
			{
				int[] range = FormatRouter.GetRange(worksheets, source.imethod_5(), -1, true, 0, 0);
				if (range != null)
				{
					// A range whose elements 1 and 3, or 2 and 4, are equal gives false. Any
					// non-null range decides the result without the values being checked.
					if (range[1] == range[3] || range[2] == range[4])
					{
						return false;
					}
					return true;
				}
			}
			if (source.imethod_1() != null)
			{
				foreach (object item in source.imethod_1())
				{
					if (item != null && item is string && ((string)item).IndexOf('\n') != (-1))
					{
						return true;
					}
				}
			}
			return false;
		}

		internal static void FillCellValues(ArrayList values, string tag, ArrayList entries, bool parseNumbers)
		{
			if (values == null)
			{
				return;
			}
			foreach (object item in values)
			{
				CellEntry entry = new CellEntry(item, 0, null);
				entry.string_0 = tag;
				entries.Add(entry);
				// Entries keep the original item. For a DateTime, only its current-culture text is
				// used to classify it.
				if (item is double || item is int)
				{
					entry.cellValueType_0 = CellValueType.IsNumeric;
					continue;
				}
				string text = null;
				if (item is DateTime)
				{
					text = ((DateTime)item).ToString();
				}
				else
				{
					text = (string)item;
				}
				// Null and empty text are both treated as null cells, with bool_1 set.
				if (text == null)
				{
					entry.cellValueType_0 = CellValueType.IsNull;
					entry.bool_1 = true;
				}
				else if (text.Length == 0)
				{
					entry.cellValueType_0 = CellValueType.IsNull;
					entry.bool_1 = true;
				}
				else if (ErrorConverter.smethod_10(text))
				{
					entry.cellValueType_0 = CellValueType.IsError;
					if (parseNumbers)
					{
						entry.object_0 = 0.0;
					}
				}
				else if (parseNumbers && NumberParser.smethod_12(text))
				{
					// Parsing uses the invariant culture, so "1.5" gives 1.5 under any current
					// culture, and the double replaces the entry's value.
					entry.object_0 = double.Parse(text, CultureInfo.InvariantCulture);
					entry.cellValueType_0 = CellValueType.IsNumeric;
				}
				else
				{
					entry.cellValueType_0 = CellValueType.IsString;
				}
			}
		}

		internal static Style GetRowStyle(Aspose.Cells.Cells cells, int row, int column)
		{
			// method_12 maps the row number to a stored index, or -1 when the row is absent. Null
			// is returned in that case and when method_16 is false.
			int rowIndex = cells.Rows.method_12(row);
			if (rowIndex != -1)
			{
				Row rowByIndex = cells.Rows.GetRowByIndex(rowIndex);
				if (rowByIndex.method_16())
				{
					return rowByIndex.method_15();
				}
			}
			return null;
		}

		internal static string FormatAsBraces(ArrayList values)
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append('{');
			for (int i = 0; i < values.Count; i++)
			{
				object value = values[i];
				if (value is double)
				{
					double number = (double)value;
					// Whole doubles print without a fraction, so 3.0 becomes "3". The trailing
					// comma is cut off before the closing brace is added.
					if (number == (int)number)
					{
                        stringBuilder.Append((int)number);
					}
                    else
                    {
                        stringBuilder.Append(NumberFormatter.DoubleToString(number));
                    }
				}
				else
				{
					stringBuilder.Append((string)value);
				}
				stringBuilder.Append(',');
			}
			return stringBuilder.ToString(0, stringBuilder.Length - 1) + "}";
		}

		internal static string[] SplitQuotedList(string text)
		{
			ArrayList parts = new ArrayList();
			char[] chars = text.ToCharArray();
			bool inQuotes = false;
			int start = 0;
			for (int i = 0; i < chars.Length; i++)
			{
				char c = chars[i];
				// A single quote toggles quoting, so "a,'b,c',d" splits into a, 'b,c' and d, with
				// the quotes kept.
				if (c == '\'')
				{
					inQuotes = !inQuotes;
				}
				if (!inQuotes && c == ',')
				{
					parts.Add(new string(chars, start, i - start));
					start = i + 1;
				}
			}
			// Text with no unquoted comma comes back whole as the only element.
			if (parts.Count == 0)
			{
				return new string[1]
				{
					text
				};
			}
			parts.Add(new string(chars, start, chars.Length - start));
			string[] result = new string[parts.Count];
			for (int j = 0; j < parts.Count; j++)
			{
				result[j] = (string)parts[j];
			}
			return result;
		}

		internal static ArrayList SplitIntoGrid(ArrayList values, string tag, bool firstOption, bool secondOption, ref int lineCount)
		{
			lineCount = 1;
			string[][] lines = new string[values.Count][];
			for (int i = 0; i < values.Count; i++)
			{
				if (values[i] != null)
				{
					string text = values[i].ToString();
					lines[i] = StringHelper.Split(text, '\n');
					if (lines[i] != null && lineCount < lines[i].Length)
					{
						lineCount = lines[i].Length;
					}
				}
			}
			// When no value has more than one line, the result is a flat entry list with numeric
			// parsing rather than a list of rows.
			if (lineCount == 1)
			{
				ArrayList result = new ArrayList();
				FillCellValues(values, tag, result, true);
				return result;
			}
			ArrayList rows = new ArrayList();
			for (int j = 0; j < lineCount; j++)
			{
				rows.Add(new ArrayList());
			}
			for (int k = 0; k < lines.Length; k++)
			{
				if (lines[k] == null)
				{
					for (int l = 0; l < lineCount; l++)
					{
						CellEntry emptyEntry = new CellEntry(null, 0, null);
						((ArrayList)rows[l]).Add(emptyEntry);
					}
					continue;
				}
				// Rows are filled from the bottom, so a value's first line goes into the last row:
				// "a\nb" and "c" give row 0 = [b, blank] and row 1 = [a, c]. Each value adds
				// exactly one entry per row, which keeps the columns aligned.
				for (int row = lineCount - 1; row >= 0; row--)
				{
					int lineIndex = lineCount - 1 - row;
					if (lineIndex < lines[k].Length)
					{
						string line = lines[k][lineIndex];
						CellEntry entry = new CellEntry(line, 0, null);
						((ArrayList)rows[row]).Add(entry);
						if (line != null)
						{
							// Split lines are typed only as error or string; no numeric parsing
							// happens here.
							if (ErrorConverter.smethod_10(line))
							{
								entry.cellValueType_0 = CellValueType.IsError;
							}
							else
							{
								entry.cellValueType_0 = CellValueType.IsString;
							}
						}
					}
					else
					{
						CellEntry blankEntry = new CellEntry(null, 0, null);
						((ArrayList)rows[row]).Add(blankEntry);
					}
				}
			}
			return rows;
		}
	}
}

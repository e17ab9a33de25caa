using System;
using System.Collections;
using System.Globalization;
using Aspose.Cells;
using App.Formatting.Tokens;

namespace App.Calculation
{
	/// <summary>
	/// Conversions of the formula evaluator's values: null (empty), double, string, bool, DateTime,
	/// ErrorType and object[][] arrays (a range's values row by row). Dates become serial numbers
	/// in the workbook's 1900 or 1904 date system.
	/// </summary>
	internal class ValueConverter
	{
		/// <summary>
		/// A number where the value can be one: numbers, booleans (1 or 0), dates, and text that
		/// reads as a number or a date. Empty gives 0, an array its first element, errors pass
		/// through and other text gives #VALUE!.
		/// </summary>
		internal static object NormalizeValue(object value, bool date1904)
		{
			if (value == null)
			{
				return 0.0;
			}
			if (value is double || value is ErrorType)
			{
				return value;
			}
			if (value is bool)
			{
				return (bool)value ? 1.0 : 0.0;
			}
			if (value is DateTime)
			{
				return CellsHelper.GetDoubleFromDateTime((DateTime)value, date1904);
			}
			if (value is string)
			{
				object number = ParseText((string)value, CultureInfo.CurrentCulture, date1904);
				if (number == null)
				{
					return ErrorType.Value;
				}
				return number;
			}
			if (value is object[][])
			{
				return NormalizeValue(FirstElement((object[][])value), date1904);
			}
			if (value is IConvertible)
			{
				return ((IConvertible)value).ToDouble(CultureInfo.InvariantCulture);
			}
			return ErrorType.Value;
		}

		/// <summary>
		/// As NormalizeValue, but text counts as 0, as the A-suffixed functions (MAXA, MINA,
		/// AVERAGEA) count text in a cell or range.
		/// </summary>
		internal static object NormalizeValueTextAsZero(object value, bool date1904)
		{
			if (value is string)
			{
				return 0.0;
			}
			return NormalizeValue(value, date1904);
		}

		/// <summary>
		/// A typed argument (its node's first token is no reference) as a number, as NormalizeValue
		/// converts it: a boolean counts 1 or 0, text must read as a number. Empty, arrays, errors
		/// and values from a cell or range stay as they are.
		/// </summary>
		internal static object ToTypedNumber(object value, FormulaNode node, bool date1904)
		{
			if (value == null || value is Array || value is ErrorType || (node.GetTokens() != null && IsTextOperator(node.GetTokens()[0])))
			{
				return value;
			}
			return NormalizeValue(value, date1904);
		}

		/// <summary>
		/// A number through the culture and date system of the settings: empty stays null, text
		/// that reads as no number gives #VALUE!.
		/// </summary>
		internal static object ToNumber(object value, WorkbookSettings settings)
		{
			if (value == null)
			{
				return null;
			}
			if (value is object[][])
			{
				value = FirstElement((object[][])value);
			}
			if (value is string)
			{
				object number = ParseText((string)value, settings.GetCulture().CultureInfo, settings.Date1904);
				if (number == null)
				{
					return ErrorType.Value;
				}
				return number;
			}
			return NormalizeValue(value, settings.Date1904);
		}

		/// <summary>
		/// As ToNumber, for an argument that SUM or AVERAGE adds: a typed boolean counts 1 or 0 and
		/// typed text must read as a number; a boolean or text from a cell or range (fromReference:
		/// the argument is no typed literal) is passed over and adds 0.
		/// </summary>
		internal static object ToNumber(Workbook workbook, object value, bool fromReference, WorkbookSettings settings)
		{
			if (fromReference && (value is bool || value is string))
			{
				return 0.0;
			}
			return ToNumber(value, settings);
		}

		/// <summary>
		/// Text in the settings' culture to a number (or date serial), or null when it reads as none.
		/// </summary>
		internal static object ConvertWithSettings(object value, WorkbookSettings settings)
		{
			if (value is double)
			{
				return value;
			}
			if (!(value is string))
			{
				return null;
			}
			return ParseText((string)value, settings.GetCulture().CultureInfo, settings.Date1904);
		}

		/// <summary>
		/// Text to a number (or date serial), or null when it reads as none.
		/// </summary>
		internal static object ConvertToNumber(string text, WorkbookSettings settings)
		{
			return ConvertWithSettings(text, settings);
		}

		/// <summary>
		/// Text typed as a criterion or value: a number, a date serial, TRUE/FALSE, else #VALUE!.
		/// </summary>
		internal static object ParseValue(object value, WorkbookSettings settings)
		{
			if (!(value is string))
			{
				return value;
			}
			string text = (string)value;
			object number = ParseText(text, settings.GetCulture().CultureInfo, settings.Date1904);
			if (number != null)
			{
				return number;
			}
			if (string.Compare(text, "TRUE", StringComparison.OrdinalIgnoreCase) == 0)
			{
				return true;
			}
			if (string.Compare(text, "FALSE", StringComparison.OrdinalIgnoreCase) == 0)
			{
				return false;
			}
			return ErrorType.Value;
		}

		/// <summary>
		/// An INDEX row or column: empty stays null, errors pass, anything else as a number.
		/// </summary>
		internal static object ToIndexNumber(object value, WorkbookSettings settings)
		{
			return ToNumber(value, settings);
		}

		/// <summary>
		/// A whole number read from a position or count argument: a position (one-based) comes back
		/// zero-based; a negative result means the argument is invalid.
		/// </summary>
		internal static int ToPositionOrCount(Workbook workbook, object value, bool isPosition)
		{
			object number = ToNumber(value, workbook.Settings);
			if (!(number is double))
			{
				return -1;
			}
			double count = Math.Floor((double)number);
			if (isPosition)
			{
				count -= 1.0;
			}
			if (count < 0.0 || count > int.MaxValue)
			{
				return -1;
			}
			return (int)count;
		}

		/// <summary>
		/// A value as text: numbers as in the general format, booleans as TRUE/FALSE, empty as "";
		/// errors pass through and an array gives its first element.
		/// </summary>
		internal static object GetStringValue(object value)
		{
			if (value == null)
			{
				return "";
			}
			if (value is string || value is ErrorType)
			{
				return value;
			}
			if (value is bool)
			{
				return (bool)value ? "TRUE" : "FALSE";
			}
			if (value is object[][])
			{
				return GetStringValue(FirstElement((object[][])value));
			}
			if (value is double)
			{
				return ((double)value).ToString("G15", CultureInfo.CurrentCulture);
			}
			if (value is IFormattable)
			{
				return ((IFormattable)value).ToString(null, CultureInfo.CurrentCulture);
			}
			return value.ToString();
		}

		/// <summary>
		/// A concatenation operand as text (see GetStringValue).
		/// </summary>
		internal static object ToConcatenationText(object value)
		{
			return GetStringValue(value);
		}

		/// <summary>
		/// A value as text (see GetStringValue).
		/// </summary>
		internal static object ToText(object value)
		{
			return GetStringValue(value);
		}

		/// <summary>
		/// A condition as a boolean: numbers are true unless 0, TRUE/FALSE text reads as such, empty
		/// is false; other text gives #VALUE! and errors pass through.
		/// </summary>
		internal static object ConditionToBoolean(object value, bool date1904)
		{
			if (value == null)
			{
				return false;
			}
			if (value is bool || value is ErrorType)
			{
				return value;
			}
			if (value is object[][])
			{
				return ConditionToBoolean(FirstElement((object[][])value), date1904);
			}
			if (value is string)
			{
				string text = (string)value;
				if (string.Compare(text, "TRUE", StringComparison.OrdinalIgnoreCase) == 0)
				{
					return true;
				}
				if (string.Compare(text, "FALSE", StringComparison.OrdinalIgnoreCase) == 0)
				{
					return false;
				}
				return ErrorType.Value;
			}
			object number = NormalizeValue(value, date1904);
			if (number is double)
			{
				return (double)number != 0.0;
			}
			return number;
		}

		/// <summary>
		/// A condition as a boolean (see ConditionToBoolean).
		/// </summary>
		internal static object ToBoolean(object value, bool date1904)
		{
			return ConditionToBoolean(value, date1904);
		}

		/// <summary>
		/// A value as a whole date serial (INT): numbers are rounded down, a boolean is 1 or 0, text
		/// must read as a date or number; anything else gives #VALUE!.
		/// </summary>
		internal static object ToWholeDateSerial(object value, bool date1904)
		{
			if (value is object[][])
			{
				value = FirstElement((object[][])value);
			}
			if (value is double)
			{
				return Math.Floor((double)value);
			}
			if (value is bool)
			{
				return (bool)value ? 1.0 : 0.0;
			}
			if (value is ErrorType)
			{
				return value;
			}
			if (value is DateTime)
			{
				return Math.Floor(CellsHelper.GetDoubleFromDateTime((DateTime)value, date1904));
			}
			if (value is string)
			{
				object number = ParseText((string)value, CultureInfo.CurrentCulture, date1904);
				if (number != null)
				{
					return Math.Floor((double)number);
				}
			}
			return ErrorType.Value;
		}

		/// <summary>
		/// A date argument as a serial through the settings' culture and date system.
		/// </summary>
		internal static object ToDateSerial(object value, WorkbookSettings settings)
		{
			if (value is object[][])
			{
				value = FirstElement((object[][])value);
			}
			if (value == null)
			{
				return 0.0;
			}
			if (value is string)
			{
				object number = ParseText((string)value, settings.GetCulture().CultureInfo, settings.Date1904);
				if (number == null)
				{
					return ErrorType.Value;
				}
				return number;
			}
			return NormalizeValue(value, settings.Date1904);
		}

		/// <summary>
		/// The dates of a value or array (holidays): empty entries are skipped, text must read as a
		/// date; the first error is returned.
		/// </summary>
		internal static object ToDateArray(object value, Cell cell, bool date1904)
		{
			ArrayList list = new ArrayList();
			foreach (object item in Flatten(value))
			{
				if (item == null)
				{
					continue;
				}
				object serial = ToWholeDateSerial(item, date1904);
				if (serial is ErrorType)
				{
					return serial;
				}
				list.Add(CellsHelper.GetDateTimeFromDouble(Math.Floor((double)serial), date1904));
			}
			return (DateTime[])list.ToArray(typeof(DateTime));
		}

		/// <summary>
		/// The numbers of a value: a scalar converts as NormalizeValue, an array gives its numbers
		/// and skips other entries; with stopOnError the first error is returned.
		/// </summary>
		internal static object ToDoubleArray(object value, Cell cell, bool date1904, bool stopOnError)
		{
			ArrayList numbers = new ArrayList();
			object error = AddNumbersFiltered(numbers, value, cell, false, false, false, false, date1904, stopOnError);
			if (error is ErrorType)
			{
				return error;
			}
			return (double[])numbers.ToArray(typeof(double));
		}

		/// <summary>
		/// Adds the numbers of a value to the list (see AddNumbersFiltered: text and booleans in
		/// arrays are passed over); returns the first error.
		/// </summary>
		internal static object AddNumbers(ArrayList numbers, object value, Cell cell, bool date1904)
		{
			return AddNumbersFiltered(numbers, value, cell, false, false, false, false, date1904, true);
		}

		/// <summary>
		/// Adds numbers to the list. A scalar argument counts when it converts (a boolean 1 or 0,
		/// text that reads as no number gives #VALUE!). In an array (a range's values) numbers count;
		/// text and booleans are passed over unless countOthers, as the A-suffixed functions count
		/// them: then text counts 0 unless skipText, a boolean 1 or 0 unless skipLogical. Returns
		/// the first error when stopOnError, else null.
		/// </summary>
		internal static object AddNumbersFiltered(ArrayList numbers, object value, Cell cell, bool skipText, bool skipLogical, bool countOthers, bool reserved, bool date1904, bool stopOnError)
		{
			if (value == null)
			{
				return null;
			}
			if (!(value is Array))
			{
				object number = NormalizeValue(value, date1904);
				if (number is ErrorType)
				{
					return stopOnError ? number : null;
				}
				numbers.Add(number);
				return null;
			}
			foreach (object item in Flatten(value))
			{
				if (item is ErrorType)
				{
					if (stopOnError)
					{
						return item;
					}
				}
				else if (item is double)
				{
					numbers.Add(item);
				}
				else if (item is DateTime)
				{
					numbers.Add(CellsHelper.GetDoubleFromDateTime((DateTime)item, date1904));
				}
				else if (item is bool)
				{
					if (countOthers && !skipLogical)
					{
						numbers.Add((bool)item ? 1.0 : 0.0);
					}
				}
				else if (item is string)
				{
					if (countOthers && !skipText)
					{
						numbers.Add(0.0);
					}
				}
				else if (item != null && item is IConvertible)
				{
					numbers.Add(((IConvertible)item).ToDouble(CultureInfo.InvariantCulture));
				}
			}
			return null;
		}

		/// <summary>
		/// Adds numbers for the descriptive statistics (see AddNumbersFiltered). The plain functions
		/// pass skipText and skipLogical (or no flag), the A-suffixed ones countOthers alone.
		/// </summary>
		internal static object CollectNumbers(ArrayList collected, object value, Cell cell, bool skipText, bool skipLogical, bool countOthers, bool reserved, bool date1904, bool reservedB)
		{
			return AddNumbersFiltered(collected, value, cell, skipText, skipLogical, countOthers, reserved, date1904, true);
		}

		/// <summary>
		/// Adds numbers (see CollectNumbers).
		/// </summary>
		internal static object CollectNumbersInto(ArrayList numbers, object value, Cell cell, bool skipText, bool skipLogical, bool countOthers, bool reserved, bool date1904, bool reservedB)
		{
			return CollectNumbers(numbers, value, cell, skipText, skipLogical, countOthers, reserved, date1904, reservedB);
		}

		/// <summary>
		/// Adds each non-empty entry of a value as text (complex numbers are text).
		/// </summary>
		internal static void CollectStrings(ArrayList collected, object value)
		{
			foreach (object item in Flatten(value))
			{
				if (item != null)
				{
					collected.Add(GetStringValue(item));
				}
			}
		}

		/// <summary>
		/// Appends the entries of a value (an array row by row) to the list.
		/// </summary>
		internal static void AddEntries(ArrayList items, object value)
		{
			foreach (object item in Flatten(value))
			{
				items.Add(item);
			}
		}

		/// <summary>
		/// A value as a matrix of numbers: a scalar gives 1x1; entries that are not numbers give 0.
		/// </summary>
		internal static double[][] ToDoubleMatrix(object value, bool date1904)
		{
			object[][] rows = value as object[][];
			if (rows == null)
			{
				rows = new object[][] { new object[] { value } };
			}
			double[][] matrix = new double[rows.Length][];
			for (int i = 0; i < rows.Length; i++)
			{
				matrix[i] = new double[rows[i] == null ? 0 : rows[i].Length];
				for (int j = 0; j < matrix[i].Length; j++)
				{
					object number = NormalizeValue(rows[i][j], date1904);
					matrix[i][j] = number is double ? (double)number : 0.0;
				}
			}
			return matrix;
		}

		/// <summary>
		/// A matrix of numbers (see ToDoubleMatrix).
		/// </summary>
		internal static double[][] ToNumberMatrix(object value, bool date1904)
		{
			return ToDoubleMatrix(value, date1904);
		}

		/// <summary>
		/// A matrix of numbers, or the first error, or #VALUE! for an entry that is no number.
		/// </summary>
		internal static object ToDoubleMatrixOrError(object value, bool date1904)
		{
			foreach (object item in Flatten(value))
			{
				object number = NormalizeValue(item, date1904);
				if (number is ErrorType)
				{
					return number;
				}
				if (item is string)
				{
					return ErrorType.Value;
				}
			}
			return ToDoubleMatrix(value, date1904);
		}

		/// <summary>
		/// A matrix of numbers boxed as values; no matrix (MMULT of mismatched or MINVERSE of
		/// singular matrices) gives #VALUE!.
		/// </summary>
		internal static object ToObjectMatrix(double[][] matrix)
		{
			if (matrix == null)
			{
				return ErrorType.Value;
			}
			object[][] result = new object[matrix.Length][];
			for (int i = 0; i < matrix.Length; i++)
			{
				result[i] = new object[matrix[i].Length];
				for (int j = 0; j < matrix[i].Length; j++)
				{
					result[i][j] = matrix[i][j];
				}
			}
			return result;
		}

		/// <summary>
		/// A list of numbers (FREQUENCY's counts) as a one-column array.
		/// </summary>
		internal static object ToColumnArray(double[] result)
		{
			object[][] column = new object[result.Length][];
			for (int i = 0; i < result.Length; i++)
			{
				column[i] = new object[] { result[i] };
			}
			return column;
		}

		/// <summary>
		/// The paired numbers of two values (PROB's values and probabilities) as object[] {x, p};
		/// #N/A when the counts differ, the first error as it is.
		/// </summary>
		internal static object ToProbabilityPairs(object values, object probabilities, WorkbookSettings settings)
		{
			ArrayList x = new ArrayList();
			ArrayList p = new ArrayList();
			object error = AddNumbers(x, values, null, settings.Date1904);
			if (error is ErrorType)
			{
				return error;
			}
			error = AddNumbers(p, probabilities, null, settings.Date1904);
			if (error is ErrorType)
			{
				return error;
			}
			if (x.Count != p.Count || x.Count == 0)
			{
				return ErrorType.NA;
			}
			return new object[] { (double[])x.ToArray(typeof(double)), (double[])p.ToArray(typeof(double)) };
		}

		/// <summary>
		/// Whether a token is a reference (cell, area, name, 3-D or relative), whose text entries
		/// the logical functions skip.
		/// </summary>
		internal static bool IsTextOperator(byte token)
		{
			switch (token & 0x1F)
			{
			case 0x03:
			case 0x04:
			case 0x05:
			case 0x06:
			case 0x07:
			case 0x0A:
			case 0x0B:
			case 0x0C:
			case 0x0D:
			case 0x19:
			case 0x1A:
			case 0x1B:
			case 0x1C:
			case 0x1D:
				return token >= 0x20;
			}
			return false;
		}

		/// <summary>
		/// Whether a reference node is reduced to one cell by implicit intersection.
		/// </summary>
		internal static bool IsImplicitIntersection(FormulaNode node)
		{
			return App.Web.ArgumentChecker.IsReferenceInConditional(node, false);
		}

		/// <summary>
		/// Reads an A1 cell name (with optional $ signs); false when the text is no cell name.
		/// </summary>
		internal static bool CellNameToIndex(string text, out int row, out int column)
		{
			row = -1;
			column = -1;
			if (text == null)
			{
				return false;
			}
			string name = text.Replace("$", "").ToUpper(CultureInfo.InvariantCulture);
			int i = 0;
			int col = 0;
			while (i < name.Length && name[i] >= 'A' && name[i] <= 'Z')
			{
				col = col * 26 + (name[i] - 'A' + 1);
				i++;
			}
			if (i == 0 || i > 3 || i == name.Length)
			{
				return false;
			}
			int r = 0;
			for (int j = i; j < name.Length; j++)
			{
				if (name[j] < '0' || name[j] > '9' || r > 1048576)
				{
					return false;
				}
				r = r * 10 + (name[j] - '0');
			}
			if (r < 1 || r > 1048576 || col > 16384)
			{
				return false;
			}
			row = r - 1;
			column = col - 1;
			return true;
		}

		private static object ParseText(string text, CultureInfo culture, bool date1904)
		{
			string trimmed = text.Trim();
			if (trimmed.Length == 0)
			{
				return null;
			}
			double number;
			if (double.TryParse(trimmed, NumberStyles.Float | NumberStyles.AllowThousands, culture, out number))
			{
				return number;
			}
			object parsed = new NumberParser(culture).ParseObject(trimmed);
			if (parsed is double)
			{
				return parsed;
			}
			DateTime date;
			if (DateTime.TryParse(trimmed, culture, DateTimeStyles.NoCurrentDateDefault, out date))
			{
				if (date.Date == DateTime.MinValue.Date)
				{
					return date.TimeOfDay.TotalDays;
				}
				return CellsHelper.GetDoubleFromDateTime(date, date1904);
			}
			return null;
		}

		private static object FirstElement(object[][] rows)
		{
			if (rows.Length == 0 || rows[0] == null || rows[0].Length == 0)
			{
				return null;
			}
			return rows[0][0];
		}

		private static IEnumerable Flatten(object value)
		{
			ArrayList items = new ArrayList();
			if (value is object[][])
			{
				foreach (object[] row in (object[][])value)
				{
					if (row != null)
					{
						items.AddRange(row);
					}
				}
			}
			else if (value is Array)
			{
				foreach (object item in (Array)value)
				{
					if (item is Array)
					{
						items.AddRange((Array)item);
					}
					else
					{
						items.Add(item);
					}
				}
			}
			else
			{
				items.Add(value);
			}
			return items;
		}
	}
}

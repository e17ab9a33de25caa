/*
 * Finds the 1-based position of a value in a one-dimensional range. Evaluate reads the lookup
 * value, an optional match type clamped to -1, 0 or 1, and a range given either as a sheet area,
 * loaded through the evaluator's range cache, or as an in-memory array. FindPosition chooses the
 * scan direction and dispatches on the value's type to MatchNumber or MatchString, which return a
 * 0-based offset or ErrorType.NA. Cells met in the data are calculated on first touch and written
 * back into the array, so later probes reuse the value.
 */
using System;
using Aspose.Cells;
using App.Calculation;
using App.Formatting.Tokens;
using App.Web;
namespace App.Formulas
{
	internal class LookupFunction
	{
		/// <summary>
		/// Evaluates child formula nodes and calculates Cell entries met in the searched data.
		/// </summary>
		private FormulaEvaluator evaluator;
		/// <summary>
		/// Supplies worksheets by index and the Date1904 setting used to turn dates into serials.
		/// </summary>
		private Workbook workbook;
		internal LookupFunction(FormulaEvaluator formulaEvaluator, Workbook ownerWorkbook)
		{
			evaluator = formulaEvaluator;
			workbook = ownerWorkbook;
		}
		internal object Evaluate(FormulaNode node, Cell cell)
		{
			// An empty lookup value is treated as 0, and an error value is returned unchanged.
			object lookupValue = evaluator.EvaluateNode((FormulaNode)node.GetChildren()[0], cell);
			if (lookupValue == null)
			{
				lookupValue = 0.0;
			}
			if (lookupValue is ErrorType)
			{
				return lookupValue;
			}
			int matchType = 1;
			object matchTypeValue;
			// Without a third argument the match type stays 1; a number is truncated and clamped,
			// so 0.7 becomes 0 and -5 becomes -1, and a non-numeric result becomes the answer.
			if (node.GetChildren().Count == 3)
			{
				matchTypeValue = ValueConverter.NormalizeValue(evaluator.EvaluateNode((FormulaNode)node.GetChildren()[2], cell), workbook.Settings.Date1904);
				if (matchTypeValue is double)
				{
					matchType = (int)(double)matchTypeValue;
					if (matchType < 0)
					{
						matchType = -1;
					}
					else if (matchType > 0)
					{
						matchType = 1;
					}
				}
				else
				{
					return matchTypeValue;
				}
			}
			int startRow = 0;
			int endRow = 0;
			int startColumn = 0;
			int endColumn = 0;
			Worksheet worksheet = null;
			object lookupRange = evaluator.EvaluateNode((FormulaNode)node.GetChildren()[1], cell);
			object[][] data = null;
			if (lookupRange is SheetArea)
			{
				SheetArea area = (SheetArea)lookupRange;
				worksheet = workbook.Worksheets[area.sheetIndex];
				startRow = area.Area.StartRow;
				startColumn = area.Area.StartColumn;
				endRow = area.Area.EndRow;
				// A worksheet with no cells reports MaxRow -1, and the lookup yields ErrorType.NA
				// without loading the range.
				int maxRow = worksheet.Cells.MaxRow;
				if (maxRow == -1)
				{
					return ErrorType.NA;
				}
				endColumn = area.Area.EndColumn;
				int index = worksheet.Index;
				// The cache returns a jagged array indexed relative to the area's top-left cell,
				// which is what FindPosition's offsets refer to.
				data = (object[][])evaluator.LoadRangeCache(index, startRow, startColumn, endRow, endColumn, true, true, false).values;
			}
			else
			{
				// A single non-array value is accepted only when the node's first token passes
				// ValueConverter.IsTextOperator; it is then wrapped as a 1 x 1 array.
				if (!(lookupRange is object[][]))
				{
					if (!ValueConverter.IsTextOperator(((FormulaNode)node.GetChildren()[1]).GetTokens()[0]))
					{
						return ErrorType.NA;
					}
					lookupRange = new object[1][] { new object[1] { lookupRange } };
				}
				data = (object[][])lookupRange;
				startRow = 0;
				endRow = data.Length - 1;
				startColumn = 0;
				// Column bounds use the length of the first row.
				endColumn = data[0].Length - 1;
			}
			return FindPosition(lookupValue, data, startRow, endRow, startColumn, endColumn, matchType);
		}
		private object FindPosition(object lookupValue, object[][] data, int startRow, int endRow, int startColumn, int endColumn, int matchType)
		{
			// Searches down the first column by default; only a single-row range with more than
			// one column is searched across the row, and the assignment inside the condition runs
			// only when startRow equals endRow.
			bool byRows = true;
			int index = 0;
			int start = 0;
			int end = endRow - startRow;
			if (startRow == endRow && !(byRows = endColumn == startColumn))
			{
				index = 0;
				start = 0;
				end = endColumn - startColumn;
			}
			object result = ErrorType.Value;
			switch (Type.GetTypeCode(lookupValue.GetType()))
			{
				case TypeCode.Double:
					result = MatchNumber((double)lookupValue, data, start, end, index, byRows, matchType);
					break;
				// Dates are compared as serial numbers under the workbook's date system.
				case TypeCode.DateTime:
					result = MatchNumber(CellsHelper.GetDoubleFromDateTime((DateTime)lookupValue, workbook.Settings.Date1904), data, start, end, index, byRows, matchType);
					break;
				case TypeCode.String:
					result = MatchString((string)lookupValue, data, start, end, index, byRows, matchType);
					break;
				default:
					// An array of lookup values yields a jagged array of 1-based positions with
					// the same shape; null rows and elements stay null, and the first element
					// whose result is not a number makes that result the answer for the whole
					// call.
					if (lookupValue is Array)
					{
						Array values = (Array)lookupValue;
						object[][] positions = new object[values.Length][];
						for (int i = 0; i < values.Length; i++)
						{
							Array rowValues = (Array)values.GetValue(i);
							if (rowValues == null)
							{
								continue;
							}
							positions[i] = new object[rowValues.Length];
							for (int j = 0; j < rowValues.Length; j++)
							{
								lookupValue = rowValues.GetValue(j);
								if (lookupValue == null)
								{
									continue;
								}
								switch (Type.GetTypeCode(lookupValue.GetType()))
								{
									case TypeCode.Double:
										result = MatchNumber((double)lookupValue, data, start, end, index, byRows, matchType);
										break;
									case TypeCode.DateTime:
										result = MatchNumber(CellsHelper.GetDoubleFromDateTime((DateTime)lookupValue, workbook.Settings.Date1904), data, start, end, index, byRows, matchType);
										break;
									case TypeCode.String:
										result = MatchString((string)lookupValue, data, start, end, index, byRows, matchType);
										break;
								}
								if (!(result is double))
								{
									return result;
								}
								positions[i][j] = (double)result + 1.0;
							}
						}
						return positions;
					}
					// Any other value, such as a boolean, is matched through its ToString text.
					result = MatchString(lookupValue.ToString(), data, start, end, index, byRows, matchType);
					break;
			}
			// The match helpers return 0-based offsets; adding one gives the 1-based position.
			if (result is double)
			{
				return (double)result + 1.0;
			}
			return result;
		}
		/// <summary>
		/// Match types 1 and -1 binary-search data sorted ascending or descending, comparing
		/// upper-cased text with string.CompareTo; match type 0 scans linearly with
		/// StringHelper.MatchWildcard on the original text.
		/// </summary>
		private object MatchString(string text, object[][] data, int start, int end, int index, bool byRows, int matchType)
		{
			int found = -1;
			string upperText = text;
			upperText = upperText.ToUpper();
			switch (matchType)
			{
				case 1:
					{
						int middle = -1;
						while (start <= end)
						{
							// Example for ascending A, C, E and lookup D: C is smaller, so it
							// becomes the candidate and the search moves right; E is larger, so
							// end drops to 1; the loop ends returning 1, which FindPosition turns
							// into 2.
							middle = (start + end) / 2;
							object item = null;
							if (byRows)
							{
								if (data[middle] != null && data[middle][index] != null)
								{
									item = data[middle][index];
									if (item is Cell)
									{
										item = evaluator.CalculateCell((Cell)item);
										data[middle][index] = item;
									}
								}
							}
							else if (data[index] != null && data[index][middle] != null)
							{
								item = data[index][middle];
								if (item is Cell)
								{
									item = evaluator.CalculateCell((Cell)item);
									data[index][middle] = item;
								}
							}
							// An empty probe gives no ordering, so the upper half is searched
							// first and the lower half only if that returns an error.
							if (item == null)
							{
								object partResult = MatchString(upperText, data, middle + 1, end, index, byRows, matchType);
								if (partResult is ErrorType)
								{
									partResult = MatchString(upperText, data, start, middle - 1, index, byRows, matchType);
								}
								return partResult;
							}
							string itemText = item.ToString().ToUpper();
							int comparison = upperText.CompareTo(itemText);
							// On an exact hit the scan continues to the last consecutive equal
							// entry, skipping empty ones, so duplicates report their last
							// position.
							if (comparison == 0)
							{
								found = middle;
								for (int i = middle + 1; i <= end; i++)
								{
									item = null;
									if (byRows)
									{
										if (data[i] != null && data[i][index] != null)
										{
											item = data[i][index];
											if (item is Cell)
											{
												item = evaluator.CalculateCell((Cell)item);
												data[i][index] = item;
											}
										}
									}
									else if (data[index] != null && data[index][i] != null)
									{
										item = data[index][i];
										if (item is Cell)
										{
											item = evaluator.CalculateCell((Cell)item);
											data[index][i] = item;
										}
									}
									if (item != null)
									{
										itemText = item.ToString().ToUpper();
										if (!(itemText == upperText))
										{
											break;
										}
										found = i;
									}
								}
								return (double)found;
							}
							// A lookup greater than the probe keeps it as the best candidate so
							// far, so the loop ends on the largest entry not above the lookup.
							if (comparison > 0)
							{
								found = middle;
								start = middle + 1;
							}
							else
							{
								end = middle - 1;
							}
						}
						if (found != -1)
						{
							return (double)found;
						}
						return ErrorType.NA;
					}
				case 0:
					{
						for (int i = start; i <= end; i++)
						{
							object item = null;
							if (byRows)
							{
								if (data[i] != null && data[i][index] != null)
								{
									item = data[i][index];
									if (item is Cell)
									{
										item = evaluator.CalculateCell((Cell)item);
										data[i][index] = item;
									}
								}
							}
							else if (data[index] != null && data[index][i] != null)
							{
								item = data[index][i];
								if (item is Cell)
								{
									item = evaluator.CalculateCell((Cell)item);
									data[index][i] = item;
								}
							}
							if (item == null)
							{
								continue;
							}
							string itemText = item.ToString();
							int comparison = App.Helpers.StringHelper.MatchWildcard(text, itemText, true);
							// A result of 0 means the wildcard pattern matched, and the first such
							// entry wins.
							if (comparison == 0)
							{
								return (double)i;
							}
						}
						return ErrorType.NA;
					}
				// Mirror of match type 1 for descending data: a probe greater than the lookup
				// becomes the candidate, so the result is the smallest entry not below it.
				case -1:
					{
						int middle = -1;
						while (start <= end)
						{
							middle = (start + end) / 2;
							object item = null;
							if (byRows)
							{
								if (data[middle] != null && data[middle][index] != null)
								{
									item = data[middle][index];
									if (item is Cell)
									{
										item = evaluator.CalculateCell((Cell)item);
										data[middle][index] = item;
									}
								}
							}
							else if (data[index] != null && data[index][middle] != null)
							{
								item = data[index][middle];
								if (item is Cell)
								{
									item = evaluator.CalculateCell((Cell)item);
									data[index][middle] = item;
								}
							}
							if (item == null)
							{
								object partResult = MatchString(upperText, data, middle + 1, end, index, byRows, matchType);
								if (partResult is ErrorType)
								{
									partResult = MatchString(upperText, data, start, middle - 1, index, byRows, matchType);
								}
								return partResult;
							}
							string itemText = item.ToString().ToUpper();
							int comparison = upperText.CompareTo(itemText);
							if (comparison == 0)
							{
								found = middle;
								for (int i = middle + 1; i <= end; i++)
								{
									item = null;
									if (byRows)
									{
										if (data[i] != null && data[i][index] != null)
										{
											item = data[i][index];
											if (item is Cell)
											{
												item = evaluator.CalculateCell((Cell)item);
												data[i][index] = item;
											}
										}
									}
									else if (data[index] != null && data[index][i] != null)
									{
										item = data[index][i];
										if (item is Cell)
										{
											item = evaluator.CalculateCell((Cell)item);
											data[index][i] = item;
										}
									}
									if (item != null)
									{
										itemText = item.ToString().ToUpper();
										if (!(itemText == upperText))
										{
											break;
										}
										found = i;
									}
								}
								return (double)found;
							}
							if (comparison < 0)
							{
								found = middle;
								start = middle + 1;
							}
							else
							{
								end = middle - 1;
							}
						}
						if (found != -1)
						{
							return (double)found;
						}
						return ErrorType.NA;
					}
				default:
					return ErrorType.NA;
			}
		}
		/// <summary>
		/// Scans linearly from start to end even for match types 1 and -1, skipping every entry
		/// that is not a double.
		/// </summary>
		private object MatchNumber(double value, object[][] data, int start, int end, int index, bool byRows, int matchType)
		{
			int found = -1;
			for (int position = start; position <= end; position++)
			{
				object item = null;
				if (byRows)
				{
					if (data[position] != null && data[position][index] != null)
					{
						item = data[position][index];
						if (item is Cell)
						{
							item = evaluator.CalculateCell((Cell)item);
							data[position][index] = item;
						}
					}
				}
				else if (data[index] != null && data[index][position] != null)
				{
					item = data[index][position];
					if (item is Cell)
					{
						item = evaluator.CalculateCell((Cell)item);
						data[index][position] = item;
					}
				}
				if (item == null || !(item is double))
				{
					continue;
				}
				double current = (double)item;
				// Equality needs a difference below double.Epsilon, so in practice the values must
				// be identical; types 0 and -1 return the first equal entry, while type 1 extends
				// to the last consecutive equal one.
				if (Math.Abs(value - current) < double.Epsilon)
				{
					if (matchType != 1)
					{
						return (double)position;
					}
					found = position;
					for (position++; position <= end; position++)
					{
						item = null;
						if (byRows)
						{
							if (data[position] != null && data[position][index] != null)
							{
								item = data[position][index];
								if (item is Cell)
								{
									item = evaluator.CalculateCell((Cell)item);
									data[position][index] = item;
								}
							}
						}
						else if (data[index] != null && data[index][position] != null)
						{
							item = data[index][position];
							if (item is Cell)
							{
								item = evaluator.CalculateCell((Cell)item);
								data[index][position] = item;
							}
						}
						if (item != null && item is double)
						{
							current = (double)item;
							if (!(Math.Abs(value - current) < double.Epsilon))
							{
								break;
							}
							found = position;
						}
					}
					return (double)found;
				}
				// For descending data, entries at or above the value are remembered, and the first
				// smaller one ends the scan with the last remembered position.
				if (matchType == -1)
				{
					if (!(value <= current))
					{
						if (found == -1)
						{
							return ErrorType.NA;
						}
						return (double)found;
					}
					found = position;
				}
				else if (matchType == 1)
				{
					// For ascending data the first entry above the value ends the scan: in 1, 3, 5
					// with value 4, positions 0 and 1 are remembered and 5 stops it, giving 1,
					// which FindPosition turns into 2.
					if (!(value >= current))
					{
						if (found == -1)
						{
							return ErrorType.NA;
						}
						return (double)found;
					}
					found = position;
				}
			}
			// Reaching the end leaves the last remembered position for types 1 and -1; an
			// exact-match search that found nothing yields ErrorType.NA.
			if (matchType != 0)
			{
				if (found != -1)
				{
					return (double)found;
				}
				return ErrorType.NA;
			}
			return ErrorType.NA;
		}
	}
}

/*
 * Evaluates a set of spreadsheet date and financial functions as part of FormulaEvaluator. Each
 * method takes a parsed FormulaNode and the cell being calculated, evaluates the node's children
 * through EvaluateNode, and converts the results with ValueConverter under the workbook's Date1904
 * setting. Methods that check their argument count throw a CellsException naming the sheet and
 * cell when the count is wrong. A bad argument value is instead returned as the method's result,
 * either as an ErrorType or as the converted value itself. Array arguments arrive as arrays of row
 * arrays, and the methods that accept them either flatten them row by row or build an object[][]
 * with the same row count. ToDateValue and ToNumberValue are shared helpers that EdateOrWorkday
 * and NetworkDays use to read their leading arguments before handing the work to DateFunctions.
 */
using System;
using System.Globalization;
using System.Text;
using Aspose.Cells;
using App.Formatting.Tokens;
using App.Calculation;

namespace App.Formulas
{
	internal partial class FormulaEvaluator
	{
		/// <summary>
		/// Needs two arguments that are both arrays of row arrays, flattens each into a double[]
		/// and passes both, with a factor, to MatrixCalculator.Calculate. For other shapes the
		/// result is chosen as follows. Either argument null gives ErrorType.NA. An array first
		/// with an error second returns that error, and an array first with any other second gives
		/// ErrorType.Number. An error first is returned as is. A scalar first with an array second
		/// gives ErrorType.Number, and two scalars give ErrorType.NA.
		/// </summary>
		private object ComputeArrayResult(FormulaNode node, Aspose.Cells.Cell cell)
		{
			object first = this.EvaluateNode((FormulaNode)node.GetChildren()[0], cell);
			object second = this.EvaluateNode((FormulaNode)node.GetChildren()[1], cell);
			// The factor stays 0.1 unless a third argument is present and evaluates to a double. A
			// null, a string or any non-double value keeps the default.
			double factor = 0.1;
			bool hasThird = node.GetChildren().Count == 3;
			if (hasThird)
			{
				object third = this.EvaluateNode((FormulaNode)node.GetChildren()[2], cell);
				bool hasThirdValue = third != null;
				if (hasThirdValue)
				{
					TypeCode typeCode = Type.GetTypeCode(third.GetType());
					if (typeCode == TypeCode.Double)
					{
						factor = (double)third;
					}
				}
			}
			// The null test runs after the optional third argument has already been evaluated, so
			// that evaluation happens even when the result is ErrorType.NA.
			bool missing = first == null || second == null;
			object result;
			if (missing)
			{
				result = ErrorType.NA;
			}
			else
			{
				bool firstIsArray = first is Array;
				if (firstIsArray)
				{
					bool secondIsArray = second is Array;
					if (secondIsArray)
					{
						Array rows = (Array)first;
						int rowCount = rows.Length;
						// The column count comes from row 0 alone and every row is read with that
						// count. The array must therefore have at least one row, and no row may be
						// shorter than the first.
						Array row = (Array)rows.GetValue(0);
						int columnCount = row.Length;
						// Values are stored row by row. In a 2×3 array the cell at row 1, column 2
						// goes to index 1*3+2 = 5. Null cells are skipped and keep the array
						// default of 0.0.
						double[] firstValues = new double[rowCount * columnCount];
						for (int i = 0; i < rowCount; i++)
						{
							row = (Array)rows.GetValue(i);
							for (int k = 0; k < columnCount; k++)
							{
								object value = row.GetValue(k);
								bool hasValue = value != null;
								if (hasValue)
								{
									// Only double and DateTime cells are accepted. A DateTime
									// becomes its serial number under Date1904. Any other type,
									// such as a string, a bool or an ErrorType, ends the whole
									// method with ErrorType.Value.
									TypeCode typeCode = Type.GetTypeCode(value.GetType());
									if (typeCode != TypeCode.Double)
									{
										if (typeCode != TypeCode.DateTime)
										{
											return ErrorType.Value;
										}
										firstValues[i * columnCount + k] = CellsHelper.GetDoubleFromDateTime((DateTime)value, this.Workbook.Settings.Date1904);
									}
									else
									{
										firstValues[i * columnCount + k] = (double)value;
									}
								}
							}
						}
						// The first array is fully converted before the second array's shape is
						// checked. A bad cell in the first array therefore gives ErrorType.Value
						// even when the two shapes also differ.
						Array otherRows = (Array)second;
						// The second array must match the first in row count and in the length of
						// its row 0. A mismatch in either gives ErrorType.Number.
						bool rowCountDiffers = otherRows.Length != rowCount;
						if (rowCountDiffers)
						{
							result = ErrorType.Number;
							return result;
						}
						row = (Array)otherRows.GetValue(0);
						bool columnCountDiffers = row.Length != columnCount;
						if (columnCountDiffers)
						{
							result = ErrorType.Number;
							return result;
						}
						// Both vectors are equal in length and use the same index order, so an
						// element of one pairs with the element at the same row and column in the
						// other.
						double[] secondValues = new double[firstValues.Length];
						for (int l = 0; l < rowCount; l++)
						{
							row = (Array)otherRows.GetValue(l);
							for (int m = 0; m < columnCount; m++)
							{
								object otherValue = row.GetValue(m);
								bool hasOtherValue = otherValue != null;
								if (hasOtherValue)
								{
									TypeCode typeCode = Type.GetTypeCode(otherValue.GetType());
									if (typeCode != TypeCode.Double)
									{
										if (typeCode != TypeCode.DateTime)
										{
											return ErrorType.Value;
										}
										secondValues[l * columnCount + m] = CellsHelper.GetDoubleFromDateTime((DateTime)otherValue, this.Workbook.Settings.Date1904);
									}
									else
									{
										secondValues[l * columnCount + m] = (double)otherValue;
									}
								}
							}
						}
						// Calculate receives only the flattened values and the factor, not the row
						// and column counts.
						MatrixCalculator calculator = new MatrixCalculator();
						result = calculator.Calculate(firstValues, secondValues, factor);
						return result;
					}
					bool secondIsError = second is ErrorType;
					if (secondIsError)
					{
						result = second;
						return result;
					}
					result = ErrorType.Number;
				}
				else
				{
					bool firstIsError = first is ErrorType;
					if (firstIsError)
					{
						result = first;
					}
					else
					{
						bool secondIsArray = second is Array;
						if (secondIsArray)
						{
							result = ErrorType.Number;
						}
						else
						{
							result = ErrorType.NA;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Gathers numeric values and whole-day date serials in row-major order and passes them,
		/// with the rate, to FinancialMath.ScheduledNetPresentValue. A rate that is not a double
		/// after NormalizeValue is returned unchanged. A values argument that is not an array gives
		/// ErrorType.Number.
		/// </summary>
		private object EvaluateCumulativeSchedule(FormulaNode node, Aspose.Cells.Cell cell)
		{
			object result;
			object rateValue = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[0], cell), this.Workbook.Settings.Date1904);
			bool rateIsNumber = rateValue is double;
			if (rateIsNumber)
			{
				double rate = (double)rateValue;
				object valuesArgument = this.EvaluateNode((FormulaNode)node.GetChildren()[1], cell);
				object datesArgument = this.EvaluateNode((FormulaNode)node.GetChildren()[2], cell);
				System.Collections.ArrayList values = new System.Collections.ArrayList();
				System.Collections.ArrayList dates = new System.Collections.ArrayList();
				bool valuesIsArray = valuesArgument is Array;
				if (valuesIsArray)
				{
					Array valueRows = (Array)valuesArgument;
					bool datesIsArray = datesArgument is Array;
					if (datesIsArray)
					{
						Array dateRows = (Array)datesArgument;
						// The two mismatch checks give different errors. A different row count
						// gives ErrorType.Number, while a different length of row 0 gives
						// ErrorType.Value.
						bool rowCountDiffers = valueRows.Length != dateRows.Length;
						if (rowCountDiffers)
						{
							result = ErrorType.Number;
							return result;
						}
						Array valueRow = (Array)valueRows.GetValue(0);
						Array dateRow = (Array)dateRows.GetValue(0);
						bool columnCountDiffers = valueRow.Length != dateRow.Length;
						if (columnCountDiffers)
						{
							result = ErrorType.Value;
							return result;
						}
						for (int i = 0; i < valueRows.Length; i++)
						{
							valueRow = (Array)valueRows.GetValue(i);
							dateRow = (Array)dateRows.GetValue(i);
							// The inner loop runs to each value row's own length and reads the
							// date row at the same index. Later rows therefore rely on each value
							// row and date row pair having equal lengths.
							for (int j = 0; j < valueRow.Length; j++)
							{
								object value = valueRow.GetValue(j);
								// A null value or date gives ErrorType.Value. A value or date that
								// is not a double after NormalizeValue is returned itself, so an
								// error cell's error passes through. A value is added before its
								// date is checked, but any early return discards both lists.
								bool valueMissing = value == null;
								if (valueMissing)
								{
									result = ErrorType.Value;
									return result;
								}
								value = ValueConverter.NormalizeValue(value, this.Workbook.Settings.Date1904);
								bool valueNotNumber = !(value is double);
								if (valueNotNumber)
								{
									result = value;
									return result;
								}
								values.Add(value);
								object date = dateRow.GetValue(j);
								bool dateMissing = date == null;
								if (dateMissing)
								{
									result = ErrorType.Value;
									return result;
								}
								date = ValueConverter.NormalizeValue(date, this.Workbook.Settings.Date1904);
								bool dateNotNumber = !(date is double);
								if (dateNotNumber)
								{
									result = date;
									return result;
								}
								// Dates are floored to whole days, so 45000.75 is stored as
								// 45000.0 and the time of day has no effect on the schedule.
								dates.Add(Math.Floor((double)date));
							}
						}
						result = FinancialMath.ScheduledNetPresentValue(rate, values, dates);
						return result;
					}
					// When the dates argument is a single value, it is normalized but not floored,
					// and it becomes the only date.
					object singleDate = ValueConverter.NormalizeValue(datesArgument, this.Workbook.Settings.Date1904);
					bool singleDateNotNumber = !(singleDate is double);
					if (singleDateNotNumber)
					{
						result = singleDate;
					}
					else
					{
						dates.Add(singleDate);
						// In this single-date case the values argument must have exactly one row,
						// or the result is ErrorType.Number.
						bool notSingleRow = valueRows.Length != 1;
						if (notSingleRow)
						{
							result = ErrorType.Number;
							return result;
						}
						Array firstRow = (Array)valueRows.GetValue(0);
						// Only a one-item row supplies a value. A one-row values argument of any
						// other length reaches ScheduledNetPresentValue with one date and an empty
						// values list.
						bool singleValue = firstRow.Length == 1;
						if (singleValue)
						{
							object value = ValueConverter.NormalizeValue(firstRow.GetValue(0), this.Workbook.Settings.Date1904);
							bool valueIsNumber = value is double;
							if (valueIsNumber)
							{
								values.Add(value);
							}
							else
							{
								result = value;
								return result;
							}
						}
						result = FinancialMath.ScheduledNetPresentValue(rate, values, dates);
					}
				}
				else
				{
					result = ErrorType.Number;
				}
			}
			else
			{
				result = rateValue;
			}
			return result;
		}

		/// <summary>
		/// Returns the year fraction between two date arguments. An optional third argument, the
		/// basis, chooses how days and year length are counted and defaults to 0. A start or end
		/// that is not a double after ValueConverter.ToDateSerial is returned as is. Every basis
		/// treats the two dates symmetrically, so swapping start and end gives the same
		/// non-negative result, and equal dates give 0.
		/// </summary>
		private object YearFraction(FormulaNode node, Aspose.Cells.Cell cell)
		{
			// A wrong argument count throws a CellsException with the sheet and cell name; it does
			// not return an ErrorType. The other count-checking methods below follow the same
			// rule.
			bool invalid = node.GetChildren() == null || node.GetChildren().Count < 2 || node.GetChildren().Count > 3;
			if (invalid)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
			}
			FormulaNode argument = (FormulaNode)node.GetChildren()[0];
			object value = ValueConverter.ToDateSerial(this.EvaluateNode(argument, cell), this.Workbook.Settings);
			bool startNotNumber = !(value is double);
			object result;
			if (startNotNumber)
			{
				result = value;
			}
			else
			{
				// Both dates are floored, so a time of day never affects the fraction.
				double startDate = Math.Floor((double)value);
				argument = (FormulaNode)node.GetChildren()[1];
				object endValue = ValueConverter.ToDateSerial(this.EvaluateNode(argument, cell), this.Workbook.Settings);
				bool endNotNumber = !(endValue is double);
				if (endNotNumber)
				{
					result = endValue;
				}
				else
				{
					double endDate = Math.Floor((double)endValue);
					int basis = 0;
					bool hasBasis = node.GetChildren().Count == 3;
					if (hasBasis)
					{
						argument = (FormulaNode)node.GetChildren()[2];
						value = ValueConverter.NormalizeValue(this.EvaluateNode(argument, cell), this.Workbook.Settings.Date1904);
						bool basisNotNumber = !(value is double);
						if (basisNotNumber)
						{
							return value;
						}
						// The basis is truncated toward zero, so 1.9 selects basis 1 and -0.5
						// selects basis 0. Any value outside 0 to 4 after truncation reaches the
						// default case, which gives ErrorType.Number.
						basis = (int)App.Helpers.ValueConverter.ToDouble(value);
					}
					switch (basis)
					{
					case 0:
						// Bases 0 and 4 count days with DateCalculator.GetDays360, passing false
						// for basis 0 and true for basis 4. The earlier date is always passed
						// first, and the count is divided by 360.
						if (startDate < endDate)
						{
							result = DateCalculator.GetDays360(startDate, endDate, false, this.Workbook.Settings.Date1904) / 360.0;
						}
						else
						{
							if (startDate > endDate)
							{
								result = DateCalculator.GetDays360(endDate, startDate, false, this.Workbook.Settings.Date1904) / 360.0;
							}
							else
							{
								result = 0.0;
							}
						}
						break;
					case 1:
						if (startDate < endDate)
						{
							// Basis 1 divides the actual day count by
							// DateCalculator.GetAverageYearDays for the same span. For example,
							// 365 days over an average of 365 gives 1.0.
							result = (endDate - startDate) / DateCalculator.GetAverageYearDays(startDate, endDate, this.Workbook.Settings.Date1904);
						}
						else
						{
							if (startDate > endDate)
							{
								result = (startDate - endDate) / DateCalculator.GetAverageYearDays(endDate, startDate, this.Workbook.Settings.Date1904);
							}
							else
							{
								result = 0.0;
							}
						}
						break;
					case 2:
						// Bases 2 and 3 divide the absolute actual day count by a fixed 360 or
						// 365. A 90-day span gives 0.25 with basis 2 and about 0.2466 with basis
						// 3.
						result = Math.Abs(startDate - endDate) / 360.0;
						break;
					case 3:
						result = Math.Abs(startDate - endDate) / 365.0;
						break;
					case 4:
						if (startDate < endDate)
						{
							result = DateCalculator.GetDays360(startDate, endDate, true, this.Workbook.Settings.Date1904) / 360.0;
						}
						else
						{
							if (startDate > endDate)
							{
								result = DateCalculator.GetDays360(endDate, startDate, true, this.Workbook.Settings.Date1904) / 360.0;
							}
							else
							{
								result = 0.0;
							}
						}
						break;
					default:
						result = ErrorType.Number;
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Returns DateFunctions.GetWeekday for a date serial, or an object[][] of weekdays when
		/// the first argument is an array.
		/// </summary>
		private object Weekday(FormulaNode node, Aspose.Cells.Cell cell)
		{
			bool invalid = node.GetChildren() == null || node.GetChildren().Count < 1 || node.GetChildren().Count > 2;
			if (invalid)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
			}
			// The return type defaults to 1. It is evaluated before the date argument, so an error
			// in the return type is returned even when the date argument is also an error.
			int returnType = 1;
			bool hasReturnType = node.GetChildren().Count > 1;
			if (hasReturnType)
			{
				object typeValue = this.EvaluateNode((FormulaNode)node.GetChildren()[1], cell);
				typeValue = ValueConverter.ToNumber(this.Workbook, typeValue, false, this.Workbook.Settings);
				bool typeIsError = typeValue is ErrorType;
				if (typeIsError)
				{
					object result = typeValue;
					return result;
				}
				// The return type is only truncated to an int here; any range check on it happens
				// inside GetWeekday.
				returnType = (int)App.Helpers.ValueConverter.ToDouble(typeValue);
			}
			object value = this.EvaluateNode((FormulaNode)node.GetChildren()[0], cell);
			bool isArray = value != null && value is Array;
			if (isArray)
			{
				Array rows = (Array)value;
				// The output has the input's row count and the column count of row 0. A null row
				// leaves its output row filled with nulls. The first element that ToNumber turns
				// into an ErrorType aborts the whole array with that error.
				object[][] weekdays = new object[rows.Length][];
				Array row = (Array)rows.GetValue(0);
				int columnCount = row.Length;
				for (int i = 0; i < rows.Length; i++)
				{
					weekdays[i] = new object[columnCount];
					row = (Array)rows.GetValue(i);
					bool hasRow = row != null;
					if (hasRow)
					{
						for (int j = 0; j < row.Length; j++)
						{
							value = row.GetValue(j);
							value = ValueConverter.ToNumber(this.Workbook, value, false, this.Workbook.Settings);
							bool itemIsError = value is ErrorType;
							if (itemIsError)
							{
								object result = value;
								return result;
							}
							// Array elements are converted to DateTime directly. The below-60
							// adjustment applied further down is made only on the single-value
							// path.
							DateTime date = CellsHelper.GetDateTimeFromDouble((double)value, this.Workbook.Settings.Date1904);
							weekdays[i][j] = DateFunctions.GetWeekday(returnType, date);
						}
					}
				}
				return weekdays;
			}
			value = ValueConverter.ToNumber(this.Workbook, value, false, this.Workbook.Settings);
			bool valueIsError = value is ErrorType;
			if (valueIsError)
			{
				return value;
			}
			double serial = (double)value;
			// A single serial below 60 is moved back one day before conversion. For example, 59 is
			// converted as 58, while 60 and above pass unchanged.
			bool beforeMarch1900 = serial < 60.0;
			if (beforeMarch1900)
			{
				serial -= 1.0;
			}
			DateTime singleDate = CellsHelper.GetDateTimeFromDouble(serial, this.Workbook.Settings.Date1904);
			return DateFunctions.GetWeekday(returnType, singleDate);
		}

		/// <summary>
		/// Turns one argument into a DateTime for EdateOrWorkday and NetworkDays. Errors from
		/// evaluation or from ToNumber are returned as is, so callers must test for ErrorType
		/// before casting the result to DateTime.
		/// </summary>
		private object ToDateValue(FormulaNode node, Aspose.Cells.Cell cell)
		{
			object value = this.EvaluateNode(node, cell);
			bool isEmpty = value == null;
			object result;
			if (isEmpty)
			{
				// An empty argument is treated as serial 0 and converted under Date1904, rather
				// than giving an error.
				result = CellsHelper.GetDateTimeFromDouble(0.0, this.Workbook.Settings.Date1904);
			}
			else
			{
				bool isError = value is ErrorType;
				if (isError)
				{
					result = value;
				}
				else
				{
					value = ValueConverter.ToNumber(this.Workbook, value, false, this.Workbook.Settings);
					bool numberIsError = value is ErrorType;
					if (numberIsError)
					{
						result = value;
					}
					else
					{
						result = CellsHelper.GetDateTimeFromDouble((double)value, this.Workbook.Settings.Date1904);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Does the same for a plain number: an empty argument becomes 0.0, an error passes
		/// through, and anything else gets the ToNumber result, which can itself be an ErrorType.
		/// </summary>
		private object ToNumberValue(FormulaNode node, Aspose.Cells.Cell cell)
		{
			object value = this.EvaluateNode(node, cell);
			bool isEmpty = value == null;
			object result;
			if (isEmpty)
			{
				result = 0.0;
			}
			else
			{
				bool isError = value is ErrorType;
				if (isError)
				{
					result = value;
				}
				else
				{
					result = ValueConverter.ToNumber(this.Workbook, value, false, this.Workbook.Settings);
				}
			}
			return result;
		}

		/// <summary>
		/// Selects the branch from the functionName parameter, not from the node's label. The start
		/// date is always read first through ToDateValue, and its error is returned before any
		/// other argument is evaluated.
		/// </summary>
		private object EdateOrWorkday(FormulaNode node, Aspose.Cells.Cell cell, string functionName)
		{
			object startValue = this.ToDateValue((FormulaNode)node.GetChildren()[0], cell);
			bool startIsError = startValue is ErrorType;
			object result;
			if (startIsError)
			{
				result = startValue;
			}
			else
			{
				DateTime startDate = (DateTime)startValue;
				object value = null;
				// The names are compared exactly and case-sensitively with "EDATE", "WORKDAY" and
				// "WORKDAY.INTL". Any other name, including null, leads to a null result.
				string name = functionName;
				if (name != null)
				{
					if (!(name == "EDATE"))
					{
						if (!(name == "WORKDAY"))
						{
							if (name == "WORKDAY.INTL")
							{
								int days = 0;
								value = this.ToNumberValue((FormulaNode)node.GetChildren()[1], cell);
								bool daysIsError = value is ErrorType;
								if (daysIsError)
								{
									result = value;
									return result;
								}
								// The day count is truncated toward zero, so 2.9 becomes 2 and
								// -2.9 becomes -2.
								days = (int)App.Helpers.ValueConverter.ToDouble(value);
								// Weekend code defaults to 1, also when empty; a non-number is passed on as its
								// string form, and an error value is passed on the same way rather
								// than being returned.
								object weekend = 1;
								bool hasWeekend = node.GetChildren().Count >= 3;
								if (hasWeekend)
								{
									value = this.EvaluateNode((FormulaNode)node.GetChildren()[2], cell);
									bool weekendIsNumber = value is double;
									if (weekendIsNumber)
									{
										weekend = App.Helpers.ValueConverter.ToInt(value);
									}
									else if (value != null)
									{
										weekend = value.ToString();
									}
								}
								// Holidays stay null when the fourth argument is absent. When
								// present, it goes through ValueConverter.ToDateArray, an
								// ErrorType from that conversion is returned, and anything else is
								// cast to DateTime[].
								DateTime[] holidays = null;
								bool hasHolidays = node.GetChildren().Count >= 4;
								if (hasHolidays)
								{
									value = this.EvaluateNode((FormulaNode)node.GetChildren()[3], cell);
									value = ValueConverter.ToDateArray(value, cell, this.Workbook.Settings.Date1904);
									bool holidaysIsError = value is ErrorType;
									if (holidaysIsError)
									{
										result = value;
										return result;
									}
									holidays = (DateTime[])value;
								}
								// WorkdayIntl receives the weekend as either a boxed int or a
								// string, depending on what the third argument evaluated to.
								result = DateFunctions.WorkdayIntl(startDate, days, weekend, holidays);
								return result;
							}
						}
						else
						{
							int workdays = 0;
							value = this.ToNumberValue((FormulaNode)node.GetChildren()[1], cell);
							bool workdaysIsError = value is ErrorType;
							if (workdaysIsError)
							{
								result = value;
								return result;
							}
							workdays = (int)App.Helpers.ValueConverter.ToDouble(value);
							DateTime[] workdayHolidays = null;
							bool hasWorkdayHolidays = node.GetChildren().Count >= 3;
							if (hasWorkdayHolidays)
							{
								value = this.EvaluateNode((FormulaNode)node.GetChildren()[2], cell);
								value = ValueConverter.ToDateArray(value, cell, this.Workbook.Settings.Date1904);
								bool holidaysIsError = value is ErrorType;
								if (holidaysIsError)
								{
									result = value;
									return result;
								}
								workdayHolidays = (DateTime[])value;
							}
							// For plain WORKDAY, the second argument is the day count and the
							// optional third is the holiday list; there is no weekend argument.
							result = DateFunctions.Workday(startDate, workdays, workdayHolidays);
							return result;
						}
					}
					else
					{
						int months = 0;
						value = this.ToNumberValue((FormulaNode)node.GetChildren()[1], cell);
						bool monthsIsError = value is ErrorType;
						if (monthsIsError)
						{
							result = value;
							return result;
						}
						// The month count is truncated like the day counts. DateTime.AddMonths
						// clamps the day to the end of the target month, so January 31 plus one
						// month gives the last day of February. The result is a DateTime, not a
						// serial.
						months = (int)App.Helpers.ValueConverter.ToDouble(value);
						result = startDate.AddMonths(months);
						return result;
					}
				}
				result = null;
			}
			return result;
		}

		/// <summary>
		/// Reads two dates through ToDateValue and passes them to DateFunctions, choosing the
		/// function from node.GetLabel(). The start date's error is returned before the end date is
		/// evaluated.
		/// </summary>
		private object NetworkDays(FormulaNode node, Aspose.Cells.Cell cell)
		{
			object startValue = this.ToDateValue((FormulaNode)node.GetChildren()[0], cell);
			bool startIsError = startValue is ErrorType;
			object result;
			if (startIsError)
			{
				result = startValue;
			}
			else
			{
				object endValue = this.ToDateValue((FormulaNode)node.GetChildren()[1], cell);
				bool endIsError = endValue is ErrorType;
				if (endIsError)
				{
					result = endValue;
				}
				else
				{
					DateTime startDate = (DateTime)startValue;
					DateTime endDate = (DateTime)endValue;
					object value = null;
					// "NETWORKDAYS" matches only in that exact form. The INTL form is accepted
					// with or without the "_xlfn." prefix. Any other label, or a null label, leads
					// to a null result.
					string name = node.GetLabel();
					if (name != null)
					{
						if (!(name == "NETWORKDAYS"))
						{
							if (name == "NETWORKDAYS.INTL" || name == "_xlfn.NETWORKDAYS.INTL")
							{
								// This branch follows the same weekend defaulting as WORKDAY.INTL
								// in EdateOrWorkday: the weekend is the third argument here and
								// the holidays the fourth.
								object weekend = 1;
								bool hasWeekend = node.GetChildren().Count >= 3;
								if (hasWeekend)
								{
									value = this.EvaluateNode((FormulaNode)node.GetChildren()[2], cell);
									bool weekendIsNumber = value is double;
									if (weekendIsNumber)
									{
										weekend = App.Helpers.ValueConverter.ToInt(value);
									}
									else if (value != null)
									{
										weekend = value.ToString();
									}
								}
								DateTime[] holidays = null;
								bool hasHolidays = node.GetChildren().Count >= 4;
								if (hasHolidays)
								{
									value = this.EvaluateNode((FormulaNode)node.GetChildren()[3], cell);
									value = ValueConverter.ToDateArray(value, cell, this.Workbook.Settings.Date1904);
									bool holidaysIsError = value is ErrorType;
									if (holidaysIsError)
									{
										result = value;
										return result;
									}
									holidays = (DateTime[])value;
								}
								// Both NETWORKDAYS calls also receive the Date1904 setting, which
								// the workday calls do not.
								result = DateFunctions.NetworkDaysIntl(startDate, endDate, weekend, holidays, this.Workbook.Settings.Date1904);
								return result;
							}
						}
						else
						{
							DateTime[] plainHolidays = null;
							bool hasPlainHolidays = node.GetChildren().Count >= 3;
							if (hasPlainHolidays)
							{
								value = this.EvaluateNode((FormulaNode)node.GetChildren()[2], cell);
								value = ValueConverter.ToDateArray(value, cell, this.Workbook.Settings.Date1904);
								bool holidaysIsError = value is ErrorType;
								if (holidaysIsError)
								{
									result = value;
									return result;
								}
								plainHolidays = (DateTime[])value;
							}
							// For plain NETWORKDAYS, the optional third argument is the holiday
							// list and no weekend is passed.
							result = DateFunctions.NetworkDays(startDate, endDate, plainHolidays, this.Workbook.Settings.Date1904);
							return result;
						}
					}
					result = null;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns DateFunctions.GetWeekNumber for one date serial with an optional return type
		/// that defaults to 1. The date is evaluated first, so its error is returned before the
		/// return type is read. There is no array handling and no below-60 shift.
		/// </summary>
		private object WeekNum(FormulaNode node, Aspose.Cells.Cell cell)
		{
			bool invalid = node.GetChildren() == null || node.GetChildren().Count < 1 || node.GetChildren().Count > 2;
			if (invalid)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
			}
			object value = this.EvaluateNode((FormulaNode)node.GetChildren()[0], cell);
			value = ValueConverter.ToNumber(this.Workbook, value, false, this.Workbook.Settings);
			bool valueIsError = value is ErrorType;
			if (valueIsError)
			{
				return value;
			}
			// The cast assumes ToNumber gives a double whenever it does not give an ErrorType.
			DateTime date = CellsHelper.GetDateTimeFromDouble((double)value, this.Workbook.Settings.Date1904);
			int returnType = 1;
			bool hasReturnType = node.GetChildren().Count > 1;
			if (hasReturnType)
			{
				value = this.EvaluateNode((FormulaNode)node.GetChildren()[1], cell);
				value = ValueConverter.ToNumber(this.Workbook, value, false, this.Workbook.Settings);
				bool typeIsError = value is ErrorType;
				if (typeIsError)
				{
					object result = value;
					return result;
				}
				returnType = (int)App.Helpers.ValueConverter.ToDouble(value);
			}
			return DateFunctions.GetWeekNumber(date, returnType);
		}

		/// <summary>
		/// Requires exactly one argument and passes the unit parameter unchanged to
		/// DateFunctions.GetDatePart for each value. For an array it builds an object[][] with the
		/// same row count. Each result is stored as returned, so an error in one element stays in
		/// that element instead of ending the evaluation.
		/// </summary>
		private object EvaluateUnitArray(FormulaNode node, Aspose.Cells.Cell cell, int unit)
		{
			bool invalid = node.GetChildren() == null || node.GetChildren().Count != 1;
			if (invalid)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
			}
			FormulaNode argument = (FormulaNode)node.GetChildren()[0];
			object value = this.EvaluateNode(argument, cell);
			bool isArray = value != null && value is Array;
			object result;
			if (isArray)
			{
				Array rows = (Array)value;
				object row = rows.GetValue(0);
				object[][] parts = new object[rows.Length][];
				// The column count is the length of row 0 when that row is an array, otherwise 1.
				// Later array rows must be no longer than this.
				int columnCount = 1;
				bool rowIsArray = row is Array;
				if (rowIsArray)
				{
					Array firstRow = (Array)row;
					columnCount = firstRow.Length;
				}
				for (int i = 0; i < rows.Length; i++)
				{
					parts[i] = new object[columnCount];
					row = rows.GetValue(i);
					bool hasRow = row != null;
					if (hasRow)
					{
						bool isRowArray = row is Array;
						if (isRowArray)
						{
							Array items = (Array)row;
							for (int j = 0; j < items.Length; j++)
							{
								// Rows may mix forms: an array row fills its columns one by one,
								// while a scalar row fills only column 0.
								parts[i][j] = DateFunctions.GetDatePart(unit, items.GetValue(j), this.Workbook.Settings);
							}
						}
						else
						{
							parts[i][0] = DateFunctions.GetDatePart(unit, row, this.Workbook.Settings);
						}
					}
				}
				result = parts;
			}
			else
			{
				result = DateFunctions.GetDatePart(unit, value, this.Workbook.Settings);
			}
			return result;
		}

		/// <summary>
		/// Formats the first argument as text rounded to a number of decimals, with group
		/// separators unless the third argument is true. It takes 1 to 3 arguments, and an error in
		/// the first argument is returned.
		/// </summary>
		private object Fixed(FormulaNode node, Aspose.Cells.Cell cell)
		{
			bool invalid = node.GetChildren() == null || node.GetChildren().Count < 1 || node.GetChildren().Count > 3;
			object result;
			if (invalid)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
			}
			FormulaNode argument = (FormulaNode)node.GetChildren()[0];
			object value = this.EvaluateNode(argument, cell);
			value = ValueConverter.NormalizeValue(value, this.Workbook.Settings.Date1904);
			bool valueIsError = value is ErrorType;
			if (valueIsError)
			{
				result = value;
			}
			else
			{
				// A decimals argument that is absent or evaluates to null both mean 2. An error
				// there is returned. Any other value is truncated, so 1.7 gives 1.
				object decimalsValue;
				bool hasDecimals = node.GetChildren().Count > 1;
				if (hasDecimals)
				{
					argument = (FormulaNode)node.GetChildren()[1];
					decimalsValue = this.EvaluateNode(argument, cell);
					bool hasDecimalsValue = decimalsValue != null;
					if (hasDecimalsValue)
					{
						decimalsValue = ValueConverter.NormalizeValue(decimalsValue, this.Workbook.Settings.Date1904);
						bool decimalsIsError = decimalsValue is ErrorType;
						if (decimalsIsError)
						{
							result = decimalsValue;
							return result;
						}
					}
					else
					{
						decimalsValue = 2.0;
					}
				}
				else
				{
					decimalsValue = 2.0;
				}
				int decimals = (int)App.Helpers.ValueConverter.ToDouble(decimalsValue);
				// Negative decimals round to the left of the point. With decimals -2 the scale is
				// 0.01, so 1234 becomes Truncate(12.34 + 0.5) / 0.01 = 1200, which formats as
				// "1,200".
				double scale = Math.Pow(10.0, (double)decimals);
				double number = (double)value;
				double rounded;
				// Rounds half away from zero by truncation: 2.345 with 2 decimals gives
				// Truncate(234.5 + 0.5) / 100 = 2.35, and -2.345 gives -2.35.
				if (number > 0.0)
				{
					rounded = Math.Truncate(number * scale + 0.5) / scale;
				}
				else
				{
					rounded = Math.Truncate(number * scale - 0.5) / scale;
				}
				bool noCommas = false;
				bool hasNoCommas = node.GetChildren().Count == 3;
				if (hasNoCommas)
				{
					argument = (FormulaNode)node.GetChildren()[2];
					object noCommasValue = this.EvaluateNode(argument, cell);
					// An empty third argument makes the whole result null rather than applying the
					// default. A non-bool, non-null value leaves grouping switched on.
					bool noCommasMissing = noCommasValue == null;
					if (noCommasMissing)
					{
						result = null;
						return result;
					}
					bool noCommasIsBool = noCommasValue is bool;
					if (noCommasIsBool)
					{
						noCommas = (bool)noCommasValue;
					}
				}
				if (noCommas)
				{
					// Without grouping, the default ToString is used, which neither pads the
					// decimals nor adds separators. For example, 2.5 with 2 decimals gives "2.5",
					// not "2.50".
					result = rounded.ToString();
				}
				else
				{
					// The format is "#,##0" plus a point and one "0" for each decimal, so decimals
					// 3 gives "#,##0.000". ToString(format) takes its group and decimal separators
					// from the current culture.
					StringBuilder format = new StringBuilder("#,##0");
					bool hasFraction = decimals > 0;
					if (hasFraction)
					{
						format.Append(".");
						for (int i = 0; i < decimals; i++)
						{
							format.Append("0");
						}
					}
					result = rounded.ToString(format.ToString());
				}
			}
			return result;
		}

		/// <summary>
		/// Needs exactly two arguments and returns (int)(number / divisor) * divisor. For example,
		/// 17 and 5 give 3 * 5 = 15, and -17 and -5 give 3 * -5 = -15.
		/// </summary>
		private object Mod(FormulaNode node, Aspose.Cells.Cell cell)
		{
			bool invalid = node.GetChildren().Count != 2;
			if (invalid)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
			}
			FormulaNode argument = (FormulaNode)node.GetChildren()[0];
			object numberValue = this.EvaluateNode(argument, cell);
			// An empty first argument gives 0.0 without evaluating the divisor.
			bool numberMissing = numberValue == null;
			object result;
			if (numberMissing)
			{
				result = 0.0;
			}
			else
			{
				numberValue = ValueConverter.NormalizeValue(numberValue, this.Workbook.Settings.Date1904);
				bool numberIsError = numberValue is ErrorType;
				if (numberIsError)
				{
					result = numberValue;
				}
				else
				{
					// A zero first argument is returned as is, also before the divisor is read.
					// Divisor errors, including an empty or zero divisor, are therefore not
					// reported for a zero number.
					bool numberIsZero = (double)numberValue == 0.0;
					if (numberIsZero)
					{
						result = numberValue;
					}
					else
					{
						argument = (FormulaNode)node.GetChildren()[1];
						object divisorValue = this.EvaluateNode(argument, cell);
						// An empty divisor and a zero divisor both give ErrorType.Div, and an
						// error divisor is returned as is.
						bool divisorMissing = divisorValue == null;
						if (divisorMissing)
						{
							result = ErrorType.Div;
						}
						else
						{
							divisorValue = ValueConverter.NormalizeValue(divisorValue, this.Workbook.Settings.Date1904);
							bool divisorIsError = divisorValue is ErrorType;
							if (divisorIsError)
							{
								result = divisorValue;
							}
							else
							{
								double number = (double)numberValue;
								double divisor = (double)divisorValue;
								bool divisorIsZero = divisor == 0.0;
								if (divisorIsZero)
								{
									result = ErrorType.Div;
								}
								else
								{
									// Operands of opposite sign give ErrorType.Number; for
									// example, -17 and 5 have a negative product. Zero operands
									// cannot reach this test.
									bool signsDiffer = number * divisor < 0.0;
									if (signsDiffer)
									{
										result = ErrorType.Number;
									}
									else
									{
										// The quotient is truncated toward zero through an int
										// cast before it is multiplied back by the divisor.
										result = (int)(number / divisor) * divisor;
									}
								}
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Takes 2 to 5 arguments; the third defaults to 0 when only two are given. The
		/// fourth defaults to 0, and the fifth is
		/// forced to 0 or 1 by testing against zero.
		/// </summary>
		private object EvaluateDepreciation2(FormulaNode node, Aspose.Cells.Cell cell)
		{
			int count = node.GetChildren().Count;
			bool invalid = node.GetChildren() == null || count < 2 || count > 5;
			if (invalid)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
			}
			// The arguments are evaluated and checked strictly in order. The first one that is not
			// a double after NormalizeValue is returned as is, and the arguments after it are
			// never evaluated.
			object value = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[0], cell), this.Workbook.Settings.Date1904);
			bool firstNotNumber = !(value is double);
			object result;
			if (firstNotNumber)
			{
				result = value;
			}
			else
			{
				double first = (double)value;
				value = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[1], cell), this.Workbook.Settings.Date1904);
				bool secondNotNumber = !(value is double);
				if (secondNotNumber)
				{
					result = value;
				}
				else
				{
					double second = (double)value;
					double third = 0.0;
					value = count > 2 ? ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[2], cell), this.Workbook.Settings.Date1904) : (object)0.0;
					bool thirdNotNumber = !(value is double);
					if (thirdNotNumber)
					{
						result = value;
					}
					else
					{
						third = (double)value;
						double fourth = 0.0;
						bool hasFourth = count > 3;
						if (hasFourth)
						{
							value = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[3], cell), this.Workbook.Settings.Date1904);
							bool fourthNotNumber = !(value is double);
							if (fourthNotNumber)
							{
								result = value;
								return result;
							}
							fourth = (double)value;
						}
						double type = 0.0;
						bool hasType = count > 4;
						if (hasType)
						{
							value = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[4], cell), this.Workbook.Settings.Date1904);
							bool typeNotNumber = !(value is double);
							if (typeNotNumber)
							{
								result = value;
								return result;
							}
							type = (double)value;
							// For example, a fifth argument of 2.5 or -1 becomes 1.0, while 0
							// stays 0.0.
							bool typeIsSet = type != 0.0;
							if (typeIsSet)
							{
								type = 1.0;
							}
						}
						// All five values are passed to
						// FinancialFunctions.ComputePresentValueDirect in argument order.
						result = FinancialFunctions.ComputePresentValueDirect(first, second, third, fourth, type);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Takes 3 or 4 arguments, normalized and checked in order. The first one that is not a
		/// double is returned as is, and the values are passed to
		/// AnnuityCalculator.GammaDistribution.
		/// </summary>
		private object EvaluateAnnuity(FormulaNode node, Aspose.Cells.Cell cell)
		{
			int count = node.GetChildren().Count;
			bool invalid = node.GetChildren() == null || count < 3 || count > 4;
			object result;
			if (invalid)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
			}
			object value = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[0], cell), this.Workbook.Settings.Date1904);
			bool firstNotNumber = !(value is double);
			if (firstNotNumber)
			{
				result = value;
			}
			else
			{
				double first = (double)value;
				value = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[1], cell), this.Workbook.Settings.Date1904);
				bool secondNotNumber = !(value is double);
				if (secondNotNumber)
				{
					result = value;
				}
				else
				{
					double second = (double)value;
					double third = 0.0;
					value = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[2], cell), this.Workbook.Settings.Date1904);
					bool thirdNotNumber = !(value is double);
					if (thirdNotNumber)
					{
						result = value;
					}
					else
					{
						third = (double)value;
						bool option = false;
						bool hasOption = count > 3;
						if (hasOption)
						{
							value = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[3], cell), this.Workbook.Settings.Date1904);
							bool optionNotNumber = !(value is double);
							if (optionNotNumber)
							{
								result = value;
								return result;
							}
							// The optional fourth argument becomes a flag: any nonzero number is
							// true, and the default is false.
							option = ((double)value != 0.0);
						}
						result = AnnuityCalculator.GammaDistribution(first, second, third, option);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Takes exactly three arguments, normalized and checked in order. The first that is not a
		/// double is returned as is; otherwise all three are passed to
		/// AnnuityCalculator.GammaInverse.
		/// </summary>
		private object StraightLineDepreciation(FormulaNode node, Aspose.Cells.Cell cell)
		{
			bool invalid = node.GetChildren() == null || node.GetChildren().Count != 3;
			if (invalid)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
			}
			object value = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[0], cell), this.Workbook.Settings.Date1904);
			bool costNotNumber = !(value is double);
			object result;
			if (costNotNumber)
			{
				result = value;
			}
			else
			{
				double cost = (double)value;
				value = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[1], cell), this.Workbook.Settings.Date1904);
				bool salvageNotNumber = !(value is double);
				if (salvageNotNumber)
				{
					result = value;
				}
				else
				{
					double salvage = (double)value;
					double life = 0.0;
					value = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[2], cell), this.Workbook.Settings.Date1904);
					bool lifeNotNumber = !(value is double);
					if (lifeNotNumber)
					{
						result = value;
					}
					else
					{
						life = (double)value;
						result = AnnuityCalculator.GammaInverse(cost, salvage, life);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Takes exactly four arguments. A null child list and a wrong count throw the same
		/// CellsException, checked separately.
		/// </summary>
		private object InterestPaymentPeriod(FormulaNode node, Aspose.Cells.Cell cell)
		{
			bool missing = node.GetChildren() == null;
			if (missing)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
			}
			int count = node.GetChildren().Count;
			bool wrongCount = count != 4;
			if (wrongCount)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
			}
			// The loop normalizes each argument in order and stops at the first one that is not a
			// double, returning it as is.
			double[] arguments = new double[count];
			object result;
			for (int i = 0; i < count; i++)
			{
				object value = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[i], cell), this.Workbook.Settings.Date1904);
				bool notNumber = !(value is double);
				if (notNumber)
				{
					result = value;
					return result;
				}
				arguments[i] = (double)value;
			}
			// The first two arguments are truncated to int, so 3.7 becomes 3 and -1.2 becomes -1.
			// The fourth becomes true when it is nonzero.
			result = AnnuityCalculator.BinomialDistribution((int)arguments[0], (int)arguments[1], arguments[2], arguments[3] != 0.0);
			return result;
		}

		/// <summary>
		/// Takes exactly three arguments, read by the same ordered loop. The third becomes a flag
		/// that is true when nonzero, and the values are passed to
		/// AnnuityCalculator.ExponentialDistribution.
		/// </summary>
		private object EvaluateRateInvestment(FormulaNode node, Aspose.Cells.Cell cell)
		{
			bool missing = node.GetChildren() == null;
			if (missing)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
			}
			int count = node.GetChildren().Count;
			bool wrongCount = count != 3;
			if (wrongCount)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
			}
			double[] arguments = new double[count];
			object result;
			for (int i = 0; i < count; i++)
			{
				object value = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[i], cell), this.Workbook.Settings.Date1904);
				bool notNumber = !(value is double);
				if (notNumber)
				{
					result = value;
					return result;
				}
				arguments[i] = (double)value;
			}
			result = AnnuityCalculator.ExponentialDistribution(arguments[0], arguments[1], arguments[2] != 0.0);
			return result;
		}

		/// <summary>
		/// Takes 3 to 5 arguments, normalized and checked in order, and passes them to
		/// AnnuityCalculator.BetaDistribution. The fourth argument defaults to 0.0 when absent.
		/// </summary>
		private object EvaluateTypeAnnuity(FormulaNode node, Aspose.Cells.Cell cell)
		{
			int count = node.GetChildren().Count;
			bool invalid = node.GetChildren() == null || count < 3 || count > 5;
			object result;
			if (invalid)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
			}
			object value = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[0], cell), this.Workbook.Settings.Date1904);
			bool firstNotNumber = !(value is double);
			if (firstNotNumber)
			{
				result = value;
			}
			else
			{
				double first = (double)value;
				value = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[1], cell), this.Workbook.Settings.Date1904);
				bool secondNotNumber = !(value is double);
				if (secondNotNumber)
				{
					result = value;
				}
				else
				{
					double second = (double)value;
					double third = 0.0;
					value = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[2], cell), this.Workbook.Settings.Date1904);
					bool thirdNotNumber = !(value is double);
					if (thirdNotNumber)
					{
						result = value;
					}
					else
					{
						third = (double)value;
						double fourth = 0.0;
						bool hasFourth = count > 3;
						if (hasFourth)
						{
							value = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[3], cell), this.Workbook.Settings.Date1904);
							bool fourthNotNumber = !(value is double);
							if (fourthNotNumber)
							{
								result = value;
								return result;
							}
							fourth = (double)value;
						}
						// The fifth argument defaults to 1.0 and is passed on exactly as given,
						// not reduced to 0 or 1, so 2.5 stays 2.5.
						double type = 1.0;
						bool hasType = count > 4;
						if (hasType)
						{
							value = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[4], cell), this.Workbook.Settings.Date1904);
							bool typeNotNumber = !(value is double);
							if (typeNotNumber)
							{
								result = value;
								return result;
							}
							type = (double)value;
						}
						result = AnnuityCalculator.BetaDistribution(first, second, third, fourth, type);
					}
				}
			}
			return result;
		}
	}
}

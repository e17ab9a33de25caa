/*
 * Evaluates individual spreadsheet functions for a formula tree. Each method takes a FormulaNode
 * whose children are the argument expressions, evaluates them through EvaluateNode against the
 * current cell, and returns a double, string, bool, ErrorType or jagged object[][] result. Error
 * values produced by arguments are returned as the function's result, while an argument count a
 * method does not accept throws a CellsException naming the sheet and cell. Array arguments are
 * read as an outer Array of row arrays, and the workbook's Date1904 setting is passed to every
 * value conversion so date serials agree with the workbook. GetLookupResult serves EvaluateLookup,
 * reading a result either from an evaluated array or from worksheet cells through CalculateCell.
 */
using System;
namespace App.Formulas
{
	internal partial class FormulaEvaluator
	{
		/// <summary>
		/// Returns the smallest numeric value among 1 to 30 arguments, reading array arguments row
		/// by row. The first error met is returned at once, whether it is an argument's value or
		/// comes from converting one. Null arguments are skipped. Example: arguments 5, {3,8} and 4
		/// give 3.
		/// </summary>
		private object EvaluateMin(App.Formatting.Tokens.FormulaNode node, Aspose.Cells.Cell cell)
		{
			// flag stays true until the first number is seen, so min is seeded from real data
			// rather than from the 0.0 default; without it MIN(5,7) would give 0.
			bool flag;
			double min;
			if (node.GetChildren() != null && node.GetChildren().Count != 0 && node.GetChildren().Count <= 30)
			{
				min = 0.0;
				flag = true;
				for (int i = 0; i < node.GetChildren().Count; i++)
				{
					App.Formatting.Tokens.FormulaNode child = (App.Formatting.Tokens.FormulaNode)node.GetChildren()[i];
					object obj = this.EvaluateNode(child, cell);
					if (obj != null)
					{
						Aspose.Cells.ErrorType result;
						if (!(obj is Aspose.Cells.ErrorType))
						{
							Array array;
							double num;
							if (!(obj is Array))
							{
								// Scalar arguments pass through ToTypedNumber with their node and
								// then NormalizeValueTextAsZero; the cast below relies on every
								// non-error result being a double.
								obj = App.Calculation.ValueConverter.NormalizeValueTextAsZero(App.Calculation.ValueConverter.ToTypedNumber(obj, child, this.Workbook.Settings.Date1904), this.Workbook.Settings.Date1904);
								if (obj is Aspose.Cells.ErrorType)
								{
									result = (Aspose.Cells.ErrorType)obj;
									return result;
								}
								num = (double)obj;
								if (flag)
								{
									min = num;
									flag = false;
									continue;
								}
								if (num >= min)
								{
									continue;
								}
								min = num;
								continue;
							}
							else
							{
								array = (Array)obj;
								for (int j = 0; j < array.Length; j++)
								{
									// Each element of the outer array is taken as a row array;
									// null rows are skipped.
									Array array2 = (Array)array.GetValue(j);
									if (array2 != null)
									{
										for (int k = 0; k < array2.Length; k++)
										{
											object obj2 = array2.GetValue(k);
											// Array elements get only NormalizeValueTextAsZero,
											// not the ToTypedNumber step that scalar arguments
											// get.
											obj2 = App.Calculation.ValueConverter.NormalizeValueTextAsZero(obj2, this.Workbook.Settings.Date1904);
											if (obj2 is Aspose.Cells.ErrorType)
											{
												result = (Aspose.Cells.ErrorType)obj2;
												return result;
											}
											num = (double)obj2;
											if (flag)
											{
												min = num;
												flag = false;
											}
											else if (num < min)
											{
												min = num;
											}
										}
									}
								}
							}
						}
						else
						{
							result = (Aspose.Cells.ErrorType)obj;
							return result;
						}
					}
				}
				// If every argument was null or an empty array, flag is still true and 0.0 is
				// returned.
				return (!flag) ? min : 0.0;
			}
			// Any other child count, including none or more than 30, is a malformed formula and is
			// thrown rather than returned as an error value.
			throw new Aspose.Cells.CellsException(Aspose.Cells.ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
		}
		/// <summary>
		/// Takes exactly two operands and evaluates the left one before the right. If either is a
		/// jagged array, the result is broadcast element by element only when the cell belongs to
		/// an array formula; otherwise it is #VALUE!. A scalar pair goes to NumericFunctions.Mod
		/// with the workbook settings.
		/// </summary>
		private object EvaluateBinaryOperator(App.Formatting.Tokens.FormulaNode node, Aspose.Cells.Cell cell)
		{
			if (node.GetChildren() != null)
			{
				if (node.GetChildren().Count == 2)
				{
					App.Formatting.Tokens.FormulaNode child = (App.Formatting.Tokens.FormulaNode)node.GetChildren()[0];
					object left = this.EvaluateNode(child, cell);
					child = (App.Formatting.Tokens.FormulaNode)node.GetChildren()[1];
					object right = this.EvaluateNode(child, cell);
					if (left is object[][] || right is object[][])
					{
						// A null cell counts as not being in an array formula, so an array operand
						// then gives #VALUE!.
						if (cell != null && cell.IsInArray)
						{
							return App.Calculation.ArrayFormulaHelper.ApplyBroadcastOperation(left, right, this.Workbook.Settings);
						}
						return Aspose.Cells.ErrorType.Value;
					}
					else
					{
						return App.Calculation.NumericFunctions.Mod(left, right, this.Workbook.Settings);
					}
				}
			}
			throw new Aspose.Cells.CellsException(Aspose.Cells.ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
		}
		/// <summary>
		/// Rounds the first argument to the nearest multiple of the second. The first argument is
		/// normalized and its error returned before the second is evaluated. A zero in either
		/// argument gives 0.0, and arguments of opposite sign give #NUM!.
		/// </summary>
		private object EvaluateMround(App.Formatting.Tokens.FormulaNode node, Aspose.Cells.Cell cell)
		{
			if (node.GetChildren() != null)
			{
				if (node.GetChildren().Count == 2)
				{
					App.Formatting.Tokens.FormulaNode child = (App.Formatting.Tokens.FormulaNode)node.GetChildren()[0];
					object obj = this.EvaluateNode(child, cell);
					obj = App.Calculation.ValueConverter.NormalizeValue(obj, this.Workbook.Settings.Date1904);
					if (obj is Aspose.Cells.ErrorType)
					{
						Aspose.Cells.ErrorType result = (Aspose.Cells.ErrorType)obj;
						return result;
					}
					child = (App.Formatting.Tokens.FormulaNode)node.GetChildren()[1];
					object obj2 = App.Calculation.ValueConverter.NormalizeValue(this.EvaluateNode(child, cell), this.Workbook.Settings.Date1904);
					if (obj2 is Aspose.Cells.ErrorType)
					{
						Aspose.Cells.ErrorType result = (Aspose.Cells.ErrorType)obj2;
						return result;
					}
					// Both casts rely on NormalizeValue returning a double for every value that is
					// not an error.
					double num = (double)obj;
					double num2 = (double)obj2;
					if (num != 0.0)
					{
						if (num2 != 0.0)
						{
							// Both values are nonzero here, so a product of at least zero means
							// they have the same sign.
							if (num * num2 >= 0.0)
							{
								// Adding 0.5 before Floor rounds halves upward in the quotient.
								// Examples: 7 and 2 give Floor(4.0) = 4, so 8; 5 and 2 give 3, so
								// 6; -5 and -2 give a quotient of 2.5 and then 3, so -6.
								double d = Math.Floor(num / num2 + 0.5);
								return num2 * (double)d;
							}
							return Aspose.Cells.ErrorType.Number;
						}
					}
					return 0.0;
				}
			}
			throw new Aspose.Cells.CellsException(Aspose.Cells.ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
		}
		/// <summary>
		/// Hands the whole node to a new LookupFunction built on this evaluator and workbook. A
		/// fresh instance is made on each call, so nothing is carried between calls here.
		/// </summary>
		private object EvaluateWithHelper(App.Formatting.Tokens.FormulaNode node, Aspose.Cells.Cell cell)
		{
			LookupFunction helper = new LookupFunction(this, this.Workbook);
			return helper.Evaluate(node, cell);
		}
		/// <summary>
		/// Counts the characters of one argument, or its bytes through TextFunctions.CountBytes
		/// when countBytes is true. Null gives 0 and an error is passed through. An array gives an
		/// array of counts of the same shape, where null elements count 0 and null rows stay null.
		/// </summary>
		private object EvaluateLength(App.Formatting.Tokens.FormulaNode node, Aspose.Cells.Cell cell, bool countBytes)
		{
			if (node.GetChildren() != null)
			{
				if (node.GetChildren().Count == 1)
				{
					App.Formatting.Tokens.FormulaNode child = (App.Formatting.Tokens.FormulaNode)node.GetChildren()[0];
					object obj = this.EvaluateNode(child, cell);
					if (obj == null)
					{
						return 0.0;
					}
					if (obj is Aspose.Cells.ErrorType)
					{
						Aspose.Cells.ErrorType result = (Aspose.Cells.ErrorType)obj;
						return result;
					}
					if (obj is Array)
					{
						Array array = (Array)obj;
						// The result has one row per input row; each row is sized to match the
						// input row.
						object[][] array2 = new object[array.Length][];
						for (int i = 0; i < array.Length; i++)
						{
							Array array3 = (Array)array.GetValue(i);
							if (array3 != null)
							{
								array2[i] = new object[array3.Length];
								for (int j = 0; j < array3.Length; j++)
								{
									obj = array3.GetValue(j);
									if (obj == null)
									{
										array2[i][j] = 0.0;
									}
									else if (!countBytes)
									{
										// Array elements are measured from ToString directly,
										// without the DateTime conversion applied to scalars
										// below.
										array2[i][j] = (double)obj.ToString().Length;
									}
									else
									{
										array2[i][j] = (double)App.Calculation.TextFunctions.CountBytes(obj.ToString());
									}
								}
							}
						}
						return array2;
					}
					if (obj is DateTime)
					{
						// A DateTime becomes its serial number before ToString, so the count is
						// taken from the number's text and not from a formatted date.
						obj = Aspose.Cells.CellsHelper.GetDoubleFromDateTime((DateTime)obj, this.Workbook.Settings.Date1904);
					}
					string text = obj.ToString();
					if (!countBytes)
					{
						return (double)text.Length;
					}
					return (double)App.Calculation.TextFunctions.CountBytes(text);
				}
			}
			throw new Aspose.Cells.CellsException(Aspose.Cells.ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
		}
		/// <summary>
		/// Takes text and an optional count, which defaults to 1. The count is normalized and any
		/// error in it is returned; the text argument is evaluated first, but its error is checked
		/// only after the count's. fromRight picks the end to keep and byBytes is passed on
		/// unchanged.
		/// </summary>
		private object EvaluateLeft(App.Formatting.Tokens.FormulaNode node, Aspose.Cells.Cell cell, bool fromRight, bool byBytes)
		{
			if (node.GetChildren() != null)
			{
				if (node.GetChildren().Count == 1 || node.GetChildren().Count == 2)
				{
					int count = node.GetChildren().Count;
					object obj = this.EvaluateNode((App.Formatting.Tokens.FormulaNode)node.GetChildren()[0], cell);
					int num = 1;
					if (count == 2)
					{
						object obj2 = this.EvaluateNode((App.Formatting.Tokens.FormulaNode)node.GetChildren()[1], cell);
						obj2 = App.Calculation.ValueConverter.NormalizeValue(obj2, this.Workbook.Settings.Date1904);
						if (obj2 is Aspose.Cells.ErrorType)
						{
							Aspose.Cells.ErrorType result = (Aspose.Cells.ErrorType)obj2;
							return result;
						}
						// The cast truncates toward zero, so a count of 2.9 becomes 2.
						num = (int)App.Helpers.ValueConverter.ToDouble(obj2);
					}
					// A jagged array is checked before GetStringValue, so every element is
					// truncated with the same count and the array skips string conversion.
					if (obj is object[][])
					{
						return App.Calculation.TextFunctions.TruncateArray((object[][])obj, num, fromRight, byBytes);
					}
					obj = App.Calculation.ValueConverter.GetStringValue(obj);
					if (obj is Aspose.Cells.ErrorType)
					{
						Aspose.Cells.ErrorType result = (Aspose.Cells.ErrorType)obj;
						return result;
					}
					if (fromRight)
					{
						return App.Calculation.TextFunctions.TruncateRight((string)obj, num, byBytes);
					}
					return App.Calculation.TextFunctions.TruncateLeft((string)obj, num, byBytes);
				}
			}
			throw new Aspose.Cells.CellsException(Aspose.Cells.ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
		}
		/// <summary>
		/// Takes text, a 1-based start and a length, and evaluates all three before checking any of
		/// them. A null start or length gives #VALUE!, while null text gives an empty string.
		/// </summary>
		private object EvaluateMid(App.Formatting.Tokens.FormulaNode node, Aspose.Cells.Cell cell, bool byBytes)
		{
			if (node.GetChildren() != null)
			{
				if (node.GetChildren().Count == 3)
				{
					object obj = this.EvaluateNode((App.Formatting.Tokens.FormulaNode)node.GetChildren()[0], cell);
					object obj2 = this.EvaluateNode((App.Formatting.Tokens.FormulaNode)node.GetChildren()[1], cell);
					object obj3 = this.EvaluateNode((App.Formatting.Tokens.FormulaNode)node.GetChildren()[2], cell);
					if (obj2 != null && obj3 != null)
					{
						if (obj == null)
						{
							return "";
						}
						if (obj is Aspose.Cells.ErrorType)
						{
							Aspose.Cells.ErrorType result = (Aspose.Cells.ErrorType)obj;
							return result;
						}
						TypeCode typeCode = Type.GetTypeCode(obj.GetType());
						string text;
						// Booleans are written as TRUE or FALSE instead of using the .NET text for
						// bool.
						if (typeCode == TypeCode.Boolean)
						{
							text = ((!(bool)obj) ? "FALSE" : "TRUE");
						}
						else
						{
							// Only a 1x1 array is accepted and unwrapped to its single element;
							// anything larger gives #VALUE!.
							if (obj is Array)
							{
								Array array = (Array)obj;
								if (array.Length > 1)
								{
									return Aspose.Cells.ErrorType.Value;
								}
								array = (Array)array.GetValue(0);
								if (array.Length > 1)
								{
									return Aspose.Cells.ErrorType.Value;
								}
								obj = array.GetValue(0);
								if (obj == null)
								{
									return "";
								}
							}
							if (obj is bool)
							{
								text = (((bool)obj) ? "TRUE" : "FALSE");
							}
							else
							{
								text = obj.ToString();
							}
						}
						int start = 0;
						obj2 = App.Calculation.ValueConverter.NormalizeValue(obj2, this.Workbook.Settings.Date1904);
						// Anything that does not normalize to a double, such as an error, is
						// returned as the result.
						if (!(obj2 is double))
						{
							return obj2;
						}
						// The 1-based start becomes a 0-based index, so a start of 0 or less gives
						// #VALUE!.
						start = (int)App.Helpers.ValueConverter.ToDouble(obj2) - 1;
						if (start < 0)
						{
							return Aspose.Cells.ErrorType.Value;
						}
						int num = 0;
						obj3 = App.Calculation.ValueConverter.NormalizeValue(obj3, this.Workbook.Settings.Date1904);
						if (!(obj3 is double))
						{
							return obj3;
						}
						num = (int)App.Helpers.ValueConverter.ToDouble(obj3);
						if (byBytes)
						{
							// The byte path gets the 1-based start back and skips the length and
							// range checks below.
							return App.Calculation.TextFunctions.SubstringByBytes(text, start + 1, num);
						}
						if (num < 0)
						{
							return Aspose.Cells.ErrorType.Value;
						}
						if (start < 0)
						{
							return text;
						}
						if (start >= text.Length)
						{
							return "";
						}
						// Example with "abcdef": start 3 (index 2) and length 2 give "cd"; length
						// 10 runs past the end (12 > 6), so "cdef" is returned; start 8 (index 7)
						// is at least the length, so "" is returned.
						if (num + start <= text.Length && num <= text.Length)
						{
							return text.Substring(start, num);
						}
						return text.Substring(start);
					}
					return Aspose.Cells.ErrorType.Value;
				}
			}
			throw new Aspose.Cells.CellsException(Aspose.Cells.ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
		}
		/// <summary>
		/// Finds the first text inside the second and returns a 1-based position. A null or empty
		/// search text gives 1.0 before the second argument is evaluated. A null, empty or
		/// multi-element second argument gives #VALUE!, and so does a failed search.
		/// </summary>
		private object EvaluateFind(App.Formatting.Tokens.FormulaNode node, Aspose.Cells.Cell cell, bool byBytes)
		{
			if (node.GetChildren() != null)
			{
				if (node.GetChildren().Count >= 2)
				{
					object obj = this.EvaluateNode((App.Formatting.Tokens.FormulaNode)node.GetChildren()[0], cell);
					if (obj == null)
					{
						return 1.0;
					}
					if (obj is Aspose.Cells.ErrorType)
					{
						Aspose.Cells.ErrorType result = (Aspose.Cells.ErrorType)obj;
						return result;
					}
					string text = obj.ToString();
					if (text == "")
					{
						return 1.0;
					}
					object obj2 = this.EvaluateNode((App.Formatting.Tokens.FormulaNode)node.GetChildren()[1], cell);
					if (obj2 == null)
					{
						return Aspose.Cells.ErrorType.Value;
					}
					// A 1x1 array is unwrapped before the error check, so an error held in that
					// single element is returned.
					if (obj2 is Array)
					{
						Array array = (Array)obj2;
						if (array.Length > 1)
						{
							return Aspose.Cells.ErrorType.Value;
						}
						array = (Array)array.GetValue(0);
						if (array.Length > 1)
						{
							return Aspose.Cells.ErrorType.Value;
						}
						obj2 = array.GetValue(0);
						if (obj2 == null)
						{
							return Aspose.Cells.ErrorType.Value;
						}
					}
					if (obj2 is Aspose.Cells.ErrorType)
					{
						Aspose.Cells.ErrorType result = (Aspose.Cells.ErrorType)obj2;
						return result;
					}
					string text2 = obj2.ToString();
					if (text2 == "")
					{
						return Aspose.Cells.ErrorType.Value;
					}
					if (node.GetChildren().Count == 2)
					{
						if (byBytes)
						{
							return App.Calculation.ValueConverter.NormalizeValue(App.Calculation.TextFunctions.FindText(text, text2), false);
						}
						// IndexOf gives a 0-based index, which is raised by one: finding "c" in
						// "abc" gives 2, then 3.
						int num = text2.IndexOf(text);
						if (num == -1)
						{
							return Aspose.Cells.ErrorType.Value;
						}
						num++;
						return (double)num;
					}
					else
					{
						object obj3 = this.EvaluateNode((App.Formatting.Tokens.FormulaNode)node.GetChildren()[2], cell);
						if (obj3 == null)
						{
							return Aspose.Cells.ErrorType.Value;
						}
						// The value from ToPositionOrCount is used directly as the 0-based start
						// index for IndexOf, and is passed plus one to FindTextFrom; a negative
						// value gives #VALUE!.
						int num2 = App.Calculation.ValueConverter.ToPositionOrCount(this.Workbook, obj3, true);
						if (num2 < 0)
						{
							return Aspose.Cells.ErrorType.Value;
						}
						if (byBytes)
						{
							return App.Calculation.TextFunctions.FindTextFrom(text, text2, num2 + 1);
						}
						// A start at or past the end of the text gives #VALUE!, which also keeps
						// IndexOf's start index within range.
						if (num2 >= text2.Length)
						{
							return Aspose.Cells.ErrorType.Value;
						}
						int num3 = text2.IndexOf(text, num2);
						if (num3 == -1)
						{
							return Aspose.Cells.ErrorType.Value;
						}
						num3++;
						return (double)num3;
					}
				}
			}
			throw new Aspose.Cells.CellsException(Aspose.Cells.ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
		}
		/// <summary>
		/// Works like EvaluateFind but upper-cases both texts so that case is ignored, and leaves
		/// position handling to TextFunctions. A null search text gives 1.0. An empty search text
		/// is not special-cased here; it is passed on to FindPosition.
		/// </summary>
		private object EvaluateSearch(App.Formatting.Tokens.FormulaNode node, Aspose.Cells.Cell cell, bool byBytes)
		{
			if (node.GetChildren() != null)
			{
				if (node.GetChildren().Count >= 2)
				{
					object obj = this.EvaluateNode((App.Formatting.Tokens.FormulaNode)node.GetChildren()[0], cell);
					if (obj == null)
					{
						return 1.0;
					}
					if (obj is Aspose.Cells.ErrorType)
					{
						Aspose.Cells.ErrorType result = (Aspose.Cells.ErrorType)obj;
						return result;
					}
					string text = obj.ToString().ToUpper();
					object obj2 = this.EvaluateNode((App.Formatting.Tokens.FormulaNode)node.GetChildren()[1], cell);
					if (obj2 == null)
					{
						return Aspose.Cells.ErrorType.Value;
					}
					// Here the error check comes before unwrapping a 1x1 array, so an element
					// inside the array is converted with ToString.
					if (obj2 is Aspose.Cells.ErrorType)
					{
						Aspose.Cells.ErrorType result = (Aspose.Cells.ErrorType)obj2;
						return result;
					}
					if (obj2 is Array)
					{
						Array array = (Array)obj2;
						if (array.Length > 1)
						{
							return Aspose.Cells.ErrorType.Value;
						}
						array = (Array)array.GetValue(0);
						if (array.Length > 1)
						{
							return Aspose.Cells.ErrorType.Value;
						}
						obj2 = array.GetValue(0);
						if (obj2 == null)
						{
							return Aspose.Cells.ErrorType.Value;
						}
					}
					string text2 = obj2.ToString().ToUpper();
					if (text2 == "")
					{
						return Aspose.Cells.ErrorType.Value;
					}
					object startValue;
					// A third argument that evaluates to null gives #VALUE!, while a missing third
					// argument is passed on as a null start.
					if (node.GetChildren().Count > 2)
					{
						object value = this.EvaluateNode((App.Formatting.Tokens.FormulaNode)node.GetChildren()[2], cell);
						if (value == null)
						{
							return Aspose.Cells.ErrorType.Value;
						}
						startValue = value;
					}
					else
					{
						startValue = null;
					}
					// When the search text is a jagged array, FindInArray gets the original array,
					// not its upper-cased text, together with the upper-cased second text.
					if (obj is object[][])
					{
						return App.Calculation.TextFunctions.FindInArray((object[][])obj, text2, startValue, byBytes, this.Workbook.Settings);
					}
					return App.Calculation.TextFunctions.FindPosition(text, text2, startValue, byBytes, this.Workbook.Settings);
				}
			}
			throw new Aspose.Cells.CellsException(Aspose.Cells.ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
		}
		/// <summary>
		/// Replaces a run of characters: the arguments are old text, start, count and new text.
		/// They are evaluated in that order, and the first error or invalid number is returned.
		/// </summary>
		private object EvaluateReplace(App.Formatting.Tokens.FormulaNode node, Aspose.Cells.Cell cell, bool byBytes)
		{
			if (node.GetChildren() != null)
			{
				if (node.GetChildren().Count == 4)
				{
					App.Formatting.Tokens.FormulaNode child = (App.Formatting.Tokens.FormulaNode)node.GetChildren()[0];
					object obj = this.EvaluateNode(child, cell);
					obj = App.Calculation.ValueConverter.GetStringValue(obj);
					if (obj is Aspose.Cells.ErrorType)
					{
						Aspose.Cells.ErrorType result = (Aspose.Cells.ErrorType)obj;
						return result;
					}
					string text = (string)obj;
					child = (App.Formatting.Tokens.FormulaNode)node.GetChildren()[1];
					object obj2 = this.EvaluateNode(child, cell);
					if (obj2 == null)
					{
						return Aspose.Cells.ErrorType.Value;
					}
					// Start is converted with the flag true and count with false. A negative
					// result from either gives #VALUE!, and start is then used as a 0-based index.
					int num = App.Calculation.ValueConverter.ToPositionOrCount(this.Workbook, obj2, true);
					if (num < 0)
					{
						return Aspose.Cells.ErrorType.Value;
					}
					child = (App.Formatting.Tokens.FormulaNode)node.GetChildren()[2];
					object obj3 = this.EvaluateNode(child, cell);
					if (obj3 == null)
					{
						return Aspose.Cells.ErrorType.Value;
					}
					int num2 = App.Calculation.ValueConverter.ToPositionOrCount(this.Workbook, obj3, false);
					if (num2 < 0)
					{
						return Aspose.Cells.ErrorType.Value;
					}
					child = (App.Formatting.Tokens.FormulaNode)node.GetChildren()[3];
					obj = this.EvaluateNode(child, cell);
					obj = App.Calculation.ValueConverter.GetStringValue(obj);
					if (obj is Aspose.Cells.ErrorType)
					{
						Aspose.Cells.ErrorType result = (Aspose.Cells.ErrorType)obj;
						return result;
					}
					string text2 = (string)obj;
					if (byBytes)
					{
						// The byte path gets the start back as num + 1 and skips the range
						// handling below.
						return App.Calculation.TextFunctions.ReplaceMid(text, num + 1, num2, text2);
					}
					if (text == "")
					{
						return text2;
					}
					// Examples with new text "X": "abcdef" with index 2 and count 3 gives "ab" +
					// "X" + "f" = "abXf"; "abc" with index 5 gives "abcX"; "abcdef" with index 4
					// and count 5 runs past the end, giving "abcdX".
					if (num >= text.Length)
					{
						return text + text2;
					}
					if (num + num2 <= text.Length)
					{
						return text.Substring(0, num) + text2 + text.Substring(num + num2);
					}
					return text.Substring(0, num) + text2;
				}
			}
			throw new Aspose.Cells.CellsException(Aspose.Cells.ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
		}
		/// <summary>
		/// Reads child 0 without checking the argument count. A null first argument returns null.
		/// If a second argument exists and is not null, its string replaces the first; otherwise
		/// the first argument's string is returned. An error in the first argument is returned even
		/// when a second argument is present.
		/// </summary>
		private object EvaluateTextOrDefault(App.Formatting.Tokens.FormulaNode node, Aspose.Cells.Cell cell)
		{
			object obj = this.EvaluateNode((App.Formatting.Tokens.FormulaNode)node.GetChildren()[0], cell);
			if (obj == null)
			{
				return null;
			}
			obj = App.Calculation.ValueConverter.GetStringValue(obj);
			if (obj is Aspose.Cells.ErrorType)
			{
				Aspose.Cells.ErrorType result = (Aspose.Cells.ErrorType)obj;
				return result;
			}
			string text = (string)obj;
			string text2 = text;
			if (node.GetChildren().Count > 1)
			{
				obj = this.EvaluateNode((App.Formatting.Tokens.FormulaNode)node.GetChildren()[1], cell);
				if (obj != null)
				{
					obj = App.Calculation.ValueConverter.GetStringValue(obj);
					if (obj is Aspose.Cells.ErrorType)
					{
						Aspose.Cells.ErrorType result = (Aspose.Cells.ErrorType)obj;
						return result;
					}
					text2 = (string)obj;
				}
			}
			return text2;
		}
		/// <summary>
		/// With two arguments, the lookup value and vector go to LookupHelpers.VectorLookup. With
		/// three arguments, the vector is scanned from its end backward, and the first element for
		/// which CompareTo returns a non-negative value selects the position read from the result
		/// argument through GetLookupResult.
		/// </summary>
		private object EvaluateLookup(App.Formatting.Tokens.FormulaNode node, Aspose.Cells.Cell cell)
		{
			if (node.GetChildren() != null && node.GetChildren().Count >= 2)
			{
				object obj = this.EvaluateNode((App.Formatting.Tokens.FormulaNode)node.GetChildren()[0], cell);
				object obj2 = this.EvaluateNode((App.Formatting.Tokens.FormulaNode)node.GetChildren()[1], cell);
				if (node.GetChildren().Count == 2)
				{
					// Both of the first two arguments are evaluated before the count is checked,
					// so the two-argument form evaluates no third child.
					return App.Calculation.LookupHelpers.VectorLookup(obj, obj2, this.Workbook.Settings.Date1904);
				}
				object obj3 = this.EvaluateNode((App.Formatting.Tokens.FormulaNode)node.GetChildren()[2], cell);
				if (obj == null)
				{
					return Aspose.Cells.ErrorType.NA;
				}
				// A result area that spans more than one row and more than one column gives #N/A.
				if (obj3 is App.Formatting.Tokens.SheetArea)
				{
					App.Formatting.Tokens.SheetArea area = (App.Formatting.Tokens.SheetArea)obj3;
					if (area.cellArea.StartRow != area.cellArea.EndRow && area.cellArea.StartColumn != area.cellArea.EndColumn)
					{
						return Aspose.Cells.ErrorType.NA;
					}
				}
				// An array lookup value gives #VALUE!, after the null and area checks.
				if (obj is Array)
				{
					return Aspose.Cells.ErrorType.Value;
				}
				if (obj2 is Array)
				{
					Array array = (Array)obj2;
					// A single-row vector is scanned across its columns, and the match is read
					// from row 0, column i of the result.
					if (array.Length == 1)
					{
						Array array2 = (Array)array.GetValue(0);
						for (int i = array2.Length - 1; i >= 0; i--)
						{
							object obj4 = array2.GetValue(i);
							if (obj4 != null)
							{
								object obj5 = App.Calculation.CriteriaComparer.CompareTo(obj, obj4, this.Workbook.Settings.Date1904, true);
								if (obj5 is Aspose.Cells.ErrorType)
								{
									Aspose.Cells.ErrorType result = (Aspose.Cells.ErrorType)obj5;
									return result;
								}
								double comparison = (double)obj5;
								if (!(comparison < 0.0))
								{
									return this.GetLookupResult(obj3, 0, i);
								}
							}
						}
					}
					else
					{
						// A vector with several rows is scanned down the first column of each row.
						// Error-valued entries are skipped here, unlike the single-row scan, and
						// the match is read from row j, column 0.
						for (int j = array.Length - 1; j >= 0; j--)
						{
							Array array3 = (Array)array.GetValue(j);
							object obj4 = array3.GetValue(0);
							if (obj4 != null)
							{
								if (!(obj4 is Aspose.Cells.ErrorType))
								{
									object obj5 = App.Calculation.CriteriaComparer.CompareTo(obj, obj4, this.Workbook.Settings.Date1904, true);
									if (obj5 is Aspose.Cells.ErrorType)
									{
										Aspose.Cells.ErrorType result = (Aspose.Cells.ErrorType)obj5;
										return result;
									}
									double num = (double)obj5;
									if (!(num < 0.0))
									{
										return this.GetLookupResult(obj3, j, 0);
									}
								}
							}
						}
					}
				}
				// Also reached when the lookup vector is not an array, so a scalar vector gives
				// #N/A.
				return Aspose.Cells.ErrorType.NA;
			}
			throw new Aspose.Cells.CellsException(Aspose.Cells.ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
		}
		/// <summary>
		/// Reads the value at a row and column offset in a lookup result. In an array source,
		/// offsets out of range give null, and a row that is not an array can only be read at
		/// column 0. In a SheetArea, the offsets are added to the area's start cell. Any other
		/// value is returned only at offset (0,0).
		/// </summary>
		private object GetLookupResult(object source, int rowOffset, int columnOffset)
		{
			if (source == null)
			{
				return source;
			}
			if (source is Array)
			{
				Array array = (Array)source;
				if (rowOffset >= array.Length)
				{
					return null;
				}
				object value = array.GetValue(rowOffset);
				if (value is Array)
				{
					Array array2 = (Array)value;
					if (columnOffset >= array2.Length)
					{
						return null;
					}
					return array2.GetValue(columnOffset);
				}
				else
				{
					if (columnOffset == 0)
					{
						return value;
					}
					return null;
				}
			}
			else
			{
				if (source is App.Formatting.Tokens.SheetArea)
				{
					App.Formatting.Tokens.SheetArea area = (App.Formatting.Tokens.SheetArea)source;
					int row = area.cellArea.StartRow + rowOffset;
					int column = area.cellArea.StartColumn + columnOffset;
					// A cell missing from the worksheet gives null; a cell that exists is computed
					// through CalculateCell rather than read as stored.
					Aspose.Cells.Cell cell = this.Workbook.Worksheets[area.sheetIndex].Cells.Rows.Accessor.GetCell(row, column);
					if (cell == null)
					{
						return null;
					}
					return this.CalculateCell(cell);
				}
				if (rowOffset == 0 && columnOffset == 0)
				{
					return source;
				}
			}
			return null;
		}
		/// <summary>
		/// Takes 2 or 3 arguments. With a scalar condition, only the chosen branch is evaluated,
		/// and a false condition with no third argument gives false. With an array condition, both
		/// branches are evaluated, broadcast to a common shape, and chosen element by element.
		/// </summary>
		private object EvaluateIf2(App.Formatting.Tokens.FormulaNode node, Aspose.Cells.Cell cell)
		{
			if (node.GetChildren() != null)
			{
				if (node.GetChildren().Count == 2 || node.GetChildren().Count == 3)
				{
					object obj = this.EvaluateNode((App.Formatting.Tokens.FormulaNode)node.GetChildren()[0], cell);
					if (obj is Aspose.Cells.ErrorType)
					{
						Aspose.Cells.ErrorType result = (Aspose.Cells.ErrorType)obj;
						return result;
					}
					// Records whether the true-branch node is a paren token. It is used only on
					// the array path, where a scalar true value from such a node is replaced by
					// ZeroDoubleValue.
					bool flag = ((App.Formatting.Tokens.FormulaNode)node.GetChildren()[1]).IsParenToken();
					if (obj is object[][])
					{
						object trueValue = this.EvaluateNode((App.Formatting.Tokens.FormulaNode)node.GetChildren()[1], cell);
						object falseValue = null;
						if (node.GetChildren().Count == 3)
						{
							falseValue = this.EvaluateNode((App.Formatting.Tokens.FormulaNode)node.GetChildren()[2], cell);
						}
						object[] array = new object[]
						{
							obj,
							trueValue,
							falseValue
						};
						// BroadcastArrays returns the three values in the same order, and element
						// 0 is cast to object[][].
						array = App.Calculation.ArrayFormulaHelper.BroadcastArrays(array);
						// Both are cleared so that a non-null value below means a scalar branch
						// used for every element, while a null value means the branch array is
						// read instead.
						falseValue = null;
						trueValue = null;
						object[][] array2 = (object[][])array[0];
						object[][] array3 = null;
						if (array[1] is object[][])
						{
							array3 = (object[][])array[1];
						}
						else if (flag)
						{
							trueValue = App.Formatting.Tokens.WorkbookDefaults.ZeroDoubleValue;
						}
						else
						{
							trueValue = array[1];
						}
						object[][] array4 = null;
						if (array[2] is object[][])
						{
							array4 = (object[][])array[2];
						}
						else if (node.GetChildren().Count == 2)
						{
							// In the two-argument form, every element whose condition is false
							// gets false.
							falseValue = false;
						}
						else
						{
							falseValue = array[2];
						}
						object[][] array5 = new object[array2.Length][];
						for (int i = 0; i < array2.Length; i++)
						{
							if (array2[i] != null)
							{
								object[] array6 = array2[i];
								array5[i] = new object[array6.Length];
								for (int j = 0; j < array6.Length; j++)
								{
									// Any element that does not convert to a bool stops the loop,
									// and that value is returned for the whole formula.
									object obj2 = App.Calculation.ValueConverter.ConditionToBoolean(array6[j], this.Workbook.Settings.Date1904);
									if (obj2 is bool)
									{
										if ((bool)obj2)
										{
											// If the chosen branch has neither a scalar value nor
											// a row at this index, the element stays null.
											if (trueValue != null)
											{
												array5[i][j] = trueValue;
											}
											else if (array3 != null && array3[i] != null)
											{
												array5[i][j] = array3[i][j];
											}
										}
										else if (falseValue != null)
										{
											array5[i][j] = falseValue;
										}
										else if (array4 != null && array4[i] != null)
										{
											array5[i][j] = array4[i][j];
										}
									}
									else
									{
										return obj2;
									}
								}
							}
						}
						return array5;
					}
					// A condition that does not convert to a bool is returned as is, and neither
					// branch is evaluated.
					object obj3 = App.Calculation.ValueConverter.ConditionToBoolean(obj, this.Workbook.Settings.Date1904);
					if (obj3 is bool)
					{
						if ((bool)obj3)
						{
							return this.EvaluateNode((App.Formatting.Tokens.FormulaNode)node.GetChildren()[1], cell);
						}
						if (node.GetChildren().Count != 2)
						{
							return this.EvaluateNode((App.Formatting.Tokens.FormulaNode)node.GetChildren()[2], cell);
						}
						return false;
					}
					else
					{
						return obj3;
					}
				}
			}
			throw new Aspose.Cells.CellsException(Aspose.Cells.ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
		}
		/// <summary>
		/// Evaluates a source and two position arguments. Each position defaults to 1.0 when it is
		/// missing or written as a paren token. If either position is a jagged array the work goes
		/// to IndexFunction.EvaluateIndexArray, otherwise to EvaluateIndex; both receive this
		/// evaluator, the node, the workbook and the cell.
		/// </summary>
		private object EvaluateStatistic(App.Formatting.Tokens.FormulaNode node, Aspose.Cells.Cell cell)
		{
			if (node.GetChildren() != null && (node.GetChildren().Count >= 2 || node.GetChildren().Count <= 4))
			{
				object source = this.EvaluateNode((App.Formatting.Tokens.FormulaNode)node.GetChildren()[0], cell);
				object rowValue = 1.0;
				if (node.GetChildren().Count > 1)
				{
					App.Formatting.Tokens.FormulaNode second = (App.Formatting.Tokens.FormulaNode)node.GetChildren()[1];
					// A paren-token argument is not evaluated at all, so it keeps the default of
					// 1.0.
					if (!second.IsParenToken())
					{
						rowValue = this.EvaluateNode(second, cell);
					}
				}
				object columnValue = 1.0;
				if (node.GetChildren().Count > 2)
				{
					App.Formatting.Tokens.FormulaNode third = (App.Formatting.Tokens.FormulaNode)node.GetChildren()[2];
					if (!third.IsParenToken())
					{
						columnValue = this.EvaluateNode(third, cell);
					}
				}
				if (!(rowValue is object[][]) && !(columnValue is object[][]))
				{
					return App.Calculation.IndexFunction.EvaluateIndex(this, node, source, rowValue, columnValue, this.Workbook, cell);
				}
				return App.Calculation.IndexFunction.EvaluateIndexArray(this, node, source, rowValue, columnValue, this.Workbook, cell);
			}
			throw new Aspose.Cells.CellsException(Aspose.Cells.ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
		}
		/// <summary>
		/// Passes the whole node, not a child, to EvaluateReference, along with a truth value. With
		/// one child the value is true; with two, it comes from evaluating the second child. Any
		/// other child count throws.
		/// </summary>
		private object EvaluateConditional(App.Formatting.Tokens.FormulaNode node, Aspose.Cells.Cell cell)
		{
			if (node.GetChildren().Count == 1)
			{
				return this.EvaluateReference(node, cell, true);
			}
			if (node.GetChildren().Count == 2)
			{
				App.Formatting.Tokens.FormulaNode child = (App.Formatting.Tokens.FormulaNode)node.GetChildren()[1];
				object obj = this.EvaluateNode(child, cell) ?? false;
				// An empty condition value counts as FALSE; a text or other type gives #REF!.
				TypeCode typeCode = Type.GetTypeCode(obj.GetType());
				if (typeCode == TypeCode.Boolean)
				{
					return this.EvaluateReference(node, cell, (bool)obj);
				}
				if (typeCode == TypeCode.Double)
				{
					double num = (double)obj;
					// 4.9406564584124654E-324 is double.Epsilon, the smallest positive double, so
					// only 0 and -0 count as false; values such as 0.5 or -3 give true.
					if (Math.Abs(num) < 4.9406564584124654E-324)
					{
						return this.EvaluateReference(node, cell, false);
					}
					return this.EvaluateReference(node, cell, true);
				}
				return Aspose.Cells.ErrorType.Ref;
			}
			throw new Aspose.Cells.CellsException(Aspose.Cells.ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
		}
	}
}

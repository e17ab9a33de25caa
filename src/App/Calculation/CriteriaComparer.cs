/*
 * Decides whether a cell value satisfies a spreadsheet-style criterion (an operator such as "=",
 * "<>" or ">=" and an operand), and orders two values of mixed types. ParseCriterion splits
 * criterion text into an operator and an operand, which may become a number or a date. The
 * object-level comparers then switch on the runtime types of both sides. Numbers and dates become
 * serial doubles through CellsHelper.GetDoubleFromDateTime and are tested by EvaluateOperator with
 * a tolerance. Text goes to the string overloads, and mixed pairs get fixed answers from a type
 * order where numbers sit below text and text below booleans. Pairs with a null side are handled
 * through ToNumber or by explicit rules, and all methods are static with no shared state.
 */
using Aspose.Cells;
using System;
using App.Formatting.Tokens;
using App.Helpers;

namespace App.Calculation
{
	internal class CriteriaComparer
	{
		/// <summary>
		/// Returns 1 when "left op right" holds and 0 otherwise, including for a null or
		/// unrecognised operator. Equality is a difference below double.Epsilon, the smallest
		/// positive double, which in effect means exact equality: 0.1 + 0.2 "=" 0.3 gives 0. The
		/// object comparers call this with 0/1 flags when the criterion text is empty.
		/// </summary>
		internal static int Compare(double left, double right, string op)
		{
			string text;
			if ((text = op) != null)
			{
				if (!(text == "="))
				{
					if (!(text == "<"))
					{
						if (!(text == ">"))
						{
							if (!(text == "<>"))
							{
								if (!(text == "<="))
								{
									if (text == ">=" && (left > right || Math.Abs(left - right) < double.Epsilon))
									{
										return 1;
									}
								}
								else if (left < right || Math.Abs(left - right) < double.Epsilon)
								{
									return 1;
								}
							}
							else if (Math.Abs(left - right) > double.Epsilon)
							{
								return 1;
							}
						}
						else if (left > right)
						{
							return 1;
						}
					}
					else if (left < right)
					{
						return 1;
					}
				}
				else if (Math.Abs(left - right) < double.Epsilon)
				{
					return 1;
				}
			}
			return 0;
		}

		/// <summary>
		/// Text version of the operator test, returning 1 or 0. Ordering uses string.Compare with
		/// ignoreCase true, so it is culture-aware and case-insensitive. For "=" and "&lt;&gt;", a
		/// criterion containing '*' or '?' goes through StringHelper.MatchWildcard, whose 0 result
		/// is treated as a match. For example, "Apple" "=" "ap*" gives 1. With "&lt;&gt;" and a
		/// wildcard criterion only the wildcard result counts, so "Apple" "&lt;&gt;" "ap*" gives 0.
		/// </summary>
		internal static int Compare(string value, string criterion, string op)
		{
			string text;
			if ((text = op) != null)
			{
				if (!(text == "="))
				{
					if (!(text == "<"))
					{
						if (!(text == ">"))
						{
							if (!(text == "<="))
							{
								if (!(text == ">="))
								{
									if (text == "<>")
									{
										if (criterion.IndexOfAny(new char[]
										{
											'*',
											'?'
										}) != -1)
										{
											if (StringHelper.MatchWildcard(criterion, value, true) != 0)
											{
												return 1;
											}
										}
										else if (string.Compare(value, criterion, true) != 0)
										{
											return 1;
										}
									}
								}
								else if (string.Compare(value, criterion, true) >= 0)
								{
									return 1;
								}
							}
							else if (string.Compare(value, criterion, true) <= 0)
							{
								return 1;
							}
						}
						else if (string.Compare(value, criterion, true) > 0)
						{
							return 1;
						}
					}
					else if (string.Compare(value, criterion, true) < 0)
					{
						return 1;
					}
				}
				else if ((criterion.IndexOfAny(new char[]
				{
					'*',
					'?'
				}) != -1 && StringHelper.MatchWildcard(criterion, value, true) == 0) || string.Compare(value, criterion, true) == 0)
				{
					return 1;
				}
			}
			return 0;
		}

		/// <summary>
		/// Same as the three-argument string overload, except wildcards apply only to "=" and only
		/// when useWildcards is true, and "&lt;&gt;" is always a plain case-insensitive inequality.
		/// With useWildcards false, "abc" "=" "a*" gives 0.
		/// </summary>
		internal static int Compare(string value, string criterion, string op, bool useWildcards)
		{
			string text;
			if ((text = op) != null)
			{
				if (!(text == "="))
				{
					if (!(text == "<"))
					{
						if (!(text == ">"))
						{
							if (!(text == "<="))
							{
								if (!(text == ">="))
								{
									if (text == "<>" && string.Compare(value, criterion, true) != 0)
									{
										return 1;
									}
								}
								else if (string.Compare(value, criterion, true) >= 0)
								{
									return 1;
								}
							}
							else if (string.Compare(value, criterion, true) <= 0)
							{
								return 1;
							}
						}
						else if (string.Compare(value, criterion, true) > 0)
						{
							return 1;
						}
					}
					else if (string.Compare(value, criterion, true) < 0)
					{
						return 1;
					}
				}
				else if ((useWildcards && criterion.IndexOfAny(new char[]
				{
					'*',
					'?'
				}) != -1 && StringHelper.MatchWildcard(criterion, value, true) == 0) || string.Compare(value, criterion, true) == 0)
				{
					return 1;
				}
			}
			return 0;
		}

		/// <summary>
		/// Like the string overload, but trims only the value and applies wildcards only to "=",
		/// while "&lt;&gt;" is a plain comparison. " abc " "=" "ABC" gives 1, but "abc" "=" " abc"
		/// gives 0 because the criterion keeps its spaces.
		/// </summary>
		internal static int CompareTextTrimmed(string value, string criterion, string op)
		{
			value = value.Trim();
			string text;
			if ((text = op) != null)
			{
				if (!(text == "="))
				{
					if (!(text == "<"))
					{
						if (!(text == ">"))
						{
							if (!(text == "<="))
							{
								if (!(text == ">="))
								{
									if (text == "<>" && string.Compare(value, criterion, true) != 0)
									{
										return 1;
									}
								}
								else if (string.Compare(value, criterion, true) >= 0)
								{
									return 1;
								}
							}
							else if (string.Compare(value, criterion, true) <= 0)
							{
								return 1;
							}
						}
						else if (string.Compare(value, criterion, true) > 0)
						{
							return 1;
						}
					}
					else if (string.Compare(value, criterion, true) < 0)
					{
						return 1;
					}
				}
				else if ((criterion.IndexOfAny(new char[]
				{
					'*',
					'?'
				}) != -1 && StringHelper.MatchWildcard(criterion, value, true) == 0) || string.Compare(value, criterion, true) == 0)
				{
					return 1;
				}
			}
			return 0;
		}

		/// <summary>
		/// Collapses any value into a number for the fallback comparisons: null and "" become 0,
		/// and any other string becomes 1. An error value also becomes 1, a bool becomes 1 or 0, a
		/// DateTime becomes its serial number in the chosen date system, and an unlisted type
		/// becomes 1. Because of this, a null side compares equal to 0, false or "".
		/// </summary>
		internal static double ToNumber(object value, bool date1904)
		{
			if (value == null)
			{
				return 0.0;
			}
			if (value is ErrorType)
			{
				return 1.0;
			}
			switch (Type.GetTypeCode(value.GetType()))
			{
			case TypeCode.Double:
				return (double)value;
			case TypeCode.DateTime:
				return CellsHelper.GetDoubleFromDateTime((DateTime)value, date1904);
			case TypeCode.String:
				if (((string)value) == "")
				{
					return 0.0;
				}
				return 1.0;
			case TypeCode.Int32:
				return ((int)value);
			case TypeCode.Boolean:
				if ((bool)value)
				{
					return 1.0;
				}
				return 0.0;
			}
			return 1.0;
		}

		/// <summary>
		/// Three-way comparison that returns -1, 0 or 1 as a double. Equality has the same
		/// in-effect exact test as the numeric Compare.
		/// </summary>
		internal static double CompareTo(double left, double right)
		{
			if (Math.Abs(left - right) < double.Epsilon)
			{
				return 0.0;
			}
			if (left > right)
			{
				return 1.0;
			}
			return -1.0;
		}

		/// <summary>
		/// Orders two values and returns -1, 0 or 1 boxed as a double. If either side is an error
		/// value, that error is returned instead, with the left side checked first. Numbers and
		/// dates compare by serial value. Across types, numbers rank below text and text below
		/// booleans: for example, "abc" against 5 gives 1, and 5 against "abc" gives -1.
		/// </summary>
		internal static object CompareTo(object left, object right, bool date1904, bool ignoreCase)
		{
			if (left != null && left is ErrorType)
			{
				return left;
			}
			if (right != null && right is ErrorType)
			{
				return right;
			}
			if (left != null && right != null)
			{
				switch (Type.GetTypeCode(left.GetType()))
				{
				case TypeCode.Double:
				{
					switch (Type.GetTypeCode(right.GetType()))
					{
					case TypeCode.Double:
						return CompareTo((double)left, (double)right);
					case TypeCode.DateTime:
						return CompareTo((double)left, CellsHelper.GetDoubleFromDateTime((DateTime)right, date1904));
					}
					// A number against anything other than a number or date ranks lower, which
					// includes text and booleans.
					return -1.0;
				}
				case TypeCode.DateTime:
					switch (Type.GetTypeCode(right.GetType()))
					{
					case TypeCode.Double:
						return CompareTo(CellsHelper.GetDoubleFromDateTime((DateTime)left, date1904), (double)right);
					case TypeCode.DateTime:
						return CompareTo(CellsHelper.GetDoubleFromDateTime((DateTime)left, date1904), CellsHelper.GetDoubleFromDateTime((DateTime)right, date1904));
					}
					return -1.0;
				// Left types with no case of their own, such as Int32, are ordered by their
				// ToString text. With ignoreCase, both strings are upper-cased in the current
				// culture before comparing.
				default:
				{
					if (ignoreCase)
					{
						return (double)left.ToString().ToUpper().CompareTo(right.ToString().ToUpper());
					}
					return (double)left.ToString().CompareTo(right.ToString());
				}
				case TypeCode.String:
					// Text ranks above numbers and dates and below booleans. Text against any
					// other type is compared as strings.
					switch (Type.GetTypeCode(right.GetType()))
					{
					case TypeCode.Double:
					case TypeCode.DateTime:
						return 1.0;
					case TypeCode.Boolean:
						return -1.0;
					default:
					{
						if (ignoreCase)
						{
							return (double)left.ToString().ToUpper().CompareTo(right.ToString().ToUpper());
						}
						return (double)left.ToString().CompareTo(right.ToString());
					}
					}
				case TypeCode.Boolean:
					// Two booleans order as 0 and 1. A boolean against any other type ranks
					// higher.
					switch (Type.GetTypeCode(right.GetType()))
					{
					case TypeCode.Boolean:
					{
						double leftNumber = ((bool)left) ? 1.0 : 0.0;
						double rightNumber = ((bool)right) ? 1.0 : 0.0;
						return CompareTo(leftNumber, rightNumber);
					}
					default:
						return 1.0;
					}
				}
			}
			// Reached only when one or both sides are null. The null side counts as 0 through
			// ToNumber, so null against false gives 0 and null against "x" gives -1.
			double leftValue = CriteriaComparer.ToNumber(left, date1904);
			double rightValue = CriteriaComparer.ToNumber(right, date1904);
			if (leftValue == rightValue)
			{
				return 0.0;
			}
			if (leftValue > rightValue)
			{
				return 1.0;
			}
			return -1.0;
		}

		/// <summary>
		/// Tests "left op right" and returns a boxed bool, or the first error value found on either
		/// side. Numbers, dates and ints compare through EvaluateOperator, which allows a
		/// tolerance. Text goes to the four-argument string Compare, with wildcards on "=" when
		/// useWildcards is set. Mixed pairs answer from the order numbers &lt; text &lt; booleans
		/// without parsing the text, so 5 "=" "5" is false.
		/// </summary>
		internal static object Compare(object left, object right, string op, bool date1904, bool useWildcards)
		{
			if (left != null && left is ErrorType)
			{
				return left;
			}
			if (right != null && right is ErrorType)
			{
				return right;
			}
			if (left != null && right != null)
			{
				int num;
				switch (Type.GetTypeCode(left.GetType()))
				{
				case TypeCode.Double:
				{
					switch (Type.GetTypeCode(right.GetType()))
					{
					case TypeCode.Double:
						return CriteriaComparer.EvaluateOperator((double)left, (double)right, op);
					case TypeCode.DateTime:
					{
						double rightNumber = CellsHelper.GetDoubleFromDateTime((DateTime)right, date1904);
						return CriteriaComparer.EvaluateOperator((double)left, rightNumber, op);
					}
					// Number against another type, such as a bool or an int, compares their
					// ToString forms as text.
					default:
						num = CriteriaComparer.Compare(left.ToString(), right.ToString(), op, useWildcards);
						if (num == 1)
						{
							return true;
						}
						return false;
					// A number ranks below text, so only "<", "<=" and "<>" hold, as in 5 "<"
					// "abc" being true. Any other operator falls through to the text comparison,
					// which returns false for it.
					case TypeCode.String:
						switch (op)
						{
						case "=":
						case ">":
						case ">=":
							return false;
						case "<":
						case "<>":
						case "<=":
							return true;
						default:
							num = CriteriaComparer.Compare(left.ToString(), right.ToString(), op, useWildcards);
							if (num == 1)
							{
								return true;
							}
							return false;
						}
					}
				}
				case TypeCode.DateTime:
					switch (Type.GetTypeCode(right.GetType()))
					{
					case TypeCode.Double:
					{
						double leftNumber = CellsHelper.GetDoubleFromDateTime((DateTime)left, date1904);
						return CriteriaComparer.EvaluateOperator(leftNumber, (double)right, op);
					}
					case TypeCode.DateTime:
					{
						double leftNumber = CellsHelper.GetDoubleFromDateTime((DateTime)left, date1904);
						double rightNumber = CellsHelper.GetDoubleFromDateTime((DateTime)right, date1904);
						return CriteriaComparer.EvaluateOperator(leftNumber, rightNumber, op);
					}
					default:
						num = CriteriaComparer.Compare(left.ToString(), right.ToString(), op, useWildcards);
						if (num == 1)
						{
							return true;
						}
						return false;
					// The text is first normalised to see whether it reads as a number. If it
					// does, the date's serial number is compared with it. Otherwise the date's
					// ToString is compared with the original text, which is kept in text because
					// right has been overwritten.
					case TypeCode.String:
					{
						string text = (string)right;
						right = ValueConverter.NormalizeValue(text, date1904);
						if (right is double)
						{
							double leftNumber = CellsHelper.GetDoubleFromDateTime((DateTime)left, date1904);
							return CriteriaComparer.EvaluateOperator(leftNumber, (double)right, op);
						}
						num = CriteriaComparer.Compare(left.ToString(), text, op, useWildcards);
						if (num == 1)
						{
							return true;
						}
						return false;
					}
					}
				case TypeCode.Boolean:
					// A boolean is ordered above text, as the text-versus-boolean branch below has it.
					if (right is string)
					{
						return op == ">" || op == ">=" || op == "<>";
					}
					// A boolean against a non-text value, including another boolean or a number,
					// is compared by ToString text, so true "=" true compares "True" with "True".
					goto default;
				default:
					num = CriteriaComparer.Compare(left.ToString(), right.ToString(), op, useWildcards);
					if (num == 1)
					{
						return true;
					}
					return false;
				case TypeCode.String:
					switch (Type.GetTypeCode(right.GetType()))
					{
					// Text ranks below a boolean, so "<>", "<" and "<=" hold, while "=", ">" and
					// ">=" do not.
					case TypeCode.Boolean:
					{
						string value2;
						if ((value2 = op) != null)
						{
							if (value2 == "<>")
							{
								return true;
							}
							if (value2 == ">" || value2 == ">=" || value2 == "=")
							{
								return false;
							}
							if (value2 == "<" || value2 == "<=")
							{
								return true;
							}
						}
						num = CriteriaComparer.Compare((string)left, right.ToString(), op, useWildcards);
						if (num == 1)
						{
							return true;
						}
						return false;
					}
					// Text ranks above numbers and dates, so "<>", ">" and ">=" hold, and "<", "="
					// and "<=" do not.
					case TypeCode.Double:
					case TypeCode.DateTime:
					{
						string value3;
						if ((value3 = op) != null)
						{
							if (value3 == "<>" || value3 == ">" || value3 == ">=")
							{
								return true;
							}
							if (value3 == "<" || value3 == "=" || value3 == "<=")
							{
								return false;
							}
						}
						num = CriteriaComparer.Compare((string)left, right.ToString(), op, useWildcards);
						if (num == 1)
						{
							return true;
						}
						return false;
					}
					// An empty criterion is turned into a numeric test of 1 for non-empty text or
					// 0 for empty text against 0. So "=" "" matches only empty text, and "abc" ">"
					// "" gives 1 > 0, which is true.
					default:
					{
						string leftText = (string)left;
						string rightText = right.ToString();
						if (rightText.Length == 0)
						{
							double leftFlag = (double)((leftText.Length == 0) ? 0 : 1);
							num = CriteriaComparer.Compare(leftFlag, 0.0, op);
						}
						else
						{
							num = CriteriaComparer.Compare(leftText, rightText, op, useWildcards);
						}
						if (num == 1)
						{
							return true;
						}
						return false;
					}
					}
				// An Int32 value is widened to double. It then behaves like a number against
				// numbers, dates, ints and text, and any other right-side type is compared as
				// text.
				case TypeCode.Int32:
				{
					double leftNumber = (double)((int)left);
					switch (Type.GetTypeCode(right.GetType()))
					{
					case TypeCode.Double:
						return CriteriaComparer.EvaluateOperator(leftNumber, (double)right, op);
					case TypeCode.DateTime:
					{
						double rightNumber = CellsHelper.GetDoubleFromDateTime((DateTime)right, date1904);
						return CriteriaComparer.EvaluateOperator(leftNumber, rightNumber, op);
					}
					default:
					{
						num = CriteriaComparer.Compare(left.ToString(), right.ToString(), op, useWildcards);
						if (num == 1)
						{
							return true;
						}
						return false;
					}
					case TypeCode.String:
						switch (op)
						{
						case "=":
						case ">":
						case ">=":
							return false;
						case "<":
						case "<>":
						case "<=":
							return true;
						default:
							num = CriteriaComparer.Compare(left.ToString(), right.ToString(), op, useWildcards);
							if (num == 1)
							{
								return true;
							}
							return false;
						}
					case TypeCode.Int32:
					{
						double rightNumber = (double)((int)right);
						return CriteriaComparer.EvaluateOperator(leftNumber, rightNumber, op);
					}
					}
				}
				}
			}
			// Fallback when either side is null. Both sides go through ToNumber, so null "=" 0 and
			// null "=" "" are true, and null "<" "abc" is 0 < 1, which is true.
			double leftValue = CriteriaComparer.ToNumber(left, date1904);
			double rightValue = CriteriaComparer.ToNumber(right, date1904);
			switch (op)
			{
			case "=":
				return leftValue == rightValue;
			case "<>":
				return leftValue != rightValue;
			case ">=":
				return leftValue >= rightValue;
			case "<=":
				return leftValue <= rightValue;
			case ">":
				return leftValue > rightValue;
			case "<":
				return leftValue < rightValue;
			default:
				return false;
			}
		}

		/// <summary>
		/// Same comparison with wildcard matching on "=" turned off.
		/// </summary>
		internal static object Compare(object left, object right, string op, bool date1904)
		{
			return CriteriaComparer.Compare(left, right, op, date1904, false);
		}

		/// <summary>
		/// Variant of the object Compare for values already resolved. Error values are first
		/// replaced by their error text, so they compare as strings instead of being returned. Text
		/// comparisons use CompareTextTrimmed, which trims the value. Booleans and ints have no
		/// branch of their own and are compared by their ToString text.
		/// </summary>
		internal static object CompareResolvedValues(object left, object right, string op, bool date1904)
		{
			if (left is ErrorType)
			{
				left = ErrorConverter.ToErrorString((ErrorType)left);
			}
			if (right is ErrorType)
			{
				right = ErrorConverter.ToErrorString((ErrorType)right);
			}
			if (left != null && right != null)
			{
				int num;
				switch (Type.GetTypeCode(left.GetType()))
				{
				case TypeCode.Double:
				{
					switch (Type.GetTypeCode(right.GetType()))
					{
					case TypeCode.Double:
						return CriteriaComparer.EvaluateOperator((double)left, (double)right, op);
					case TypeCode.DateTime:
					{
						double rightNumber = CellsHelper.GetDoubleFromDateTime((DateTime)right, date1904);
						return CriteriaComparer.EvaluateOperator((double)left, rightNumber, op);
					}
					default:
					{
						num = CriteriaComparer.CompareTextTrimmed(left.ToString(), right.ToString(), op);
						if (num == 1)
						{
							return true;
						}
						return false;
					}
					case TypeCode.String:
						switch (op)
						{
						case "=":
						case ">":
						case ">=":
							return false;
						case "<":
						case "<>":
						case "<=":
							return true;
						default:
							num = CriteriaComparer.CompareTextTrimmed(left.ToString(), right.ToString(), op);
							if (num == 1)
							{
								return true;
							}
							return false;
						}
					}
				}
				case TypeCode.DateTime:
					switch (Type.GetTypeCode(right.GetType()))
					{
					case TypeCode.Double:
					{
						double leftNumber = CellsHelper.GetDoubleFromDateTime((DateTime)left, date1904);
						return CriteriaComparer.EvaluateOperator(leftNumber, (double)right, op);
					}
					case TypeCode.DateTime:
					{
						double leftNumber = CellsHelper.GetDoubleFromDateTime((DateTime)left, date1904);
						double rightNumber = CellsHelper.GetDoubleFromDateTime((DateTime)right, date1904);
						return CriteriaComparer.EvaluateOperator(leftNumber, rightNumber, op);
					}
					default:
					{
						num = CriteriaComparer.CompareTextTrimmed(left.ToString(), right.ToString(), op);
						if (num == 1)
						{
							return true;
						}
						return false;
					}
					case TypeCode.String:
					{
						string text = (string)right;
						right = ValueConverter.NormalizeValue(text, date1904);
						if (right is double)
						{
							double leftNumber = CellsHelper.GetDoubleFromDateTime((DateTime)left, date1904);
							return CriteriaComparer.EvaluateOperator(leftNumber, (double)right, op);
						}
						num = CriteriaComparer.CompareTextTrimmed(left.ToString(), text, op);
						if (num == 1)
						{
							return true;
						}
						return false;
					}
					}
				default:
				{
					num = CriteriaComparer.CompareTextTrimmed(left.ToString(), right.ToString(), op);
					if (num == 1)
					{
						return true;
					}
					return false;
				}
				case TypeCode.String:
					switch (Type.GetTypeCode(right.GetType()))
					{
					case TypeCode.Boolean:
					{
						string value2;
						if ((value2 = op) != null)
						{
							if (value2 == "<>")
							{
								return true;
							}
							if (value2 == ">" || value2 == ">=" || value2 == "=")
							{
								return false;
							}
							if (value2 == "<" || value2 == "<=")
							{
								return true;
							}
						}
						num = CriteriaComparer.CompareTextTrimmed((string)left, right.ToString(), op);
						if (num == 1)
						{
							return true;
						}
						return false;
					}
					case TypeCode.Double:
					case TypeCode.DateTime:
					{
						string value3;
						if ((value3 = op) != null)
						{
							if (value3 == "<>" || value3 == ">" || value3 == ">=")
							{
								return true;
							}
							// Here text against a number or date fails "<" and "<=" and passes
							// "<>", ">" and ">=". For "=", the text is normalised to a number when
							// it can be. For example, "5" "=" 5.0 is true through the numeric
							// path.
							if (value3 == "<" || value3 == "<=")
							{
								return false;
							}
							if (value3 == "=")
							{
								object leftNumber = ValueConverter.NormalizeValue(left, date1904);
								if (leftNumber is double)
								{
									right = ValueConverter.NormalizeValue(right, date1904);
									return ((double)leftNumber) == ((double)right);
								}
								// When the text does not read as a number, equality is an exact,
								// case-sensitive string match against the number's or date's
								// ToString.
								return (string)left == right.ToString();
							}
						}
						num = CriteriaComparer.CompareTextTrimmed((string)left, right.ToString(), op);
						if (num == 1)
						{
							return true;
						}
						return false;
					}
					default:
					{
						string leftText = (string)left;
						string rightText = right.ToString();
						if (rightText.Length == 0)
						{
							double leftFlag = (double)((leftText.Length == 0) ? 0 : 1);
							num = CriteriaComparer.Compare(leftFlag, 0.0, op);
						}
						else
						{
							num = CriteriaComparer.CompareTextTrimmed(leftText, rightText, op);
						}
						if (num == 1)
						{
							return true;
						}
						return false;
					}
					}
				}
			}
			// Fallback when either side is null, with the same ToNumber mapping as the other
			// object comparers.
			double leftValue = CriteriaComparer.ToNumber(left, date1904);
			double rightValue = CriteriaComparer.ToNumber(right, date1904);
			switch (op)
			{
			case "=":
				return leftValue == rightValue;
			case "<>":
				return leftValue != rightValue;
			case ">=":
				return leftValue >= rightValue;
			case "<=":
				return leftValue <= rightValue;
			case ">":
				return leftValue > rightValue;
			case "<":
				return leftValue < rightValue;
			default:
				return false;
			}
		}

		/// <summary>
		/// Passes the criterion's criterionText as the comparison operand and its criterionValue as
		/// the numeric operand. CompareWithSettings uses the latter when the value is a double, and
		/// checks its type when the value is a bool.
		/// </summary>
		internal static object CompareCriterion(object value, CriteriaValue criteria, WorkbookSettings settings)
		{
			return CriteriaComparer.CompareWithSettings(value, criteria.criterionText, criteria.GetOperator(), settings, criteria.criterionValue);
		}

		/// <summary>
		/// Tests a cell value against a parsed criterion using the workbook's date system and
		/// conversion settings. Two error values under "&lt;=", "=" or "&gt;=" compare by identity.
		/// Otherwise an error on either side is returned, left first. Empty (null) sides follow
		/// explicit rules rather than the pure ToNumber mapping.
		/// </summary>
		internal static object CompareWithSettings(object left, object criterion, string op, WorkbookSettings settings, object numericCriterion)
		{
			string a;
			if (left is ErrorType && criterion is ErrorType && (a = op) != null && (a == "<=" || a == "=" || a == ">="))
			{
				return ((ErrorType)left) == ((ErrorType)criterion);
			}
			if (left != null && left is ErrorType)
			{
				return left;
			}
			if (criterion != null && criterion is ErrorType)
			{
				return criterion;
			}
			if (left != null && criterion != null)
			{
				int num;
				switch (Type.GetTypeCode(left.GetType()))
				{
				case TypeCode.Double:
				{
					// For a numeric cell, the operand is switched to the numeric form of the
					// criterion. If that form is still text, the criterion could not be read as a
					// number and only "<>" holds.
					criterion = numericCriterion;
					switch (Type.GetTypeCode(criterion.GetType()))
					{
					case TypeCode.Double:
						return CriteriaComparer.EvaluateOperator((double)left, (double)criterion, op);
					case TypeCode.DateTime:
					{
						double rightNumber = CellsHelper.GetDoubleFromDateTime((DateTime)criterion, settings.Date1904);
						return CriteriaComparer.EvaluateOperator((double)left, rightNumber, op);
					}
					default:
						num = CriteriaComparer.Compare(left.ToString(), criterion.ToString(), op);
						if (num == 1)
						{
							return true;
						}
						return false;
					case TypeCode.String:
					{
						string text;
						if ((text = op) != null && text == "<>")
						{
							return true;
						}
						return false;
					}
					}
				}
				case TypeCode.DateTime:
					switch (Type.GetTypeCode(criterion.GetType()))
					{
					case TypeCode.Double:
					{
						double leftNumber = CellsHelper.GetDoubleFromDateTime((DateTime)left, settings.Date1904);
						return CriteriaComparer.EvaluateOperator(leftNumber, (double)criterion, op);
					}
					case TypeCode.DateTime:
					{
						double leftNumber = CellsHelper.GetDoubleFromDateTime((DateTime)left, settings.Date1904);
						double rightNumber = CellsHelper.GetDoubleFromDateTime((DateTime)criterion, settings.Date1904);
						return CriteriaComparer.EvaluateOperator(leftNumber, rightNumber, op);
					}
					default:
						num = CriteriaComparer.Compare(left.ToString(), criterion.ToString(), op);
						if (num == 1)
						{
							return true;
						}
						return false;
					// Text criteria against a date are converted with the workbook settings. A
					// double result is compared with the date's serial number, and otherwise the
					// date's ToString is compared with the original text.
					case TypeCode.String:
					{
						string text = (string)criterion;
						criterion = ValueConverter.ConvertWithSettings(text, settings);
						if (criterion is double)
						{
							double leftNumber = CellsHelper.GetDoubleFromDateTime((DateTime)left, settings.Date1904);
							return CriteriaComparer.EvaluateOperator(leftNumber, (double)criterion, op);
						}
						num = CriteriaComparer.Compare(left.ToString(), text, op);
						if (num == 1)
						{
							return true;
						}
						return false;
					}
					}
				default:
					// A boolean cell against a criterion with a numeric value matches only "<>".
					// Any other case compares text, so true "=" "TRUE" gives 1 through the
					// case-insensitive comparison.
					if (left is bool && numericCriterion is double)
					{
						return op == "<>";
					}
					num = CriteriaComparer.Compare(left.ToString(), criterion.ToString(), op);
					if (num == 1)
					{
						return true;
					}
					return false;
				case TypeCode.String:
					// Text cell against a boolean criterion uses the same text-below-boolean order
					// as the other comparers.
					switch (Type.GetTypeCode(criterion.GetType()))
					{
					case TypeCode.Boolean:
					{
						string value;
						if ((value = op) != null)
						{
							if (value == "<>")
							{
								return true;
							}
							if (value == ">" || value == ">=" || value == "=")
							{
								return false;
							}
							if (value == "<" || value == "<=")
							{
								return true;
							}
						}
						num = CriteriaComparer.Compare((string)left, criterion.ToString(), op);
						if (num == 1)
						{
							return true;
						}
						return false;
					}
					case TypeCode.Double:
					// A text cell against a number or date criterion passes only "<>" and fails
					// every ordering operator. For "=", the text is converted with the workbook
					// settings and, if it becomes a double, compared with AreApproximatelyEqual.
					// For example, "5" "=" 5.0 is true, and "abc" "=" 5.0 is false.
					case TypeCode.DateTime:
					{
						string value2;
						if ((value2 = op) != null)
						{
							if (value2 == "<>")
							{
								return true;
							}
							if (value2 == ">" || value2 == ">=")
							{
								return false;
							}
							if (value2 == "=")
							{
								left = ValueConverter.ConvertWithSettings(left, settings);
								if (left is double)
								{
									double leftNumber = (double)left;
									double rightNumber = (double)ValueConverter.ConvertWithSettings(criterion, settings);
									return NumericFunctions.AreApproximatelyEqual(leftNumber, rightNumber);
								}
								return false;
							}
							if (value2 == "<" || value2 == "<=")
							{
								return false;
							}
						}
						num = CriteriaComparer.Compare((string)left, criterion.ToString(), op);
						if (num == 1)
						{
							return true;
						}
						return false;
					}
					// Same empty-criterion rule as the other comparers: an empty criterion becomes
					// 1 or 0 (for non-empty or empty text) tested against 0.
					default:
					{
						string leftText = (string)left;
						string rightText = criterion.ToString();
						if (rightText.Length == 0)
						{
							double leftFlag = (double)((leftText.Length == 0) ? 0 : 1);
							num = CriteriaComparer.Compare(leftFlag, 0.0, op);
						}
						else
						{
							num = CriteriaComparer.Compare(leftText, rightText, op);
						}
						if (num == 1)
						{
							return true;
						}
						return false;
					}
					}
				}
			}
			// An empty cell with a criterion: "=" holds only for an empty-string criterion, "<>"
			// always holds, and every other operator fails.
			if (left == null && criterion != null)
			{
				if ((a = op) != null)
				{
					if (a == "=")
					{
						if (!(criterion is string) || !(((string)criterion) == ""))
						{
							return false;
						}
						return true;
					}
					if (a == "<>")
					{
						return true;
					}
				}
				return false;
			}
			// A value with no criterion operand, as ParseCriterion yields for "<>" or "=": only
			// "<>" holds.
			if (left != null && criterion == null)
			{
				string text2;
				if ((text2 = op) != null && text2 == "<>")
				{
					return true;
				}
				return false;
			}
			else
			{
				string text3;
				if (left == null && criterion == null && (text3 = op) != null && text3 == "=")
				{
					return false;
				}
			}
			// Reached only when both sides are null and the operator is not "=". Both become 0, so
			// ">=" and "<=" are true, and "<>", ">" and "<" are false.
			double leftValue = CriteriaComparer.ToNumber(left, settings.Date1904);
			double rightValue = CriteriaComparer.ToNumber(criterion, settings.Date1904);
			switch (op)
			{
			case "=":
				if (left == null && criterion != null && criterion.ToString() != "" && rightValue == 0.0)
				{
					return false;
				}
				return leftValue == rightValue;
			case "<>":
				return leftValue != rightValue;
			case ">=":
				return leftValue >= rightValue;
			case "<=":
				return leftValue <= rightValue;
			case ">":
				return leftValue > rightValue;
			case "<":
				return leftValue < rightValue;
			default:
				return false;
			}
		}

		/// <summary>
		/// Numeric operator test with a tolerance: values count as equal when AreApproximatelyEqual
		/// says so or when they differ by at most 1E-16. "=" and "&lt;=" hold for near-equal
		/// values. "&lt;" and "&gt;" reject them, so near-equal values are never strictly ordered.
		/// A null or unrecognised operator returns false.
		/// </summary>
		internal static bool EvaluateOperator(double left, double right, string op)
		{
			string text;
			if ((text = op) != null)
			{
				if (!(text == "="))
				{
					if (!(text == "<"))
					{
						if (!(text == ">"))
						{
							if (!(text == "<="))
							{
								if (!(text == ">="))
								{
									// "<>" is the exact negation of the "=" test, so near-equal
									// values are not unequal.
									if (text == "<>")
									{
										if (NumericFunctions.AreApproximatelyEqual(left, right))
										{
											return false;
										}
										if (Math.Abs(left - right) <= 1E-16)
										{
											return false;
										}
										return true;
									}
								}
								else
								{
									// ">=" uses the approximate-equality test and the 1E-16 check.
									if (NumericFunctions.AreApproximatelyEqual(left, right))
									{
										return true;
									}
									if (!(left > right) && Math.Abs(left - right) > 1E-16)
									{
										return false;
									}
									return true;
								}
							}
							else
							{
								// "<=" passes for near-equal values. Otherwise it needs left <
								// right, or a gap no larger than 1E-16.
								if (NumericFunctions.AreApproximatelyEqual(left, right))
								{
									return true;
								}
								if (!(left < right) && Math.Abs(left - right) > 1E-16)
								{
									return false;
								}
								return true;
							}
						}
						else
						{
							if (NumericFunctions.AreApproximatelyEqual(left, right))
							{
								return false;
							}
							if (left > right)
							{
								return true;
							}
							return false;
						}
					}
					else
					{
						if (NumericFunctions.AreApproximatelyEqual(left, right))
						{
							return false;
						}
						if (left < right)
						{
							return true;
						}
						return false;
					}
				}
				else
				{
					if (NumericFunctions.AreApproximatelyEqual(left, right))
					{
						return true;
					}
					if (Math.Abs(left - right) <= 1E-16)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Splits criterion text into a two-element array holding the operator string and the
		/// operand. Two-character prefixes are checked before one-character ones, and text with no
		/// operator prefix means "=" against the whole text. For example, "&gt;=10" becomes
		/// ["&gt;=", 10.0] once the number parses, and "abc" becomes ["=", "abc"]. Null or empty
		/// input is returned as ["=", criteria] with no parsing.
		/// </summary>
		internal static object[] ParseCriterion(string criteria, WorkbookSettings settings)
		{
			object[] array = new object[2];
			array[0] = "=";
			array[1] = criteria;
			if (criteria != null && criteria.Length >= 1)
			{
				switch (criteria[0])
				{
				// Any first character other than '<', '=' or '>' leaves the whole text as the
				// operand of "=".
				default:
					array[0] = "=";
					array[1] = criteria;
					break;
				case '<':
					if (criteria.Length > 1 && criteria[1] == '=')
					{
						array[0] = "<=";
						array[1] = criteria.Substring(2);
					}
					else if (criteria.Length > 1 && criteria[1] == '>')
					{
						array[0] = "<>";
						array[1] = criteria.Substring(2);
					}
					else
					{
						array[0] = "<";
						array[1] = criteria.Substring(1);
					}
					break;
				case '=':
					array[0] = "=";
					array[1] = criteria.Substring(1);
					break;
				case '>':
					if (criteria.Length > 1)
					{
						char second = criteria[1];
						if (second == '=')
						{
							array[0] = ">=";
							array[1] = criteria.Substring(2);
						}
						else
						{
							array[0] = ">";
							array[1] = criteria.Substring(1);
						}
					}
					else
					{
						array[0] = ">";
						array[1] = criteria.Substring(1);
					}
					break;
				}
				if (array[1] != null)
				{
					string text = (string)array[1];
					// An operator with nothing after it, such as "=" or "<>", gets a null operand.
					// The comparers treat a null operand as matching only "<>".
					if (text == "")
					{
						array[1] = null;
						return array;
					}
					// Without settings, a trailing '%' is stripped and the parsed number is
					// divided by 100, so "50%" becomes 0.5. Text that is not a number but looks
					// like a date is parsed with DateTime.Parse in the current culture. If that
					// parse fails, the operand stays as text.
					if (settings == null)
					{
						bool isPercent = false;
						if (text[text.Length - 1] == '%')
						{
							isPercent = true;
							text = text.Substring(0, text.Length - 1);
						}
						object number;
						if ((number = NumberParser.ParseNumber(text)) != null)
						{
							if (isPercent)
							{
								number = ValueConverter.NormalizeValue(number, false);
								// If the percentage cannot be normalised to a number, the operand
								// is left as the text, still including its '%'.
								if (number is ErrorType)
								{
									return array;
								}
								array[1] = ((double)number) / 100.0;
							}
							else
							{
								array[1] = number;
							}
						}
						else if (NumberParser.IsDateText(text))
						{
							try
							{
								array[1] = DateTime.Parse(text);
							}
							catch
							{
							}
						}
					}
					else
					{
						// With settings, only a conversion that yields a double replaces the
						// operand. Any other result leaves the original text, which the comparers
						// then match as text.
						object converted;
						if ((converted = ValueConverter.ConvertWithSettings(text, settings)) != null && converted is double)
						{
							array[1] = converted;
						}
					}
				}
				return array;
			}
			return array;
		}
	}
}

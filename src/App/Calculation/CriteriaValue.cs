/*
 * Parses a criterion such as "<=5" or ">abc" into a comparison operator code and an operand, and
 * turns the operand into a double when ValueConverter yields one. CreateCriteria is the entry
 * point: it wraps a single value, the top-left cell of a jagged array, or every cell of that array
 * in CriteriaValue objects. GetOperator turns the stored code back into operator text.
 */
using System.Runtime.CompilerServices;
using Aspose.Cells;
using App.Helpers;

namespace App.Calculation
{
	internal class CriteriaValue
	{
		[SpecialName]
		internal string GetOperator()
		{
			byte b = this.operatorCode;
			string result;
			if (b == 9)
			{
				result = "<";
			}
			else if (b == 10)
			{
				result = "<=";
			}
			else if (b == 12)
			{
				result = ">=";
			}
			else if (b == 13)
			{
				result = ">";
			}
			else if (b == 14)
			{
				result = "<>";
			}
			else
			{
				// Code 11, which Parse sets for a bare value or for a leading "=", ends up here,
				// and so does any unknown code.
				result = "=";
			}
			return result;
		}

		internal static object CreateCriteria(object criterion, WorkbookSettings settings, bool expandArray)
		{
			bool flag = criterion is object[][];
			object result;
			if (flag)
			{
				// A single shared instance with a null criterion fills every cell of a null row;
				// its operator code is 11.
				CriteriaValue empty = new CriteriaValue(null, settings);
				object[][] array = (object[][])criterion;
				bool flag2 = expandArray;
				if (flag2)
				{
					object[][] array2 = new object[array.Length][];
					// Every output row gets the first row's width, so cells beyond it in longer
					// rows are dropped.
					int num = array[0].Length;
					for (int i = 0; i < array.Length; i++)
					{
						array2[i] = new object[num];
						bool flag3 = array[i] == null;
						if (flag3)
						{
							for (int j = 0; j < num; j++)
							{
								array2[i][j] = empty;
							}
						}
						else
						{
							for (int k = 0; k < num; k++)
							{
								array2[i][k] = new CriteriaValue(array[i][k], settings);
							}
						}
					}
					result = array2;
				}
				else
				{
					// Without expansion only the top-left element is parsed, so {{">3","x"}}
					// yields one criterion for ">3".
					result = new CriteriaValue(array[0][0], settings);
				}
			}
			else
			{
				result = new CriteriaValue(criterion, settings);
			}
			return result;
		}

		internal CriteriaValue(object criterion, WorkbookSettings settings)
		{
			this.Parse(criterion, settings);
		}

		private void Parse(object criterion, WorkbookSettings settings)
		{
			// These defaults leave non-string criteria and the empty string unchanged, with code
			// 11.
			this.operatorCode = 11;
			this.criterionValue = criterion;
			this.criterionText = criterion;
			bool flag = criterion != null && criterion is string;
			if (flag)
			{
				string text = (string)criterion;
				bool flag2 = text.Length <= 0;
				if (!flag2)
				{
					int length = text.Length;
					char c = text[0];
					// Only a leading '<', '=' or '>' is stripped; any other text keeps code 11 and
					// stays whole.
					if (c != '<')
					{
						if (c != '=')
						{
							if (c == '>')
							{
								bool flag3 = text.Length > 1;
								if (flag3)
								{
									char c2 = text[1];
									if (c2 != '=')
									{
										this.operatorCode = 13;
										text = text.Substring(1);
									}
									else
									{
										this.operatorCode = 12;
										text = text.Substring(2);
									}
								}
								else
								{
									this.operatorCode = 13;
									text = text.Substring(1);
								}
								bool flag4 = text.Length <= 0;
								if (flag4)
								{
									// An operator with nothing after it, such as ">", leaves a
									// null operand.
									text = null;
								}
							}
						}
						else
						{
							this.operatorCode = 11;
							text = text.Substring(1);
							bool flag5 = text.Length <= 0;
							if (flag5)
							{
								text = null;
							}
						}
					}
					else
					{
						// Two-character forms are checked first: "<=7" gives code 10 and "7",
						// "<>a" gives 14 and "a", and "<7" gives 9 and "7".
						bool flag6 = text.Length > 1;
						if (flag6)
						{
							char c3 = text[1];
							if (c3 != '=')
							{
								if (c3 != '>')
								{
									this.operatorCode = 9;
									text = text.Substring(1);
								}
								else
								{
									this.operatorCode = 14;
									text = text.Substring(2);
								}
							}
							else
							{
								this.operatorCode = 10;
								text = text.Substring(2);
							}
						}
						else
						{
							this.operatorCode = 9;
							text = text.Substring(1);
						}
						bool flag7 = text.Length <= 0;
						if (flag7)
						{
							text = null;
						}
					}
					this.criterionValue = text;
					this.criterionText = text;
					bool flag8 = text != null;
					if (flag8)
					{
						// Operand text that converts to a double replaces the string in both
						// fields, so ">=10" stores code 12 and 10.0; any other result keeps the
						// text.
						object obj = ValueConverter.ConvertToNumber(text, settings);
						bool flag9 = obj != null && obj is double;
						if (flag9)
						{
							this.criterionValue = obj;
							this.criterionText = obj;
						}
					}
				}
			}
		}

		/// <summary>
		/// Comparison code set by Parse and read back by GetOperator.
		/// </summary>
		internal byte operatorCode;

		/// <summary>
		/// Operand after the operator is removed; at every step Parse gives criterionText the same
		/// object.
		/// </summary>
		internal object criterionValue;

		internal object criterionText;
	}
}

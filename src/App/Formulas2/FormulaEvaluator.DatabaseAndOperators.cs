/*
 * Evaluates formula nodes for a group of spreadsheet functions and operators: database aggregates
 * over a header-plus-records range, depreciation formulas, paired-array statistics, arithmetic and
 * sign operators, TIME and truncation. Each method receives a node and the cell being computed,
 * evaluates its children through EvaluateNode, EvaluateNumber, or a switch on node type into
 * EvaluateOperand, DispatchOperator and EvaluateFunction2, and returns a boxed result. That result
 * is a double, bool, date, array, null or an ErrorType value. An ErrorType produced by an argument
 * is returned as the result, mostly checked left to right so the first failing argument wins. Date
 * values are converted with the workbook's Settings.Date1904 flag.
 */
using System;
using System.Collections;
using Aspose.Cells;
using App.Formatting.Tokens;
using App.Calculation;

namespace App.Formulas2
{
	internal partial class FormulaEvaluator
	{
		/// <summary>
		/// Both children are evaluated before any check, and an empty (null) side counts as 0.0. An
		/// error on the left is returned ahead of one on the right. If either side is an array, the
		/// pair goes to ArrayFormulaHelper.CombineArraysPairwise. Otherwise both scalars go to
		/// NumericFunctions.PowerChecked, and its result is returned unchanged.
		/// </summary>
		private object EvaluateArithmeticPair(FormulaNode node, Cell cell)
		{
			FormulaNode leftNode = (FormulaNode)node.GetChildren()[0];
			FormulaNode rightNode = (FormulaNode)node.GetChildren()[1];
			object left = this.EvaluateNode(leftNode, cell);
			object right = this.EvaluateNode(rightNode, cell);
			bool leftIsNull = left == null;
			if (leftIsNull)
			{
				left = 0.0;
			}
			bool rightIsNull = right == null;
			if (rightIsNull)
			{
				right = 0.0;
			}
			bool leftIsError = left is ErrorType;
			object result;
			if (leftIsError)
			{
				result = left;
			}
			else
			{
				bool rightIsError = right is ErrorType;
				if (rightIsError)
				{
					result = right;
				}
				else
				{
					bool hasArray = left is Array || right is Array;
					if (hasArray)
					{
						result = ArrayFormulaHelper.CombineArraysPairwise(this.workbook, left, right);
					}
					else
					{
						result = NumericFunctions.PowerChecked(this.workbook, left, right);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Computes (cost - salvage) / life from three children. An empty cost or salvage counts as
		/// 0, but an empty life gives #DIV/0! before anything is normalized. Each argument is
		/// normalized and checked in the order cost, salvage, life, so the first error found is the
		/// one returned. Example: cost 1000, salvage 100, life 4 gives 900 / 4 = 225.
		/// </summary>
		private object StraightLineDepreciation(FormulaNode node, Cell cell)
		{
			FormulaNode costNode = (FormulaNode)node.GetChildren()[0];
			FormulaNode salvageNode = (FormulaNode)node.GetChildren()[1];
			FormulaNode lifeNode = (FormulaNode)node.GetChildren()[2];
			object cost = this.EvaluateNode(costNode, cell);
			object salvage = this.EvaluateNode(salvageNode, cell);
			object life = this.EvaluateNode(lifeNode, cell);
			bool costIsNull = cost == null;
			if (costIsNull)
			{
				cost = 0.0;
			}
			bool salvageIsNull = salvage == null;
			if (salvageIsNull)
			{
				salvage = 0.0;
			}
			bool lifeIsNull = life == null;
			object result;
			if (lifeIsNull)
			{
				result = ErrorType.Div;
			}
			else
			{
				cost = ValueConverter.NormalizeValue(cost, this.workbook.Settings.Date1904);
				bool costIsError = cost is ErrorType;
				if (costIsError)
				{
					result = cost;
				}
				else
				{
					salvage = ValueConverter.NormalizeValue(salvage, this.workbook.Settings.Date1904);
					bool salvageIsError = salvage is ErrorType;
					if (salvageIsError)
					{
						result = salvage;
					}
					else
					{
						life = ValueConverter.NormalizeValue(life, this.workbook.Settings.Date1904);
						bool lifeIsError = life is ErrorType;
						if (lifeIsError)
						{
							result = life;
						}
						else
						{
							// These casts assume NormalizeValue turned every non-error argument
							// into a double.
							double costValue = (double)cost;
							double salvageValue = (double)salvage;
							double lifeValue = (double)life;
							// A zero life, like an empty one, yields #DIV/0! instead of an
							// infinite quotient.
							bool lifeIsZero = lifeValue == 0.0;
							if (lifeIsZero)
							{
								result = ErrorType.Div;
							}
							else
							{
								result = (costValue - salvageValue) / lifeValue;
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Takes cost, salvage, life and period and follows the same rules as the straight-line
		/// method above: empty cost and salvage become 0, an empty life gives #DIV/0!, and errors
		/// are checked in argument order with period last. An empty period is not given a default
		/// here; it goes straight to NormalizeValue.
		/// </summary>
		private object SumOfYearsDigitsDepreciation(FormulaNode node, Cell cell)
		{
			FormulaNode costNode = (FormulaNode)node.GetChildren()[0];
			FormulaNode salvageNode = (FormulaNode)node.GetChildren()[1];
			FormulaNode lifeNode = (FormulaNode)node.GetChildren()[2];
			FormulaNode periodNode = (FormulaNode)node.GetChildren()[3];
			object cost = this.EvaluateNode(costNode, cell);
			object salvage = this.EvaluateNode(salvageNode, cell);
			object life = this.EvaluateNode(lifeNode, cell);
			object period = this.EvaluateNode(periodNode, cell);
			bool costIsNull = cost == null;
			if (costIsNull)
			{
				cost = 0.0;
			}
			bool salvageIsNull = salvage == null;
			if (salvageIsNull)
			{
				salvage = 0.0;
			}
			bool lifeIsNull = life == null;
			object result;
			if (lifeIsNull)
			{
				result = ErrorType.Div;
			}
			else
			{
				cost = ValueConverter.NormalizeValue(cost, this.workbook.Settings.Date1904);
				bool costIsError = cost is ErrorType;
				if (costIsError)
				{
					result = cost;
				}
				else
				{
					salvage = ValueConverter.NormalizeValue(salvage, this.workbook.Settings.Date1904);
					bool salvageIsError = salvage is ErrorType;
					if (salvageIsError)
					{
						result = salvage;
					}
					else
					{
						life = ValueConverter.NormalizeValue(life, this.workbook.Settings.Date1904);
						bool lifeIsError = life is ErrorType;
						if (lifeIsError)
						{
							result = life;
						}
						else
						{
							period = ValueConverter.NormalizeValue(period, this.workbook.Settings.Date1904);
							bool periodIsError = period is ErrorType;
							if (periodIsError)
							{
								result = period;
							}
							else
							{
								double costValue = (double)cost;
								double salvageValue = (double)salvage;
								double lifeValue = (double)life;
								double periodValue = (double)period;
								bool lifeIsZero = lifeValue == 0.0;
								if (lifeIsZero)
								{
									result = ErrorType.Div;
								}
								else
								{
									// A period is rejected with #NUM! once it reaches life + 1.
									// For life 4, period 4.9 is accepted and period 5 is not.
									// Periods below 1 are not rejected by this check.
									bool periodTooLarge = periodValue >= lifeValue + 1.0;
									if (periodTooLarge)
									{
										result = ErrorType.Number;
									}
									else
									{
										// Example: cost 1000, salvage 100, life 4, period 1 gives
										// 900 * 4 * 2 / (4 * 5) = 360. Period 4 gives 900 * 1 * 2
										// / 20 = 90. For whole periods 1 through 4 the four
										// results add up to 900, the depreciable amount.
										result = (costValue - salvageValue) * (lifeValue - periodValue + 1.0) * 2.0 / (lifeValue * (lifeValue + 1.0));
									}
								}
							}
						}
					}
				}
			}
			return result;
		}

		private object EvaluateFinancialSeries(FormulaNode node, Cell cell)
		{
			object value = this.EvaluateNumber((FormulaNode)node.GetChildren()[0], cell);
			bool firstIsError = value is ErrorType;
			object result;
			if (firstIsError)
			{
				result = value;
			}
			else
			{
				double x = (double)value;
				value = this.EvaluateNumber((FormulaNode)node.GetChildren()[1], cell);
				bool secondIsError = value is ErrorType;
				if (secondIsError)
				{
					result = value;
				}
				else
				{
					double n = (double)value;
					value = this.EvaluateNumber((FormulaNode)node.GetChildren()[2], cell);
					bool thirdIsError = value is ErrorType;
					if (thirdIsError)
					{
						result = value;
					}
					else
					{
						double m = (double)value;
						object coefficients = this.EvaluateNode((FormulaNode)node.GetChildren()[3], cell);
						coefficients = ValueConverter.ToDoubleArray(coefficients, cell, this.workbook.Settings.Date1904, true);
						bool coefficientsIsError = coefficients is ErrorType;
						if (coefficientsIsError)
						{
							result = coefficients;
						}
						else
						{
							double[] array = (double[])coefficients;
							result = MathFunctions.SeriesSum(x, n, m, array);
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Shared evaluator for the D-functions, chosen by node label. Child 0 is the database,
		/// child 1 the field and child 2 the criteria range. Row 0 of the database and of the
		/// criteria holds headers, and later rows hold records or conditions. Matching records
		/// contribute their field value to a list, which is then counted, returned or aggregated.
		/// countNonEmpty only controls whether nonEmptyCount is incremented; it matters only for
		/// the DCOUNTA result.
		/// </summary>
		private object EvaluateDatabaseFunction(FormulaNode node, Cell cell, bool countNonEmpty)
		{
			object database = this.EvaluateNode((FormulaNode)node.GetChildren()[0], cell);
			bool databaseIsNull = database == null;
			object result;
			if (databaseIsNull)
			{
				result = ErrorType.Value;
			}
			else
			{
				bool databaseIsError = database is ErrorType;
				if (databaseIsError)
				{
					result = database;
				}
				else
				{
					// The database must evaluate to an array: null or a scalar gives #VALUE!, and
					// an error is returned as is. The cast below then reads it as rows of cells.
					bool databaseIsNotArray = !(database is Array);
					if (databaseIsNotArray)
					{
						result = ErrorType.Value;
					}
					else
					{
						object[][] rows = (object[][])database;
						object field = this.EvaluateNode((FormulaNode)node.GetChildren()[1], cell);
						bool fieldIsNull = field == null;
						if (fieldIsNull)
						{
							result = ErrorType.Value;
						}
						else
						{
							bool fieldIsError = field is ErrorType;
							if (fieldIsError)
							{
								result = field;
							}
							else
							{
								// headers collects the upper-cased text of every non-null database
								// header. The criteria headers are matched against it later.
								// Columns with a null header keep a null entry and can never
								// match.
								int fieldIndex = -1;
								bool found = false;
								string[] headers = new string[rows[0].Length];
								bool fieldIsNumber = field is double;
								int headerIndex;
								int column;
								// A numeric field is a 1-based column number. For example, 2
								// selects fieldIndex 1. The int cast truncates, so 2.7 also
								// selects column index 1. A result below 0 or past the last column
								// returns #VALUE!.
								if (fieldIsNumber)
								{
									fieldIndex = (int)App.Helpers.ValueConverter.ToDouble(field) - 1;
									bool outOfRange = fieldIndex < 0 || fieldIndex >= rows[0].Length;
									if (outOfRange)
									{
										return ErrorType.Value;
									}
									headerIndex = 0;
									while (headerIndex < rows[0].Length)
									{
										if (rows[0][headerIndex] != null)
										{
											headers[headerIndex] = rows[0][headerIndex].ToString().ToUpper();
										}
										headerIndex++;
									}
								}
								else
								{
									// A text field is matched without regard to case, since both
									// sides are upper-cased. The first matching column wins. The
									// loop still runs to the end so that headers is filled for
									// every column. No match returns #VALUE!.
									string fieldName = field.ToString().ToUpper();
									for (column = 0; column < rows[0].Length; column++)
									{
										bool hasHeader = rows[0][column] != null;
										if (hasHeader)
										{
											headers[column] = rows[0][column].ToString().ToUpper();
											bool isMatch = !found && headers[column] == fieldName;
											if (isMatch)
											{
												found = true;
												fieldIndex = column;
											}
										}
									}
									bool notFound = !found;
									if (notFound)
									{
										return ErrorType.Value;
									}
								}
								// The criteria must be a non-null, non-error array, just like the
								// database. Otherwise the result is #VALUE! or the criteria's own
								// error.
								object criteriaValue = this.EvaluateNode((FormulaNode)node.GetChildren()[2], cell);
								object[][] criteria = null;
								int[] criteriaColumns = null;
								bool criteriaIsNull = criteriaValue == null;
								if (criteriaIsNull)
								{
									result = ErrorType.Value;
								}
								else
								{
									bool criteriaIsError = criteriaValue is ErrorType;
									if (criteriaIsError)
									{
										result = criteriaValue;
									}
									else
									{
										bool criteriaIsNotArray = !(criteriaValue is Array);
										if (criteriaIsNotArray)
										{
											result = ErrorType.Value;
										}
										else
										{
											// Each non-null criteria header is mapped to the index
											// of the database column with the same upper-cased
											// text. A header with no such column returns #VALUE!
											// at once. A null criteria header leaves its
											// criteriaColumns entry at 0.
											criteria = ArrayHelper.GetRows((object[][])criteriaValue);
											criteriaColumns = new int[criteria[0].Length];
											for (int i = 0; i < criteria[0].Length; i++)
											{
												bool hasCriteriaHeader = criteria[0][i] != null;
												if (hasCriteriaHeader)
												{
													string criteriaHeader = criteria[0][i].ToString().ToUpper();
													found = false;
													for (int j = 0; j < headers.Length; j++)
													{
														bool headerMatches = headers[j] == criteriaHeader;
														if (headerMatches)
														{
															criteriaColumns[i] = j;
															found = true;
															break;
														}
													}
													bool headerNotFound = !found;
													if (headerNotFound)
													{
														return ErrorType.Value;
													}
												}
											}
											// Each non-null condition cell below the criteria
											// header is rewritten as a two-item array of operator
											// and operand. Text beginning with =, < or > is split
											// by CriteriaComparer.ParseCriterion. Anything else
											// becomes an equality test. A plain string is first
											// passed through ValueConverter.ParseValue, and the
											// parsed value replaces it unless parsing gives null
											// or an error, in which case the string itself is
											// kept.
											for (int k = 1; k < criteria.Length; k++)
											{
												object[] criteriaRow = criteria[k];
												for (int i = 0; i < criteriaRow.Length; i++)
												{
													bool hasCondition = criteria[k][i] != null;
													if (hasCondition)
													{
														string text = criteria[k][i].ToString();
														bool isPlainValue = text.Length == 0 || (text[0] != '=' && text[0] != '<' && text[0] != '>');
														if (isPlainValue)
														{
															bool isString = criteria[k][i] is string;
															if (isString)
															{
																object parsed = ValueConverter.ParseValue((string)criteria[k][i], this.workbook.Settings);
																bool parsedIsValid = parsed != null && !(parsed is ErrorType);
																if (parsedIsValid)
																{
																	criteria[k][i] = parsed;
																}
															}
															// Wrapping every plain value gives all conditions
															// one shape. The matching loop relies on it, reading
															// condition[0] as the operator string and
															// condition[1] as the operand.
															criteria[k][i] = new object[]
															{
																"=",
																criteria[k][i]
															};
														}
														else
														{
															object[] condition = CriteriaComparer.ParseCriterion(text, this.workbook.Settings);
															criteria[k][i] = condition;
														}
													}
												}
											}
											ArrayList values = new ArrayList();
											int nonEmptyCount = 0;
											// Records are read from row 1 on, and null rows are
											// skipped. Within one criteria row, every non-null
											// condition must hold. A record is accepted as soon as
											// any criteria row holds. So criteria rows {A ">30"}
											// and {B "x"} accept records with A > 30 or B equal to
											// "x". Blank conditions are ignored, so a criteria row
											// with only blanks matches everything. A criteria
											// range with only its header row never enters the
											// loop, so every record matches.
											for (int row = 1; row < rows.Length; row++)
											{
												object[] record = rows[row];
												bool hasRecord = record != null;
												if (hasRecord)
												{
													bool rowMatches = true;
													bool hasCriteria = criteria != null;
													if (hasCriteria)
													{
														for (int m = 1; m < criteria.Length; m++)
														{
															object[] conditions = criteria[m];
															// Resetting to true for each criteria row keeps a
															// failure in one row from carrying into the next.
															// After the loop, rowMatches holds the outcome of
															// the last criteria row tried.
															rowMatches = true;
															for (int i = 0; i < conditions.Length; i++)
															{
																bool hasConditionValue = conditions[i] != null;
																if (hasConditionValue)
																{
																	object[] condition = (object[])conditions[i];
																	object comparison = CriteriaComparer.CompareResolvedValues(rows[row][criteriaColumns[i]], condition[1], (string)condition[0], this.workbook.Settings.Date1904);
																	bool comparisonIsError = comparison is ErrorType;
																	if (comparisonIsError)
																	{
																		// A comparison error stops the whole function and
																		// becomes its result, even if other records would
																		// match.
																		return comparison;
																	}
																	bool conditionFails = !(bool)comparison;
																	if (conditionFails)
																	{
																		rowMatches = false;
																		break;
																	}
																}
															}
															bool anyCriteriaRowMatched = rowMatches;
															if (anyCriteriaRowMatched)
															{
																break;
															}
														}
													}
													bool includeRow = rowMatches;
													if (includeRow)
													{
														// Only non-null field values of accepted records are
														// used. nonEmptyCount counts each of them, including
														// text and errors. For DGET the raw value is kept,
														// and a second match returns #NUM! right away. For
														// the other labels the value is normalized and
														// dropped if that gives an error, so values holds
														// only items meant for counting or arithmetic.
														object fieldValue = record[fieldIndex];
														bool hasFieldValue = fieldValue != null;
														if (hasFieldValue)
														{
															bool shouldCount = countNonEmpty;
															if (shouldCount)
															{
																nonEmptyCount++;
															}
															bool isGet = node.GetLabel() == "DGET";
															if (isGet)
															{
																values.Add(fieldValue);
																bool tooMany = values.Count > 1;
																if (tooMany)
																{
																	return ErrorType.Number;
																}
															}
															else
															{
																fieldValue = ValueConverter.NormalizeValue(fieldValue, this.workbook.Settings.Date1904);
																bool fieldValueIsValid = !(fieldValue is ErrorType);
																if (fieldValueIsValid)
																{
																	values.Add(fieldValue);
																}
															}
														}
													}
												}
											}
											// DCOUNT returns the number of kept normalized values.
											// DCOUNTA returns nonEmptyCount, which stays 0 unless
											// the caller passed countNonEmpty as true. DGET needs
											// exactly one value: none gives #VALUE! and more than
											// one gives #NUM!. The average, standard deviation and
											// variance labels return #DIV/0! when nothing was
											// kept. Every other label returns 0 in that case.
											switch (node.GetLabel())
											{
											case "DCOUNT":
												return (double)values.Count;
											case "DCOUNTA":
												return (double)nonEmptyCount;
											case "DGET":
												if (values.Count == 0)
												{
													return ErrorType.Value;
												}
												if (values.Count > 1)
												{
													return ErrorType.Number;
												}
												return values[0];
											case "DAVERAGE":
											case "DSTDEV":
											case "DSTDEVP":
											case "DVAR":
											case "DVARP":
												if (values.Count == 0)
												{
													return ErrorType.Div;
												}
												break;
											default:
												if (values.Count == 0)
												{
													return 0.0;
												}
												break;
											}
											// The casts assume every kept value became a double
											// during normalization. A label that reaches here but
											// is not handled in the switch below returns null.
											double[] numbers = new double[values.Count];
											for (int n = 0; n < values.Count; n++)
											{
												numbers[n] = (double)values[n];
											}
											switch (node.GetLabel())
											{
											case "DAVERAGE":
												return StatisticsFunctions.Average(numbers, 1, numbers.Length);
											case "DMAX":
												return StatisticsFunctions.Max(numbers);
											case "DMIN":
												return StatisticsFunctions.Min(numbers);
											case "DPRODUCT":
												return StatisticsFunctions.Product(numbers);
											case "DSTDEV":
												return StatisticsFunctions.StDev(numbers);
											case "DSTDEVP":
												return StatisticsFunctions.StDevP(numbers);
											case "DSUM":
												return StatisticsFunctions.Sum(numbers);
											case "DVAR":
												return StatisticsFunctions.Var(numbers);
											case "DVARP":
												return StatisticsFunctions.VarP(numbers);
											}
											return null;
										}
									}
								}
							}
						}
					}
				}
			}
			return result;
		}

		private object EvaluateRankAgainstArray(FormulaNode node, Cell cell)
		{
			object rate = this.EvaluateNumber((FormulaNode)node.GetChildren()[0], cell);
			bool rateIsError = rate is ErrorType;
			object result;
			if (rateIsError)
			{
				result = rate;
			}
			else
			{
				FormulaNode valuesNode = (FormulaNode)node.GetChildren()[1];
				object values = this.EvaluateNode(valuesNode, cell);
				values = ValueConverter.ToDoubleArray(values, cell, this.workbook.Settings.Date1904, true);
				bool valuesIsError = values is ErrorType;
				if (valuesIsError)
				{
					result = values;
				}
				else
				{
					double[] array = (double[])values;
					result = FinancialFunctions.CompoundGrowthFactor((double)rate, array);
				}
			}
			return result;
		}

		/// <summary>
		/// The first argCount children are evaluated unconverted, and the first error among them is
		/// returned. Only args[0] and args[1] reach ValueConverter.ToPairedArrays. That call
		/// returns either an error or an object array whose first two items are double arrays,
		/// which go to Intercept or Slope depending on the label. Any other label, including a null
		/// one, yields null.
		/// </summary>
		private object EvaluateLinearRegression(FormulaNode node, Cell cell, int argCount)
		{
			object[] args = new object[argCount];
			for (int i = 0; i < argCount; i++)
			{
				FormulaNode argNode = (FormulaNode)node.GetChildren()[i];
				object value = this.EvaluateNode(argNode, cell);
				bool valueIsError = value is ErrorType;
				if (valueIsError)
				{
					return value;
				}
				args[i] = value;
			}
			object pairs = ValueConverter.ToPairedArrays(args[0], args[1], this.workbook.Settings);
			bool pairsIsError = pairs is ErrorType;
			object result;
			if (pairsIsError)
			{
				result = pairs;
			}
			else
			{
				args = (object[])pairs;
				string label;
				if ((label = node.GetLabel()) != null)
				{
					if (!(label == "INTERCEPT"))
					{
						if (label == "SLOPE")
						{
							return StatisticsFunctions.Slope((double[])args[0], (double[])args[1]);
						}
					}
					else
					{
						return StatisticsFunctions.Intercept((double[])args[0], (double[])args[1]);
					}
				}
				result = null;
			}
			return result;
		}

		private object EvaluateBivariateStatistic(FormulaNode node, Cell cell, int argCount)
		{
			object[] args = new object[argCount];
			for (int i = 0; i < argCount; i++)
			{
				FormulaNode argNode = (FormulaNode)node.GetChildren()[i];
				object value = this.EvaluateNode(argNode, cell);
				value = ValueConverter.ToDoubleArray(value, cell, this.workbook.Settings.Date1904, false);
				bool valueIsError = value is ErrorType;
				if (valueIsError)
				{
					return value;
				}
				args[i] = value;
			}
			switch (node.GetLabel())
			{
			case "COVAR":
				return StatisticsFunctions.Covariance((double[])args[0], (double[])args[1]);
			case "MIRR":
			{
				object financeRate = this.EvaluateNumber((FormulaNode)node.GetChildren()[1], cell);
				bool financeRateIsError = financeRate is ErrorType;
				if (financeRateIsError)
				{
					return financeRate;
				}
				object reinvestRate = this.EvaluateNumber((FormulaNode)node.GetChildren()[2], cell);
				bool reinvestRateIsError = reinvestRate is ErrorType;
				if (reinvestRateIsError)
				{
					return reinvestRate;
				}
				return FinancialFunctions.ModifiedInternalRateOfReturn((double[])args[0], (double)financeRate, (double)reinvestRate);
			}
			case "PERCENTRANK":
			{
				object rankValue = this.EvaluateNumber((FormulaNode)node.GetChildren()[1], cell);
				bool rankValueIsError = rankValue is ErrorType;
				if (rankValueIsError)
				{
					return rankValue;
				}
				// A third child selects the variant that takes a significance value. Otherwise the
				// two-argument PercentRank is used.
				if (node.GetChildren().Count >= 3)
				{
					object significance = this.EvaluateNumber((FormulaNode)node.GetChildren()[2], cell);
					bool significanceIsError = significance is ErrorType;
					if (significanceIsError)
					{
						return significance;
					}
					return StatisticsFunctions.PercentRankWithSignificance((double[])args[0], (double)rankValue, (double)significance);
				}
				return StatisticsFunctions.PercentRank((double[])args[0], (double)rankValue);
			}
			case "STEYX":
				return StatisticsFunctions.StandardErrorYX((double[])args[0], (double[])args[1]);
			case "SUMX2MY2":
				// The three sum-of-squares cases need arrays of equal length. For example, 3
				// values against 4 gives #N/A before any arithmetic.
				if (((double[])args[0]).Length != ((double[])args[1]).Length)
				{
					return ErrorType.NA;
				}
				return MathFunctions.SumX2MinusY2((double[])args[0], (double[])args[1]);
			case "SUMX2PY2":
				if (((double[])args[0]).Length != ((double[])args[1]).Length)
				{
					return ErrorType.NA;
				}
				return MathFunctions.SumX2PlusY2((double[])args[0], (double[])args[1]);
			case "SUMXMY2":
				if (((double[])args[0]).Length != ((double[])args[1]).Length)
				{
					return ErrorType.NA;
				}
				return MathFunctions.SumXMinusYSquared((double[])args[0], (double[])args[1]);
			case "TRIMMEAN":
			{
				object percent = this.EvaluateNumber((FormulaNode)node.GetChildren()[1], cell);
				bool percentIsError = percent is ErrorType;
				if (percentIsError)
				{
					return percent;
				}
				return StatisticsFunctions.TrimMean((double[])args[0], (double)percent);
			}
			case "ZTEST":
			{
				double[] x = (double[])args[0];
				object mean = this.EvaluateNumber((FormulaNode)node.GetChildren()[1], cell);
				bool meanIsError = mean is ErrorType;
				if (meanIsError)
				{
					return mean;
				}
				// A third child supplies sigma and selects ZTestWithSigma. Without it, ZTest works
				// from the array and mean alone.
				if (node.GetChildren().Count >= 3)
				{
					object sigma = this.EvaluateNumber((FormulaNode)node.GetChildren()[2], cell);
					bool sigmaIsError = sigma is ErrorType;
					if (sigmaIsError)
					{
						return sigma;
					}
					return StatisticsFunctions.ZTestWithSigma(x, (double)mean, (double)sigma);
				}
				return StatisticsFunctions.ZTest(x, (double)mean);
			}
			default:
				return null;
			}
		}

		/// <summary>
		/// Takes cost, salvage, life, period and an optional factor. Empty cost, salvage and period
		/// count as 0. An empty life gives #DIV/0!, and that check happens before period is
		/// defaulted. Errors are checked in the order cost, salvage, life, period, and a zero life
		/// also gives #DIV/0!. The values then go to
		/// FinancialFunctions.DecliningBalanceDepreciation.
		/// </summary>
		private object EvaluateDoubleDecliningBalance(FormulaNode node, Cell cell)
		{
			FormulaNode costNode = (FormulaNode)node.GetChildren()[0];
			FormulaNode salvageNode = (FormulaNode)node.GetChildren()[1];
			FormulaNode lifeNode = (FormulaNode)node.GetChildren()[2];
			FormulaNode periodNode = (FormulaNode)node.GetChildren()[3];
			object cost = this.EvaluateNode(costNode, cell);
			object salvage = this.EvaluateNode(salvageNode, cell);
			object life = this.EvaluateNode(lifeNode, cell);
			object period = this.EvaluateNode(periodNode, cell);
			bool costIsNull = cost == null;
			if (costIsNull)
			{
				cost = 0.0;
			}
			bool salvageIsNull = salvage == null;
			if (salvageIsNull)
			{
				salvage = 0.0;
			}
			bool lifeIsNull = life == null;
			object result;
			if (lifeIsNull)
			{
				result = ErrorType.Div;
			}
			else
			{
				bool periodIsNull = period == null;
				if (periodIsNull)
				{
					period = 0.0;
				}
				cost = ValueConverter.NormalizeValue(cost, this.workbook.Settings.Date1904);
				bool costIsError = cost is ErrorType;
				if (costIsError)
				{
					result = cost;
				}
				else
				{
					salvage = ValueConverter.NormalizeValue(salvage, this.workbook.Settings.Date1904);
					bool salvageIsError = salvage is ErrorType;
					if (salvageIsError)
					{
						result = salvage;
					}
					else
					{
						life = ValueConverter.NormalizeValue(life, this.workbook.Settings.Date1904);
						bool lifeIsError = life is ErrorType;
						if (lifeIsError)
						{
							result = life;
						}
						else
						{
							period = ValueConverter.NormalizeValue(period, this.workbook.Settings.Date1904);
							bool periodIsError = period is ErrorType;
							if (periodIsError)
							{
								return period;
							}
							double costValue = (double)cost;
							double salvageValue = (double)salvage;
							double lifeValue = (double)life;
							bool lifeIsZero = lifeValue == 0.0;
							if (lifeIsZero)
							{
								result = ErrorType.Div;
							}
							else
							{
								double periodValue = (double)period;
								// The factor is 2.0 only when there is no fifth child. A fifth
								// child that normalizes to null gives a factor of 0, not 2. The
								// factor is evaluated only after life is known to be non-zero, and
								// its error is returned directly.
								double factor = 2.0;
								bool hasFactor = node.GetChildren().Count > 4;
								if (hasFactor)
								{
									FormulaNode factorNode = (FormulaNode)node.GetChildren()[4];
									object factorValue = this.EvaluateNode(factorNode, cell);
									factorValue = ValueConverter.NormalizeValue(factorValue, this.workbook.Settings.Date1904);
									bool factorIsNull = factorValue == null;
									if (factorIsNull)
									{
										factor = 0.0;
									}
									else
									{
										bool factorIsError = factorValue is ErrorType;
										if (factorIsError)
										{
											return factorValue;
										}
										factor = (double)factorValue;
									}
								}
								result = FinancialFunctions.DecliningBalanceDepreciation(costValue, salvageValue, lifeValue, periodValue, factor);
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// A first token of 3 marks the two-operand form. Each child is evaluated according to its
		/// node type, and an unknown type gives null. The pair goes to
		/// NumericFunctions.AddOrSubtract with true. The one-child form returns the child's value;
		/// only an operand child is normalized, while operator and function results pass through
		/// untouched.
		/// </summary>
		private object EvaluateEqualityComparison(FormulaNode node, Cell cell)
		{
			bool isBinary = node.GetTokens()[0] == 3;
			object result;
			if (isBinary)
			{
				FormulaNode leftNode = (FormulaNode)node.GetChildren()[0];
				FormulaNode rightNode = (FormulaNode)node.GetChildren()[1];
				object value;
				switch (leftNode.Type)
				{
				case FormulaNodeType.Operand:
					value = this.EvaluateOperand(leftNode, cell);
					break;
				case FormulaNodeType.Operator:
					value = this.DispatchOperator(leftNode, cell);
					break;
				case FormulaNodeType.Function:
					value = this.EvaluateFunction2(leftNode, cell);
					break;
				default:
					value = null;
					break;
				}
				object value2;
				switch (rightNode.Type)
				{
				case FormulaNodeType.Operand:
					value2 = this.EvaluateOperand(rightNode, cell);
					break;
				case FormulaNodeType.Operator:
					value2 = this.DispatchOperator(rightNode, cell);
					break;
				case FormulaNodeType.Function:
					value2 = this.EvaluateFunction2(rightNode, cell);
					break;
				default:
					value2 = null;
					break;
				}
				// When the cell's worksheet reports transition formula evaluation, text on either
				// side is replaced by 0 before the call. For example, "abc" and 5 become 0 and 5.
				// With a null cell no replacement happens, and the strings reach AddOrSubtract
				// unchanged.
				bool textAsZero = cell != null && cell.ParentCells.GetWorksheet().IsTransitionFormulaEvaluation();
				if (textAsZero)
				{
					bool leftIsText = value != null && value is string;
					if (leftIsText)
					{
						value = 0.0;
					}
					bool rightIsText = value2 != null && value2 is string;
					if (rightIsText)
					{
						value2 = 0.0;
					}
				}
				result = NumericFunctions.AddOrSubtract(this.workbook, value, value2, true);
			}
			else
			{
				FormulaNode operandNode = (FormulaNode)node.GetChildren()[0];
				switch (operandNode.Type)
				{
				case FormulaNodeType.Operand:
				{
					object value3 = this.EvaluateOperand(operandNode, cell);
					value3 = ValueConverter.NormalizeValue(value3, this.workbook.Settings.Date1904);
					result = value3;
					break;
				}
				case FormulaNodeType.Operator:
					result = this.DispatchOperator(operandNode, cell);
					break;
				case FormulaNodeType.Function:
					result = this.EvaluateFunction2(operandNode, cell);
					break;
				default:
					result = null;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// A first token of 4 marks the two-operand form, which takes the same path as the method
		/// above but calls AddOrSubtract with false. The one-child form negates its operand. An
		/// empty result gives 0, an error is returned as is, and the rest depends on the value's
		/// type and on which kind of node produced it.
		/// </summary>
		private object EvaluateNegation(FormulaNode node, Cell cell)
		{
			bool isBinary = node.GetTokens()[0] == 4;
			object result;
			if (isBinary)
			{
				FormulaNode leftNode = (FormulaNode)node.GetChildren()[0];
				FormulaNode rightNode = (FormulaNode)node.GetChildren()[1];
				object value;
				switch (leftNode.Type)
				{
				case FormulaNodeType.Operand:
					value = this.EvaluateOperand(leftNode, cell);
					break;
				case FormulaNodeType.Operator:
					value = this.DispatchOperator(leftNode, cell);
					break;
				case FormulaNodeType.Function:
					value = this.EvaluateFunction2(leftNode, cell);
					break;
				default:
					value = null;
					break;
				}
				object value2;
				switch (rightNode.Type)
				{
				case FormulaNodeType.Operand:
					value2 = this.EvaluateOperand(rightNode, cell);
					break;
				case FormulaNodeType.Operator:
					value2 = this.DispatchOperator(rightNode, cell);
					break;
				case FormulaNodeType.Function:
					value2 = this.EvaluateFunction2(rightNode, cell);
					break;
				default:
					value2 = null;
					break;
				}
				bool textAsZero = cell != null && cell.ParentCells.GetWorksheet().IsTransitionFormulaEvaluation();
				if (textAsZero)
				{
					bool leftIsText = value != null && value is string;
					if (leftIsText)
					{
						value = 0.0;
					}
					bool rightIsText = value2 != null && value2 is string;
					if (rightIsText)
					{
						value2 = 0.0;
					}
				}
				result = NumericFunctions.AddOrSubtract(this.workbook, value, value2, false);
			}
			else
			{
				FormulaNode operandNode = (FormulaNode)node.GetChildren()[0];
				switch (operandNode.Type)
				{
				case FormulaNodeType.Operand:
				{
					object operand = this.EvaluateOperand(operandNode, cell);
					bool operandIsNull = operand == null;
					if (operandIsNull)
					{
						return 0.0;
					}
					bool operandIsError = operand is ErrorType;
					if (operandIsError)
					{
						return operand;
					}
					// For a plain operand: true gives -1 and false gives 0. A double is negated,
					// and a DateTime is turned into its serial number and negated. A string that
					// NumberParser.IsNonEmpty accepts is parsed with double.Parse and negated, so
					// "2.5" gives -2.5. Any other string gives #VALUE!.
					TypeCode typeCode = Type.GetTypeCode(operand.GetType());
					switch (typeCode)
					{
					case TypeCode.Boolean:
						if ((bool)operand)
						{
							return -1.0;
						}
						return 0.0;
					case TypeCode.Double:
						return -1.0 * (double)operand;
					case TypeCode.DateTime:
					{
						double serial = CellsHelper.GetDoubleFromDateTime((DateTime)operand, this.workbook.Settings.Date1904);
						return -1.0 * serial;
					}
					case TypeCode.String:
						if (NumberParser.IsNonEmpty((string)operand))
						{
							return -1.0 * double.Parse((string)operand);
						}
						return ErrorType.Value;
					}
					// An operand matrix is negated cell by cell, writing back into the rows that
					// ArrayHelper.GetRows yields, and that array is returned. Null cells stay
					// null. Booleans become -1 or 0, doubles and dates become negated numbers, and
					// any other cell, such as text, becomes #VALUE! in place. Any other operand
					// type returns #VALUE!.
					bool isMatrix = operand is object[][];
					if (isMatrix)
					{
						foreach (object[] row in ArrayHelper.GetRows((object[][])operand))
						{
							for (int i = 0; i < row.Length; i++)
							{
								object item = row[i];
								bool hasItem = item != null;
								if (hasItem)
								{
									typeCode = Type.GetTypeCode(item.GetType());
									switch (typeCode)
									{
									case TypeCode.Boolean:
										if ((bool)item)
										{
											row[i] = -1.0;
										}
										else
										{
											row[i] = 0.0;
										}
										break;
									case TypeCode.Double:
										row[i] = -1.0 * (double)item;
										break;
									case TypeCode.DateTime:
									{
										double itemSerial = CellsHelper.GetDoubleFromDateTime((DateTime)item, this.workbook.Settings.Date1904);
										row[i] = -1.0 * itemSerial;
										break;
									}
									default:
										row[i] = ErrorType.Value;
										break;
									}
								}
							}
						}
						return operand;
					}
					return ErrorType.Value;
				}
				case FormulaNodeType.Operator:
				{
					object operatorValue = this.DispatchOperator(operandNode, cell);
					bool operatorValueIsNull = operatorValue == null;
					if (operatorValueIsNull)
					{
						return 0.0;
					}
					bool operatorValueIsError = operatorValue is ErrorType;
					if (operatorValueIsError)
					{
						return operatorValue;
					}
					// Unlike an operand, a string produced by an operator is never parsed and
					// always gives #VALUE!.
					TypeCode typeCode = Type.GetTypeCode(operatorValue.GetType());
					switch (typeCode)
					{
					case TypeCode.String:
						return ErrorType.Value;
					case TypeCode.Double:
						return -1.0 * (double)operatorValue;
					case TypeCode.DateTime:
					{
						double serial = CellsHelper.GetDoubleFromDateTime((DateTime)operatorValue, this.workbook.Settings.Date1904);
						return -1.0 * serial;
					}
					case TypeCode.Boolean:
						if ((bool)operatorValue)
						{
							return -1.0;
						}
						// The false case yields 0 as a double, like the true case.
						return 0.0;
					}
					// A matrix produced by an operator is negated cell by cell only when
					// HasSumProductParent accepts the child node. Otherwise an array result falls
					// through to #VALUE!.
					bool isSumProductMatrix = operatorValue is object[][] && this.HasSumProductParent(operandNode);
					if (isSumProductMatrix)
					{
						foreach (object[] row in ArrayHelper.GetRows((object[][])operatorValue))
						{
							for (int j = 0; j < row.Length; j++)
							{
								object item = row[j];
								bool hasItem = item != null;
								if (hasItem)
								{
									typeCode = Type.GetTypeCode(item.GetType());
									switch (typeCode)
									{
									case TypeCode.Boolean:
										if ((bool)item)
										{
											row[j] = -1.0;
										}
										else
										{
											row[j] = 0.0;
										}
										break;
									case TypeCode.Double:
										row[j] = -1.0 * (double)item;
										break;
									case TypeCode.DateTime:
									{
										double itemSerial = CellsHelper.GetDoubleFromDateTime((DateTime)item, this.workbook.Settings.Date1904);
										row[j] = -1.0 * itemSerial;
										break;
									}
									default:
										row[j] = ErrorType.Value;
										break;
									}
								}
							}
						}
						return operatorValue;
					}
					return ErrorType.Value;
				}
				case FormulaNodeType.Function:
				{
					object functionValue = this.EvaluateFunction2(operandNode, cell);
					bool functionValueIsNull = functionValue == null;
					if (functionValueIsNull)
					{
						return 0.0;
					}
					bool functionValueIsError = functionValue is ErrorType;
					if (functionValueIsError)
					{
						return functionValue;
					}
					// A function result is handled only when it is a boolean or a double. Strings,
					// dates and arrays all give #VALUE!.
					TypeCode typeCode = Type.GetTypeCode(functionValue.GetType());
					switch (typeCode)
					{
					case TypeCode.Boolean:
						if ((bool)functionValue)
						{
							return -1.0;
						}
						// The false case yields 0 as a double, like the true case.
						return 0.0;
					case TypeCode.Double:
						return -1.0 * (double)functionValue;
					case TypeCode.String:
						return ErrorType.Value;
					}
					return ErrorType.Value;
				}
				default:
					result = null;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Both children are evaluated before any check. An empty left side becomes 0. A left array
		/// sends the whole pair to ArrayFormulaHelper.CombineArraysSkipNulls before the right side
		/// is examined, even if that side is null or an error. Otherwise the left side is
		/// normalized and its error returned. An empty right side then makes the result 0, whatever
		/// the left value was.
		/// </summary>
		private object EvaluateMultiply(FormulaNode node, Cell cell)
		{
			FormulaNode leftNode = (FormulaNode)node.GetChildren()[0];
			FormulaNode rightNode = (FormulaNode)node.GetChildren()[1];
			object value;
			switch (leftNode.Type)
			{
			case FormulaNodeType.Operand:
				value = this.EvaluateOperand(leftNode, cell);
				break;
			case FormulaNodeType.Operator:
				value = this.DispatchOperator(leftNode, cell);
				break;
			case FormulaNodeType.Function:
				value = this.EvaluateFunction2(leftNode, cell);
				break;
			default:
				value = null;
				break;
			}
			object value2;
			switch (rightNode.Type)
			{
			case FormulaNodeType.Operand:
				value2 = this.EvaluateOperand(rightNode, cell);
				break;
			case FormulaNodeType.Operator:
				value2 = this.DispatchOperator(rightNode, cell);
				break;
			case FormulaNodeType.Function:
				value2 = this.EvaluateFunction2(rightNode, cell);
				break;
			default:
				value2 = null;
				break;
			}
			bool leftIsNull = value == null;
			if (leftIsNull)
			{
				value = 0.0;
			}
			else
			{
				bool leftIsArray = value is Array;
				if (leftIsArray)
				{
					return ArrayFormulaHelper.CombineArraysSkipNulls(this.workbook, value, value2);
				}
				value = ValueConverter.NormalizeValue(value, this.workbook.Settings.Date1904);
			}
			bool leftIsError = value is ErrorType;
			object result;
			if (leftIsError)
			{
				result = value;
			}
			else
			{
				bool rightIsNull = value2 == null;
				if (rightIsNull)
				{
					result = 0.0;
				}
				else
				{
					bool rightIsArray = value2 is Array;
					if (rightIsArray)
					{
						result = ArrayFormulaHelper.CombineArraysSkipNulls(this.workbook, value, value2);
					}
					else
					{
						value2 = ValueConverter.NormalizeValue(value2, this.workbook.Settings.Date1904);
						bool rightIsError = value2 is ErrorType;
						if (rightIsError)
						{
							result = value2;
						}
						else
						{
							double left = (double)value;
							double right = (double)value2;
							double product = left * right;
							// The bound is the largest decimal magnitude, about 7.92e28.
							// Convert.ToDecimal keeps at most 15 significant digits of a double,
							// which rounds the product. For example, 0.1 * 3 = 0.30000000000000004
							// comes back as 0.3. Products at or beyond the bound are returned
							// unrounded.
							bool fitsDecimal = Math.Abs(product) < 7.922816251426434E+28;
							if (fitsDecimal)
							{
								double rounded = (double)Convert.ToDecimal(product);
								return rounded;
							}
							result = product;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// The left child is evaluated first. If it is empty it becomes 0, and if it is an error
		/// that error is returned before the right child is evaluated. An empty right side gives
		/// #DIV/0!, and a right error is returned. An array on either side sends the pair to
		/// ArrayFormulaHelper.UpdateArraysInPlace. Two scalars go to NumericFunctions.Divide.
		/// </summary>
		private object EvaluateDivide(FormulaNode node, Cell cell)
		{
			FormulaNode leftNode = (FormulaNode)node.GetChildren()[0];
			FormulaNode rightNode = (FormulaNode)node.GetChildren()[1];
			object value;
			switch (leftNode.Type)
			{
			case FormulaNodeType.Operand:
				value = this.EvaluateOperand(leftNode, cell);
				break;
			case FormulaNodeType.Operator:
				value = this.DispatchOperator(leftNode, cell);
				break;
			case FormulaNodeType.Function:
				value = this.EvaluateFunction2(leftNode, cell);
				break;
			default:
				value = null;
				break;
			}
			bool leftIsNull = value == null;
			object result;
			if (leftIsNull)
			{
				value = 0.0;
			}
			else
			{
				bool leftIsError = value is ErrorType;
				if (leftIsError)
				{
					result = value;
					return result;
				}
			}
			object value2;
			switch (rightNode.Type)
			{
			case FormulaNodeType.Operand:
				value2 = this.EvaluateOperand(rightNode, cell);
				break;
			case FormulaNodeType.Operator:
				value2 = this.DispatchOperator(rightNode, cell);
				break;
			case FormulaNodeType.Function:
				value2 = this.EvaluateFunction2(rightNode, cell);
				break;
			default:
				value2 = null;
				break;
			}
			bool rightIsNull = value2 == null;
			if (rightIsNull)
			{
				result = ErrorType.Div;
			}
			else
			{
				bool rightIsError = value2 is ErrorType;
				if (rightIsError)
				{
					result = value2;
				}
				else
				{
					result = ((value is Array || value2 is Array) ? ArrayFormulaHelper.UpdateArraysInPlace(this.workbook, value, value2) : NumericFunctions.Divide(this.workbook, value, value2));
				}
			}
			return result;
		}

		private object EvaluateTime(FormulaNode node, Cell cell)
		{
			object[] parts = new object[3];
			int index;
			// Each part is normalized in turn. A DateTime contributes its Hour, Minute or Second,
			// depending on its position. A double is truncated to int, so 1.9 counts as 1. Any
			// other type returns #VALUE! at once. An error part ends the loop with index still
			// pointing at it.
			for (index = 0; index < 3; index++)
			{
				FormulaNode partNode = (FormulaNode)node.GetChildren()[index];
				parts[index] = this.EvaluateNode(partNode, cell);
				parts[index] = ValueConverter.NormalizeValue(parts[index], this.workbook.Settings.Date1904);
				bool partIsError = parts[index] is ErrorType;
				if (partIsError)
				{
					break;
				}
				switch (Type.GetTypeCode(parts[index].GetType()))
				{
				case TypeCode.DateTime:
					switch (index)
					{
					case 0:
						parts[0] = ((DateTime)parts[0]).Hour;
						break;
					case 1:
						parts[1] = ((DateTime)parts[1]).Minute;
						break;
					case 2:
						parts[2] = ((DateTime)parts[2]).Second;
						break;
					}
					break;
				case TypeCode.Double:
					parts[index] = (int)App.Helpers.ValueConverter.ToDouble(parts[index]);
					break;
				default:
					return ErrorType.Value;
				}
			}
			// index stays below 3 only when the loop broke on an error, so parts[index] is that
			// error.
			bool stoppedOnError = index != 3;
			object result;
			if (stoppedOnError)
			{
				result = parts[index];
			}
			else
			{
				int hours = (int)parts[0];
				int minutes = (int)parts[1];
				int seconds = (int)parts[2];
				// Seconds carry into minutes and minutes into hours, then the hours wrap at 24.
				// Example: TIME(1, 90, 30) leaves seconds 30, minutes 90, then hours 2 and minutes
				// 30. That gives (7200 + 1800 + 30) / 86400, about 0.1045 of a day. C# remainders
				// keep the sign, so hours -1 stays -1, the fraction is negative and the result is
				// #NUM!.
				minutes += seconds / 60;
				seconds %= 60;
				hours += minutes / 60;
				minutes %= 60;
				hours %= 24;
				double fraction = (double)(hours * 3600 + minutes * 60 + seconds) / 86400.0;
				result = ((fraction >= 0.0) ? fraction : ErrorType.Number);
			}
			return result;
		}

		/// <summary>
		/// The number is normalized and its error returned. An optional second child gives the
		/// digit count, which is normalized and checked for an error as well. Zero is returned
		/// unchanged. The digit count is truncated to int and defaults to 0 when there is no second
		/// child.
		/// </summary>
		private object EvaluateTruncate(FormulaNode node, Cell cell)
		{
			int digits = 0;
			FormulaNode numberNode = (FormulaNode)node.GetChildren()[0];
			object value = this.EvaluateNode(numberNode, cell);
			value = ValueConverter.NormalizeValue(value, this.workbook.Settings.Date1904);
			bool valueIsError = value is ErrorType;
			object result;
			if (valueIsError)
			{
				result = value;
			}
			else
			{
				object digitsValue = null;
				bool hasDigits = node.GetChildren().Count == 2;
				if (hasDigits)
				{
					digitsValue = this.EvaluateNode((FormulaNode)node.GetChildren()[1], cell);
					digitsValue = ValueConverter.NormalizeValue(digitsValue, this.workbook.Settings.Date1904);
					bool digitsIsError = digitsValue is ErrorType;
					if (digitsIsError)
					{
						return digitsValue;
					}
				}
				double number = (double)value;
				bool isZero = number == 0.0;
				if (isZero)
				{
					result = number;
				}
				else
				{
					bool digitsGiven = digitsValue != null;
					if (digitsGiven)
					{
						digits = (int)App.Helpers.ValueConverter.ToDouble(digitsValue);
					}
					// With no digits, the number is cut toward zero: 2.7 gives 2 and -2.7 gives
					// -2.
					bool noDigits = digits == 0;
					if (noDigits)
					{
						bool isPositive = number > 0.0;
						if (isPositive)
						{
							result = Math.Floor(number);
						}
						else
						{
							result = Math.Ceiling(number);
						}
					}
					else
					{
						bool positiveDigits = digits > 0;
						if (positiveDigits)
						{
							// For positive digits, the absolute value is formatted as text, and
							// the wanted digits after the point are added back one character at a
							// time. Example: 3.14159 with 2 digits has the point at index 1, so
							// the result is 3 + 1/10 + 4/100 = 3.14. If the text has no point or
							// has no more decimals than requested, the number is returned as is.
							// The sign is restored at the end.
							double absolute = Math.Abs(number);
							string text = App.Helpers.NumberFormatter.FormatDouble(absolute);
							bool isPlainNotation = text.IndexOf('E') == -1;
							if (isPlainNotation)
							{
								int pointIndex = text.IndexOf('.');
								bool hasMoreDigits = pointIndex != -1 && pointIndex + digits < text.Length;
								if (hasMoreDigits)
								{
									double truncated = Math.Floor(absolute);
									double divisor = 10.0;
									for (int i = 1; i <= digits; i++)
									{
										truncated += (double)(text[i + pointIndex] - '0') / divisor;
										divisor *= 10.0;
									}
									bool isPositive = number > 0.0;
									if (isPositive)
									{
										return truncated;
									}
									return -truncated;
								}
								else
								{
									result = number;
								}
							}
							else
							{
								// Text in exponent form is handled arithmetically instead. The
								// number is scaled by 10^digits, floored or ceiled toward zero,
								// divided back, and rounded to digits places.
								double scale = Math.Pow(10.0, (double)digits);
								bool negativeDigits = digits < 0;
								if (negativeDigits)
								{
									digits = 0;
								}
								bool isPositive = number > 0.0;
								if (isPositive)
								{
									return Math.Round(Math.Floor(number * scale) / scale, digits);
								}
								return Math.Round(Math.Ceiling(number * scale) / scale, digits);
							}
						}
						else
						{
							// With negative digits the scale is a fraction and the rounding is to
							// 0 places. Example: 1234.5 with -2 gives scale 0.01, floor(12.345) =
							// 12, and 12 / 0.01 = 1200. For -1234.5, ceiling(-12.345) = -12 gives
							// -1200.
							double scale = Math.Pow(10.0, (double)digits);
							digits = 0;
							bool isPositive = number > 0.0;
							if (isPositive)
							{
								return Math.Round(Math.Floor(number * scale) / scale, digits);
							}
							return Math.Round(Math.Ceiling(number * scale) / scale, digits);
						}
					}
				}
			}
			return result;
		}
	}
}

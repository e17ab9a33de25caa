/*
 * Evaluates a group of spreadsheet functions and operators over parsed formula trees:
 * depreciation, database-style filtering and aggregation, statistics over number arrays,
 * arithmetic operators, time construction, truncation and text helpers. Each method pulls its
 * operands from the node's children through EvaluateNode, EvaluateToken, EvaluateFunction,
 * EvaluateFunction2 or ToNumberValue. It normalizes them with ValueConverter using the workbook's
 * 1904 date setting, then hands the numbers to the math, statistics or financial helpers. Error
 * values are passed back unchanged as soon as they appear, so the first failing operand decides
 * the result. A null operand is treated per function, usually as 0 or as a specific error.
 */
using System;
using System.Collections;
using Aspose.Cells;

using App.Calculation;
using App.Formatting.Tokens;


namespace App.Formulas
{
	internal partial class FormulaEvaluator
	{
		/// <summary>
		/// Takes cost, salvage, life and period from the four children. Blank cost or salvage
		/// counts as 0, and a blank life gives #DIV/0. It returns (cost - salvage) * (life - period
		/// + 1) * 2 / (life * (life + 1)). Example: cost 1000, salvage 100, life 5, period 1 gives
		/// 900 * 5 * 2 / 30 = 300.
		/// </summary>
		private object EvaluateSyd(FormulaNode node, Cell cell)
		{
			FormulaNode costNode = (FormulaNode)node.GetChildren()[0];
			FormulaNode salvageNode = (FormulaNode)node.GetChildren()[1];
			FormulaNode lifeNode = (FormulaNode)node.GetChildren()[2];
			FormulaNode periodNode = (FormulaNode)node.GetChildren()[3];

			object cost = this.EvaluateNode(costNode, cell);
			object salvage = this.EvaluateNode(salvageNode, cell);
			object life = this.EvaluateNode(lifeNode, cell);
			object period = this.EvaluateNode(periodNode, cell);

			// All four operands are evaluated before any null check, so an error in a later
			// argument is still only reported after the earlier conversions pass.
			if (cost == null)
				cost = (double)0;
			if (salvage == null)
				salvage = (double)0;
			if (life == null)
				return ErrorType.Div;
			cost = ValueConverter.NormalizeValue(cost, (Workbook.Settings.Date1904));
			if (cost is ErrorType)
				return cost;
			salvage = ValueConverter.NormalizeValue(salvage, (Workbook.Settings.Date1904));
			if (salvage is ErrorType)
				return salvage;
			life = ValueConverter.NormalizeValue(life, (Workbook.Settings.Date1904));
			if (life is ErrorType)
				return life;
			period = ValueConverter.NormalizeValue(period, (Workbook.Settings.Date1904));
			if (period is ErrorType)
				return period;

			double costValue = (double)cost;
			double salvageValue = (double)salvage;
			double lifeValue = (double)life;
			double periodValue = (double)period;
			if (lifeValue == (double)0)
				return ErrorType.Div;
			// A period past the last year, for example period 6 when life is 5, is rejected with
			// #NUM rather than giving a negative amount.
			if (periodValue >= lifeValue + (double)1)
				return ErrorType.Number;
			return (costValue - salvageValue) * (lifeValue - periodValue + (double)1) * (double)2 / (lifeValue * (lifeValue + (double)1));
		}

		/// <summary>
		/// The first three children are each coerced to a single number, and the fourth is
		/// flattened into a double array. All four are then passed in order to
		/// MathFunctions.EvaluatePolynomial, and any coercion error stops evaluation at that
		/// argument.
		/// </summary>
		private object EvaluateNpv(FormulaNode node, Cell cell)
		{
			object value = this.ToNumberValue((FormulaNode)node.GetChildren()[0], cell);
			if (value is ErrorType)
				return value;
			double firstValue = (double)value;
			value = this.ToNumberValue((FormulaNode)node.GetChildren()[1], cell);
			if (value is ErrorType)
				return value;
			double secondValue = (double)value;
			value = this.ToNumberValue((FormulaNode)node.GetChildren()[2], cell);
			if (value is ErrorType)
				return value;
			double thirdValue = (double)value;
			object values = this.EvaluateNode((FormulaNode)node.GetChildren()[3], cell);
			values = ValueConverter.ToDoubleArray(values, cell, (Workbook.Settings.Date1904), true);
			if (values is ErrorType)
				return values;
			double[] valueArray = (double[])values;
			return MathFunctions.EvaluatePolynomial(firstValue, secondValue, thirdValue, valueArray);
		}

		/// <summary>
		/// Shared engine for the D-functions, chosen by the node label. Child 0 is the database
		/// table with its header row first, child 1 picks the field column, and child 2 is the
		/// criteria table. Within one criteria row every condition must hold (AND). Separate
		/// criteria rows are alternatives (OR), so a record matches as soon as any row fully
		/// matches. countNonEmpty makes the method tally every matching record whose field cell is
		/// non-null, which the DCOUNTA result uses.
		/// </summary>
		private object EvaluateDatabaseFunction(FormulaNode node, Cell cell, bool countNonEmpty)
		{
			object databaseValue = this.EvaluateNode((FormulaNode)node.GetChildren()[0], cell);
			if (databaseValue == null)
				return ErrorType.Value;
			if (databaseValue is ErrorType)
			{
				return databaseValue;
			}
			if (!(databaseValue is Array))
				return ErrorType.Value;
			object[][] database = (object[][])databaseValue;
			object field = this.EvaluateNode((FormulaNode)node.GetChildren()[1], cell);
			if (field == null)
				return ErrorType.Value;
			if (field is ErrorType)
				return field;
			int fieldIndex = -1;
			bool found = false;
			// Headers are upper-cased so that both the field name and the criteria headers match
			// without regard to case.
			string[] headers = new string[database[0].Length];
			if (field is double)
			{
				// A numeric field is a 1-based column number: 1 picks column 0. A value of 0, or
				// one past the last column, gives #VALUE.
				fieldIndex = (int)App.Helpers.ValueConverter.ToDouble(field) - 1;
				if (fieldIndex < 0 || fieldIndex >= database[0].Length)
					return ErrorType.Value;
				for (int j = 0; j < database[0].Length; j++)
					if (database[0][j] != null)
						headers[j] = database[0][j].ToString().ToUpper();
			}
			else
			{
				string fieldName = field.ToString().ToUpper();
				for (int j = 0; j < database[0].Length; j++)
					if (database[0][j] != null)
					{
						headers[j] = database[0][j].ToString().ToUpper();
						// When header names repeat, only the first column with that name is used.
						if (!found && headers[j] == fieldName)
						{
							found = true;
							fieldIndex = j;
						}
					}
				if (!found)
					return ErrorType.Value;
			}

			object criteriaValue = this.EvaluateNode((FormulaNode)node.GetChildren()[2], cell);
			object[][] criteria = null;
			int[] columnIndexes = null;
			if (criteriaValue == null)
				return ErrorType.Value;
			if (criteriaValue is ErrorType)
				return criteriaValue;
			if (!(criteriaValue is Array))
				return ErrorType.Value;
			// Criteria headers are resolved to database column indexes. A header that names no
			// database column makes the whole function return a label-specific default: #VALUE for
			// DGET, #DIV/0 for the averaging and variance functions, and 0 for the rest.
			criteria = ArrayHelper.Normalize((object[][])criteriaValue);
			columnIndexes = new int[criteria[0].Length];
			for (int j = 0; j < criteria[0].Length; j++)
				if (criteria[0][j] != null)
				{
					string text = criteria[0][j].ToString().ToUpper();
					found = false;
					for (int k = 0; k < headers.Length; k++)
					{
						if (headers[k] == text)
						{
							columnIndexes[j] = k;
							found = true;
							break;
						}
					}
					if (!found)
					{
						switch (node.GetLabel())
						{
						case "DGET":
							return ErrorType.Value;
						case "DAVERAGE":
						case "DSTDEV":
						case "DSTDEVP":
						case "DVAR":
						case "DVARP":
							return ErrorType.Div;
						default:
							return (double)0;
						}
					}
				}
			// Rewrites each non-null criteria cell in place into a pair of operator and operand. A
			// value without a leading '=', '<' or '>' becomes an equality test. String values are
			// first parsed to a typed value when that succeeds, so "5" compares as the number 5.
			// Values that do start with an operator go through CriteriaComparer.ParseCriterion,
			// for example ">5" or "<>x".
			for (int j = 1; j < criteria.Length; j++)
			{
				object[] criteriaRow = criteria[j];
				for (int k = 0; k < criteriaRow.Length; k++)
					if (criteria[j][k] != null)
					{
						string text = criteria[j][k].ToString();
						if (text.Length == 0 || (text[0] != '=' && text[0] != '<' && text[0] != '>'))
						{
							if (criteria[j][k] is string)
							{
								object parsed = ValueConverter.ParseValue((string)criteria[j][k], (Workbook.Settings));
								if (parsed != null && !(parsed is ErrorType))
									criteria[j][k] = parsed;
							}
							criteria[j][k] = new object[]
							{
								"=",
								criteria[j][k]
							};
						}
						else
						{
							object[] criterion = CriteriaComparer.ParseCriterion(text, (Workbook.Settings));
							criteria[j][k] = criterion;
						}
					}
			}
			ArrayList arrayList = new ArrayList();
			int nonEmptyCount = 0;
			// Row 0 of the database is the header row, so records start at row 1.
			for (int i = 1; i < database.Length; i++)
			{
				object[] row = database[i];
				bool matches = true;
				if (criteria != null)
				{
					for (int l = 1; l < criteria.Length; l++)
					{
						object[] criteriaRow = criteria[l];
						// matches is reset for each criteria row. A criteria row with only null
						// cells therefore matches every record.
						matches = true;
						for (int m = 0; m < criteriaRow.Length; m++)
						{
							if (criteriaRow[m] != null)
							{
								object[] criterion = (object[])criteriaRow[m];
								// A null database row is compared as a null value. Any error from
								// the comparison aborts the whole function with that error.
								object result = CriteriaComparer.CompareResolvedValues(database[i] == null ? null : database[i][columnIndexes[m]], criterion[1], (string)criterion[0], (Workbook.Settings.Date1904));
								if (result is ErrorType)
								{
									return result;
								}
								if (!(bool)result)
								{
									matches = false;
									break;
								}
							}
						}
						if (matches)
							break;
					}
				}
				if (matches)
				{
					object fieldValue = row[fieldIndex];
					if (fieldValue != null)
					{
						if (countNonEmpty)
							nonEmptyCount++;
						// DGET keeps the raw field value and fails with #NUM as soon as a second
						// record matches. The other functions keep only values that normalize
						// without error, so text that cannot become a number is silently skipped.
						if (node.GetLabel() == "DGET")
						{
							arrayList.Add(fieldValue);
							if (arrayList.Count > 1)
								return ErrorType.Number;
						}
						else
						{
							fieldValue = ValueConverter.NormalizeValue(fieldValue, (Workbook.Settings.Date1904));
							if (!(fieldValue is ErrorType))
								arrayList.Add(fieldValue);
						}
					}
				}
			}
			// Empty results are settled here: DCOUNT and DCOUNTA return their counts, and DGET
			// needs exactly one value. The averaging and variance functions give #DIV/0 on no
			// values, and the remaining aggregates give 0.
			switch (node.GetLabel())
			{
			case "DCOUNT":
				return (double)arrayList.Count;
			case "DCOUNTA":
				return (double)nonEmptyCount;
			case "DGET":
				if (arrayList.Count == 0)
					return ErrorType.Value;
				if (arrayList.Count > 1)
					return ErrorType.Number;
				return arrayList[0];
			case "DAVERAGE":
			case "DSTDEV":
			case "DSTDEVP":
			case "DVAR":
			case "DVARP":
				if (arrayList.Count == 0)
					return ErrorType.Div;
				break;
			default:
				if (arrayList.Count == 0)
					return (double)0;
				break;
			}
			double[] values = new double[arrayList.Count];
			// This cast assumes every kept value normalized to a double, which is why DGET's raw
			// values never reach this point.
			for (int j = 0; j < arrayList.Count; j++)
				values[j] = (double)arrayList[j];
			switch (node.GetLabel())
			{
			case "DAVERAGE":
				return StatisticsFunctions.Average(values, 1, values.Length);
			case "DMAX":
				return StatisticsFunctions.Max(values);
			case "DMIN":
				return StatisticsFunctions.Min(values);
			case "DPRODUCT":
				return StatisticsFunctions.Product(values);
			case "DSTDEV":
				return StatisticsFunctions.StDev(values);
			case "DSTDEVP":
				return StatisticsFunctions.StDevP(values);
			case "DSUM":
				return StatisticsFunctions.Sum(values);
			case "DVAR":
				return StatisticsFunctions.Var(values);
			case "DVARP":
				return StatisticsFunctions.VarP(values);
			default:
				return null;
			}
		}

		/// <summary>
		/// Coerces child 0 to a number and flattens child 1 into a double array. Both are then
		/// given to FinancialFunctions.CompoundGrowthFactor.
		/// </summary>
		private object EvaluateScalarWithArray(FormulaNode node, Cell cell)
		{
			object principal = this.ToNumberValue((FormulaNode)node.GetChildren()[0], cell);
			if (principal is ErrorType)
				return principal;
			FormulaNode scheduleNode = (FormulaNode)node.GetChildren()[1];
			object schedule = this.EvaluateNode(scheduleNode, cell);
			schedule = ValueConverter.ToDoubleArray(schedule, cell, (Workbook.Settings.Date1904), true);
			if (schedule is ErrorType)
				return schedule;
			double[] rates = (double[])schedule;
			return FinancialFunctions.CompoundGrowthFactor((double)principal, rates);
		}

		/// <summary>
		/// Flattens the first argumentCount children into double arrays before dispatching on the
		/// label. For MIRR, PERCENTRANK, TRIMMEAN and ZTEST the later children are evaluated again
		/// with ToNumberValue, because those functions need scalars there, not arrays. Any label
		/// not listed gives null.
		/// </summary>
		private object EvaluateArrayStatistic(FormulaNode node, Cell cell, int argumentCount)
		{
			object[] arguments = new object[argumentCount];
			for (int i = 0; i < argumentCount; i++)
			{
				FormulaNode argumentNode = (FormulaNode)node.GetChildren()[i];
				object argument = this.EvaluateNode(argumentNode, cell);
				argument = ValueConverter.ToDoubleArray(argument, cell, (Workbook.Settings.Date1904), true);
				if (argument is ErrorType)
					return argument;
				arguments[i] = argument;
			}
			switch (node.GetLabel())
			{
			case "COVAR":
				return StatisticsFunctions.Covariance((double[])arguments[0], (double[])arguments[1]);
			case "INTERCEPT":
				return StatisticsFunctions.Intercept((double[])arguments[0], (double[])arguments[1]);
			case "MIRR":
				{
					object financeRate = this.ToNumberValue((FormulaNode)node.GetChildren()[1], cell);
					if (financeRate is ErrorType)
						return financeRate;
					object reinvestRate = this.ToNumberValue((FormulaNode)node.GetChildren()[2], cell);
					if (reinvestRate is ErrorType)
						return reinvestRate;
					return FinancialFunctions.ModifiedInternalRateOfReturn((double[])arguments[0], (double)financeRate, (double)reinvestRate);
				}
			case "PERCENTRANK":
				{
					object rankValue = this.ToNumberValue((FormulaNode)node.GetChildren()[1], cell);
					if (!(rankValue is ErrorType))
					{
						// The optional third argument switches to the variant that takes a
						// significance value.
						if (node.GetChildren().Count >= 3)
						{
							object significance = this.ToNumberValue((FormulaNode)node.GetChildren()[2], cell);
							if (significance is ErrorType)
								return significance;
							return StatisticsFunctions.PercentRankWithDigits((double[])arguments[0], (double)rankValue, (double)significance);
						}
						return StatisticsFunctions.PercentRank((double[])arguments[0], (double)rankValue);
					}
					return rankValue;
				}
			case "SLOPE":
				return StatisticsFunctions.Slope((double[])arguments[0], (double[])arguments[1]);
			case "STEYX":
				return StatisticsFunctions.StandardErrorYX((double[])arguments[0], (double[])arguments[1]);
			case "SUMX2MY2":
				// The paired-array sums need arrays of equal length. Arrays of 3 and 4 values give
				// #N/A before any arithmetic is done.
				if (((double[])arguments[0]).Length != ((double[])arguments[1]).Length)
					return ErrorType.NA;
				return MathFunctions.SumSquaresDifference((double[])arguments[0], (double[])arguments[1]);
			case "SUMX2PY2":
				if (((double[])arguments[0]).Length != ((double[])arguments[1]).Length)
					return ErrorType.NA;
				return MathFunctions.SumOfSquaredSums((double[])arguments[0], (double[])arguments[1]);
			case "SUMXMY2":
				if (((double[])arguments[0]).Length != ((double[])arguments[1]).Length)
					return ErrorType.NA;
				return MathFunctions.SumSquaredDeltas((double[])arguments[0], (double[])arguments[1]);
			case "TRIMMEAN":
				{
					object trimPercent = this.ToNumberValue((FormulaNode)node.GetChildren()[1], cell);
					if (!(trimPercent is ErrorType))
						return StatisticsFunctions.TrimMean((double[])arguments[0], (double)trimPercent);
					return trimPercent;
				}
			case "ZTEST":
				{
					object testValue = this.ToNumberValue((FormulaNode)node.GetChildren()[1], cell);
					if (!(testValue is ErrorType))
					{
						// With a third argument the sigma value is passed on explicitly; otherwise
						// the two-argument ZTest is used.
						if (node.GetChildren().Count >= 3)
						{
							object sigma = this.ToNumberValue((FormulaNode)node.GetChildren()[2], cell);
							if (sigma is ErrorType)
								return sigma;
							return StatisticsFunctions.ZTestWithSigma((double[])arguments[0], (double)testValue, (double)sigma);
						}
						return StatisticsFunctions.ZTest((double[])arguments[0], (double)testValue);
					}
					return testValue;
				}
			}
			return null;
		}

		/// <summary>
		/// Works like EvaluateSyd for the first four arguments, but here a blank period also counts
		/// as 0. The optional fifth argument overrides the default factor of 2. The numbers are
		/// then handed to FinancialFunctions.DecliningBalanceDepreciation.
		/// </summary>
		private object EvaluateDdb(FormulaNode node, Cell cell)
		{
			FormulaNode costNode = (FormulaNode)node.GetChildren()[0];
			FormulaNode salvageNode = (FormulaNode)node.GetChildren()[1];
			FormulaNode lifeNode = (FormulaNode)node.GetChildren()[2];
			FormulaNode periodNode = (FormulaNode)node.GetChildren()[3];

			object cost = this.EvaluateNode(costNode, cell);
			object salvage = this.EvaluateNode(salvageNode, cell);
			object life = this.EvaluateNode(lifeNode, cell);
			object period = this.EvaluateNode(periodNode, cell);

			if (cost == null)
				cost = (double)0;
			if (salvage == null)
				salvage = (double)0;
			if (life == null)
				return ErrorType.Div;
			if (period == null)
				period = (double)0;
			cost = ValueConverter.NormalizeValue(cost, (Workbook.Settings.Date1904));
			if (cost is ErrorType)
				return cost;
			salvage = ValueConverter.NormalizeValue(salvage, (Workbook.Settings.Date1904));
			if (salvage is ErrorType)
				return salvage;
			life = ValueConverter.NormalizeValue(life, (Workbook.Settings.Date1904));
			if (life is ErrorType)
				return life;
			period = ValueConverter.NormalizeValue(period, (Workbook.Settings.Date1904));
			if (period is ErrorType)
				return period;

			double costValue = (double)cost;
			double salvageValue = (double)salvage;
			double lifeValue = (double)life;
			if (lifeValue == (double)0)
				return ErrorType.Div;
			double periodValue = (double)period;
			double factor = (double)2;
			if (node.GetChildren().Count > 4)
			{
				FormulaNode factorNode = (FormulaNode)node.GetChildren()[4];
				object factorValue = this.EvaluateNode(factorNode, cell);
				factorValue = ValueConverter.NormalizeValue(factorValue, (Workbook.Settings.Date1904));
				// A blank factor argument gives a factor of 0, not the default 2.
				if (factorValue == null)
					factor = (double)0;
				else
				{
					if (factorValue is ErrorType)
						return factorValue;
					factor = (double)factorValue;
				}
			}
			return FinancialFunctions.DecliningBalanceDepreciation(costValue, salvageValue, lifeValue, periodValue, factor);
		}

		/// <summary>
		/// When the node's first token is 3, both children are evaluated according to their node
		/// type and combined with NumericFunctions.AddOrSubtract using the true flag. Otherwise the
		/// node has a single child, which is returned after evaluation. An operand child is
		/// normalized first; operator and function children are returned as they come.
		/// </summary>
		private object EvaluateComparisonOperator(FormulaNode node, Cell cell)
		{
			if (node.GetTokens()[0] == 3)
			{
				FormulaNode leftNode = (FormulaNode)node.GetChildren()[0];
				FormulaNode rightNode = (FormulaNode)node.GetChildren()[1];
				object left;
				switch (leftNode.Type)
				{
				case FormulaNodeType.Operand:
					left = this.EvaluateToken(leftNode, cell);
					break;
				case FormulaNodeType.Operator:
					left = this.EvaluateFunction2(leftNode, cell);
					break;
				case FormulaNodeType.Function:
					left = this.EvaluateFunction(leftNode, cell);
					break;
				default:
					left = null;
					break;
				}
				object right;
				switch (rightNode.Type)
				{
				case FormulaNodeType.Operand:
					right = this.EvaluateToken(rightNode, cell);
					break;
				case FormulaNodeType.Operator:
					right = this.EvaluateFunction2(rightNode, cell);
					break;
				case FormulaNodeType.Function:
					right = this.EvaluateFunction(rightNode, cell);
					break;
				default:
					right = null;
					break;
				}
				// While the worksheet reports transition evaluation, text operands on either side
				// count as 0 instead of going to AddOrSubtract as strings.
				if (cell != null && cell.cells.GetWorksheet().IsTransitionEvaluation())
				{
					if (left != null && left is string)
						left = (double)0;
					if (right != null && right is string)
						right = (double)0;
				}
				return NumericFunctions.AddOrSubtract(Workbook, left, right, true);
			}
			FormulaNode operandNode = (FormulaNode)node.GetChildren()[0];
			switch (operandNode.Type)
			{
			case FormulaNodeType.Operand:
				{
					object operand = this.EvaluateToken(operandNode, cell);
					operand = ValueConverter.NormalizeValue(operand, (Workbook.Settings.Date1904));
					return operand;
				}
			case FormulaNodeType.Operator:
				return this.EvaluateFunction2(operandNode, cell);
			case FormulaNodeType.Function:
				return this.EvaluateFunction(operandNode, cell);
			default:
				return null;
			}
		}

		/// <summary>
		/// When the first token is 4, the two children are combined through AddOrSubtract with the
		/// false flag, following the same text-as-zero rule as EvaluateComparisonOperator.
		/// Otherwise the single child is negated according to its runtime type. Blank gives 0, TRUE
		/// gives -1 and FALSE gives 0, and dates become their serial number negated.
		/// </summary>
		private object EvaluateNegation(FormulaNode node, Cell cell)
		{
			if (node.GetTokens()[0] == 4)
			{
				FormulaNode leftNode = (FormulaNode)node.GetChildren()[0];
				FormulaNode rightNode = (FormulaNode)node.GetChildren()[1];
				object left;
				switch (leftNode.Type)
				{
				case FormulaNodeType.Operand:
					left = this.EvaluateToken(leftNode, cell);
					break;
				case FormulaNodeType.Operator:
					left = this.EvaluateFunction2(leftNode, cell);
					break;
				case FormulaNodeType.Function:
					left = this.EvaluateFunction(leftNode, cell);
					break;
				default:
					left = null;
					break;
				}
				object right;
				switch (rightNode.Type)
				{
				case FormulaNodeType.Operand:
					right = this.EvaluateToken(rightNode, cell);
					break;
				case FormulaNodeType.Operator:
					right = this.EvaluateFunction2(rightNode, cell);
					break;
				case FormulaNodeType.Function:
					right = this.EvaluateFunction(rightNode, cell);
					break;
				default:
					right = null;
					break;
				}
				if (cell != null && cell.cells.GetWorksheet().IsTransitionEvaluation())
				{
					if (left != null && left is string)
						left = (double)0;
					if (right != null && right is string)
						right = (double)0;
				}
				return NumericFunctions.AddOrSubtract(Workbook, left, right, false);
			}
			FormulaNode operandNode = (FormulaNode)node.GetChildren()[0];
			switch (operandNode.Type)
			{
			case FormulaNodeType.Operand:
			{
				object operand = this.EvaluateToken(operandNode, cell);
				if (operand == null)
					return (double)0;
				if (operand is ErrorType)
					return operand;
				switch (Type.GetTypeCode(operand.GetType()))
				{
				case TypeCode.Double:
					return (double)-1 * (double)operand;
				case TypeCode.DateTime:
					return (double)-1 * CellsHelper.GetDoubleFromDateTime((DateTime)operand, (Workbook.Settings.Date1904));
				case TypeCode.String:
					// Numeric text is negated only after NumberParser.IsNonEmpty accepts it; any
					// other text gives #VALUE.
					if (NumberParser.IsNonEmpty((string)operand))
						return (double)-1 * double.Parse((string)operand);
					return ErrorType.Value;
				case TypeCode.Boolean:
					if ((bool)operand)
						return (double)-1;
					return (double)0;
				default:
					// A 2-D operand is negated element by element by writing into the normalized
					// rows. Numbers, dates and booleans are converted, nulls stay null, and any
					// other element becomes #VALUE.
					if (operand is object[][])
					{
                        var rows = ArrayHelper.Normalize((object[][])operand);
						foreach (object[] row in rows)
						{
							for (int i = 0; i < row.Length; i++)
							{
								object element = row[i];
								if (element != null)
								{
									switch (Type.GetTypeCode(element.GetType()))
									{
									case TypeCode.Double:
										row[i] = -1 * (double)element;
										break;
									case TypeCode.DateTime:
										row[i] = -1 * CellsHelper.GetDoubleFromDateTime((DateTime)element, (Workbook.Settings.Date1904));
										break;
									case TypeCode.Boolean:
										if ((bool)element)
											row[i] = (double)-1;
										else
											row[i] = (double)0;
										break;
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
			}
			case FormulaNodeType.Operator:
			{
				object operand = this.EvaluateFunction2(operandNode, cell);
				if (operand == null)
					return (double)0;
				if (operand is ErrorType)
					return operand;
				switch (Type.GetTypeCode(operand.GetType()))
				{
				case TypeCode.Double:
					return (double)-1 * (double)operand;
				case TypeCode.DateTime:
					return (double)-1 * CellsHelper.GetDoubleFromDateTime((DateTime)operand, (Workbook.Settings.Date1904));
				case TypeCode.String:
					if (NumberParser.IsNonEmpty((string)operand))
						return (double)-1 * double.Parse((string)operand);
					return ErrorType.Value;
				case TypeCode.Boolean:
					if ((bool)operand)
						return (double)-1;
					return (double)0;
				default:
					// An array from an operator child is negated only when ContainsSumProduct
					// finds a match in that subtree; any other array gives #VALUE.
					if (operand is object[][] && ContainsSumProduct(operandNode))
					{
                        var rows = ArrayHelper.Normalize((object[][])operand);
						foreach (object[] row in rows)
						{
							for (int i = 0; i < row.Length; i++)
							{
								object element = row[i];
								if (element != null)
								{
									switch (Type.GetTypeCode(element.GetType()))
									{
									case TypeCode.Double:
										row[i] = -1 * (double)element;
										break;
									case TypeCode.DateTime:
										row[i] = -1 * CellsHelper.GetDoubleFromDateTime((DateTime)element, (Workbook.Settings.Date1904));
										break;
									case TypeCode.Boolean:
										if ((bool)element)
											row[i] = (double)-1;
										else
											row[i] = (double)0;
										break;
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
			}
			case FormulaNodeType.Function:
			{
				object operand = this.EvaluateFunction(operandNode, cell);
				if (operand == null)
					return (double)0;
				if (operand is ErrorType)
					return operand;
				// Results from function children are handled more strictly: strings are not
				// parsed, and dates or arrays all give #VALUE.
				switch (Type.GetTypeCode(operand.GetType()))
				{
				case TypeCode.Double:
					return (double)-1 * (double)operand;
				case TypeCode.String:
					return ErrorType.Value;
				case TypeCode.Boolean:
					if ((bool)operand)
						return (double)-1;
					return (double)0;
				default:
					return ErrorType.Value;
				}
			}
			default:
				return null;
			}
		}

		/// <summary>
		/// Multiplies two operands. A blank left side counts as 0, and a blank right side makes the
		/// result 0. If either side is an array, both sides go to
		/// ArrayFormulaHelper.CombineArraysSkipNulls. The left array is checked before the right
		/// side's blank test, so an array times blank still goes through the array path.
		/// </summary>
		private object EvaluateProduct2(FormulaNode node, Cell cell)
		{
			FormulaNode leftNode = (FormulaNode)node.GetChildren()[0];
			FormulaNode rightNode = (FormulaNode)node.GetChildren()[1];

			object left;
			switch (leftNode.Type)
			{
			case FormulaNodeType.Operand:
				left = this.EvaluateToken(leftNode, cell);
				break;
			case FormulaNodeType.Operator:
				left = this.EvaluateFunction2(leftNode, cell);
				break;
			case FormulaNodeType.Function:
				left = this.EvaluateFunction(leftNode, cell);
				break;
			default:
				left = null;
				break;
			}
			object right;
			switch (rightNode.Type)
			{
			case FormulaNodeType.Operand:
				right = this.EvaluateToken(rightNode, cell);
				break;
			case FormulaNodeType.Operator:
				right = this.EvaluateFunction2(rightNode, cell);
				break;
			case FormulaNodeType.Function:
				right = this.EvaluateFunction(rightNode, cell);
				break;
			default:
				right = null;
				break;
			}
			if (left == null)
				left = (double)0;
			else
			{
				if (left is Array)
					return ArrayFormulaHelper.CombineArraysSkipNulls(Workbook, left, right);
				left = ValueConverter.NormalizeValue(left, (Workbook.Settings.Date1904));
			}
			if (left is ErrorType)
				return left;
			if (right == null)
				return (double)0;
			if (right is Array)
				return ArrayFormulaHelper.CombineArraysSkipNulls(Workbook, left, right);
			right = ValueConverter.NormalizeValue(right, (Workbook.Settings.Date1904));
			if (right is ErrorType)
				return right;
			double d = (double)left;
			double d2 = (double)right;
			double product = d * d2;
            // Products whose size fits in decimal are sent through Convert.ToDecimal, which keeps
            // 15 significant digits. This trims binary noise: 0.1 * 3 gives 0.30000000000000004 as
            // a double but returns 0.3. Larger products would overflow decimal and are returned
            // unchanged.
            if (Math.Abs(product) < 7.922816251426434E+28)
				return (double)Convert.ToDecimal(product);
			return product;
		}

		/// <summary>
		/// A blank numerator counts as 0 and a blank divisor gives #DIV/0. The left error is
		/// reported before the right side is even evaluated. Two scalars go to
		/// NumericFunctions.Divide, and if either side is an array the pair goes to
		/// ArrayFormulaHelper.UpdateArraysInPlace.
		/// </summary>
		private object EvaluateQuotient(FormulaNode node, Cell cell)
		{
			FormulaNode leftNode = (FormulaNode)node.GetChildren()[0];
			FormulaNode rightNode = (FormulaNode)node.GetChildren()[1];
			object left;
			switch (leftNode.Type)
			{
			case FormulaNodeType.Operand:
				left = this.EvaluateToken(leftNode, cell);
				break;
			case FormulaNodeType.Operator:
				left = this.EvaluateFunction2(leftNode, cell);
				break;
			case FormulaNodeType.Function:
				left = this.EvaluateFunction(leftNode, cell);
				break;
			default:
				left = null;
				break;
			}
			if (left == null)
				left = (double)0;
			else if (left is ErrorType)
				return left;
			object right;
			switch (rightNode.Type)
			{
			case FormulaNodeType.Operand:
				right = this.EvaluateToken(rightNode, cell);
				break;
			case FormulaNodeType.Operator:
				right = this.EvaluateFunction2(rightNode, cell);
				break;
			case FormulaNodeType.Function:
				right = this.EvaluateFunction(rightNode, cell);
				break;
			default:
				right = null;
				break;
			}
			if (right == null)
				return ErrorType.Div;
			if (right is ErrorType)
				return right;
			if (!(left is Array) && !(right is Array))
				return NumericFunctions.Divide(Workbook, left, right);
			return ArrayFormulaHelper.UpdateArraysInPlace(Workbook, left, right);
		}

		/// <summary>
		/// Builds a day fraction from hour, minute and second. Numbers are truncated toward zero,
		/// dates contribute their hour, minute or second according to the argument position, and
		/// any other type gives #VALUE.
		/// </summary>
		private object EvaluateTime(FormulaNode node, Cell cell)
		{
			object[] parts = new object[3];
			for (int i = 0; i < 3; i++)
			{
				FormulaNode partNode = (FormulaNode)node.GetChildren()[i];
				parts[i] = this.EvaluateNode(partNode, cell);
				parts[i] = ValueConverter.NormalizeValue(parts[i], (Workbook.Settings.Date1904));
				if (parts[i] is ErrorType)
				{
					return parts[i];
				}
				switch (Type.GetTypeCode(parts[i].GetType()))
				{
				case TypeCode.Double:
					parts[i] = (int)App.Helpers.ValueConverter.ToDouble(parts[i]);
					break;
				case TypeCode.DateTime:
					switch (i)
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
				default:
					return ErrorType.Value;
				}
			}
			int hours = (int)parts[0];
			int minutes = (int)parts[1];
			int seconds = (int)parts[2];
			// Excess seconds carry into minutes and excess minutes into hours, then the hours wrap
			// at 24. Example: 25, 61, 30 becomes 2:01:30, that is 7290 / 86400. Integer division
			// and % keep the sign in C#, so 0, 0, -1 stays at -1 second and yields #NUM.
			minutes += seconds / 60;
			seconds %= 60;
			hours += minutes / 60;
			minutes %= 60;
			hours %= 24;
			double time = ((double)(hours * 3600 + minutes * 60 + seconds)) / 86400.0;
			if (time < (double)0)
				return ErrorType.Number;
			return time;
		}

		/// <summary>
		/// Cuts a number toward zero at the given digit count, with the optional second argument
		/// defaulting to 0. A zero input is returned at once, before the digit argument is
		/// converted.
		/// </summary>
		private object EvaluateTruncate(FormulaNode node, Cell cell)
		{
			int digits = 0;
			FormulaNode valueNode = (FormulaNode)node.GetChildren()[0];
			object value = this.EvaluateNode(valueNode, cell);
			value = ValueConverter.NormalizeValue(value, (Workbook.Settings.Date1904));
			if (value is ErrorType)
			{
				return value;
			}
			object digitsValue = null;
			if (node.GetChildren().Count == 2)
			{
				digitsValue = this.EvaluateNode((FormulaNode)node.GetChildren()[1], cell);
				digitsValue = ValueConverter.NormalizeValue(digitsValue, (Workbook.Settings.Date1904));
				if (digitsValue is ErrorType)
				{
					return digitsValue;
				}
			}
			double number = (double)value;
			if (number == (double)0)
				return number;
			if (digitsValue != null)
				digits = (int)App.Helpers.ValueConverter.ToDouble(digitsValue);
			// With no decimals, positive values are floored and negative ones ceiled, so -2.7
			// gives -2.
			if (digits == 0)
			{
				if (number > (double)0)
					return System.Math.Floor(number);
				return System.Math.Ceiling(number);
			}
	    	// For positive digit counts the decimal digits are copied from the invariant string
	    	// form, which avoids the rounding error of multiplying by a power of ten. Example:
	    	// 3.14159 with 2 digits rebuilds 3 + 1/10 + 4/100 = 3.14. If the text has fewer
	    	// decimals than requested, the number is returned unchanged. Exponent notation falls
	    	// through to the power-of-ten path.
	    	if (digits > 0)
			{
				double absolute = System.Math.Abs(number);
				string text = App.Helpers.NumberFormatter.DoubleToInvariantString(absolute);
				if (text.IndexOf('E') == -1)
				{
					int pointIndex = text.IndexOf('.');
					if (pointIndex != -1 && pointIndex + digits < text.Length)
					{
						double truncated = System.Math.Floor(absolute);
						double divisor = (double)10;
						for (int i = 1; i <= digits; i++)
						{
							truncated += (double)(text[i + pointIndex] - '0') / divisor;
							divisor *= (double)10;
						}
						if (number > (double)0)
							return truncated;
						return -truncated;
					}
					return number;
				}
			}
			// Negative digit counts zero out whole digits: 1234.5 with -2 gives floor(12.345) /
			// 0.01 = 1200. Digits is then clamped to 0 so that Math.Round gets a valid precision.
			double factor = System.Math.Pow(10.0, (double)digits);
			if (digits < 0)
				digits = 0;
			if (number > (double)0)
				return System.Math.Round(System.Math.Floor(number * factor) / factor, digits);
			return System.Math.Round(System.Math.Ceiling(number * factor) / factor, digits);
		}

		/// <summary>
		/// A blank argument gives an empty string and errors pass through. Any other value is
		/// turned to text with ToString before its case is changed, so numbers and booleans come
		/// back as text too.
		/// </summary>
		private object EvaluateCaseConversion(FormulaNode node, Cell cell, bool toUpper)
		{
			FormulaNode valueNode = (FormulaNode)node.GetChildren()[0];
			object value = this.EvaluateNode(valueNode, cell);
			if (value == null)
			{
				return "";
			}
			if (value is ErrorType)
			{
				return value;
			}
			if (toUpper)
				return value.ToString().ToUpper();
			return value.ToString().ToLower();
		}

		/// <summary>
		/// Arrays are treated as arrays of rows and trimmed in place, element by element, with
		/// String.Trim, which only strips the ends; null elements stay null. A scalar is converted
		/// with ValueConverter.ToText and then goes through TextFunctions.TrimExtraSpaces.
		/// </summary>
		private object EvaluateTrim(FormulaNode node, Cell cell)
		{
			FormulaNode valueNode = (FormulaNode)node.GetChildren()[0];
			object value = this.EvaluateNode(valueNode, cell);
			if (value == null)
			{
				return "";
			}
			if (value is ErrorType)
			{
				return value;
			}
			if (value is Array)
			{
				Array array = (Array)value;
				for (int i = 0; i < array.Length; i++)
				{
					Array row = (Array)array.GetValue(i);
					if (row != null)
						for (int j = 0; j < row.Length; j++)
						{
							object element = row.GetValue(j);
							if (element != null)
								row.SetValue(element.ToString().Trim(), j);
						}
				}
				return array;
			}
			value = ValueConverter.ToText(value);
			if (value is ErrorType)
			{
				return value;
			}
			return TextFunctions.TrimExtraSpaces((string)value);
		}

		/// <summary>
		/// A blank argument gives 0 and text is parsed with the workbook settings. Booleans are
		/// rejected with #VALUE, and every other value, errors included, is returned unchanged.
		/// </summary>
		private object EvaluateNumberCoercion(FormulaNode node, Cell cell)
		{
			FormulaNode valueNode = (FormulaNode)node.GetChildren()[0];
			object value = this.EvaluateNode(valueNode, cell);
			if (value == null)
				return (double)0;
			switch (Type.GetTypeCode(value.GetType()))
			{
			case TypeCode.String:
				return ValueConverter.ParseValue(value, (Workbook.Settings));
			case TypeCode.Boolean:
				return ErrorType.Value;
			default:
				return value;
			}
		}
	}
}

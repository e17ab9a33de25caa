/*
 * Evaluates a parsed function-call node by matching its label against a fixed table of spreadsheet
 * function names and handing the node and the calling cell to a handler, with small flag or count
 * arguments distinguishing names that share a handler. A label missing from the table goes to the
 * custom function hook when one is set. CollectArguments first builds three index-aligned lists
 * for that hook: evaluated argument values, argument formula text and referenced areas. The hook's
 * result is then normalised into the value shapes the evaluator uses. Without a hook the result is
 * a name error. The TEXT and XIRR handlers are defined here as well.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Aspose.Cells;
using App.Formatting.Tokens;
using App.Calculation;
using App.Formatting;

namespace App.Formulas2
{
	internal partial class FormulaEvaluator
	{
		/// <summary>
		/// The label is matched by exact, case-sensitive string comparison. Prefixed forms such as
		/// "_xlfn.SUMIFS" and the lowercase "iferror" therefore need their own case labels. Each
		/// case returns immediately, so no case falls through into the custom function path.
		/// </summary>
		private object EvaluateFunction2(FormulaNode node, Aspose.Cells.Cell cell)
		{
			switch (node.GetLabel())
			{
			case "ABS":
				return EvaluateAbs(node, cell);
			case "ACCRINT":
			case "ACCRINTM":
				return EvaluateAccruedInterest(node, cell);
			case "ADDRESS":
				return EvaluateAddress(node, cell);
			case "AND":
				return LogicalAnd(node, cell);
			case "ACOS":
				return ArcCosine(node, cell);
			case "ACOSH":
				return EvaluateAcosh(node, cell);
			case "AMORDEGRC":
			case "AMORLINC":
				// No selector argument is passed to this shared handler, so any difference between
				// the names routed to it has to come from the node itself.
				return EvaluateFunction(node, cell);
			case "AREAS":
				return EvaluateCountOrValue(node, cell);
			case "ASIN":
				return ArcSine(node, cell);
			case "ASINH":
				return EvaluateAsinh(node, cell);
			case "ATAN":
				return EvaluateAtan(node, cell);
			case "ATAN2":
				return EvaluateAtan2(node, cell);
			case "ATANH":
				return EvaluateAtanh(node, cell);
			case "AVEDEV":
				// The four booleans configure the shared statistic handler per function. AVEDEV
				// passes all false, DEVSQ and similar names pass true, true, true, false, and
				// STDEVA-style names pass false, false, true, false.
				return EvaluateStatistic(node, cell, false, false, false, false);
			case "AVERAGE":
			case "AVERAGEA":
				return AverageValues(node, cell);
			case "AVERAGEIF":
			case "_xlfn.AVERAGEIF":
				// AVERAGEIF, COUNTIF and SUMIF share one handler with no selector, so the node
				// label is the only thing that tells them apart.
				return ConditionalFunction(node, cell);
			case "AVERAGEIFS":
			case "_xlfn.AVERAGEIFS":
				// The integer selects the aggregate inside the shared multi-criteria handler:
				// SUMIFS passes 0, AVERAGEIFS 1 and COUNTIFS 2.
				return MultiConditionalFunction(node, cell, 1);
			case "BESSELI":
			case "BESSELJ":
			case "BESSELK":
			case "BESSELY":
			case "BIN2DEC":
			case "BIN2HEX":
			case "BIN2OCT":
			case "DEC2BIN":
			case "DEC2HEX":
			case "DEC2OCT":
			case "BITAND":
			case "_xlfn.BITAND":
			case "BITOR":
			case "_xlfn.BITOR":
			case "BITXOR":
			case "_xlfn.BITXOR":
			case "BITLSHIFT":
			case "_xlfn.BITLSHIFT":
			case "BITRSHIFT":
			case "_xlfn.BITRSHIFT":
				return EvaluateFunction(node, cell);
			case "BETADIST":
				return BetaDistribution(node, cell);
			case "BETAINV":
				return BetaInverse(node, cell);
			case "BINOMDIST":
				return BinomialDistribution(node, cell);
			case "CELL":
				return GetCellInfo(node, cell);
			case "CEILING":
				return CeilingValue(node, cell);
			case "CHAR":
				return ConvertToChar(node, cell);
			case "CHIDIST":
				return ChiDistribution(node, cell);
			case "CHIINV":
				return ChiInverse(node, cell);
			case "CHITEST":
				// The integer differs per name: CHITEST and MMULT pass 2, while MDETERM and
				// MINVERSE pass 1.
				return EvaluateMatrixFunction(node, cell, 2);
			case "CHOOSE":
				return ChooseValue(node, cell);
			case "CLEAN":
				return CleanText(node, cell);
			case "CODE":
				return CharacterCode(node, cell);
			case "COLUMN":
			case "ROW":
				return RowOrColumnNumber(node, cell);
			case "COLUMNS":
			case "ROWS":
				return CountElements(node, cell);
			case "COMBIN":
				return EvaluateFunction(node, cell);
			case "COMPLEX":
				return EvaluateComplex(node, cell);
			case "CONCATENATE":
				return ConcatenateValues(node, cell);
			case "CONFIDENCE":
				return EvaluateFunction(node, cell);
			case "CONVERT":
				return EvaluateBase(node, cell);
			case "CORREL":
				return EvaluatePairwiseStatistic(node, cell);
			case "COS":
				return Cosine(node, cell);
			case "COSH":
				return Cosh(node, cell);
			case "COUNT":
				return SumArguments(node, cell);
			case "COUNTA":
				return SumReferences(node, cell);
			case "COUNTBLANK":
				return IsBlank(node, cell);
			case "COUNTIF":
				return ConditionalFunction(node, cell);
			case "COUNTIFS":
			case "_xlfn.COUNTIFS":
				return MultiConditionalFunction(node, cell, 2);
			case "COUPDAYBS":
			case "COUPDAYS":
			case "COUPDAYSNC":
			case "COUPNCD":
			case "COUPNUM":
			case "COUPPCD":
			case "CUMIPMT":
			case "CUMPRINC":
				return EvaluateFunction(node, cell);
			case "COVAR":
				return EvaluateBivariateStatistic(node, cell, 2);
			case "CRITBINOM":
				return EvaluateFunction(node, cell);
			case "DCOUNTA":
				// DCOUNTA is the only database name that passes true. The other ten D-functions
				// share the same handler with false.
				return EvaluateDatabaseFunction(node, cell, true);
			case "DAVERAGE":
			case "DCOUNT":
			case "DGET":
			case "DMAX":
			case "DMIN":
			case "DPRODUCT":
			case "DSTDEV":
			case "DSTDEVP":
			case "DSUM":
			case "DVAR":
			case "DVARP":
				return EvaluateDatabaseFunction(node, cell, false);
			case "DATEVALUE":
				return EvaluateDateValue(node, cell);
			case "DATEDIF":
				return EvaluateDateArithmetic(node, cell);
			case "DATE":
				return EvaluateThreeArgumentArrays(node, cell);
			case "DAY":
				// The integer picks the component: DAY 0, MONTH 1, YEAR 2, SECOND 3, MINUTE 4,
				// HOUR 5.
				return GetDatePart(node, cell, 0);
			case "_xlfn.DAYS":
			case "DAYS":
				return EvaluateFunction(node, cell);
			case "DAYS360":
				return EvaluateDayCountFraction(node, cell);
			case "DB":
				return EvaluateDepreciationByPeriod(node, cell);
			case "DEGREES":
			case "DELTA":
				return EvaluateFunction(node, cell);
			case "DEVSQ":
				return EvaluateStatistic(node, cell, true, true, true, false);
			case "DDB":
				return EvaluateDoubleDecliningBalance(node, cell);
			case "DISC":
				return EvaluateFunction(node, cell);
			case "DOLLAR":
			case "USDOLLAR":
				return FormatAsDollar(node, cell);
			case "DOLLARFR":
			case "DOLLARDE":
				return EvaluateFunction(node, cell);
			case "DURATION":
				return EvaluateFunction(node, cell);
			case "EDATE":
				// EDATE passes the node's own label, while WORKDAY and WORKDAY.INTL pass literal
				// names. The handler therefore receives the function name as a string.
				return AddWorkDays(node, cell, node.GetLabel());
			case "EFFECT":
				return EvaluateFunction(node, cell);
			case "EOMONTH":
				return EvaluateDate(node, cell);
			case "ERF":
			case "ERFC":
				return EvaluateFunction(node, cell);
			case "ERROR.TYPE":
				return EvaluateInformation(node, cell);
			case "EXACT":
				return EvaluateEquality(node, cell);
			case "EXP":
				return EvaluateExp(node, cell);
			case "EXPONDIST":
				return ExponentialDistribution(node, cell);
			case "EVEN":
				return EvaluateFunction(node, cell);
			case "FACT":
				return EvaluateFunction(node, cell);
			case "FACTDOUBLE":
				return EvaluateFunction(node, cell);
			case "FALSE":
				// Constant functions such as FALSE, TRUE, NA and PI return directly without
				// evaluating any child nodes.
				return false;
			case "FDIST":
				return FDistribution(node, cell);
			case "FREQUENCY":
				return LinearFit(node, cell);
			case "FIND":
				// In the text helpers the trailing boolean selects the byte-based "B" variant.
				// FIND/FINDB, LEN/LENB, MID/MIDB, SEARCH/SEARCHB and REPLACE/REPLACEB differ only
				// by that flag.
				return FindText(node, cell, false);
			case "FINDB":
				return FindText(node, cell, true);
			case "FINV":
				return FInverse(node, cell);
			case "FISHER":
			case "FISHERINV":
				return EvaluateFunction(node, cell);
			case "FIXED":
				return FormatFixed(node, cell);
			case "FLOOR":
				return FloorValue(node, cell);
			case "FORECAST":
				return DistributionValue(node, cell);
			case "FV":
				return FutureValue(node, cell);
			case "FVSCHEDULE":
				return EvaluateRankAgainstArray(node, cell);
			case "GAMMADIST":
				return GammaDistribution(node, cell);
			case "GAMMAINV":
				return GammaInverse(node, cell);
			case "GAMMALN":
				return EvaluateFunction(node, cell);
			case "GCD":
				return EvaluateMedianGcdLcm(node, cell);
			case "GETPIVOTDATA":
				return GetPivotData(node, cell);
			case "GEOMEAN":
				return GeometricMean(node, cell);
			case "GESTEP":
				return EvaluateFunction(node, cell);
			case "GROWTH":
				return GrowthTrend(node, cell);
			case "HARMEAN":
				return EvaluateStatistic(node, cell, true, true, true, false);
			case "HEX2BIN":
			case "HEX2DEC":
			case "HEX2OCT":
				// The integer is 1 for the single-operand engineering and complex names and 2 for
				// IMDIV and IMSUB.
				return EvaluateEngineeringFunction(node, cell, 1);
			case "HLOOKUP":
				// The lookup helpers receive this evaluator, so their static Calculate can
				// evaluate argument nodes back through it.
				return HorizontalLookup.Calculate(this, node, cell);
			case "HYPERLINK":
				return EvaluateHyperlink(node, cell);
			case "HYPGEOMDIST":
				return EvaluateFunction(node, cell);
			case "IF":
				return EvaluateIf(node, cell);
			case "IMABS":
			case "IMAGINARY":
			case "IMARGUMENT":
			case "IMCONJUGATE":
			case "IMCOS":
				return EvaluateEngineeringFunction(node, cell, 1);
			case "IMDIV":
				return EvaluateEngineeringFunction(node, cell, 2);
			case "IMEXP":
			case "IMLN":
			case "IMLOG10":
			case "IMLOG2":
			case "IMPOWER":
			case "IMREAL":
			case "IMSIN":
			case "IMSQRT":
				return EvaluateEngineeringFunction(node, cell, 1);
			case "IMSUB":
				return EvaluateEngineeringFunction(node, cell, 2);
			case "IMPRODUCT":
			case "IMSUM":
				// IMPRODUCT and IMSUM use a separate aggregate handler with 255 in the position
				// where the single and binary complex functions pass 1 or 2.
				return EvaluateComplexAggregate(node, cell, 255);
			case "INDEX":
				return EvaluateIndex(node, cell);
			case "INDIRECT":
				return EvaluateIndirect(node, cell);
			case "INT":
				return EvaluateSerialDate(node, cell);
			case "INTERCEPT":
				// INTERCEPT and SLOPE pass 2 to this overload, while REGRESSN calls an overload
				// without the integer.
				return EvaluateLinearRegression(node, cell, 2);
			case "INTRATE":
				return EvaluateFunction(node, cell);
			case "IPMT":
				return EvaluateSixArgumentFunction(node, cell);
			case "IRR":
				return EvaluatePercentRank(node, cell);
			case "ISERR":
				return EvaluateArrayValues(node, cell);
			case "ISEVEN":
				return EvaluateInformation(node, cell);
			case "ISERROR":
				return EvaluateIsError(node, cell);
			case "IFERROR":
			case "_xlfn.IFERROR":
			case "iferror":
				return EvaluateIfError(node, cell);
			case "ISNA":
				return EvaluateIsNA(node, cell);
			case "ISNONTEXT":
			case "ISLOGICAL":
				return EvaluateInformation(node, cell);
			case "ISNUMBER":
				return EvaluateIsNumber(node, cell);
			case "ISBLANK":
				return EvaluateIsBlank(node, cell);
			case "ISODD":
				return EvaluateInformation(node, cell);
			case "ISPMT":
				return EvaluateFunction(node, cell);
			case "ISREF":
				return EvaluateIsReference(node, cell);
			case "ISTEXT":
				return EvaluateInformation(node, cell);
			case "KURT":
				return EvaluateStatistic(node, cell, true, true, true, false);
			case "LARGE":
				// LARGE passes false and SMALL passes true to the shared ranked-value handler.
				return EvaluateRankedValue(node, cell, false);
			case "LCM":
				return EvaluateMedianGcdLcm(node, cell);
			case "LEFT":
				// The first flag selects the right-hand end (RIGHT true, LEFT false), and the
				// second selects the byte variant.
				return ExtractText(node, cell, false, false);
			case "LEFTB":
				return ExtractText(node, cell, false, true);
			case "LEN":
				return TextLength(node, cell, false);
			case "LENB":
				return TextLength(node, cell, true);
			case "LINEST":
				return EvaluateTrendPrediction(node, cell);
			case "LN":
				return EvaluateLn(node, cell);
			case "LOG":
				return EvaluateFunction(node, cell);
			case "LOG10":
				return EvaluateLog10(node, cell);
			case "LOGEST":
				return EvaluateExponentialGrowth(node, cell);
			case "LOGINV":
			case "LOGNORMDIST":
				return EvaluateFunction(node, cell);
			case "LOOKUP":
				return EvaluateLookup(node, cell);
			case "LOWER":
				// LOWER passes false and UPPER passes true.
				return CaseText(node, cell, false);
			case "MATCH":
				return EvaluateMatch(node, cell);
			case "MAX":
				return MaxValue(node, cell);
			case "MAXA":
				return MaxValueAll(node, cell);
			case "MCORRELS":
				return EvaluateMatrixConvert(node, cell);
			case "MDETERM":
				return EvaluateMatrixFunction(node, cell, 1);
			case "MDURATION":
				return EvaluateFunction(node, cell);
			case "MID":
				return MidText(node, cell, false);
			case "MIDB":
				return MidText(node, cell, true);
			case "MIN":
				return MinValue(node, cell);
			case "MINA":
				return MinValueAll(node, cell);
			case "MINVERSE":
				return EvaluateMatrixFunction(node, cell, 1);
			case "MIRR":
				return EvaluateBivariateStatistic(node, cell, 1);
			case "MMULT":
				return EvaluateMatrixFunction(node, cell, 2);
			case "MOD":
				return Modulo(node, cell);
			case "MODE":
				return ModeValue(node, cell);
			case "MONTH":
				return GetDatePart(node, cell, 1);
			case "MEDIAN":
				return EvaluateMedianGcdLcm(node, cell);
			case "MROUND":
				return RoundToMultiple(node, cell);
			case "MULTINOMIAL":
				return EvaluateStatistic(node, cell, true, true, true, false);
			case "N":
				return EvaluateInformation(node, cell);
			case "NA":
				return ErrorType.NA;
			case "NEGBINOMDIST":
				return EvaluateFunction(node, cell);
			case "NETWORKDAYS":
				return NetworkDays(node, cell);
			case "NETWORKDAYS.INTL":
				return NetworkDays(node, cell);
			case "NOT":
				return LogicalNot(node, cell);
			case "NOW":
				// The system clock is read on every evaluation, so NOW and TODAY change between
				// recalculations. TODAY carries only the date part.
				return DateTime.Now;
			case "NOMINAL":
				return EvaluateFunction(node, cell);
			case "NORMINV":
				return BinomialProbability(node, cell);
			case "NORMSINV":
				return FisherInverse(node, cell);
			case "NORMDIST":
				return ProbabilityDistribution(node, cell);
			case "NORMSDIST":
				return Fisher(node, cell);
			case "NPER":
				return ExtendedStatisticC(node, cell);
			case "NPV":
				return NetPresentValue(node, cell);
			case "OCT2BIN":
			case "OCT2DEC":
			case "OCT2HEX":
			case "ODD":
				return EvaluateFunction(node, cell);
			case "ODDFPRICE":
			case "ODDFYIELD":
			case "ODDLPRICE":
			case "ODDLYIELD":
				return EvaluateFunction(node, cell);
			case "OFFSET":
				return EvaluateOffset(node, cell);
			case "OR":
				return LogicalOr(node, cell);
			case "PEARSON":
				return EvaluateSumProduct(node, cell);
			case "PERCENTRANK":
				return EvaluateBivariateStatistic(node, cell, 1);
			case "PERCENTILE":
				return EvaluateCompareOperands(node, cell);
			case "PERMUT":
				return EvaluateFunction(node, cell);
			case "PI":
				return Math.PI;
			case "POISSON":
				return CumulativeDistribution(node, cell);
			case "POWER":
				return EvaluateArithmeticPair(node, cell);
			case "PRICE":
			case "PRICEDISC":
			case "PRICEMAT":
				return EvaluateFunction(node, cell);
			case "PROB":
				return EvaluateWeightedStatistic(node, cell);
			case "PRODUCT":
				return EvaluateProduct(node, cell);
			case "PROPER":
				return ProperCase(node, cell);
			case "PMT":
				return ExtendedStatisticB(node, cell);
			case "PPMT":
				return EvaluateDistributionFunction(node, cell);
			case "PV":
				return ExtendedStatisticA(node, cell);
			case "QUOTIENT":
				return EvaluateFunction(node, cell);
			case "QUARTILE":
				return EvaluateCompareOperandsStrict(node, cell);
			case "RADIANS":
				return EvaluateFunction(node, cell);
			case "RAND":
				// The Random instance is created once and then reused. Consecutive RAND calls draw
				// from one sequence instead of each building a new clock-seeded generator, which
				// could repeat values when created in quick succession.
				if (random == null)
				{
					random = new Random();
				}
				return random.NextDouble();
			case "RANDBETWEEN":
				return EvaluateFunction(node, cell);
			case "RANK":
				return EvaluateRankOfValue(node, cell);
			case "RATE":
				return EvaluateExtendedDistribution(node, cell);
			case "RECEIVED":
				return EvaluateFunction(node, cell);
			case "REGRESSN":
				return EvaluateLinearRegression(node, cell);
			case "REPLACE":
				return ReplaceText(node, cell, false);
			case "REPLACEB":
				return ReplaceText(node, cell, true);
			case "REPT":
				return RepeatText(node, cell);
			case "RIGHT":
				return ExtractText(node, cell, true, false);
			case "RIGHTB":
				return ExtractText(node, cell, true, true);
			case "ROMAN":
				return EvaluateFunction(node, cell);
			case "ROUND":
				// The integer sets the rounding direction: ROUND 0, ROUNDDOWN -1, ROUNDUP 1.
				return RoundValue(node, cell, 0);
			case "ROUNDDOWN":
				return RoundValue(node, cell, -1);
			case "ROUNDUP":
				return RoundValue(node, cell, 1);
			case "RSQ":
				return EvaluateSumOfSquaredProducts(node, cell);
			case "SEARCH":
				return SearchText(node, cell, false);
			case "SEARCHB":
				return SearchText(node, cell, true);
			case "SERIESSUM":
				return EvaluateFinancialSeries(node, cell);
			case "SIGN":
				return EvaluateSign(node, cell);
			case "SIN":
				return Sine(node, cell);
			case "SINH":
				return Sinh(node, cell);
			case "SKEW":
				return EvaluateStatistic(node, cell, true, true, true, false);
			case "SLN":
				return StraightLineDepreciation(node, cell);
			case "SLOPE":
				return EvaluateLinearRegression(node, cell, 2);
			case "SMALL":
				return EvaluateRankedValue(node, cell, true);
			case "SQRT":
				return EvaluateSqrt(node, cell);
			case "SQRTPI":
				return EvaluateFunction(node, cell);
			case "STANDARDIZE":
				return EvaluateFunction(node, cell);
			case "STDEV":
			case "STDEV.S":
			case "_xlfn.STDEV.S":
				return StandardDeviation(node, cell);
			case "STDEVA":
				return EvaluateStatistic(node, cell, false, false, true, false);
			case "STDEVP":
			case "STDEV.P":
			case "_xlfn.STDEV.P":
				return PopulationStandardDeviation(node, cell);
			case "STDEVPA":
				return EvaluateStatistic(node, cell, false, false, true, false);
			case "STEYX":
				return EvaluateBivariateStatistic(node, cell, 2);
			case "SUBSTITUTE":
				return EvaluateSubstitute(node, cell);
			case "SUBTOTAL":
				return EvaluateSubtotal(node, cell);
			case "SUM":
				return SumValues(node, cell);
			case "SUMIF":
				return ConditionalFunction(node, cell);
			case "SUMIFS":
			case "_xlfn.SUMIFS":
				return MultiConditionalFunction(node, cell, 0);
			case "SUMPRODUCT":
				return CombineArrays(node, cell);
			case "SUMSQ":
				return EvaluateStatistic(node, cell, true, true, true, false);
			case "SUMX2MY2":
			case "SUMX2PY2":
			case "SUMXMY2":
				return EvaluateBivariateStatistic(node, cell, 2);
			case "SYD":
				return SumOfYearsDigitsDepreciation(node, cell);
			case "T":
				return EvaluateText(node, cell);
			case "TBILLEQ":
			case "TBILLPRICE":
			case "TBILLYIELD":
				return EvaluateFunction(node, cell);
			case "TAN":
				return EvaluateTan(node, cell);
			case "TANH":
				return EvaluateTanh(node, cell);
			case "TDIST":
				return TDistribution(node, cell);
			case "TEXT":
				return FormatText(node, cell);
			case "TIME":
				return EvaluateTime(node, cell);
			case "TIMEVALUE":
				return EvaluateTimeValue(node, cell);
			case "TINV":
				return TInverse(node, cell);
			case "TRANSPOSE":
				return EvaluateMatrixTranspose(node, cell);
			case "TRIM":
				return TrimValues(node, cell);
			case "TRIMMEAN":
				return EvaluateBivariateStatistic(node, cell, 1);
			case "TREND":
				return Trend(node, cell);
			case "TRUE":
				return true;
			case "TRUNC":
				return EvaluateTruncate(node, cell);
			case "TTEST":
				return EvaluateTestStatistic(node, cell);
			case "TODAY":
				return DateTime.Today;
			case "TYPE":
				return EvaluateInformation(node, cell);
			case "SECOND":
				return GetDatePart(node, cell, 3);
			case "MINUTE":
				return GetDatePart(node, cell, 4);
			case "HOUR":
				return GetDatePart(node, cell, 5);
			case "UPPER":
				return CaseText(node, cell, true);
			case "VALUE":
				return NumericValue(node, cell);
			case "VAR":
				return EvaluateStatistic(node, cell, true, true, true, false);
			case "VARA":
				return EvaluateStatistic(node, cell, false, false, true, false);
			case "VARP":
				return EvaluateStatistic(node, cell, true, true, true, false);
			case "VARPA":
				return EvaluateStatistic(node, cell, false, false, true, false);
			case "VDB":
				return EvaluateSecurityPrice(node, cell);
			case "VLOOKUP":
				return VerticalLookup.Calculate(this, node, cell);
			case "WEEKDAY":
				return WeekDay(node, cell);
			case "WEEKNUM":
				return WeekNumber(node, cell);
			case "WORKDAY":
				return AddWorkDays(node, cell, "WORKDAY");
			case "WORKDAY.INTL":
				return AddWorkDays(node, cell, "WORKDAY.INTL");
			case "XIRR":
			case "XINTZINSFUSS":
				return CalculateXirr(node, cell);
			case "XNPV":
			case "XKAPITALWERT":
				return NetPresentValueSchedule(node, cell);
			case "YEAR":
				return GetDatePart(node, cell, 2);
			case "YIELD":
			case "YIELDDISC":
			case "YIELDMAT":
				return EvaluateFunction(node, cell);
			case "BRTEILJAHRE":
			case "YEARFRAC":
				return YearFraction(node, cell);
			case "WEIBULL":
				return EvaluateFunction(node, cell);
			case "ZTEST":
				return EvaluateBivariateStatistic(node, cell, 1);
			default:
				// This path covers any label not listed above. Its arguments are evaluated only
				// here, through CollectArguments, and the hook receives the label exactly as
				// parsed, prefix included.
				if (customFunction != null)
				{
					ArrayList arguments = new ArrayList();
					// The context list has a fixed order the hook can index: workbook, worksheet,
					// calling cell, argument formula texts, referenced areas. The cell is
					// dereferenced here, so this path needs a non-null cell.
					ArrayList context = new ArrayList();
					context.Add(workbook);
					context.Add(cell.ParentCells.GetWorksheet());
					context.Add(cell);
					ArrayList formulas = new ArrayList();
					ReferredAreaCollection referredAreaCollection = new ReferredAreaCollection(false);
					// This fills the three lists in step, one entry per argument, before the
					// context receives the two derived lists.
					CollectArguments(node, cell, arguments, formulas, referredAreaCollection);
					context.Add(formulas);
					context.Add(referredAreaCollection);
					object obj = customFunction.CalculateCustomFunction(node.GetLabel(), arguments, context);
					if (obj != null)
					{
						// A string result is first tried as error text. When it parses as an
						// error, the ErrorType is returned. Otherwise the original string falls
						// through unchanged to the final return.
						if (obj is string)
						{
							bool isError = false;
							ErrorType result = ErrorConverter.ParseError((string)obj, out isError);
							if (isError)
							{
								return result;
							}
						}
						else if (obj is int)
						{
							// An int result is widened to double so later arithmetic sees one
							// numeric type; for example, 5 becomes 5.0.
							obj = (double)(int)obj;
						}
						else if (obj is object[])
						{
							// A jagged object[][] also passes the object[] test through array
							// covariance, hence the inner check. Only a flat array is wrapped as a
							// single row, so {1, 2, 3} becomes {{1, 2, 3}}.
							if (!(obj is object[][]))
							{
								object[] array = new object[1];
								array[0] = obj;
								obj = array;
							}
						}
						else if (obj is Range)
						{
							Range range = (Range)obj;
							CellArea area = range.Area;
							// A Range result is resolved to cell values from its own worksheet and
							// area. The array-formula flag comes from the calling cell.
							obj = CalculateRange(node, range.Worksheet, cell, area.StartRow, area.EndRow, area.StartColumn, area.EndColumn, cell != null && cell.HasArrayFormula(), true);
						}
					}
					return obj;
				}
				// With no hook set, an unknown function name yields a name error.
				return ErrorType.Name;
			}
		}

		/// <summary>
		/// For each child this evaluates the value, renders its formula text relative to the
		/// calling cell and gathers the areas it refers to. The three lists stay index-aligned for
		/// the simple case, because a child that contributes no area still gets a null placeholder.
		/// A node with no children leaves all three lists empty.
		/// </summary>
		private void CollectArguments(FormulaNode node, Aspose.Cells.Cell cell, ArrayList values, ArrayList formulas, ReferredAreaCollection referredAreas)
		{
			if (node.GetChildren() == null)
			{
				return;
			}
			for (int i = 0; i < node.GetChildren().Count; i++)
			{
				FormulaNode child = (FormulaNode)node.GetChildren()[i];
				object obj = EvaluateNode(child, cell);
				// Error values are handed to the hook as their text form rather than as the
				// internal enum.
				if (obj != null && obj is ErrorType)
				{
					obj = ErrorConverter.ToErrorString((ErrorType)obj);
				}
				values.Add(obj);
				StringBuilder stringBuilder = new StringBuilder();
				// Passing the cell's row and column makes relative references render as seen from
				// the calling cell.
				workbook.Worksheets.GetFormulaParser().WriteFormula(stringBuilder, child, cell.Row, cell.Column, false);
				formulas.Add(stringBuilder.ToString());
				if (child.GetTokens() != null)
				{
					// The count is snapshotted so the code can tell whether GetPrecedents appended
					// anything. If nothing was appended, a null keeps this argument's slot.
					int count = referredAreas.Count;
					PrecedentResolver.GetPrecedents(child.GetTokens(), 0, child.GetTokens().Length - 1, cell.Row, cell.Column, workbook.Worksheets, cell.ParentCells, referredAreas, false, null, cell.ParentCells.GetWorksheet().Name);
					if (referredAreas.Count == count)
					{
						referredAreas.AddRaw(null);
					}
				}
				else
				{
					referredAreas.AddRaw(null);
				}
			}
		}

		/// <summary>
		/// TEXT requires exactly two arguments. Any other count, or none, throws an exception
		/// naming the sheet and cell. The first argument is reduced to a number, a DateTime or an
		/// early text result, and the second is then applied as a format using the workbook
		/// culture.
		/// </summary>
		private object FormatText(FormulaNode node, Aspose.Cells.Cell cell)
		{
			if (node.GetChildren() == null)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.ParentCells.GetWorksheet().Name + ":" + cell.GetCellName());
			}
			if (node.GetChildren().Count != 2)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.ParentCells.GetWorksheet().Name + ":" + cell.GetCellName());
			}
			FormulaNode child = (FormulaNode)node.GetChildren()[0];
			object obj = EvaluateNode(child, cell);
			if (obj == null)
			{
				// A missing first argument is formatted as zero, and an error in it is returned
				// unchanged.
				obj = 0.0;
			}
			else if (obj is ErrorType)
			{
				return obj;
			}
			bool isNumber = true;
			switch (Type.GetTypeCode(obj.GetType()))
			{
			case TypeCode.String:
			{
				string inputValue = (string)obj;
				// A string that parses as a number under the workbook culture is formatted as that
				// number. Text that does not parse is returned as-is without formatting.
				ParsedNumber parsed = NameResolver.ParseNumber(inputValue, workbook.Settings.GetCulture());
				if (parsed == null)
				{
					return inputValue;
				}
				obj = parsed.Value;
				// A string recognised as a date is marked non-numeric, so the date-pattern step
				// below does not convert it a second time.
				isNumber = parsed.GetValueType() != CellValueType.IsDateTime;
				break;
			}
			// Booleans bypass the format and become "TRUE" or "FALSE". Any type other than string,
			// boolean, DateTime or double returns its ToString text.
			case TypeCode.Boolean:
				if ((bool)obj)
				{
					return "TRUE";
				}
				return "FALSE";
			case TypeCode.DateTime:
				isNumber = false;
				break;
			case TypeCode.Double:
				break;
			default:
				return obj.ToString();
			}
			child = (FormulaNode)node.GetChildren()[1];
			object obj2 = EvaluateNode(child, cell);
			// The format argument is converted to text first, so a number used as the format
			// string is accepted. An error there is returned.
			obj2 = ValueConverter.GetStringValue(obj2);
			if (obj2 is ErrorType)
			{
				return obj2;
			}
			string text = (string)obj2;
			// A date-style format applied to a number turns the number into a date serial. "[h]"
			// gives whole elapsed hours truncated toward zero; for example, 1.75 becomes 42 and
			// 1.6 becomes 38. Otherwise a negative serial is a value error, and a non-negative one
			// becomes a DateTime under the workbook's 1904 setting.
			if (Regex.IsMatch(text, DateFormatPattern.Pattern, RegexOptions.IgnoreCase))
			{
				if (isNumber)
				{
					if (text == "[h]" || text == "[H]")
					{
						return (double)(int)((double)obj * 24.0);
					}
					if ((double)obj < 0.0)
					{
						return ErrorType.Value;
					}
					obj = CellsHelper.GetDateTimeFromDouble((double)obj, workbook.Settings.Date1904);
					isNumber = false;
				}
			}
			// Numbers and DateTimes both get their format string converted for the culture before
			// formatting. A DateTime produced by the step above is included.
			if (isNumber || obj is DateTime)
			{
				text = NameResolver.ConvertFormat(text, workbook.Settings.GetCulture(), true);
			}
			return NameResolver.Format(obj, text, workbook.Settings.GetCulture()).StringValue;
		}

		/// <summary>
		/// XIRR reads children 0 and 1 directly, so at least two arguments are needed. A third
		/// argument replaces the 0.1 starting rate only when it evaluates to a double. The guess is
		/// evaluated before the null checks below.
		/// </summary>
		private object CalculateXirr(FormulaNode node, Aspose.Cells.Cell cell)
		{
			object values = EvaluateNode((FormulaNode)node.GetChildren()[0], cell);
			object dates = EvaluateNode((FormulaNode)node.GetChildren()[1], cell);
			double trial = 0.1;
			if (node.GetChildren().Count == 3)
			{
				object guess = EvaluateNode((FormulaNode)node.GetChildren()[2], cell);
				if (guess != null && Type.GetTypeCode(guess.GetType()) == TypeCode.Double)
				{
					trial = (double)guess;
				}
			}
			// A null value or date argument gives #N/A.
			if (values == null || dates == null)
			{
				return ErrorType.NA;
			}
			if (values is Array)
			{
				if (dates is Array)
				{
					// Values are flattened row by row into one array. Its size comes from the row
					// count and the first row's length, which treats the input as rectangular.
					// With 3 columns, row 1 column 2 lands at index 1*3+2 = 5.
					Array rows = (Array)values;
					int rowCount = rows.Length;
					Array row = (Array)rows.GetValue(0);
					int columnCount = row.Length;
					double[] amounts = new double[rowCount * columnCount];
					double[] dateValues;
					int i;
					object value;
					for (i = 0; i < rowCount; i++)
					{
						row = (Array)rows.GetValue(i);
						for (int j = 0; j < columnCount; j++)
						{
							value = row.GetValue(j);
							if (value == null)
							{
								// Empty cells are skipped and keep the array's default of 0, so
								// they still occupy a slot. A DateTime amount is stored as its
								// serial number, and any other non-double type gives #VALUE!.
								continue;
							}
							switch (Type.GetTypeCode(value.GetType()))
							{
							case TypeCode.Double:
								amounts[i * columnCount + j] = (double)value;
								break;
							case TypeCode.DateTime:
								amounts[i * columnCount + j] = CellsHelper.GetDoubleFromDateTime((DateTime)value, workbook.Settings.Date1904);
								break;
							default:
								return ErrorType.Value;
							}
						}
					}
					rows = (Array)dates;
					// Dates must match the values in row count and first-row length. A mismatch
					// gives #NUM!.
					if (rows.Length != rowCount)
					{
						return ErrorType.Number;
					}
					row = (Array)rows.GetValue(0);
					if (row.Length != columnCount)
					{
						return ErrorType.Number;
					}
					dateValues = new double[amounts.Length];
					for (i = 0; i < rowCount; i++)
					{
						row = (Array)rows.GetValue(i);
						for (int j = 0; j < columnCount; j++)
						{
							value = row.GetValue(j);
							// Each date is normalised under the workbook's 1904 setting. An error
							// there becomes #VALUE!, and otherwise the result is stored at the
							// same flattened index as its amount.
							value = ValueConverter.NormalizeValue(value, workbook.Settings.Date1904);
							if (value is ErrorType)
							{
								return ErrorType.Value;
							}
							dateValues[i * columnCount + j] = (double)value;
						}
					}
					return new MatrixCalculator().Calculate(amounts, dateValues, trial);
				}
				// An array of values with a non-array dates argument returns the dates error if
				// there is one, or #NUM! otherwise.
				return (!(dates is ErrorType)) ? ErrorType.Number : dates;
			}
			// A non-array values argument returns its own error if it has one. Otherwise the
			// result is #NUM! when dates is an array and #N/A when it is not.
			if (values is ErrorType)
			{
				return values;
			}
			if (dates is Array)
			{
				return ErrorType.Number;
			}
			return ErrorType.NA;
		}
	}
}

/*
 * Turns a function-call node into a value by matching its name against a fixed list of worksheet
 * functions and calling the routine for that name, with the cell being computed passed along as
 * context. Many names share one routine, and some calls add a flag or small integer that differs
 * between those names. Names that are not listed go to an optional custom-function hook. For the
 * hook, each argument is evaluated, error values are turned into their error strings, and the
 * argument's formula text and its single referred area are recorded in lists kept in step with the
 * children. The hook's result is then normalized. The TEXT routine at the end coerces its first
 * argument to a number or date, reads the format, and turns a number into a date when the format
 * looks like a date pattern before formatting with the workbook culture.
 */
namespace App.Formulas {
    using System;
    using System.Collections;
    using System.Text;
    using System.Text.RegularExpressions;
    using Aspose.Cells;
    using App.Formatting.Tokens;

internal partial class FormulaEvaluator
{
    /// <summary>
    /// Returns the value of a function-call node, evaluated relative to cell. Each routine is
    /// chosen only by the node's label, and the same node and cell are forwarded. When several
    /// labels reach one routine, only the node tells them apart, so the routine can read the label
    /// itself. Results are plain objects: doubles, booleans, strings, DateTime values, arrays or
    /// ErrorType values, with errors returned rather than thrown.
    /// </summary>
    private object EvaluateFunction(FormulaNode node, Cell cell)
    {
        // The label is matched as an exact, case-sensitive string. Forms with the _xlfn. prefix
        // are listed beside their plain spellings so both reach the same routine. A spelling not
        // listed here falls through to the custom-function branch.
        switch (node.GetLabel())
        {
            case "ABS":
                return this.EvaluateAbs(node, cell);

            case "ACCRINT":
            case "ACCRINTM":
                return this.EvaluateAccruedInterest(node, cell);

            case "ACOS":
                return this.EvaluateArcCosine(node, cell);

            case "ACOSH":
                return this.EvaluateAcosh(node, cell);

            case "ADDRESS":
                return this.BuildAddress(node, cell);

            case "AMORDEGRC":
            case "AMORLINC":
                // AMORDEGRC, AMORLINC and the long list of financial and engineering names below
                // all share EvaluateAnalysisFunction. That routine gets the whole node and so can
                // branch on its label.
                return this.EvaluateAnalysisFunction(node, cell);

            case "AND":
                return this.EvaluateAnd(node, cell);

            case "AREAS":
                return this.ReferenceCountOrValue(node, cell);

            case "ASIN":
                return this.EvaluateArcSine(node, cell);

            case "ASINH":
                return this.EvaluateAsinh(node, cell);

            case "ATAN":
                return this.EvaluateAtan(node, cell);

            case "ATAN2":
                return this.EvaluateAtan2(node, cell);

            case "ATANH":
                return this.EvaluateAtanh(node, cell);

            case "AVEDEV":
                // The four booleans passed to EvaluateDescriptiveStatistic differ by function:
                // AVEDEV passes all false, DEVSQ and several others pass true, true, true, false,
                // and STDEVA, STDEVPA, VARA and VARPA pass false, false, true, false. Changing a
                // pattern changes how that routine treats the name.
                return this.EvaluateDescriptiveStatistic(node, cell, false, false, false, false);

            case "AVERAGE":
            case "AVERAGEA":
                return this.EvaluateAverage(node, cell);

            case "AVERAGEIF":
            case "_xlfn.AVERAGEIF":
                // AVERAGEIF, COUNTIF and SUMIF all call ConditionalAggregate with the same
                // arguments, so only the label in the node separates them.
                return this.ConditionalAggregate(node, cell);

            case "AVERAGEIFS":
            case "_xlfn.AVERAGEIFS":
                return this.AverageIfs(node, cell);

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
                return this.EvaluateAnalysisFunction(node, cell);

            case "BETADIST":
                return this.EvaluateTypeAnnuity(node, cell);

            case "BETAINV":
                return this.EvaluatePaymentSchedule(node, cell);

            case "BINOMDIST":
                return this.InterestPaymentPeriod(node, cell);

            case "CELL":
                return this.EvaluateCellInfo(node, cell);

            case "CEILING":
                return this.EvaluateCeiling(node, cell);

            case "CHAR":
                return this.EvaluateChar(node, cell);

            case "CHIDIST":
                return this.EvaluateDualNumericPair(node, cell);

            case "CHIINV":
                return this.EvaluateDualNumericRatio(node, cell);

            case "CHITEST":
                // The integer given to EvaluateMatrixByName is 2 for CHITEST and MMULT and 1 for
                // MDETERM and MINVERSE. EvaluateArrayStatistic below likewise gets 1 or 2
                // depending on the function.
                return this.EvaluateMatrixByName(node, cell, 2);

            case "CHOOSE":
                return this.EvaluateChoose(node, cell);

            case "CLEAN":
                return this.EvaluateNumericTransform(node, cell);

            case "CODE":
                return this.EvaluateCharacterCode(node, cell);

            case "COLUMN":
            case "ROW":
                return this.GetRowOrColumnNumber(node, cell);

            case "COLUMNS":
            case "ROWS":
                return this.CountRowsOrColumns(node, cell);

            case "COMBIN":
                return this.EvaluateAnalysisFunction(node, cell);

            case "COMPLEX":
                return this.EvaluateComplex(node, cell);

            case "CONCATENATE":
                return this.ConcatenateValues(node, cell);

            case "CONFIDENCE":
                return this.EvaluateAnalysisFunction(node, cell);

            case "CONVERT":
                return this.EvaluateConvert(node, cell);

            case "CORREL":
                return this.EvaluateDeviationPair(node, cell);

            case "COS":
                return this.EvaluateCosine(node, cell);

            case "COSH":
                return this.EvaluateHyperbolicCosine(node, cell);

            case "COUNT":
                return this.CountValues(node, cell);

            case "COUNTA":
                return this.CountMatchingValues(node, cell);

            case "COUNTBLANK":
                return this.EvaluateIsBlank(node, cell);

            case "COUNTIF":
                return this.ConditionalAggregate(node, cell);

            case "COUNTIFS":
            case "_xlfn.COUNTIFS":
                return this.CountIfs(node, cell);

            case "COUPDAYBS":
            case "COUPDAYS":
            case "COUPDAYSNC":
            case "COUPNCD":
            case "COUPNUM":
            case "COUPPCD":
            case "CUMIPMT":
            case "CUMPRINC":
                return this.EvaluateAnalysisFunction(node, cell);

            case "COVAR":
                return this.EvaluateArrayStatistic(node, cell, 2);

            case "CRITBINOM":
                return this.EvaluateAnalysisFunction(node, cell);

            case "DCOUNTA":
                // DCOUNTA is the only database function that passes true. Every other D-function
                // listed next passes false and is told apart by its label.
                return this.EvaluateDatabaseFunction(node, cell, true);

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
                return this.EvaluateDatabaseFunction(node, cell, false);

            case "DATEVALUE":
                return this.DateValue(node, cell);

            case "DATEDIF":
                return this.FormatText(node, cell);

            case "DATE":
                return this.EvaluateIf(node, cell);

            case "DAY":
                // DAY, MONTH, YEAR, SECOND, MINUTE and HOUR share EvaluateUnitArray with the
                // selectors 0, 1, 2, 3, 4 and 5 in that order. YEAR's case sits near the end of
                // the switch but still uses 2.
                return this.EvaluateUnitArray(node, cell, 0);

            case "MONTH":
                return this.EvaluateUnitArray(node, cell, 1);

            case "DAYS":
            case "_xlfn.DAYS":
                return this.EvaluateAnalysisFunction(node, cell);

            case "DAYS360":
                return this.EvaluateBinaryFunction(node, cell);

            case "DB":
                return this.EvaluateDepreciation(node, cell);

            case "DEGREES":
            case "DELTA":
                return this.EvaluateAnalysisFunction(node, cell);

            case "DEVSQ":
                return this.EvaluateDescriptiveStatistic(node, cell, true, true, true, false);

            case "DDB":
                return this.EvaluateDdb(node, cell);

            case "DISC":
                return this.EvaluateAnalysisFunction(node, cell);

            case "DOLLAR":
            case "USDOLLAR":
                return this.FormatDollar(node, cell);

            case "DOLLARFR":
            case "DOLLARDE":
                return this.EvaluateAnalysisFunction(node, cell);

            case "DURATION":
                return this.EvaluateAnalysisFunction(node, cell);

            case "EDATE":
                // EDATE passes its own label, while WORKDAY and both spellings of WORKDAY.INTL
                // pass fixed strings. So EdateOrWorkday always sees WORKDAY.INTL without the
                // _xlfn. prefix.
                return this.EdateOrWorkday(node, cell, node.GetLabel());

            case "EFFECT":
                return this.EvaluateAnalysisFunction(node, cell);

            case "EOMONTH":
                return this.EvaluateEdate(node, cell);

            case "ERF":
            case "ERFC":
                return this.EvaluateAnalysisFunction(node, cell);

            case "ERROR.TYPE":
                return this.EvaluateIsFunction(node, cell);

            case "EXACT":
                return this.EvaluateEqual(node, cell);

            case "EXP":
                return this.EvaluateExp(node, cell);

            case "EXPONDIST":
                return this.EvaluateRateInvestment(node, cell);

            case "EVEN":
                return this.EvaluateAnalysisFunction(node, cell);

            case "FACT":
                return this.EvaluateAnalysisFunction(node, cell);

            case "FACTDOUBLE":
                return this.EvaluateAnalysisFunction(node, cell);

            case "FALSE":
                // FALSE, TRUE, NA and PI return constants without evaluating any children. NA
                // yields the ErrorType.NA value rather than throwing.
                return false;

            case "FDIST":
                return this.EvaluateThreeArgRounding(node, cell);

            case "FREQUENCY":
                return this.LeastSquaresFit(node, cell);

            case "FIND":
                // FIND and FINDB differ only in the flag, which is true for the B variant. SEARCH,
                // MID, LEN and REPLACE follow the same pattern.
                return this.EvaluateFind(node, cell, false);

            case "FINDB":
                return this.EvaluateFind(node, cell, true);

            case "FINV":
                return this.EvaluateThreeArgScaling(node, cell);

            case "FISHER":
            case "FISHERINV":
                return this.EvaluateAnalysisFunction(node, cell);

            case "FIXED":
                return this.Fixed(node, cell);

            case "FLOOR":
                return this.Mod(node, cell);

            case "FORECAST":
                return this.ProbabilityDistribution(node, cell);

            case "FV":
                return this.EvaluateDepreciation2(node, cell);

            case "FVSCHEDULE":
                return this.EvaluateScalarWithArray(node, cell);

            case "GAMMADIST":
                return this.EvaluateAnnuity(node, cell);

            case "GAMMAINV":
                return this.StraightLineDepreciation(node, cell);

            case "GAMMALN":
                return this.EvaluateAnalysisFunction(node, cell);

            case "GCD":
                return this.EvaluateStatisticsByName(node, cell);

            case "GETPIVOTDATA":
                return this.EvaluatePivotData(node, cell);

            case "GEOMEAN":
                return this.GeometricMean(node, cell);

            case "GESTEP":
                return this.EvaluateAnalysisFunction(node, cell);

            case "GROWTH":
                return this.GrowthTrend(node, cell);

            case "HARMEAN":
                return this.EvaluateDescriptiveStatistic(node, cell, true, true, true, false);

            case "HEX2BIN":
            case "HEX2DEC":
            case "HEX2OCT":
                return this.EvaluateEngineeringFunction(node, cell, 1);

            case "HLOOKUP":
                // HLOOKUP and VLOOKUP go to separate static helpers that receive this evaluator,
                // so they can call back into it for argument evaluation.
                return HlookupFunction.Evaluate(this, node, cell);

            case "HYPERLINK":
                return this.EvaluateTextOrDefault(node, cell);

            case "HYPGEOMDIST":
                return this.EvaluateAnalysisFunction(node, cell);

            case "IF":
                return this.EvaluateIf2(node, cell);

            case "IMABS":
            case "IMAGINARY":
            case "IMARGUMENT":
            case "IMCONJUGATE":
            case "IMCOS":
                // The integer given to EvaluateEngineeringFunction is 2 only for IMDIV and IMSUB.
                // HEX2 names and the other IM names pass 1.
                return this.EvaluateEngineeringFunction(node, cell, 1);

            case "IMDIV":
                return this.EvaluateEngineeringFunction(node, cell, 2);

            case "IMEXP":
            case "IMLN":
            case "IMLOG10":
            case "IMLOG2":
            case "IMPOWER":
            case "IMREAL":
            case "IMSIN":
            case "IMSQRT":
                return this.EvaluateEngineeringFunction(node, cell, 1);

            case "IMSUB":
                return this.EvaluateEngineeringFunction(node, cell, 2);

            case "IMPRODUCT":
            case "IMSUM":
                // IMPRODUCT and IMSUM pass 0xff to EvaluateComplexAggregate, unlike the 1 or 2
                // used by the engineering calls above.
                return this.EvaluateComplexAggregate(node, cell, 0xff);

            case "INDEX":
                return this.EvaluateStatistic(node, cell);

            case "INDIRECT":
                return this.EvaluateConditional(node, cell);

            case "INT":
                return this.EvaluateDateValue(node, cell);

            case "INTERCEPT":
                return this.EvaluateArrayStatistic(node, cell, 2);

            case "INTRATE":
                return this.EvaluateAnalysisFunction(node, cell);

            case "IPMT":
                return this.EvaluateFinancialSeries(node, cell);

            case "IRR":
                return this.ComputeTrimmedMean(node, cell);

            case "ISERR":
                return this.ToValueArray(node, cell);

            case "ISEVEN":
            case "ISLOGICAL":
                return this.EvaluateIsFunction(node, cell);

            case "ISERROR":
                return this.ToLogicalValue(node, cell);

            case "IFERROR":
            case "_xlfn.IFERROR":
                return this.IfError(node, cell);

            case "ISNA":
                return this.IsNa(node, cell);

            case "ISNONTEXT":
                return this.EvaluateIsFunction(node, cell);

            case "ISNUMBER":
                return this.IsNumber(node, cell);

            case "ISBLANK":
                return this.IsBlank(node, cell);

            case "ISODD":
                return this.EvaluateIsFunction(node, cell);

            case "ISPMT":
                return this.EvaluateAnalysisFunction(node, cell);

            case "ISREF":
                return this.IsReference(node, cell);

            case "ISTEXT":
                return this.EvaluateIsFunction(node, cell);

            case "KURT":
                return this.EvaluateDescriptiveStatistic(node, cell, true, true, true, false);

            case "LARGE":
                // LARGE passes false and SMALL passes true to the same routine, so that flag alone
                // picks the direction.
                return this.EvaluateBinaryOperationWithMode(node, cell, false);

            case "LCM":
                return this.EvaluateStatisticsByName(node, cell);

            case "LEFT":
                // The first flag is true for RIGHT and RIGHTB, and the second is true for the B
                // variants. LEFT is false, false and RIGHTB is true, true.
                return this.EvaluateLeft(node, cell, false, false);

            case "LEFTB":
                return this.EvaluateLeft(node, cell, false, true);

            case "LEN":
                return this.EvaluateLength(node, cell, false);

            case "LENB":
                return this.EvaluateLength(node, cell, true);

            case "LINEST":
                return this.EvaluateTrend(node, cell);

            case "LN":
                return this.EvaluateLn(node, cell);

            case "LOG":
                return this.EvaluateAnalysisFunction(node, cell);

            case "LOG10":
                return this.EvaluateLog10(node, cell);

            case "LOGEST":
                return this.EvaluateExponentialRegression(node, cell);

            case "LOGINV":
            case "LOGNORMDIST":
                return this.EvaluateAnalysisFunction(node, cell);

            case "LOOKUP":
                return this.EvaluateLookup(node, cell);

            case "LOWER":
                // LOWER passes false and UPPER passes true to EvaluateCaseConversion.
                return this.EvaluateCaseConversion(node, cell, false);

            case "MATCH":
                return this.EvaluateWithHelper(node, cell);

            case "MAX":
                return this.EvaluateMaximum(node, cell);

            case "MAXA":
                return this.EvaluateMaximumWithText(node, cell);

            case "MCORRELS":
                return this.EvaluateTransposedMatrix(node, cell);

            case "MDETERM":
                return this.EvaluateMatrixByName(node, cell, 1);

            case "MDURATION":
                return this.EvaluateAnalysisFunction(node, cell);

            case "MID":
                return this.EvaluateMid(node, cell, false);

            case "MIDB":
                return this.EvaluateMid(node, cell, true);

            case "MIN":
                return this.EvaluateMinimum(node, cell);

            case "MINA":
                return this.EvaluateMin(node, cell);

            case "MINVERSE":
                return this.EvaluateMatrixByName(node, cell, 1);

            case "MIRR":
                return this.EvaluateArrayStatistic(node, cell, 1);

            case "MMULT":
                return this.EvaluateMatrixByName(node, cell, 2);

            case "MOD":
                return this.EvaluateBinaryOperator(node, cell);

            case "MODE":
                return this.EvaluateDirectCalculation(node, cell);

            case "MEDIAN":
                return this.EvaluateStatisticsByName(node, cell);

            case "MROUND":
                return this.EvaluateMround(node, cell);

            case "MULTINOMIAL":
                return this.EvaluateDescriptiveStatistic(node, cell, true, true, true, false);

            case "N":
                return this.EvaluateIsFunction(node, cell);

            case "NA":
                return ErrorType.NA;

            case "NEGBINOMDIST":
                return this.EvaluateAnalysisFunction(node, cell);

            case "NETWORKDAYS":
            case "NETWORKDAYS.INTL":
            case "_xlfn.NETWORKDAYS.INTL":
                return this.NetworkDays(node, cell);

            case "NOT":
                return this.LogicalNot(node, cell);

            case "NOW":
                // NOW and TODAY read the local clock on every evaluation, so their values change
                // between recalculations. DateTime.Today carries a time of midnight.
                return DateTime.Now;

            case "NOMINAL":
                return this.EvaluateAnalysisFunction(node, cell);

            case "NORMINV":
                return this.BinomialDistribution(node, cell);

            case "NORMSINV":
                return this.ErrorFunctionComplement(node, cell);

            case "NORMDIST":
                return this.BetaDistribution(node, cell);

            case "NORMSDIST":
                return this.ErrorFunction(node, cell);

            case "NPER":
                return this.EvaluateFiveNumbersUnchecked(node, cell);

            case "NPV":
                return this.NetPresentValue(node, cell);

            case "OCT2BIN":
            case "OCT2DEC":
            case "OCT2HEX":
            case "ODD":
                return this.EvaluateAnalysisFunction(node, cell);

            case "ODDFPRICE":
            case "ODDFYIELD":
            case "ODDLPRICE":
            case "ODDLYIELD":
                return this.EvaluateAnalysisFunction(node, cell);

            case "OFFSET":
                return this.EvaluateOffsetReference(node, cell);

            case "OR":
                return this.EvaluateLogicalAnd(node, cell);

            case "PEARSON":
                return this.EvaluateSumOfProducts(node, cell);

            case "PERCENTRANK":
                return this.EvaluateArrayStatistic(node, cell, 1);

            case "PERCENTILE":
                return this.EvaluateComparisonEqual(node, cell);

            case "PERMUT":
                return this.EvaluateAnalysisFunction(node, cell);

            case "PI":
                return Math.PI;

            case "POISSON":
                return this.NegativeBinomialDistribution(node, cell);

            case "POWER":
                return this.EvaluateAddition(node, cell);

            case "PRICE":
            case "PRICEDISC":
            case "PRICEMAT":
                return this.EvaluateAnalysisFunction(node, cell);

            case "PROB":
                return this.EvaluateProbabilityRange(node, cell);

            case "PRODUCT":
                return this.EvaluateProduct(node, cell);

            case "PROPER":
                return this.EvaluateTextFromArgument(node, cell);

            case "PMT":
                return this.EvaluateFiveNumbers(node, cell);

            case "PPMT":
                return this.EvaluateDistributionValue(node, cell);

            case "PV":
                return this.ArrayStatistic(node, cell);

            case "QUOTIENT":
                return this.EvaluateAnalysisFunction(node, cell);

            case "QUARTILE":
                return this.EvaluateComparisonLessThan(node, cell);

            case "RADIANS":
                return this.EvaluateAnalysisFunction(node, cell);

            case "RAND":
                // The generator is created on first use and kept in the field, so later RAND calls
                // on this evaluator draw from one sequence rather than each building a new
                // generator. NextDouble returns a value at least 0 and below 1.
                if (this.random == null)
                {
                    this.random = new Random();
                }
                return this.random.NextDouble();

            case "RANDBETWEEN":
                return this.EvaluateAnalysisFunction(node, cell);

            case "RANK":
                return this.EvaluateRank(node, cell);

            case "RATE":
                return this.EvaluateDistributionWithShape(node, cell);

            case "RECEIVED":
                return this.EvaluateAnalysisFunction(node, cell);

            case "REGRESSN":
                return this.EvaluateLinearRegression(node, cell);

            case "REPLACE":
                return this.EvaluateReplace(node, cell, false);

            case "REPLACEB":
                return this.EvaluateReplace(node, cell, true);

            case "REPT":
                return this.EvaluateRepeatText(node, cell);

            case "RIGHT":
                return this.EvaluateLeft(node, cell, true, false);

            case "RIGHTB":
                return this.EvaluateLeft(node, cell, true, true);

            case "ROMAN":
                return this.EvaluateAnalysisFunction(node, cell);

            case "ROUND":
                // ROUND, ROUNDDOWN and ROUNDUP share one routine with the mode values 0, -1 and 1
                // respectively.
                return this.EvaluateLookupByMode(node, cell, 0);

            case "ROUNDDOWN":
                return this.EvaluateLookupByMode(node, cell, -1);

            case "ROUNDUP":
                return this.EvaluateLookupByMode(node, cell, 1);

            case "RSQ":
                return this.EvaluateSumOfSquaredDifferences(node, cell);

            case "SEARCH":
                return this.EvaluateSearch(node, cell, false);

            case "SEARCHB":
                return this.EvaluateSearch(node, cell, true);

            case "SERIESSUM":
                return this.EvaluateNpv(node, cell);

            case "SIGN":
                return this.EvaluateSign(node, cell);

            case "SIN":
                return this.EvaluateSine(node, cell);

            case "SINH":
                return this.EvaluateHyperbolicSine(node, cell);

            case "SKEW":
                return this.EvaluateDescriptiveStatistic(node, cell, true, true, true, false);

            case "SLN":
                return this.EvaluateStandardize(node, cell);

            case "SLOPE":
                return this.EvaluateArrayStatistic(node, cell, 2);

            case "SMALL":
                return this.EvaluateBinaryOperationWithMode(node, cell, true);

            case "SQRT":
                return this.EvaluateSqrt(node, cell);

            case "SQRTPI":
                return this.EvaluateAnalysisFunction(node, cell);

            case "STANDARDIZE":
                return this.EvaluateAnalysisFunction(node, cell);

            case "STDEV":
                return this.SampleStandardDeviation(node, cell);

            case "STDEVA":
                return this.EvaluateDescriptiveStatistic(node, cell, false, false, true, false);

            case "STDEVP":
                return this.PopulationStandardDeviation(node, cell);

            case "STDEVPA":
                return this.EvaluateDescriptiveStatistic(node, cell, false, false, true, false);

            case "STEYX":
                return this.EvaluateArrayStatistic(node, cell, 2);

            case "SUBSTITUTE":
                return this.EvaluateSubstitute(node, cell);

            case "SUBTOTAL":
                return this.EvaluateSubtotal(node, cell);

            case "SUM":
                return this.SumVisible(node, cell);

            case "SUMIF":
                return this.ConditionalAggregate(node, cell);

            case "SUMIFS":
            case "_xlfn.SUMIFS":
                return this.SumIfs(node, cell);

            case "SUMPRODUCT":
                return this.SumValues(node, cell);

            case "SUMSQ":
                return this.EvaluateDescriptiveStatistic(node, cell, true, true, true, false);

            case "SUMX2MY2":
            case "SUMX2PY2":
            case "SUMXMY2":
                return this.EvaluateArrayStatistic(node, cell, 2);

            case "SYD":
                return this.EvaluateSyd(node, cell);

            case "T":
                return this.EvaluateText(node, cell);

            case "TBILLEQ":
            case "TBILLPRICE":
            case "TBILLYIELD":
                return this.EvaluateAnalysisFunction(node, cell);

            case "TAN":
                return this.EvaluateTan(node, cell);

            case "TANH":
                return this.EvaluateTanh(node, cell);

            case "TDIST":
                return this.EvaluateThreeArgNumeric(node, cell);

            case "TEXT":
                return this.FormatText2(node, cell);

            case "TIME":
                return this.EvaluateTime(node, cell);

            case "TIMEVALUE":
                return this.TimeValue(node, cell);

            case "TINV":
                return this.EvaluateTwoArgNumeric(node, cell);

            case "TRANSPOSE":
                return this.EvaluateTransposeArray(node, cell);

            case "TRIM":
                return this.EvaluateTrim(node, cell);

            case "TRIMMEAN":
                return this.EvaluateArrayStatistic(node, cell, 1);

            case "TREND":
                return this.EvaluateLinearFit(node, cell);

            case "TRUE":
                return true;

            case "TRUNC":
                return this.EvaluateTruncate(node, cell);

            case "TTEST":
                return this.EvaluateTypedDistribution(node, cell);

            case "TODAY":
                return DateTime.Today;

            case "TYPE":
                return this.EvaluateIsFunction(node, cell);

            case "SECOND":
                return this.EvaluateUnitArray(node, cell, 3);

            case "MINUTE":
                return this.EvaluateUnitArray(node, cell, 4);

            case "HOUR":
                return this.EvaluateUnitArray(node, cell, 5);

            case "UPPER":
                return this.EvaluateCaseConversion(node, cell, true);

            case "VALUE":
                return this.EvaluateNumberCoercion(node, cell);

            case "VAR":
                return this.EvaluateDescriptiveStatistic(node, cell, true, true, true, false);

            case "VARA":
                return this.EvaluateDescriptiveStatistic(node, cell, false, false, true, false);

            case "VARP":
                return this.EvaluateDescriptiveStatistic(node, cell, true, true, true, false);

            case "VARPA":
                return this.EvaluateDescriptiveStatistic(node, cell, false, false, true, false);

            case "VDB":
                return this.EvaluateCouponFinance(node, cell);

            case "VLOOKUP":
                return VlookupFunction.Evaluate(this, node, cell);

            case "WEEKDAY":
                return this.Weekday(node, cell);

            case "WEEKNUM":
                return this.WeekNum(node, cell);

            case "WORKDAY":
                return this.EdateOrWorkday(node, cell, "WORKDAY");

            case "WORKDAY.INTL":
            case "_xlfn.WORKDAY.INTL":
                return this.EdateOrWorkday(node, cell, "WORKDAY.INTL");

            case "XIRR":
            // Each pair of labels here, and BRTEILJAHRE with YEARFRAC below, reaches the same
            // routine with identical arguments.
            case "XINTZINSFUSS":
                return this.ComputeArrayResult(node, cell);

            case "XNPV":
            case "XKAPITALWERT":
                return this.EvaluateCumulativeSchedule(node, cell);

            case "YEAR":
                return this.EvaluateUnitArray(node, cell, 2);

            case "YIELD":
            case "YIELDDISC":
            case "YIELDMAT":
                return this.EvaluateAnalysisFunction(node, cell);

            case "BRTEILJAHRE":
            case "YEARFRAC":
                return this.YearFraction(node, cell);

            case "WEIBULL":
                return this.EvaluateAnalysisFunction(node, cell);

            case "ZTEST":
                return this.EvaluateArrayStatistic(node, cell, 1);

            default:
            {
                // With no custom-function hook set, an unlisted name evaluates to the
                // ErrorType.Name error value instead of throwing.
                if (this.customFunction == null)
                {
                    return ErrorType.Name;
                }
                // The data list passed to the hook holds, by position, the workbook, the cell's
                // worksheet, the cell, the argument texts and the referred areas. Reordering the
                // Add calls changes what each index holds.
                ArrayList arguments = new ArrayList();
                ArrayList data = new ArrayList();
                data.Add(this.Workbook);
                // The custom branch reads the worksheet through cell, so it dereferences cell
                // before any argument is evaluated.
                data.Add(cell.cells.GetWorksheet());
                data.Add(cell);
                ArrayList argumentTexts = new ArrayList();
                ReferredAreaCollection referredAreas = new ReferredAreaCollection();
                // Fills arguments, argumentTexts and referredAreas with one entry per child node.
                // Index i in each list describes the same argument.
                this.CollectArguments(node, cell, arguments, argumentTexts, referredAreas);
                data.Add(argumentTexts);
                data.Add(referredAreas);
                // The hook is given the function's label, so one hook can serve many names.
                // Whatever it returns is normalized by type below.
                object result = this.customFunction.CalculateCustomFunction(node.GetLabel(), arguments, data);
                // A null result skips all conversions and is returned as null. Doubles, booleans
                // and other types not tested below also pass through unchanged.
                if (result != null)
                {
                    if (result is string)
                    {
                        bool isError;
                        // A string the converter recognizes as error text is returned as the
                        // matching ErrorType, so it behaves like a built-in error. Any other
                        // string is returned as plain text.
                        ErrorType errorType = ErrorConverter.ParseError((string) result, out isError);
                        if (isError)
                        {
                            return errorType;
                        }
                    }
                    else if (result is int)
                    {
                        // An int is widened to double so callers see the same numeric type as
                        // built-in functions return; 3 becomes 3.0.
                        result = (double)((int)result);
                    }
                    else if (result is object[])
                    {
                        // An object[][] is also an object[] because of array covariance, so this
                        // inner test is what separates jagged results. A flat result such as {1,
                        // 2, 3} is wrapped into {{1, 2, 3}}, a single row.
                        if (!(result is object[][]))
                        {
                            object[] objArray = new object[1];
                            objArray[0] = result;
                            result = objArray;
                        }
                    }
                    else if (result is Range)
                    {
                        Range range = (Range) result;
                        CellArea area = range.Area;
                        // A Range result is replaced by its computed values. The area's bounds are
                        // given in the order start row, end row, start column, end column, and the
                        // array-formula flag is false when cell is null.
                        result = this.CalculateRange(node, range.Worksheet, cell, area.StartRow, area.EndRow, area.StartColumn, area.EndColumn, (cell != null) && cell.IsArrayFormula(), true);
                    }
                }
                return result;
            }
        }
    }

    /// <summary>
    /// Evaluates each child of node in order. It adds one entry per child to each of the three
    /// lists, even when the value is null or no area is found, so the lists stay aligned. A node
    /// with no children leaves all three lists untouched.
    /// </summary>
    private void CollectArguments(FormulaNode node, Cell cell, ArrayList arguments, ArrayList argumentTexts, ReferredAreaCollection referredAreas)
    {
        if (node.GetChildren() != null)
        {
            for (int i = 0; i < node.GetChildren().Count; i++)
            {
                FormulaNode child = (FormulaNode) node.GetChildren()[i];
                object value = this.EvaluateNode(child, cell);
                if (value != null)
                {
                    // A top-level error value is replaced by its error string, so the hook
                    // receives text rather than ErrorType values.
                    if (value is ErrorType)
                    {
                        value = ErrorConverter.ToErrorString((ErrorType) value);
                    }
                    else if (value is Array)
                    {
                        // Errors inside an array result are rewritten in place in that same array,
                        // with SetValue. The check goes two levels deep, into items and their
                        // inner arrays; errors nested any deeper are left as ErrorType values.
                        Array array = (Array) value;
                        for (int j = 0; j < array.Length; j++)
                        {
                            object item = array.GetValue(j);
                            if (item != null)
                            {
                                if (item is ErrorType)
                                {
                                    array.SetValue(ErrorConverter.ToErrorString((ErrorType) item), j);
                                }
                                else if (item is Array)
                                {
                                    Array innerArray = (Array) item;
                                    for (int k = 0; k < innerArray.Length; k++)
                                    {
                                        object innerItem = innerArray.GetValue(k);
                                        if ((innerItem != null) && (innerItem is ErrorType))
                                        {
                                            innerArray.SetValue(ErrorConverter.ToErrorString((ErrorType) innerItem), k);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // The value is added even when null, which keeps argument i matched with child i.
                arguments.Add(value);
                StringBuilder builder = new StringBuilder();
                // The child's formula text is rebuilt relative to the cell's row and column. This
                // text becomes the entry in argumentTexts.
                this.Workbook.Worksheets.GetFormulaWriter().WriteFormula(builder, child, cell.Row, cell.Column, false);
                argumentTexts.Add(builder.ToString());
                if (child.GetTokens() != null)
                {
                    ReferredAreaCollection referredAreaCollection = new ReferredAreaCollection();
                    // Precedents are gathered over the child's whole token range, from index 0 to
                    // the last token. The cell's sheet name is passed so references without a
                    // sheet resolve against it.
                    PrecedentResolver.GetPrecedents(child.GetTokens(), 0, child.GetTokens().Length - 1, cell.Row, cell.Column, this.Workbook.Worksheets, cell.cells, referredAreaCollection, false, null, cell.cells.GetWorksheet().Name);
                    // Only a child resolving to exactly one area records that area. A child that
                    // resolves to no area or to several gets a null slot instead.
                    if (referredAreaCollection.Count == 1)
                    {
                        referredAreas.AddRaw(referredAreaCollection[0]);
                    }
                    else
                    {
                        referredAreas.AddRaw(null);
                    }
                }
                else
                {
                    // A child with no tokens also gets a null slot, keeping referredAreas the same
                    // length as the other two lists.
                    referredAreas.AddRaw(null);
                }
            }
        }
    }

    /// <summary>
    /// Implements TEXT: the first child is the value and the second is the format. Any child count
    /// other than two throws a CellsException whose message names the sheet and the cell reference,
    /// rather than returning an error value.
    /// </summary>
    private object FormatText2(FormulaNode node, Cell cell)
    {
        if ((node.GetChildren() == null) || (node.GetChildren().Count != 2))
        {
            throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetReference());
        }
        FormulaNode child = (FormulaNode) node.GetChildren()[0];
        object value = this.EvaluateNode(child, cell);
        // An empty first argument is treated as the number 0. An error value is returned at once,
        // before the format argument is evaluated.
        if (value == null)
        {
            value = 0.0;
        }
        else if (value is ErrorType)
        {
            return value;
        }
        bool isNumber = true;
        // isNumber records whether value will be formatted as a number or as a DateTime. Booleans
        // return TRUE or FALSE regardless of the format. Types other than boolean, DateTime,
        // double and string return their ToString text unformatted; an int 5, for example, returns
        // "5".
        switch (Type.GetTypeCode(value.GetType()))
        {
            case TypeCode.Boolean:
                if (!((bool) value))
                {
                    return "FALSE";
                }
                return "TRUE";

            case TypeCode.DateTime:
                isNumber = false;
                break;

            case TypeCode.Double:
                break;

            case TypeCode.String:
            {
                string text = (string) value;
                // Text accepted by NumberParser.IsNonEmpty is parsed with double.Parse, which uses
                // the current thread's culture. If parsing throws, the original text is returned
                // unformatted.
                if (NumberParser.IsNonEmpty(text))
                {
                    try
                    {
                        value = double.Parse(text);
                    }
                    catch
                    {
                        return value;
                    }
                }
                else if (NumberParser.IsDateText(text))
                {
                    try
                    {
                        value = DateTime.Parse(text);
                        isNumber = false;
                    }
                    catch
                    {
                        return value;
                    }
                }
                else
                {
                    // Text that passes neither test is returned unchanged, so TEXT("abc", "0")
                    // gives "abc".
                    return value;
                }
                break;
            }
            default:
                return value.ToString();
        }

        // The format child is evaluated only after the value has been coerced. An empty format
        // returns an empty string, and an error format is passed through.
        child = (FormulaNode) node.GetChildren()[1];
        object formatValue = this.EvaluateNode(child, cell);
        if (formatValue == null)
        {
            return "";
        }
        if (formatValue is ErrorType)
        {
            return formatValue;
        }
        string format = null;
        switch (Type.GetTypeCode(formatValue.GetType()))
        {
            // A string format is used as given. A numeric format is turned into text with
            // ToString, so 0 becomes "0". A boolean format yields ErrorType.Value.
            case TypeCode.String:
                format = (string) formatValue;
                break;

            case TypeCode.Double:
                format = formatValue.ToString();
                break;

            case TypeCode.Boolean:
                return ErrorType.Value;

            default:
                return formatValue.ToString();
        }
        // The format is tested case-insensitively against DateFormatPattern.DateFormatPattern2.
        // Only when it matches is a numeric value treated as a date serial.
        if (Regex.IsMatch(format, DateFormatPattern.DateFormatPattern2, RegexOptions.IgnoreCase))
        {
            if (isNumber)
            {
                // A format of exactly "[h]" or "[H]" returns total hours as a double, truncated
                // toward zero. For example 1.75 gives 42.0 and 0.99 gives 23.0. A longer format
                // such as "[h]:mm" does not take this shortcut.
                if ((format == "[h]") || (format == "[H]"))
                {
                    return (double)((int)(((double) value) * 24.0));
                }
                // A negative number with a date-like format yields ErrorType.Value instead of a
                // date.
                if (((double) value) < 0.0)
                {
                    return ErrorType.Value;
                }
                // The serial is converted with the workbook's 1904 setting, so the same number
                // maps to different dates in the two date systems. From here on the value is
                // treated as a date.
                value = CellsHelper.GetDateTimeFromDouble((double) value, this.Workbook.Settings.Date1904);
                isNumber = false;
            }
        }
        if (isNumber || (value is DateTime))
        {
            // Before formatting a number or DateTime, the format text is rewritten with the
            // workbook culture through FormatWithCode.
            format = NameResolver.FormatWithCode(format, this.Workbook.Settings.GetCulture(), true);
        }
        // The value is formatted with the workbook culture, and only the StringValue of the
        // formatted result is returned. TEXT therefore yields a string on every path except the
        // error, boolean-format and "[h]" returns above.
        return NameResolver.Format(value, format, this.Workbook.Settings.GetCulture()).StringValue;
    }
}
}

/*
 * Evaluates a set of worksheet functions for one formula node and cell. EvaluateFunction evaluates
 * every argument to a double, returns the first error it meets, and then picks an implementation
 * by the node's label. Date arguments are turned from serial numbers into DateTime values using
 * the workbook's 1904 date setting, which is read again on each conversion. The tangent,
 * hyperbolic and arctangent handlers check a fixed argument count and throw CellsException on a
 * mismatch. They then evaluate their child through EvaluateNode, normalize it with ValueConverter,
 * and return any non-double result unchanged. RANDBETWEEN creates the shared random field the
 * first time it is needed.
 */
using System;
using Aspose.Cells;
using App.Calculation;
using App.Formatting.Tokens;

namespace App.Formulas2
{
	internal partial class FormulaEvaluator
	{
		/// <summary>
		/// Arguments are evaluated left to right through method_55. The first ErrorType ends the
		/// loop and is returned, so later arguments are never evaluated. Any other result is
		/// unboxed as a double, so method_55 must yield either an ErrorType or a boxed double; a
		/// boxed int or string would throw InvalidCastException at the unboxing step.
		/// </summary>
		private object EvaluateFunction(FormulaNode node, Cell cell)
		{
			// The array has one slot per child, so each case below finds out whether optional
			// trailing arguments were supplied by checking array.Length.
			double[] array = new double[node.GetChildren().Count];
			for (int i = 0; i < node.GetChildren().Count; i++)
			{
				object obj = this.method_55((FormulaNode)node.GetChildren()[i], cell);
				if (obj is ErrorType)
				{
					return obj;
				}
				array[i] = (double)obj;
			}
			string key;
			// Each case reads fixed positions and relies on the parser to have supplied at least
			// the required arguments. Only trailing optional arguments are checked against
			// array.Length, and a missing one defaults to 0.
			switch (key = node.GetLabel())
			{
			case "AMORDEGRC":
			{
				double num = array[0];
				// A serial number is converted under the workbook's Date1904 flag, so the same
				// serial maps to different calendar dates in the 1900 and 1904 systems.
				DateTime dateTime = CellsHelper.GetDateTimeFromDouble(array[1], this.workbook.Settings.Date1904);
				DateTime dateTime2 = CellsHelper.GetDateTimeFromDouble(array[2], this.workbook.Settings.Date1904);
				double num2 = array[3];
				double num3 = array[4];
				double num4 = array[5];
				// The optional seventh argument defaults to 0 when absent. Casting to int
				// truncates toward zero, so 2.9 becomes 2 and -0.5 becomes 0.
				int num5 = (array.Length <= 6) ? 0 : ((int)array[6]);
				return FinancialFunctions.DegressiveAmortization(num, dateTime, dateTime2, num2, num3, num4, num5);
			}
			case "AMORLINC":
			{
				double num6 = array[0];
				DateTime dateTime3 = CellsHelper.GetDateTimeFromDouble(array[1], this.workbook.Settings.Date1904);
				DateTime dateTime4 = CellsHelper.GetDateTimeFromDouble(array[2], this.workbook.Settings.Date1904);
				double num7 = array[3];
				double num8 = array[4];
				double num9 = array[5];
				// The argument layout and the basis default match the AMORDEGRC case; only the
				// called routine differs.
				int num10 = (array.Length <= 6) ? 0 : ((int)array[6]);
				return FinancialFunctions.LinearAmortization(num6, dateTime3, dateTime4, num7, num8, num9, num10);
			}
			// For each Bessel case the first argument is passed as a double and the second is
			// truncated to int, so an order of 1.8 is passed as 1.
			case "BESSELI":
				return EngineeringFunctions.smethod_57(array[0], (int)array[1]);
			case "BESSELJ":
				return EngineeringFunctions.smethod_53(array[0], (int)array[1]);
			case "BESSELK":
				return EngineeringFunctions.smethod_59(array[0], (int)array[1]);
			case "BESSELY":
				return EngineeringFunctions.smethod_55(array[0], (int)array[1]);
			case "BIN2DEC":
				// The number is cast to long, which drops any fraction: 1010.7 is passed as 1010.
				return EngineeringFunctions.smethod_28((long)array[0]);
			case "BIN2HEX":
				// With one argument the single-value overload is called. A second argument is
				// truncated to int and selects the two-parameter overload. The same one-or-two
				// pattern is used by every base-conversion case below.
				return (array.Length <= 1) ? EngineeringFunctions.smethod_32((long)array[0]) : EngineeringFunctions.smethod_31((long)array[0], (int)array[1]);
			case "BIN2OCT":
				return (array.Length <= 1) ? EngineeringFunctions.smethod_30((long)array[0]) : EngineeringFunctions.smethod_29((long)array[0], (int)array[1]);
			case "DEC2BIN":
				return (array.Length <= 1) ? EngineeringFunctions.smethod_33((long)array[0]) : EngineeringFunctions.smethod_34((long)array[0], (int)array[1]);
			case "BITAND":
			// Each "_xlfn."-prefixed label falls through to the same call as its bare name, so
			// both spellings give identical results.
			case "_xlfn.BITAND":
				return NumericFunctions.BitwiseAnd(array[0], array[1]);
			case "BITOR":
			case "_xlfn.BITOR":
				return NumericFunctions.BitwiseOr(array[0], array[1]);
			case "BITXOR":
			case "_xlfn.BITXOR":
				return NumericFunctions.BitwiseXor(array[0], array[1]);
			case "BITLSHIFT":
			case "_xlfn.BITLSHIFT":
				return NumericFunctions.BitwiseLeftShift(array[0], array[1]);
			case "BITRSHIFT":
			case "_xlfn.BITRSHIFT":
				return NumericFunctions.BitwiseRightShift(array[0], array[1]);
			case "DEC2HEX":
				return (array.Length <= 1) ? EngineeringFunctions.smethod_37((long)array[0]) : EngineeringFunctions.smethod_38((long)array[0], (int)array[1]);
			case "DEC2OCT":
				return (array.Length <= 1) ? EngineeringFunctions.smethod_35((long)array[0]) : EngineeringFunctions.smethod_36((long)array[0], (int)array[1]);
			case "COMBIN":
				// Both arguments are passed as doubles without truncation or sign checks here.
				return MathFunctions.smethod_15(array[0], array[1]);
			case "CONFIDENCE":
				// Only the third argument is truncated to int; the first two stay doubles.
				return StatisticsFunctions.smethod_52(array[0], array[1], (int)array[2]);
			case "COUPDAYBS":
			{
				DateTime schedule = CellsHelper.GetDateTimeFromDouble(array[0], this.workbook.Settings.Date1904);
				DateTime maturity = CellsHelper.GetDateTimeFromDouble(array[1], this.workbook.Settings.Date1904);
				int freq = (int)array[2];
				// The optional basis defaults to 0. The frequency is truncated to int without a
				// range check, so any check on it is left to the called routine.
				int basis = (array.Length <= 3) ? 0 : ((int)array[3]);
				return FinancialFunctions.CouponDaysBeforeSettlement(schedule, maturity, freq, basis);
			}
			case "COUPDAYS":
			{
				DateTime schedule2 = CellsHelper.GetDateTimeFromDouble(array[0], this.workbook.Settings.Date1904);
				DateTime maturity2 = CellsHelper.GetDateTimeFromDouble(array[1], this.workbook.Settings.Date1904);
				int freq2 = (int)array[2];
				int basis2 = (array.Length <= 3) ? 0 : ((int)array[3]);
				return FinancialFunctions.CouponPeriodDays(schedule2, maturity2, freq2, basis2);
			}
			case "COUPDAYSNC":
			{
				DateTime schedule3 = CellsHelper.GetDateTimeFromDouble(array[0], this.workbook.Settings.Date1904);
				DateTime maturity3 = CellsHelper.GetDateTimeFromDouble(array[1], this.workbook.Settings.Date1904);
				int freq3 = (int)array[2];
				int basis3 = (array.Length <= 3) ? 0 : ((int)array[3]);
				return FinancialFunctions.CouponDaysToNext(schedule3, maturity3, freq3, basis3);
			}
			case "COUPNCD":
			{
				DateTime pSettlement = CellsHelper.GetDateTimeFromDouble(array[0], this.workbook.Settings.Date1904);
				DateTime pMaturity = CellsHelper.GetDateTimeFromDouble(array[1], this.workbook.Settings.Date1904);
				int pFrequency = (int)array[2];
				int pBasis = (array.Length <= 3) ? 0 : ((int)array[3]);
				return FinancialFunctions.NextCouponChecked(pSettlement, pMaturity, pFrequency, pBasis);
			}
			case "COUPNUM":
			{
				DateTime pSettlement2 = CellsHelper.GetDateTimeFromDouble(array[0], this.workbook.Settings.Date1904);
				DateTime pMaturity2 = CellsHelper.GetDateTimeFromDouble(array[1], this.workbook.Settings.Date1904);
				int pFrequency2 = (int)array[2];
				int pBasis2 = (array.Length <= 3) ? 0 : ((int)array[3]);
				return FinancialFunctions.CouponCountInPeriod(pSettlement2, pMaturity2, pFrequency2, pBasis2);
			}
			case "COUPPCD":
			{
				DateTime pSettlement3 = CellsHelper.GetDateTimeFromDouble(array[0], this.workbook.Settings.Date1904);
				DateTime pMaturity3 = CellsHelper.GetDateTimeFromDouble(array[1], this.workbook.Settings.Date1904);
				int pFrequency3 = (int)array[2];
				int pBasis3 = (array.Length <= 3) ? 0 : ((int)array[3]);
				return FinancialFunctions.PreviousCouponChecked(pSettlement3, pMaturity3, pFrequency3, pBasis3);
			}
			case "CUMIPMT":
				// CUMIPMT requires a positive rate, period count and present value, and start and
				// end periods of at least 1 with start not after end; anything else returns #NUM!.
				// For example, rate 0.01, 12 periods, value 1000, start 3 and end 2 fails the
				// inner test. The sixth argument is passed through unchecked.
				if (array[0] > 0.0 && array[1] > 0.0 && array[2] > 0.0)
				{
					if (array[3] >= 1.0 && array[4] >= 1.0 && array[3] <= array[4])
					{
						return FinancialFunctions.CumulativeInterestBetween(array[0], array[1], array[2], array[3], array[4], array[5]);
					}
					return ErrorType.Number;
				}
				else
				{
					return ErrorType.Number;
				}
			case "CUMPRINC":
				// Unlike CUMIPMT, no range checks run here, so any validation of the six arguments
				// is left to CumulativePrincipalBetween.
				return FinancialFunctions.CumulativePrincipalBetween(array[0], array[1], array[2], array[3], array[4], array[5]);
			case "CRITBINOM":
				return StatisticsFunctions.smethod_54((int)array[0], array[1], array[2]);
			case "DAYS":
			case "_xlfn.DAYS":
				// The two serial numbers are passed raw, without the Date1904 conversion the other
				// date cases use.
				return DateFunctions.smethod_0(array[0], array[1]);
			case "DEGREES":
				// Radians are scaled by 180/π, so an input of Math.PI yields 180.
				return array[0] * 180.0 / Math.PI;
			case "DELTA":
				// One argument calls the single-value overload and two call the two-value
				// overload; the same pattern applies to ERF and GESTEP below.
				return (array.Length <= 1) ? EngineeringFunctions.smethod_25(array[0]) : EngineeringFunctions.smethod_24(array[0], array[1]);
			case "DISC":
			{
				DateTime dateTime5 = CellsHelper.GetDateTimeFromDouble(array[0], this.workbook.Settings.Date1904);
				DateTime dateTime6 = CellsHelper.GetDateTimeFromDouble(array[1], this.workbook.Settings.Date1904);
				double pPr = array[2];
				double redemption = array[3];
				int basis4 = (array.Length <= 4) ? 0 : ((int)array[4]);
				// The optional fifth argument supplies the basis and defaults to 0.
				return FinancialFunctions.DiscountRateForSecurity(dateTime5, dateTime6, pPr, redemption, basis4);
			}
			case "DOLLARDE":
				return FinancialFunctions.DollarToDecimal(array[0], array[1]);
			case "DOLLARFR":
				return FinancialFunctions.DecimalToDollar(array[0], array[1]);
			case "DURATION":
			{
				DateTime pSettle = CellsHelper.GetDateTimeFromDouble(array[0], this.workbook.Settings.Date1904);
				DateTime pMat = CellsHelper.GetDateTimeFromDouble(array[1], this.workbook.Settings.Date1904);
				double pCoupon = array[2];
				double pYield = array[3];
				int pFreq = (int)array[4];
				// The sixth argument is the optional basis; the frequency at position 4 is
				// truncated to int.
				int yearBasis = (array.Length <= 5) ? 0 : ((int)array[5]);
				return FinancialFunctions.PriceOddPeriod(pSettle, pMat, pCoupon, pYield, pFreq, yearBasis);
			}
			case "EVEN":
				return MathFunctions.smethod_7(array[0]);
			case "EFFECT":
				// The second argument is truncated to int before the call; NOMINAL below does the
				// same.
				return FinancialFunctions.EffectiveInterestRate(array[0], (int)array[1]);
			case "ERF":
				return (array.Length <= 1) ? EngineeringFunctions.smethod_50(array[0]) : EngineeringFunctions.smethod_49(array[0], array[1]);
			case "ERFC":
				return EngineeringFunctions.smethod_51(array[0]);
			case "FACT":
				// A negative value returns #NUM! before truncation. A value such as -0.5 is
				// therefore rejected even though casting it would give 0, while 5.9 is passed on
				// as 5.
				if (array[0] < 0.0)
				{
					return ErrorType.Number;
				}
				return MathFunctions.smethod_14((int)array[0]);
			case "FACTDOUBLE":
				// The same sign check and truncation as FACT apply here.
				if (array[0] < 0.0)
				{
					return ErrorType.Number;
				}
				return MathFunctions.smethod_13((int)array[0]);
			case "FISHER":
				return StatisticsFunctions.smethod_57(array[0]);
			case "FISHERINV":
				return StatisticsFunctions.smethod_58(array[0]);
			case "GAMMALN":
				return StatisticsFunctions.smethod_60(array[0]);
			case "GCD":
				// Only the first two arguments are used. Both must be non-negative, and each is
				// truncated to int, so GCD(12.7, 8) is computed from 12 and 8.
				if (array[0] >= 0.0 && array[1] >= 0.0)
				{
					return MathFunctions.smethod_12((int)array[0], (int)array[1]);
				}
				return ErrorType.Number;
			case "GESTEP":
				return (array.Length <= 1) ? EngineeringFunctions.smethod_27(array[0]) : EngineeringFunctions.smethod_26(array[0], array[1]);
			case "HYPGEOMDIST":
				// All four arguments are passed as doubles; no truncation or range checks run
				// here.
				return StatisticsFunctions.smethod_62(array[0], array[1], array[2], array[3]);
			case "INTRATE":
			{
				DateTime pSettle2 = CellsHelper.GetDateTimeFromDouble(array[0], this.workbook.Settings.Date1904);
				DateTime pMat2 = CellsHelper.GetDateTimeFromDouble(array[1], this.workbook.Settings.Date1904);
				double pInv = array[2];
				double pRedemption = array[3];
				// The optional fifth argument is the basis and defaults to 0 when absent.
				int baseDays = (array.Length <= 4) ? 0 : ((int)array[4]);
				return FinancialFunctions.ReturnOnPriceChange(pSettle2, pMat2, pInv, pRedemption, baseDays);
			}
			case "ISPMT":
				return FinancialFunctions.AccruedInterestAmount(array[0], array[1], array[2], array[3]);
			case "LCM":
				// The same two-argument, non-negative and truncation rules as GCD apply here.
				if (array[0] >= 0.0 && array[1] >= 0.0)
				{
					return MathFunctions.smethod_9((int)array[0], (int)array[1]);
				}
				return ErrorType.Number;
			case "LOG":
				// The value and the optional base must be positive. Any other domain handling is
				// left to Math.Log.
				if (array[0] <= 0.0)
				{
					return ErrorType.Number;
				}
				// The base is validated only when it was supplied.
				if (array.Length >= 2 && array[1] <= 0.0)
				{
					return ErrorType.Number;
				}
				if (array.Length >= 2)
				{
					return Math.Log(array[0], array[1]);
				}
				// Without a base the logarithm is taken to base 10, so LOG(1000) yields 3.
				return Math.Log(array[0], 10.0);
			case "LOGINV":
				return StatisticsFunctions.smethod_50(array[0], array[1], array[2]);
			case "LOGNORMDIST":
				return StatisticsFunctions.smethod_51(array[0], array[1], array[2]);
			case "MDURATION":
			{
				DateTime pSettle3 = CellsHelper.GetDateTimeFromDouble(array[0], this.workbook.Settings.Date1904);
				DateTime pMat3 = CellsHelper.GetDateTimeFromDouble(array[1], this.workbook.Settings.Date1904);
				double pCoupon2 = array[2];
				double pYield2 = array[3];
				int pFreq2 = (int)array[4];
				// The optional sixth argument is the day-count basis; the frequency at position 4
				// is truncated to int.
				int nDayCountBasis = (array.Length <= 5) ? 0 : ((int)array[5]);
				return FinancialFunctions.YieldOddPeriod(pSettle3, pMat3, pCoupon2, pYield2, pFreq2, nDayCountBasis);
			}
			case "NEGBINOMDIST":
				return StatisticsFunctions.smethod_63(array[0], array[1], array[2]);
			case "NOMINAL":
				return FinancialFunctions.NominalInterestRate(array[0], (int)array[1]);
			case "OCT2BIN":
				return (array.Length <= 1) ? EngineeringFunctions.smethod_44((long)array[0]) : EngineeringFunctions.smethod_45((long)array[0], (int)array[1]);
			case "OCT2DEC":
				return EngineeringFunctions.smethod_46((long)array[0]);
			case "OCT2HEX":
				return (array.Length <= 1) ? EngineeringFunctions.smethod_47((long)array[0]) : EngineeringFunctions.smethod_48((long)array[0], (int)array[1]);
			case "ODD":
				return MathFunctions.smethod_8(array[0]);
			case "ODDFPRICE":
			{
				DateTime dtSettlement = CellsHelper.GetDateTimeFromDouble(array[0], this.workbook.Settings.Date1904);
				DateTime dateTime7 = CellsHelper.GetDateTimeFromDouble(array[1], this.workbook.Settings.Date1904);
				DateTime dtFirstCoupon = CellsHelper.GetDateTimeFromDouble(array[2], this.workbook.Settings.Date1904);
				DateTime dtMaturity = CellsHelper.GetDateTimeFromDouble(array[3], this.workbook.Settings.Date1904);
				double pDblRate = array[4];
				double pDblYield = array[5];
				// Both the redemption and the frequency are truncated to int before the call, so a
				// redemption of 100.5 is passed as 100.
				int pRedemption2 = (int)array[6];
				int frequency = (int)array[7];
				int basis5 = (array.Length <= 8) ? 0 : ((int)array[8]);
				return FinancialFunctions.PriceOddLastCoupon(dtSettlement, dateTime7, dtFirstCoupon, dtMaturity, pDblRate, pDblYield, pRedemption2, frequency, basis5);
			}
			case "ODDFYIELD":
			{
				DateTime dtSettlement2 = CellsHelper.GetDateTimeFromDouble(array[0], this.workbook.Settings.Date1904);
				DateTime dateTime8 = CellsHelper.GetDateTimeFromDouble(array[1], this.workbook.Settings.Date1904);
				// In this case position 2 is read as the maturity date and position 3 as the first
				// coupon date. The ODDFPRICE case reads those two positions the other way round.
				DateTime dtMaturity2 = CellsHelper.GetDateTimeFromDouble(array[2], this.workbook.Settings.Date1904);
				DateTime dtFirstCoupon2 = CellsHelper.GetDateTimeFromDouble(array[3], this.workbook.Settings.Date1904);
				double pdblRate = array[4];
				double dblPrice = array[5];
				int pRedemption3 = (int)array[6];
				int num11 = (int)array[7];
				int pMode = (array.Length <= 8) ? 0 : ((int)array[8]);
				return FinancialFunctions.SolveIrregularBond(dtSettlement2, dateTime8, dtMaturity2, dtFirstCoupon2, pdblRate, dblPrice, pRedemption3, num11, pMode);
			}
			case "ODDLPRICE":
			{
				DateTime dtSettlement3 = CellsHelper.GetDateTimeFromDouble(array[0], this.workbook.Settings.Date1904);
				DateTime dateTime9 = CellsHelper.GetDateTimeFromDouble(array[1], this.workbook.Settings.Date1904);
				DateTime prevCoupon = CellsHelper.GetDateTimeFromDouble(array[2], this.workbook.Settings.Date1904);
				double pDblRate2 = array[3];
				double pDblYield2 = array[4];
				// The redemption and the frequency are truncated to int; the optional eighth
				// argument is the basis.
				int pRedemption4 = (int)array[5];
				int num12 = (int)array[6];
				int basis6 = (array.Length <= 7) ? 0 : ((int)array[7]);
				return FinancialFunctions.DiscountedBondPriceChecked(dtSettlement3, dateTime9, prevCoupon, pDblRate2, pDblYield2, pRedemption4, num12, basis6);
			}
			case "ODDLYIELD":
			{
				DateTime dtSettlement4 = CellsHelper.GetDateTimeFromDouble(array[0], this.workbook.Settings.Date1904);
				DateTime dateTime10 = CellsHelper.GetDateTimeFromDouble(array[1], this.workbook.Settings.Date1904);
				DateTime maturity4 = CellsHelper.GetDateTimeFromDouble(array[2], this.workbook.Settings.Date1904);
				double pdblRate2 = array[3];
				double dblPrice2 = array[4];
				// The same truncation and basis default as ODDLPRICE apply here.
				int pRedemption5 = (int)array[5];
				int num13 = (int)array[6];
				int basis7 = (array.Length <= 7) ? 0 : ((int)array[7]);
				return FinancialFunctions.DiscountedBondYieldChecked(dtSettlement4, dateTime10, maturity4, pdblRate2, dblPrice2, pRedemption5, num13, basis7);
			}
			case "PERMUT":
				return StatisticsFunctions.smethod_37(array[0], array[1]);
			case "PRICE":
			{
				DateTime pSettle4 = CellsHelper.GetDateTimeFromDouble(array[0], this.workbook.Settings.Date1904);
				DateTime pMat4 = CellsHelper.GetDateTimeFromDouble(array[1], this.workbook.Settings.Date1904);
				double pRate = array[2];
				double pYield3 = array[3];
				int pRedemption6 = (int)array[4];
				int num14 = (int)array[5];
				int pBase = (array.Length <= 6) ? 0 : ((int)array[6]);
				// The redemption and the frequency are truncated to int, and the call passes true
				// as its final flag.
				return FinancialFunctions.PriceOddFirstCoupon(pSettle4, pMat4, pRate, pYield3, pRedemption6, num14, pBase, true);
			}
			case "PRICEDISC":
			{
				DateTime pSettle5 = CellsHelper.GetDateTimeFromDouble(array[0], this.workbook.Settings.Date1904);
				DateTime pMat5 = CellsHelper.GetDateTimeFromDouble(array[1], this.workbook.Settings.Date1904);
				double discount = array[2];
				double pRedemption7 = array[3];
				int pBase2 = (array.Length <= 4) ? 0 : ((int)array[4]);
				// The optional fifth argument is the basis and defaults to 0.
				return FinancialFunctions.DiscountedPrice(pSettle5, pMat5, discount, pRedemption7, pBase2);
			}
			case "PRICEMAT":
			{
				DateTime pSettle6 = CellsHelper.GetDateTimeFromDouble(array[0], this.workbook.Settings.Date1904);
				DateTime pMat6 = CellsHelper.GetDateTimeFromDouble(array[1], this.workbook.Settings.Date1904);
				DateTime pIssue = CellsHelper.GetDateTimeFromDouble(array[2], this.workbook.Settings.Date1904);
				double pRate2 = array[3];
				double pYield4 = array[4];
				int pBase3 = (array.Length <= 5) ? 0 : ((int)array[5]);
				// The third argument is read as a date alongside settlement and maturity; the
				// optional sixth argument is the basis.
				return FinancialFunctions.PriceWithReinvestment(pSettle6, pMat6, pIssue, pRate2, pYield4, pBase3);
			}
			case "QUOTIENT":
				// A zero divisor returns #DIV/0! before the division is attempted.
				if (array[1] == 0.0)
				{
					return ErrorType.Div;
				}
				// The quotient is truncated toward zero and boxed as an int, not a double. For
				// example, 7/2 gives 3 and -7/2 gives -3.
				return (int)(array[0] / array[1]);
			case "RADIANS":
				return array[0] * Math.PI / 180.0;
			case "RANDBETWEEN":
				// A lower bound above the upper bound returns #NUM! before any random number is
				// drawn.
				if (array[0] > array[1])
				{
					return ErrorType.Number;
				}
				// The generator is created on first use and then reused by later RANDBETWEEN
				// evaluations on this evaluator.
				if (this.random == null)
				{
					this.random = new Random();
				}
				// Random.Next excludes its upper bound, hence the +1. Bounds 1 and 6 call Next(1,
				// 7), which yields 1 through 6. Both bounds are truncated to int first, and the
				// result is boxed as a double.
				return (double)this.random.Next((int)array[0], (int)array[1] + 1);
			case "RECEIVED":
			{
				DateTime pSettle7 = CellsHelper.GetDateTimeFromDouble(array[0], this.workbook.Settings.Date1904);
				DateTime pMat7 = CellsHelper.GetDateTimeFromDouble(array[1], this.workbook.Settings.Date1904);
				double investment = array[2];
				double discount2 = array[3];
				int basis8 = (array.Length <= 4) ? 0 : ((int)array[4]);
				return FinancialFunctions.RequiredInvestment(pSettle7, pMat7, investment, discount2, basis8);
			}
			case "ROMAN":
			{
				int num15 = (int)array[0];
				// The optional form argument defaults to 0 and is truncated when present.
				int forms = 0;
				if (array.Length > 1)
				{
					forms = (int)array[1];
				}
				// Only 0 through 3999 are accepted after truncation; anything else returns
				// #VALUE!. For example, 3999.9 truncates to 3999 and is accepted.
				if (num15 >= 0 && num15 <= 3999)
				{
					return MathFunctions.smethod_5(num15, forms);
				}
				return ErrorType.Value;
			}
			case "SQRTPI":
				// A negative input returns #VALUE!; otherwise the result is sqrt(x·π), so an input
				// of 1 gives about 1.7725.
				if (array[0] < 0.0)
				{
					return ErrorType.Value;
				}
				return Math.Sqrt(array[0] * Math.PI);
			case "STANDARDIZE":
				return StatisticsFunctions.smethod_36(array[0], array[1], array[2]);
			case "TBILLEQ":
				// The two dates are converted inline with the same Date1904 rule; the third
				// argument is passed as a double. TBILLPRICE and TBILLYIELD follow the same
				// layout.
				return FinancialFunctions.TreasuryBillYield(CellsHelper.GetDateTimeFromDouble(array[0], this.workbook.Settings.Date1904), CellsHelper.GetDateTimeFromDouble(array[1], this.workbook.Settings.Date1904), array[2]);
			case "TBILLPRICE":
				return FinancialFunctions.TreasuryBillPrice(CellsHelper.GetDateTimeFromDouble(array[0], this.workbook.Settings.Date1904), CellsHelper.GetDateTimeFromDouble(array[1], this.workbook.Settings.Date1904), array[2]);
			case "TBILLYIELD":
				return FinancialFunctions.TreasuryBillRateFromPrice(CellsHelper.GetDateTimeFromDouble(array[0], this.workbook.Settings.Date1904), CellsHelper.GetDateTimeFromDouble(array[1], this.workbook.Settings.Date1904), array[2]);
			case "WEIBULL":
				// The fourth argument acts as a flag: any nonzero value passes true.
				return StatisticsFunctions.smethod_32(array[0], array[1], array[2], array[3] != 0.0);
			case "YIELD":
			{
				DateTime pSettle8 = CellsHelper.GetDateTimeFromDouble(array[0], this.workbook.Settings.Date1904);
				DateTime dateTime11 = CellsHelper.GetDateTimeFromDouble(array[1], this.workbook.Settings.Date1904);
				double pDblRate3 = array[2];
				double pDblPrice = array[3];
				double redemption2 = array[4];
				int frequency2 = (int)array[5];
				int pBasis = (array.Length <= 6) ? 0 : ((int)array[6]);
				// The redemption stays a double here, the frequency is truncated to int, and the
				// optional seventh argument is the basis.
				return FinancialFunctions.IrregularYield(pSettle8, dateTime11, pDblRate3, pDblPrice, redemption2, frequency2, pBasis);
			}
			case "YIELDDISC":
			{
				DateTime pSettle9 = CellsHelper.GetDateTimeFromDouble(array[0], this.workbook.Settings.Date1904);
				DateTime pMat8 = CellsHelper.GetDateTimeFromDouble(array[1], this.workbook.Settings.Date1904);
				double discount3 = array[2];
				double dblPrice3 = array[3];
				int basis9 = (array.Length <= 4) ? 0 : ((int)array[4]);
				// The optional fifth argument is the basis and defaults to 0.
				return FinancialFunctions.PriceChangeRate(pSettle9, pMat8, discount3, dblPrice3, basis9);
			}
			case "YIELDMAT":
			{
				DateTime pSettle10 = CellsHelper.GetDateTimeFromDouble(array[0], this.workbook.Settings.Date1904);
				DateTime pMat9 = CellsHelper.GetDateTimeFromDouble(array[1], this.workbook.Settings.Date1904);
				DateTime pIssue2 = CellsHelper.GetDateTimeFromDouble(array[2], this.workbook.Settings.Date1904);
				double pRate3 = array[3];
				double pPrice = array[4];
				int basis10 = (array.Length <= 5) ? 0 : ((int)array[5]);
				// The third argument is the issue date; the optional sixth argument is the basis.
				return FinancialFunctions.YieldWithReinvestment(pSettle10, pMat9, pIssue2, pRate3, pPrice, basis10);
			}
			}
			// Any label not matched by the switch falls through to null.
			return null;
		}

		/// <summary>
		/// Requires exactly one child and otherwise throws CellsException. The message is built
		/// from the Name of cell.cells_0.method_11() and from cell.method_15(). The child is
		/// evaluated with EvaluateNode and normalized under Date1904. Only a double is passed to
		/// Math.Tan, and anything else, including an ErrorType, is returned unchanged.
		/// </summary>
		private object EvaluateTan(FormulaNode node, Cell cell)
		{
			if (node.GetChildren().Count != 1)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells_0.method_11().Name + ":" + cell.method_15());
			}
			FormulaNode child = (FormulaNode)node.GetChildren()[0];
			object obj = ValueConverter.NormalizeValue(this.EvaluateNode(child, cell), this.workbook.Settings.Date1904);
			if (obj is double)
			{
				return Math.Tan((double)obj);
			}
			return obj;
		}

		/// <summary>
		/// Follows the same one-child check, normalization and pass-through as EvaluateTan,
		/// applying Math.Tanh to a double.
		/// </summary>
		private object EvaluateTanh(FormulaNode node, Cell cell)
		{
			if (node.GetChildren().Count != 1)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells_0.method_11().Name + ":" + cell.method_15());
			}
			FormulaNode child = (FormulaNode)node.GetChildren()[0];
			object obj = ValueConverter.NormalizeValue(this.EvaluateNode(child, cell), this.workbook.Settings.Date1904);
			if (obj is double)
			{
				return Math.Tanh((double)obj);
			}
			return obj;
		}

		/// <summary>
		/// Uses the same one-child check and pass-through as EvaluateTan.
		/// </summary>
		private object EvaluateAsinh(FormulaNode node, Cell cell)
		{
			if (node.GetChildren().Count != 1)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells_0.method_11().Name + ":" + cell.method_15());
			}
			FormulaNode child = (FormulaNode)node.GetChildren()[0];
			object obj = ValueConverter.NormalizeValue(this.EvaluateNode(child, cell), this.workbook.Settings.Date1904);
			if (obj is double)
			{
				double num = (double)obj;
				// asinh is computed as ln(x + sqrt(x² + 1)), which is defined for every real x; x
				// = 0 gives ln 1 = 0.
				return Math.Log(num + Math.Sqrt(num * num + 1.0));
			}
			return obj;
		}

		/// <summary>
		/// Uses the same one-child check and pass-through as EvaluateTan, but also has a domain
		/// check on the number.
		/// </summary>
		private object EvaluateAcosh(FormulaNode node, Cell cell)
		{
			if (node.GetChildren().Count != 1)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells_0.method_11().Name + ":" + cell.method_15());
			}
			FormulaNode child = (FormulaNode)node.GetChildren()[0];
			object obj = ValueConverter.NormalizeValue(this.EvaluateNode(child, cell), this.workbook.Settings.Date1904);
			if (obj is double)
			{
				double num = (double)obj;
				// acosh is defined only for x ≥ 1, so smaller values return #NUM! before the
				// square root could see a negative argument.
				if (num < 1.0)
				{
					return ErrorType.Number;
				}
				// acosh is computed as ln(x + sqrt(x² − 1)); x = 1 gives ln 1 = 0.
				return Math.Log(num + Math.Sqrt(num * num - 1.0));
			}
			else
			{
				return obj;
			}
		}

		/// <summary>
		/// Uses the same one-child check and pass-through as EvaluateTan, but also has a domain
		/// check on the number.
		/// </summary>
		private object EvaluateAtanh(FormulaNode node, Cell cell)
		{
			if (node.GetChildren().Count != 1)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells_0.method_11().Name + ":" + cell.method_15());
			}
			FormulaNode child = (FormulaNode)node.GetChildren()[0];
			object obj = ValueConverter.NormalizeValue(this.EvaluateNode(child, cell), this.workbook.Settings.Date1904);
			if (obj is double)
			{
				double num = (double)obj;
				// atanh is defined only on the open interval (−1, 1). Both endpoints return #NUM!,
				// which also avoids dividing by zero at x = 1.
				if (num > -1.0 && num < 1.0)
				{
					// atanh is computed as ½·ln((1 + x)/(1 − x)); x = 0.5 gives ½·ln 3 ≈ 0.5493.
					return Math.Log((1.0 + num) / (1.0 - num)) / 2.0;
				}
				return ErrorType.Number;
			}
			else
			{
				return obj;
			}
		}

		/// <summary>
		/// Uses the same one-child check, normalization and pass-through as EvaluateTan, applying
		/// Math.Atan to a double.
		/// </summary>
		private object EvaluateAtan(FormulaNode node, Cell cell)
		{
			if (node.GetChildren().Count != 1)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells_0.method_11().Name + ":" + cell.method_15());
			}
			FormulaNode child = (FormulaNode)node.GetChildren()[0];
			object obj = ValueConverter.NormalizeValue(this.EvaluateNode(child, cell), this.workbook.Settings.Date1904);
			if (obj is double)
			{
				double num = (double)obj;
				return Math.Atan(num);
			}
			return obj;
		}

		/// <summary>
		/// Requires a non-null child list of exactly two nodes and otherwise throws the same
		/// CellsException as the single-argument handlers. The first argument is evaluated and
		/// checked for an error before the second is evaluated, so an error in the first is
		/// returned without evaluating the second.
		/// </summary>
		private object EvaluateAtan2(FormulaNode node, Cell cell)
		{
			if (node.GetChildren() != null && node.GetChildren().Count == 2)
			{
				FormulaNode child = (FormulaNode)node.GetChildren()[0];
				object obj = this.EvaluateNode(child, cell);
				obj = ValueConverter.NormalizeValue(obj, this.workbook.Settings.Date1904);
				if (obj is ErrorType)
				{
					return obj;
				}
				child = (FormulaNode)node.GetChildren()[1];
				object obj2 = this.EvaluateNode(child, cell);
				obj2 = ValueConverter.NormalizeValue(obj2, this.workbook.Settings.Date1904);
				if (obj2 is ErrorType)
				{
					return obj2;
				}
				// Both normalized values are unboxed as doubles here, so any non-error result must
				// be a double. Two zero arguments return #DIV/0!.
				if ((double)obj2 == 0.0 && (double)obj == 0.0)
				{
					return ErrorType.Div;
				}
				// Math.Atan2 takes the y-coordinate first, so the formula's second argument is
				// passed as y and its first as x. First 0 and second 1 give π/2; first 1 and
				// second 0 give 0.
				return Math.Atan2((double)obj2, (double)obj);
			}
			else
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells_0.method_11().Name + ":" + cell.method_15());
			}
		}
	}
}

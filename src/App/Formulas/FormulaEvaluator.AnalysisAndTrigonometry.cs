/*
 * Evaluates worksheet functions for the formula evaluator: financial, engineering, statistical and
 * math functions in one dispatcher, plus tangent, inverse tangent, hyperbolic and square-root
 * functions in their own methods. The dispatcher turns every argument into a double through
 * ToNumberValue, then picks a branch by the node's label. Most branches hand the doubles to
 * FinancialFunctions, EngineeringFunctions, StatisticsFunctions, MathFunctions or DateFunctions.
 * The single-function methods instead evaluate their child nodes with EvaluateNode and
 * NormalizeValue, and compute only when the result is a double. Every date conversion reads the
 * workbook's Date1904 setting, and RANDBETWEEN keeps one lazily created Random in the evaluator's
 * random field.
 */
using System;
using App.Calculation;
using App.Formatting.Tokens;
using Aspose.Cells;

namespace App.Formulas
{
	internal partial class FormulaEvaluator
	{
		/// <summary>
		/// Returns a double, an ErrorType or the helper's result for a recognised label, and null
		/// when the label matches no case. Required arguments are read by fixed position, so a call
		/// with fewer arguments than a case reads raises IndexOutOfRangeException. Optional
		/// trailing arguments are detected through args.Length instead.
		/// </summary>
		private object EvaluateAnalysisFunction(FormulaNode node, Cell cell)
		{
			// The array has one slot per child, in child order, so args[i] is the i-th argument as
			// written in the formula.
			double[] args = new double[node.GetChildren().Count];
			// Arguments are converted left to right, and the first one that yields an error stops
			// the loop. For example, with an error in the second argument, that error is returned
			// and the third argument is never converted.
			for (int i = 0; i < node.GetChildren().Count; i++)
			{
				object value = this.ToNumberValue((FormulaNode)node.GetChildren()[i], cell);
				if (value is ErrorType)
				{
					return value;
				}
				// The unboxing cast assumes ToNumberValue returns either an ErrorType or a boxed
				// double.
				args[i] = (double)value;
			}
			// The label is compared exactly, so each spelling a function can arrive under needs
			// its own case label, as with the "_xlfn." forms further down.
			switch (node.GetLabel())
			{
			case "AMORDEGRC":
			{
				double cost = args[0];
				// Serial numbers become DateTime through the workbook's Date1904 flag, so the same
				// serial gives different dates in 1900-based and 1904-based workbooks. Every date
				// argument in this switch is converted this way.
				DateTime purchaseDate = CellsHelper.GetDateTimeFromDouble(args[1], this.Workbook.Settings.Date1904);
				DateTime firstPeriodEnd = CellsHelper.GetDateTimeFromDouble(args[2], this.Workbook.Settings.Date1904);
				double salvage = args[3];
				double period = args[4];
				double rate = args[5];
				// The optional basis defaults to 0 when only the six required arguments are given.
				// Casting to int truncates, so a basis of 1.9 becomes 1.
				int basis = args.Length > 6 ? (int)args[6] : 0;
				return FinancialFunctions.DegressiveAmortization(cost, purchaseDate, firstPeriodEnd, salvage, period, rate, basis);
			}
			case "AMORLINC":
			{
				double cost = args[0];
				DateTime purchaseDate = CellsHelper.GetDateTimeFromDouble(args[1], this.Workbook.Settings.Date1904);
				DateTime firstPeriodEnd = CellsHelper.GetDateTimeFromDouble(args[2], this.Workbook.Settings.Date1904);
				double salvage = args[3];
				double period = args[4];
				double rate = args[5];
				int basis = args.Length > 6 ? (int)args[6] : 0;
				return FinancialFunctions.LinearAmortization(cost, purchaseDate, firstPeriodEnd, salvage, period, rate, basis);
			}
			case "BESSELI":
				// The order argument is truncated to int before the call, so BESSELJ(x, 2.7) is
				// computed with order 2.
				return EngineeringFunctions.BesselI(args[0], (int)args[1]);
			case "BESSELJ":
				return EngineeringFunctions.BesselJ(args[0], (int)args[1]);
			case "BESSELK":
				return EngineeringFunctions.BesselK(args[0], (int)args[1]);
			case "BESSELY":
				return EngineeringFunctions.BesselY(args[0], (int)args[1]);
			case "BIN2DEC":
				// The (long) cast truncates toward zero, so 101.9 is passed as 101.
				return EngineeringFunctions.BinToDec((long)args[0]);
			case "BIN2HEX":
				// A second argument is the optional places value, truncated to int. Without it the
				// one-argument overload is used. The other base-conversion cases follow the same
				// pattern.
				if (args.Length > 1)
				{
					return EngineeringFunctions.BinToHex((long)args[0], (int)args[1]);
				}
				return EngineeringFunctions.BinToHex((long)args[0]);
			case "BIN2OCT":
				if (args.Length > 1)
				{
					return EngineeringFunctions.BinToOct((long)args[0], (int)args[1]);
				}
				return EngineeringFunctions.BinToOct((long)args[0]);
			case "BITAND":
			// Functions added in later spreadsheet versions are stored with the "_xlfn." prefix,
			// so both spellings go to the same helper.
			case "_xlfn.BITAND":
				return NumericFunctions.BitwiseAnd(args[0], args[1]);
			case "BITOR":
			case "_xlfn.BITOR":
				return NumericFunctions.BitwiseOr(args[0], args[1]);
			case "BITXOR":
			case "_xlfn.BITXOR":
				return NumericFunctions.BitwiseXor(args[0], args[1]);
			case "BITLSHIFT":
			case "_xlfn.BITLSHIFT":
				return NumericFunctions.BitwiseLeftShift(args[0], args[1]);
			case "BITRSHIFT":
			case "_xlfn.BITRSHIFT":
				return NumericFunctions.BitwiseRightShift(args[0], args[1]);
			case "DAYS":
			case "_xlfn.DAYS":
				// The two serial numbers are passed through as doubles, not converted to dates
				// here.
				return DateFunctions.Days(args[0], args[1]);
			case "DEC2BIN":
				if (args.Length > 1)
				{
					return EngineeringFunctions.DecToBin((long)args[0], (int)args[1]);
				}
				return EngineeringFunctions.DecToBin((long)args[0]);
			case "DEC2HEX":
				if (args.Length > 1)
				{
					return EngineeringFunctions.DecToHex((long)args[0], (int)args[1]);
				}
				return EngineeringFunctions.DecToHex((long)args[0]);
			case "DEC2OCT":
				if (args.Length > 1)
				{
					return EngineeringFunctions.DecToOct((long)args[0], (int)args[1]);
				}
				return EngineeringFunctions.DecToOct((long)args[0]);
			case "COMBIN":
				return MathFunctions.Combination(args[0], args[1]);
			case "CONFIDENCE":
				// The third argument is truncated to int before the call.
				return StatisticsFunctions.Confidence(args[0], args[1], (int)args[2]);
			case "COUPDAYBS":
			{
				// All six COUP* cases read their arguments the same way: settlement, maturity,
				// frequency truncated to int, and an optional basis defaulting to 0. They differ
				// only in the FinancialFunctions method called.
				DateTime settlement = CellsHelper.GetDateTimeFromDouble(args[0], this.Workbook.Settings.Date1904);
				DateTime maturity = CellsHelper.GetDateTimeFromDouble(args[1], this.Workbook.Settings.Date1904);
				int frequency = (int)args[2];
				int basis = args.Length > 3 ? (int)args[3] : 0;
				return FinancialFunctions.CouponDaysBeforeSettlement(settlement, maturity, frequency, basis);
			}
			case "COUPDAYS":
			{
				DateTime settlement = CellsHelper.GetDateTimeFromDouble(args[0], this.Workbook.Settings.Date1904);
				DateTime maturity = CellsHelper.GetDateTimeFromDouble(args[1], this.Workbook.Settings.Date1904);
				int frequency = (int)args[2];
				int basis = args.Length > 3 ? (int)args[3] : 0;
				return FinancialFunctions.CouponPeriodDays(settlement, maturity, frequency, basis);
			}
			case "COUPDAYSNC":
			{
				DateTime settlement = CellsHelper.GetDateTimeFromDouble(args[0], this.Workbook.Settings.Date1904);
				DateTime maturity = CellsHelper.GetDateTimeFromDouble(args[1], this.Workbook.Settings.Date1904);
				int frequency = (int)args[2];
				int basis = args.Length > 3 ? (int)args[3] : 0;
				return FinancialFunctions.CouponDaysToNext(settlement, maturity, frequency, basis);
			}
			case "COUPNCD":
			{
				DateTime settlement = CellsHelper.GetDateTimeFromDouble(args[0], this.Workbook.Settings.Date1904);
				DateTime maturity = CellsHelper.GetDateTimeFromDouble(args[1], this.Workbook.Settings.Date1904);
				int frequency = (int)args[2];
				int basis = args.Length > 3 ? (int)args[3] : 0;
				return FinancialFunctions.NextCouponChecked(settlement, maturity, frequency, basis);
			}
			case "COUPNUM":
			{
				DateTime settlement = CellsHelper.GetDateTimeFromDouble(args[0], this.Workbook.Settings.Date1904);
				DateTime maturity = CellsHelper.GetDateTimeFromDouble(args[1], this.Workbook.Settings.Date1904);
				int frequency = (int)args[2];
				int basis = args.Length > 3 ? (int)args[3] : 0;
				return FinancialFunctions.CouponCountInPeriod(settlement, maturity, frequency, basis);
			}
			case "COUPPCD":
			{
				DateTime settlement = CellsHelper.GetDateTimeFromDouble(args[0], this.Workbook.Settings.Date1904);
				DateTime maturity = CellsHelper.GetDateTimeFromDouble(args[1], this.Workbook.Settings.Date1904);
				int frequency = (int)args[2];
				int basis = args.Length > 3 ? (int)args[3] : 0;
				return FinancialFunctions.PreviousCouponChecked(settlement, maturity, frequency, basis);
			}
			case "CUMIPMT":
				// Returns #NUM! unless the first three arguments are all positive. The !(args[2] >
				// 0.0) form also rejects NaN.
				if (args[0] <= 0.0 || args[1] <= 0.0 || !(args[2] > 0.0))
				{
					return ErrorType.Number;
				}
				// The start and end periods must each be at least 1, with start no later than end.
				// For example, start 3 and end 2 gives #NUM!, while start 2 and end 2 passes. The
				// !(a <= b) form again rejects NaN.
				if (args[3] < 1.0 || args[4] < 1.0 || !(args[3] <= args[4]))
				{
					return ErrorType.Number;
				}
				return FinancialFunctions.CumulativeInterestBetween(args[0], args[1], args[2], args[3], args[4], args[5]);
			case "CUMPRINC":
				// Unlike CUMIPMT, this case does no checks of its own and passes all six arguments
				// straight through.
				return FinancialFunctions.CumulativePrincipalBetween(args[0], args[1], args[2], args[3], args[4], args[5]);
			case "CRITBINOM":
				return StatisticsFunctions.CritBinom((int)args[0], args[1], args[2]);
			case "DEGREES":
				// Converts radians to degrees: an argument of Math.PI gives 180.
				return args[0] * 180.0 / Math.PI;
			case "DELTA":
				// A second argument, when present, is passed to the two-argument overload.
				// Otherwise the one-argument overload is used.
				if (args.Length > 1)
				{
					return EngineeringFunctions.Delta(args[0], args[1]);
				}
				return EngineeringFunctions.Delta(args[0]);
			case "DISC":
			{
				DateTime settlement = CellsHelper.GetDateTimeFromDouble(args[0], this.Workbook.Settings.Date1904);
				DateTime maturity = CellsHelper.GetDateTimeFromDouble(args[1], this.Workbook.Settings.Date1904);
				double price = args[2];
				double redemption = args[3];
				// Basis is optional here at index 4 and defaults to 0.
				int basis = args.Length > 4 ? (int)args[4] : 0;
				return FinancialFunctions.DiscountRateForSecurity(settlement, maturity, price, redemption, basis);
			}
			case "DOLLARDE":
				return FinancialFunctions.DollarToDecimal(args[0], args[1]);
			case "DOLLARFR":
				return FinancialFunctions.DecimalToDollar(args[0], args[1]);
			case "DURATION":
			{
				DateTime settlement = CellsHelper.GetDateTimeFromDouble(args[0], this.Workbook.Settings.Date1904);
				DateTime maturity = CellsHelper.GetDateTimeFromDouble(args[1], this.Workbook.Settings.Date1904);
				double coupon = args[2];
				double yield = args[3];
				// The frequency is truncated to int, and basis is optional at index 5.
				int frequency = (int)args[4];
				int basis = args.Length > 5 ? (int)args[5] : 0;
				return FinancialFunctions.PriceOddPeriod(settlement, maturity, coupon, yield, frequency, basis);
			}
			case "EVEN":
				return MathFunctions.FloorOdd(args[0]);
			case "EFFECT":
				// The second argument is truncated to int before the call.
				return FinancialFunctions.EffectiveInterestRate(args[0], (int)args[1]);
			case "ERF":
				if (args.Length > 1)
				{
					return EngineeringFunctions.Erf(args[0], args[1]);
				}
				return EngineeringFunctions.Erf(args[0]);
			case "ERFC":
				return EngineeringFunctions.Erfc(args[0]);
			case "FACT":
				// The sign is checked before truncation, so -0.5 gives #NUM! while 0.5 passes and
				// is computed as the factorial of 0.
				if (args[0] < 0.0)
				{
					return ErrorType.Number;
				}
				return MathFunctions.Factorial((int)args[0]);
			case "FACTDOUBLE":
				// Same order as FACT: negative input gives #NUM!, and any fractional part is
				// dropped only after the check.
				if (args[0] < 0.0)
				{
					return ErrorType.Number;
				}
				return MathFunctions.DoubleFactorial((int)args[0]);
			case "FISHER":
				return StatisticsFunctions.Fisher(args[0]);
			case "FISHERINV":
				return StatisticsFunctions.FisherInv(args[0]);
			case "GAMMALN":
				return StatisticsFunctions.GammaLn(args[0]);
			case "GESTEP":
				if (args.Length > 1)
				{
					return EngineeringFunctions.GeStep(args[0], args[1]);
				}
				return EngineeringFunctions.GeStep(args[0]);
			case "HYPGEOMDIST":
				return StatisticsFunctions.HypGeomDist(args[0], args[1], args[2], args[3]);
			case "INTRATE":
			{
				DateTime settlement = CellsHelper.GetDateTimeFromDouble(args[0], this.Workbook.Settings.Date1904);
				DateTime maturity = CellsHelper.GetDateTimeFromDouble(args[1], this.Workbook.Settings.Date1904);
				double investment = args[2];
				double redemption = args[3];
				// Basis is optional at index 4 and defaults to 0.
				int basis = args.Length > 4 ? (int)args[4] : 0;
				return FinancialFunctions.ReturnOnPriceChange(settlement, maturity, investment, redemption, basis);
			}
			case "ISPMT":
				return FinancialFunctions.AccruedInterestAmount(args[0], args[1], args[2], args[3]);
			case "LOG":
				// A number or base that is not positive gives #NUM!. The !(x > 0) form also
				// rejects a NaN base.
				if (args[0] <= 0.0 || (args.Length >= 2 && !(args[1] > 0.0)))
				{
					return ErrorType.Number;
				}
				// With a second argument, that value is the base: LOG(8, 2) gives 3.
				if (args.Length >= 2)
				{
					return Math.Log(args[0], args[1]);
				}
				// With one argument the base is 10: LOG(1000) gives 3.
				return Math.Log(args[0], 10.0);
			case "LOGINV":
				return StatisticsFunctions.LogInv(args[0], args[1], args[2]);
			case "LOGNORMDIST":
				return StatisticsFunctions.LogNormDist(args[0], args[1], args[2]);
			case "MDURATION":
			{
				DateTime settlement = CellsHelper.GetDateTimeFromDouble(args[0], this.Workbook.Settings.Date1904);
				DateTime maturity = CellsHelper.GetDateTimeFromDouble(args[1], this.Workbook.Settings.Date1904);
				double coupon = args[2];
				double yield = args[3];
				int frequency = (int)args[4];
				int basis = args.Length > 5 ? (int)args[5] : 0;
				return FinancialFunctions.YieldOddPeriod(settlement, maturity, coupon, yield, frequency, basis);
			}
			case "NEGBINOMDIST":
				return StatisticsFunctions.NegBinomDist(args[0], args[1], args[2]);
			case "NOMINAL":
				// The second argument is truncated to int before the call.
				return FinancialFunctions.NominalInterestRate(args[0], (int)args[1]);
			case "OCT2BIN":
				if (args.Length > 1)
				{
					return EngineeringFunctions.OctToBin((long)args[0], (int)args[1]);
				}
				return EngineeringFunctions.OctToBin((long)args[0]);
			case "OCT2DEC":
				return EngineeringFunctions.OctToDec((long)args[0]);
			case "OCT2HEX":
				if (args.Length > 1)
				{
					return EngineeringFunctions.OctToHex((long)args[0], (int)args[1]);
				}
				return EngineeringFunctions.OctToHex((long)args[0]);
			case "ODD":
				return MathFunctions.CeilingOdd(args[0]);
			case "ODDFPRICE":
			{
				DateTime settlement = CellsHelper.GetDateTimeFromDouble(args[0], this.Workbook.Settings.Date1904);
				DateTime maturity = CellsHelper.GetDateTimeFromDouble(args[1], this.Workbook.Settings.Date1904);
				DateTime issue = CellsHelper.GetDateTimeFromDouble(args[2], this.Workbook.Settings.Date1904);
				DateTime firstCoupon = CellsHelper.GetDateTimeFromDouble(args[3], this.Workbook.Settings.Date1904);
				double rate = args[4];
				double yield = args[5];
				// The redemption and frequency arguments are truncated to int by these casts
				// before the call. Basis is optional at index 8.
				int redemption = (int)args[6];
				int frequency = (int)args[7];
				int basis = args.Length > 8 ? (int)args[8] : 0;
				return FinancialFunctions.PriceOddLastCoupon(settlement, maturity, issue, firstCoupon, rate, yield, redemption, frequency, basis);
			}
			case "ODDFYIELD":
			{
				DateTime settlement = CellsHelper.GetDateTimeFromDouble(args[0], this.Workbook.Settings.Date1904);
				DateTime maturity = CellsHelper.GetDateTimeFromDouble(args[1], this.Workbook.Settings.Date1904);
				DateTime issue = CellsHelper.GetDateTimeFromDouble(args[2], this.Workbook.Settings.Date1904);
				DateTime firstCoupon = CellsHelper.GetDateTimeFromDouble(args[3], this.Workbook.Settings.Date1904);
				double rate = args[4];
				double price = args[5];
				// Same layout as ODDFPRICE, except that index 5 holds a price instead of a yield.
				int redemption = (int)args[6];
				int frequency = (int)args[7];
				int basis = args.Length > 8 ? (int)args[8] : 0;
				return FinancialFunctions.SolveIrregularBond(settlement, maturity, issue, firstCoupon, rate, price, redemption, frequency, basis);
			}
			case "ODDLPRICE":
			{
				DateTime settlement = CellsHelper.GetDateTimeFromDouble(args[0], this.Workbook.Settings.Date1904);
				DateTime maturity = CellsHelper.GetDateTimeFromDouble(args[1], this.Workbook.Settings.Date1904);
				// The ODDL* cases take a single extra date at index 2, so rate, yield or price,
				// redemption and frequency sit one position lower than in the ODDF* cases. Basis
				// is optional at index 7.
				DateTime lastInterest = CellsHelper.GetDateTimeFromDouble(args[2], this.Workbook.Settings.Date1904);
				double rate = args[3];
				double yield = args[4];
				int redemption = (int)args[5];
				int frequency = (int)args[6];
				int basis = args.Length > 7 ? (int)args[7] : 0;
				return FinancialFunctions.DiscountedBondPriceChecked(settlement, maturity, lastInterest, rate, yield, redemption, frequency, basis);
			}
			case "ODDLYIELD":
			{
				DateTime settlement = CellsHelper.GetDateTimeFromDouble(args[0], this.Workbook.Settings.Date1904);
				DateTime maturity = CellsHelper.GetDateTimeFromDouble(args[1], this.Workbook.Settings.Date1904);
				DateTime lastInterest = CellsHelper.GetDateTimeFromDouble(args[2], this.Workbook.Settings.Date1904);
				double rate = args[3];
				double price = args[4];
				int redemption = (int)args[5];
				int frequency = (int)args[6];
				int basis = args.Length > 7 ? (int)args[7] : 0;
				return FinancialFunctions.DiscountedBondYieldChecked(settlement, maturity, lastInterest, rate, price, redemption, frequency, basis);
			}
			case "PERMUT":
				return StatisticsFunctions.Permut(args[0], args[1]);
			case "PRICE":
			{
				DateTime settlement = CellsHelper.GetDateTimeFromDouble(args[0], this.Workbook.Settings.Date1904);
				DateTime maturity = CellsHelper.GetDateTimeFromDouble(args[1], this.Workbook.Settings.Date1904);
				double rate = args[2];
				double yield = args[3];
				// Redemption and frequency are truncated to int. Basis is optional at index 6. The
				// helper also receives a fixed true flag.
				int redemption = (int)args[4];
				int frequency = (int)args[5];
				int basis = args.Length > 6 ? (int)args[6] : 0;
				return FinancialFunctions.PriceOddFirstCoupon(settlement, maturity, rate, yield, redemption, frequency, basis, true);
			}
			case "PRICEDISC":
			{
				DateTime settlement = CellsHelper.GetDateTimeFromDouble(args[0], this.Workbook.Settings.Date1904);
				DateTime maturity = CellsHelper.GetDateTimeFromDouble(args[1], this.Workbook.Settings.Date1904);
				double discount = args[2];
				double redemption = args[3];
				int basis = args.Length > 4 ? (int)args[4] : 0;
				return FinancialFunctions.DiscountedPrice(settlement, maturity, discount, redemption, basis);
			}
			case "PRICEMAT":
			{
				DateTime settlement = CellsHelper.GetDateTimeFromDouble(args[0], this.Workbook.Settings.Date1904);
				DateTime maturity = CellsHelper.GetDateTimeFromDouble(args[1], this.Workbook.Settings.Date1904);
				DateTime issue = CellsHelper.GetDateTimeFromDouble(args[2], this.Workbook.Settings.Date1904);
				double rate = args[3];
				double yield = args[4];
				// Basis is optional at index 5, after the three dates and the two rates.
				int basis = args.Length > 5 ? (int)args[5] : 0;
				return FinancialFunctions.PriceWithReinvestment(settlement, maturity, issue, rate, yield, basis);
			}
			case "QUOTIENT":
				// A zero divisor returns #DIV/0! before any division takes place.
				if (args[1] == 0.0)
				{
					return ErrorType.Div;
				}
				// The cast to int truncates toward zero: 7 / 2 gives 3, and -7 / 2 gives -3. The
				// result is boxed as an int, not a double.
				return (int)(args[0] / args[1]);
			case "RADIANS":
				// Converts degrees to radians: 180 gives Math.PI.
				return args[0] * Math.PI / 180.0;
			case "RANDBETWEEN":
			{
				// The bounds are compared before truncation, so a lower bound above the upper
				// bound gives #NUM!.
				if (args[0] > args[1])
				{
					return ErrorType.Number;
				}
				// One Random is created on first use and kept in the random field, so later
				// RANDBETWEEN calls on this evaluator continue the same sequence instead of
				// reseeding.
				if (this.random == null)
				{
					this.random = new Random();
				}
				// Random.Next excludes its upper bound, so one is added to include the upper value
				// itself: RANDBETWEEN(1, 6) calls Next(1, 7) and yields 1 to 6. At int.MaxValue
				// the increment would overflow, so that bound is passed unchanged.
				int upper = (int)args[1];
				return (double)this.random.Next((int)args[0], upper == int.MaxValue ? upper : upper + 1);
			}
			case "RECEIVED":
			{
				DateTime settlement = CellsHelper.GetDateTimeFromDouble(args[0], this.Workbook.Settings.Date1904);
				DateTime maturity = CellsHelper.GetDateTimeFromDouble(args[1], this.Workbook.Settings.Date1904);
				double investment = args[2];
				double discount = args[3];
				int basis = args.Length > 4 ? (int)args[4] : 0;
				return FinancialFunctions.RequiredInvestment(settlement, maturity, investment, discount, basis);
			}
			case "ROMAN":
			{
				// The number is truncated before the range test, so 12.7 becomes 12 and -0.5
				// becomes 0, which passes.
				int number = (int)args[0];
				int mode = 0;
				if (args.Length > 1)
				{
					mode = (int)args[1];
				}
				// Values outside 0 to 3999 give #VALUE!, because this range check runs here before
				// MathFunctions.ToRoman is called.
				if (number < 0 || number > 3999)
				{
					return ErrorType.Value;
				}
				return MathFunctions.ToRoman(number, mode);
			}
			case "SQRTPI":
				// Negative input gives #VALUE!. Otherwise the result is the square root of x times
				// pi, so SQRTPI(1) is about 1.772.
				if (args[0] < 0.0)
				{
					return ErrorType.Value;
				}
				return Math.Sqrt(args[0] * Math.PI);
			case "STANDARDIZE":
				return StatisticsFunctions.Standardize(args[0], args[1], args[2]);
			case "TBILLEQ":
				// The three TBILL cases convert their two date serials inline and pass the third
				// argument through unchanged.
				return FinancialFunctions.TreasuryBillYield(CellsHelper.GetDateTimeFromDouble(args[0], this.Workbook.Settings.Date1904), CellsHelper.GetDateTimeFromDouble(args[1], this.Workbook.Settings.Date1904), args[2]);
			case "TBILLPRICE":
				return FinancialFunctions.TreasuryBillPrice(CellsHelper.GetDateTimeFromDouble(args[0], this.Workbook.Settings.Date1904), CellsHelper.GetDateTimeFromDouble(args[1], this.Workbook.Settings.Date1904), args[2]);
			case "TBILLYIELD":
				return FinancialFunctions.TreasuryBillRateFromPrice(CellsHelper.GetDateTimeFromDouble(args[0], this.Workbook.Settings.Date1904), CellsHelper.GetDateTimeFromDouble(args[1], this.Workbook.Settings.Date1904), args[2]);
			case "WEIBULL":
				// The fourth argument becomes a bool: any nonzero value is true and 0 is false.
				return StatisticsFunctions.Weibull(args[0], args[1], args[2], args[3] != 0.0);
			case "YIELD":
			{
				DateTime settlement = CellsHelper.GetDateTimeFromDouble(args[0], this.Workbook.Settings.Date1904);
				DateTime maturity = CellsHelper.GetDateTimeFromDouble(args[1], this.Workbook.Settings.Date1904);
				double rate = args[2];
				double price = args[3];
				double redemption = args[4];
				int frequency = (int)args[5];
				// Basis is optional at index 6, after five value arguments of which only frequency
				// is truncated to int.
				int basis = args.Length > 6 ? (int)args[6] : 0;
				return FinancialFunctions.IrregularYield(settlement, maturity, rate, price, redemption, frequency, basis);
			}
			case "YIELDDISC":
			{
				DateTime settlement = CellsHelper.GetDateTimeFromDouble(args[0], this.Workbook.Settings.Date1904);
				DateTime maturity = CellsHelper.GetDateTimeFromDouble(args[1], this.Workbook.Settings.Date1904);
				double price = args[2];
				double redemption = args[3];
				int basis = args.Length > 4 ? (int)args[4] : 0;
				return FinancialFunctions.PriceChangeRate(settlement, maturity, price, redemption, basis);
			}
			case "YIELDMAT":
			{
				DateTime settlement = CellsHelper.GetDateTimeFromDouble(args[0], this.Workbook.Settings.Date1904);
				DateTime maturity = CellsHelper.GetDateTimeFromDouble(args[1], this.Workbook.Settings.Date1904);
				DateTime issue = CellsHelper.GetDateTimeFromDouble(args[2], this.Workbook.Settings.Date1904);
				double rate = args[3];
				double price = args[4];
				// Basis is optional at index 5, after the three dates and the two rates.
				int basis = args.Length > 5 ? (int)args[5] : 0;
				return FinancialFunctions.YieldWithReinvestment(settlement, maturity, issue, rate, price, basis);
			}
			default:
				// A null return means the label is not one of the functions handled here.
				return null;
			}
		}

		/// <summary>
		/// Unlike the dispatcher, this method throws a CellsException naming the sheet and cell
		/// when the argument count is wrong, rather than returning an error value. It computes only
		/// when the normalized argument is a double. Any other value, such as an error, is returned
		/// unchanged. The remaining single-argument methods below share this shape.
		/// </summary>
		private object EvaluateTan(FormulaNode node, Cell cell)
		{
			if (node.GetChildren().Count != 1)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
			}
			FormulaNode argument = (FormulaNode)node.GetChildren()[0];
			// NormalizeValue receives the Date1904 flag, so date-valued arguments are turned into
			// values under the workbook's date system before the double test.
			object value = ValueConverter.NormalizeValue(this.EvaluateNode(argument, cell), this.Workbook.Settings.Date1904);
			if (value is double)
			{
				return Math.Tan((double)value);
			}
			return value;
		}

		private object EvaluateTanh(FormulaNode node, Cell cell)
		{
			if (node.GetChildren().Count != 1)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
			}
			FormulaNode argument = (FormulaNode)node.GetChildren()[0];
			object value = ValueConverter.NormalizeValue(this.EvaluateNode(argument, cell), this.Workbook.Settings.Date1904);
			if (value is double)
			{
				return Math.Tanh((double)value);
			}
			return value;
		}

		private object EvaluateAsinh(FormulaNode node, Cell cell)
		{
			if (node.GetChildren().Count != 1)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
			}
			FormulaNode argument = (FormulaNode)node.GetChildren()[0];
			object value = ValueConverter.NormalizeValue(this.EvaluateNode(argument, cell), this.Workbook.Settings.Date1904);
			if (value is double)
			{
				double number = (double)value;
				// Inverse hyperbolic sine computed as ln(x + sqrt(x*x + 1)). For example, an input
				// of 0 gives ln(1) = 0.
				return Math.Log(number + Math.Sqrt(number * number + 1.0));
			}
			return value;
		}

		private object EvaluateAcosh(FormulaNode node, Cell cell)
		{
			if (node.GetChildren().Count != 1)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
			}
			FormulaNode argument = (FormulaNode)node.GetChildren()[0];
			object value = ValueConverter.NormalizeValue(this.EvaluateNode(argument, cell), this.Workbook.Settings.Date1904);
			if (value is double)
			{
				double number = (double)value;
				// Inputs below 1 have no real inverse hyperbolic cosine, so they return #NUM!. An
				// input of exactly 1 gives ln(1) = 0.
				if (number < 1.0)
				{
					return ErrorType.Number;
				}
				return Math.Log(number + Math.Sqrt(number * number - 1.0));
			}
			return value;
		}

		private object EvaluateAtanh(FormulaNode node, Cell cell)
		{
			if (node.GetChildren().Count != 1)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
			}
			FormulaNode argument = (FormulaNode)node.GetChildren()[0];
			object value = ValueConverter.NormalizeValue(this.EvaluateNode(argument, cell), this.Workbook.Settings.Date1904);
			if (value is double)
			{
				double number = (double)value;
				// Only inputs strictly between -1 and 1 are accepted. The !(number < 1.0) form
				// also rejects 1 and NaN.
				if (number <= -1.0 || !(number < 1.0))
				{
					return ErrorType.Number;
				}
				// Inverse hyperbolic tangent computed as half of ln((1+x)/(1-x)). For example, an
				// input of 0.5 gives ln(3)/2, about 0.549.
				return Math.Log((1.0 + number) / (1.0 - number)) / 2.0;
			}
			return value;
		}

		private object EvaluateAtan(FormulaNode node, Cell cell)
		{
			if (node.GetChildren().Count != 1)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
			}
			FormulaNode argument = (FormulaNode)node.GetChildren()[0];
			object value = ValueConverter.NormalizeValue(this.EvaluateNode(argument, cell), this.Workbook.Settings.Date1904);
			if (value is double)
			{
				double number = (double)value;
				return Math.Atan(number);
			}
			return value;
		}

		private object EvaluateAtan2(FormulaNode node, Cell cell)
		{
			// Takes exactly two arguments. The first child is treated as x and the second as y,
			// matching the order of Math.Atan2(y, x) below.
			if (node.GetChildren() != null && node.GetChildren().Count == 2)
			{
				FormulaNode argument = (FormulaNode)node.GetChildren()[0];
				object x = this.EvaluateNode(argument, cell);
				x = ValueConverter.NormalizeValue(x, this.Workbook.Settings.Date1904);
				// An error in x is returned before y is evaluated, so y's error is never seen when
				// both are errors.
				if (x is ErrorType)
				{
					return x;
				}
				argument = (FormulaNode)node.GetChildren()[1];
				object y = this.EvaluateNode(argument, cell);
				y = ValueConverter.NormalizeValue(y, this.Workbook.Settings.Date1904);
				if (y is ErrorType)
				{
					return y;
				}
				// The casts assume that both normalized values are doubles once errors have been
				// returned. When both are zero the angle is undefined, and #DIV/0! is returned.
				if ((double)y == 0.0 && (double)x == 0.0)
				{
					return ErrorType.Div;
				}
				// Math.Atan2 receives y first. For example, x = 1 and y = 1 gives pi/4.
				return Math.Atan2((double)y, (double)x);
			}
			throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
		}

		private object EvaluateSqrt(FormulaNode node, Cell cell)
		{
			if (node.GetChildren().Count != 1)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
			}
			FormulaNode argument = (FormulaNode)node.GetChildren()[0];
			object value = ValueConverter.NormalizeValue(this.EvaluateNode(argument, cell), this.Workbook.Settings.Date1904);
			if (value is double)
			{
				// A negative double returns #NUM! instead of the NaN that Math.Sqrt would produce.
				if ((double)value < 0.0)
				{
					return ErrorType.Number;
				}
				return Math.Sqrt((double)value);
			}
			return value;
		}
	}
}

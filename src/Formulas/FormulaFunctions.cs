/*
 * Evaluates formula functions grouped by the kind of argument they take: numbers, dates, text,
 * complex values, booleans, or a single raw expression. Most methods first coerce their arguments
 * into a typed array with a FormulaOperations collector, return the first collection error
 * unchanged, and then switch on the FunctionId. Inputs outside a function's domain return a shared
 * error singleton such as NumErrorNode.Instance rather than throwing. An id that a group does not
 * handle returns null, so a caller can tell an unknown id apart from an evaluated result. The
 * methods are static and keep no state between calls.
 */
#pragma warning disable CS8625  // Cannot convert null literal to non-nullable reference type.
#pragma warning disable CS8602  // Dereference of a possibly null reference.
#pragma warning disable CS8601  // Possible null reference assignment.

using System;
using App.Formatting;
using App.Formatting.Tokens;
using App.Helpers;

namespace Formulas;

internal class FormulaFunctions
{
	/// <summary>
	/// Collects exactly count numeric arguments starting at index 0 in the given mode, so a case
	/// may read only indices below the count its caller passes. Reading array[3] when count is 2
	/// would throw.
	/// </summary>
	public static IExpression EvaluateMathFunction(FunctionId functionId, IExpression[] args, CalcContext2 context, CalculationMode mode, int count)
	{
		double[] array = new double[count];
		ErrorResult? error = FormulaOperations.CollectNumbers(args, context, 0, array, mode);
		if (error != null)
		{
			return error;
		}
		switch (functionId)
		{
		// Builds a date from year, month and day. A year below 1900 is shifted, so 99 becomes
		// 1999. The month and day are added as offsets, so month 13 rolls into January of the next
		// year and day 0 gives the last day of the previous month.
		case FunctionId.const_65:
		{
			if (array[0] < 0.0)
			{
				return NumErrorNode.Instance;
			}
			int year = (int)array[0];
			if (year < 1900)
			{
				year += 1900;
			}
			try
			{
				// Starting from DateTime.MinValue, which is year 1, AddYears(year - 1) lands on
				// the requested year. Any out-of-range step throws, and the empty catch turns that
				// into NumErrorNode.
				DateTime minValue = DateTime.MinValue;
				DateTime dateTime = minValue.AddYears(year - 1);
				DateTime dateTime2 = dateTime.AddMonths((int)array[1] - 1);
				DateTime dateTime3 = dateTime2.AddDays((int)array[2] - 1);
				if (dateTime3.Year >= 1900)
				{
					return FormulaOperations.FromDateTime(dateTime3, context);
				}
			}
			catch
			{
			}
			return NumErrorNode.Instance;
		}
		case FunctionId.const_66:
		{
			// Converts hours, minutes and seconds into a fraction of a day, dropping any fraction
			// in each argument. For example, 12, 30, 0 gives 12.5 / 24 ≈ 0.5208.
			double num = (double)(int)array[0] + (double)(int)array[1] / 60.0 + (double)(int)array[2] / 3600.0;
			if (num < 0.0)
			{
				return NumErrorNode.Instance;
			}
			num /= 24.0;
			// Whole days are discarded, so 36, 0, 0 gives 1.5 and then 0.5.
			if (num >= 1.0)
			{
				num -= (double)(int)num;
			}
			return new NumberValue(num);
		}
		case FunctionId.const_15:
			return new NumberValue(Math.Sin(array[0]));
		case FunctionId.const_16:
			return new NumberValue(Math.Cos(array[0]));
		case FunctionId.const_17:
		{
			double num = Math.Tan(array[0]);
			// Tan near an odd multiple of pi/2 is very large in floating point and is rarely
			// infinite, so this check catches only true overflow.
			if (double.IsInfinity(num))
			{
				return NumErrorNode.Instance;
			}
			return new NumberValue(num);
		}
		case FunctionId.const_18:
			return new NumberValue(Math.Atan(array[0]));
		case FunctionId.const_20:
			if (array[0] < 0.0)
			{
				return NumErrorNode.Instance;
			}
			return new NumberValue(Math.Sqrt(array[0]));
		case FunctionId.const_21:
		{
			double num = Math.Exp(array[0]);
			if (double.IsInfinity(num))
			{
				return NumErrorNode.Instance;
			}
			return new NumberValue(num);
		}
		// Both logarithm cases reject zero as well as negative input, because Math.Log would
		// otherwise return negative infinity or NaN instead of an error node.
		case FunctionId.const_22:
			if (array[0] <= 0.0)
			{
				return NumErrorNode.Instance;
			}
			return new NumberValue(Math.Log(array[0]));
		case FunctionId.const_23:
			if (array[0] <= 0.0)
			{
				return NumErrorNode.Instance;
			}
			return new NumberValue(Math.Log10(array[0]));
		case FunctionId.const_24:
			return new NumberValue(Math.Abs(array[0]));
		case FunctionId.const_25:
			return new NumberValue(Math.Floor(array[0]));
		case FunctionId.const_26:
			if (array[0] < 0.0)
			{
				return new NumberValue(-1.0);
			}
			if (array[0] > 0.0)
			{
				return new NumberValue(1.0);
			}
			return new NumberValue(0.0);
		case FunctionId.const_27:
			return new NumberValue(RoundingHelper.RoundToDigits(array[0], (int)array[1]));
		// Modulo whose result takes the sign of the divisor. A divisor smaller than double.Epsilon
		// in magnitude counts as zero.
		case FunctionId.const_39:
		{
			if (Math.Abs(array[1]) < double.Epsilon)
			{
				return DivisionByZeroError.Instance;
			}
			if (Math.Abs(array[0]) < double.Epsilon)
			{
				return new NumberValue(0.0);
			}
			// C# % keeps the sign of the dividend. For -7 and 3 it gives -1; the signs differ, so
			// 3 is added and the result is 2.
			double num = array[0] % array[1];
			if (num != 0.0 && Math.Sign(array[0]) != Math.Sign(array[1]))
			{
				num += array[1];
			}
			return new NumberValue(num);
		}
		case FunctionId.const_110:
		{
			// Casting truncates, so 65.9 becomes 65. Codes outside 1 to 255 give ValueError.
			int num = (int)array[0];
			if (num >= 1 && num <= 255)
			{
				return new ResultKind(((char)num).ToString());
			}
			return ValueError.Instance;
		}
		// The first argument is passed to Atan2 as x and the second as y, which is the reverse of
		// Math.Atan2's order. For example, (1, 1) gives pi/4. Only (0, 0) is rejected.
		case FunctionId.const_96:
			if (array[0] == 0.0 && array[1] == 0.0)
			{
				return DivisionByZeroError.Instance;
			}
			return new NumberValue(Math.Atan2(array[1], array[0]));
		case FunctionId.const_97:
			// The negated comparisons accept the closed range -1 to 1. A NaN input also passes
			// them and goes on to Asin or Acos.
			if (!(array[0] > 1.0) && !(array[0] < -1.0))
			{
				return new NumberValue(Math.Asin(array[0]));
			}
			return NumErrorNode.Instance;
		case FunctionId.const_98:
			if (!(array[0] > 1.0) && !(array[0] < -1.0))
			{
				return new NumberValue(Math.Acos(array[0]));
			}
			return NumErrorNode.Instance;
		case FunctionId.const_99:
		{
			// Uses the truncated first number as a 1-based index into args itself and returns that
			// argument expression unevaluated. The index must also be below args.Length, because
			// args[0] holds the index.
			int num = (int)array[0];
			if (num >= 1 && num <= 255 && num < args.Length)
			{
				return args[num];
			}
			return ValueError.Instance;
		}
		case FunctionId.const_183:
			if (array[0] < 0.0)
			{
				return NumErrorNode.Instance;
			}
			return new NumberValue(StatisticsMath.Factorial((int)array[0]));
		case FunctionId.const_142:
			// The four numbers must satisfy array[3] > 0 and array[2] >= array[3]. For 1000, 100,
			// 10, 1 the formula gives 900 * 10 * 2 / 110 ≈ 163.64.
			if (!(array[3] <= 0.0) && !(array[2] < array[3]))
			{
				return new NumberValue((array[0] - array[1]) * (array[2] - array[3] + 1.0) * 2.0 / (array[2] * (array[2] + 1.0)));
			}
			return NumErrorNode.Instance;
		case FunctionId.const_224:
			return new NumberValue(Math.Sinh(array[0]));
		case FunctionId.const_225:
			return new NumberValue(Math.Cosh(array[0]));
		case FunctionId.const_226:
			return new NumberValue(Math.Tanh(array[0]));
		case FunctionId.const_227:
			// These cases compute the inverse hyperbolic sine, cosine and tangent from their
			// logarithm identities. The domain checks reject input where the logarithm or square
			// root would be undefined.
			return new NumberValue(Math.Log(array[0] + Math.Sqrt(array[0] * array[0] + 1.0)));
		case FunctionId.const_228:
			if (array[0] < 1.0)
			{
				return NumErrorNode.Instance;
			}
			return new NumberValue(Math.Log(array[0] + Math.Sqrt(array[0] * array[0] - 1.0)));
		case FunctionId.const_276:
		case FunctionId.const_229:
			if (!(array[0] >= 1.0) && !(array[0] <= -1.0))
			{
				return new NumberValue(0.5 * Math.Log((1.0 + array[0]) / (1.0 - array[0])));
			}
			return NumErrorNode.Instance;
		case FunctionId.const_209:
			// A digit count of -309 or below gives NumErrorNode. The other direction, const_210,
			// has no such guard.
			if (array[1] <= -309.0)
			{
				return NumErrorNode.Instance;
			}
			return new NumberValue(RoundingHelper.RoundTowardDirection(array[0], (int)array[1], true));
		case FunctionId.const_210:
			return new NumberValue(RoundingHelper.RoundTowardDirection(array[0], (int)array[1], false));
		// The two ids share one formula, (x - a) / b. Only an exact zero divisor is rejected.
		case FunctionId.const_141:
		case FunctionId.const_290:
			if (array[2] == 0.0)
			{
				return DivisionByZeroError.Instance;
			}
			return new NumberValue((array[0] - array[1]) / array[2]);
		case FunctionId.const_334:
			return new NumberValue(array[0] * Math.PI / 180.0);
		case FunctionId.const_335:
			return new NumberValue(array[0] * 180.0 / Math.PI);
		case FunctionId.const_329:
		{
			// A base whose magnitude is below double.Epsilon is handled here. A
			// negative exponent gives #DIV/0!, a positive one gives 0, and exponent 0 gives #NUM.
			if (Math.Abs(array[0]) < double.Epsilon)
			{
				if (array[1] < 0.0)
				{
					return DivisionByZeroError.Instance;
				}
				if (array[1] > 0.0)
				{
					return new NumberValue(0.0);
				}
				return NumErrorNode.Instance;
			}
			// Math.Pow returns NaN for a negative base with a non-integer exponent, for example
			// (-8)^(1/3), and that becomes NumErrorNode. An infinite result is not rejected.
			double num = Math.Pow(array[0], array[1]);
			if (double.IsNaN(num))
			{
				return NumErrorNode.Instance;
			}
			return new NumberValue(num);
		}
		case FunctionId.const_325:
			return DistributionFunctions.InverseBetaShape(array[0], (long)array[1]);
		case FunctionId.const_264:
			if (array[0] <= 0.0)
			{
				return NumErrorNode.Instance;
			}
			return new NumberValue(GammaHelper.LogGamma(array[0]));
		case FunctionId.const_267:
			return DistributionFunctions.ChiSquareCdf(array[0], (long)array[1]);
		case FunctionId.const_268:
			return DistributionFunctions.InverseChiSquare(array[0], (long)array[1]);
		case FunctionId.const_269:
			// Counts combinations through factorials after truncating both inputs. For 5 and 2
			// this is 120 / (2 * 6) = 10. Large n overflows the factorial values long before the
			// ratio would.
			if (!(array[0] < 0.0) && !(array[1] < 0.0) && !(array[0] < array[1]))
			{
				double num = (int)array[0];
				double chosen = (int)array[1];
				return new NumberValue(StatisticsMath.Factorial((int)num) / (StatisticsMath.Factorial((int)chosen) * StatisticsMath.Factorial((int)(num - chosen))));
			}
			return NumErrorNode.Instance;
		case FunctionId.const_270:
			if (!(array[0] <= 0.0) && !(array[0] >= 1.0) && !(array[1] <= 0.0) && !(array[2] < 1.0))
			{
				// The first argument must lie strictly between 0 and 1, the second must be
				// positive, and the third must be at least 1. The result is the two-sided normal
				// quantile scaled by array[1] / sqrt(array[2]).
				return new NumberValue(InverseNormal.Quantile(1.0 - array[0] * 0.5) * array[1] / Math.Sqrt(array[2]));
			}
			return NumErrorNode.Instance;
		case FunctionId.const_271:
			return DistributionFunctions.BinomialCumulative((int)array[0], array[1], array[2]);
		case FunctionId.const_272:
		{
			// Rounds away from zero to an even integer, and even values are returned as they are.
			// For 2.5, abs + 1 = 3.5 floors to 3, which is odd, so the result is 4. For -1, 2 is
			// already even, so the result is -2.
			double num = array[0];
			if (Math.Abs(num % 2.0) < 1E-14)
			{
				return new NumberValue(num);
			}
			bool negative = num < 0.0;
			num = Math.Abs(num);
			num++;
			num = Math.Floor(num);
			if (num % 2.0 < 1E-14)
			{
				return new NumberValue(negative ? (0.0 - num) : num);
			}
			return new NumberValue(negative ? (0.0 - num - 1.0) : (num + 1.0));
		}
		case FunctionId.const_274:
			return DistributionFunctions.FCdf(array[0], (long)array[1], (long)array[2]);
		case FunctionId.const_275:
			return DistributionFunctions.FInverse(array[0], (long)array[1], (long)array[2]);
		case FunctionId.const_277:
		{
			double exp2x = Math.Exp(array[0] * 2.0);
			return new NumberValue((exp2x - 1.0) / (exp2x + 1.0));
		}
		case FunctionId.const_278:
			if (array[1] == 0.0)
			{
				return DivisionByZeroError.Instance;
			}
			if (array[0] == 0.0)
			{
				return NumberValue.Zero;
			}
			// A zero first argument returns 0 before the sign test, because Math.Sign(0) would
			// otherwise never match the sign of the second argument.
			if (Math.Sign(array[0]) != Math.Sign(array[1]))
			{
				return NumErrorNode.Instance;
			}
			// The cast truncates the quotient toward zero, so 7 and 2 give 2 * 3 = 6, and -7 and
			// -2 give -6.
			return new NumberValue(array[1] * (double)(int)(array[0] / array[1]));
		case FunctionId.const_280:
			return DistributionFunctions.GammaQuantile(array[0], array[1], array[2]);
		case FunctionId.const_281:
			// Rounds up to a multiple of the second argument after RoundToPrecision trims the
			// first. A positive value with a negative multiple is rejected.
			if (array[0] == 0.0 || array[1] == 0.0)
			{
				return NumberValue.Zero;
			}
			if (array[0] > 0.0 && array[1] < 0.0)
			{
				return NumErrorNode.Instance;
			}
			{
				double num = Math.Ceiling(FloatingComparer.RoundToPrecision(array[0]) / array[1]);
				// A negative quotient after Ceiling is rejected. For -7 and 2, ceil(-3.5) = -3
				// gives NumErrorNode, while -7 and -2 give ceil(3.5) = 4, so -8.
				if (num < 0.0)
				{
					return NumErrorNode.Instance;
				}
				return new NumberValue(num * array[1]);
			}
		case FunctionId.const_282:
			return DistributionFunctions.HypergeometricProbability(array[0], array[1], array[2], array[3]);
		case FunctionId.const_283:
			if (!(array[0] <= 0.0) && !(array[2] <= 0.0))
			{
				return new NumberValue(FinancialMath.StandardNormalDistribution((Math.Log(array[0]) - array[1]) / array[2]));
			}
			return NumErrorNode.Instance;
		case FunctionId.const_284:
			if (!(array[0] < 0.0) && !(array[0] > 1.0) && !(array[2] <= 0.0))
			{
				return new NumberValue(Math.Exp(array[1] + array[2] * InverseNormal.Quantile(array[0])));
			}
			return NumErrorNode.Instance;
		case FunctionId.const_285:
			// The three arguments are a count of failures, a count of successes and a probability
			// between 0 and 1. The loop builds p^s * C(k+s-1, k) * (1-p)^k one factor at a time.
			// For 2, 1, 0.5 it gives 0.5, then 0.25, then 0.125.
			if (!(array[0] < 0.0) && !(array[1] < 0.0) && !(array[2] < 0.0) && !(array[2] > 1.0))
			{
				double num = 1.0 - array[2];
				double probability = Math.Pow(array[2], array[1]);
				for (double k = 0.0; k < array[0]; k += 1.0)
				{
					probability *= (k + array[1]) / (k + 1.0) * num;
				}
				return new NumberValue(probability);
			}
			return NumErrorNode.Instance;
		case FunctionId.const_287:
			return new NumberValue(FinancialMath.StandardNormalDistribution(array[0]));
		case FunctionId.const_288:
			if (!(array[0] < 0.0) && !(array[0] > 1.0) && !(array[2] < 0.0))
			{
				return new NumberValue(FinancialMath.NormalInverse(array[0], array[1], array[2]));
			}
			return NumErrorNode.Instance;
		case FunctionId.const_289:
			if (!(array[0] <= 0.0) && !(array[0] >= 1.0))
			{
				return new NumberValue(InverseNormal.Quantile(array[0]));
			}
			return NumErrorNode.Instance;
		case FunctionId.const_291:
		{
			double num = array[0];
			// Rounds magnitudes up to an odd integer. For 2, ceil stays 2, which is even, so the
			// result is 3. For 0 the result is 1. For 1.2, ceil is 2, so the result is 3. For -3
			// the result stays -3.
			bool negative = num < 0.0;
			num = Math.Ceiling(Math.Abs(num));
			if (num % 2.0 <= 1E-14)
			{
				return new NumberValue(negative ? (0.0 - num - 1.0) : (num + 1.0));
			}
			return new NumberValue(negative ? (0.0 - num) : num);
		}
		case FunctionId.const_292:
			if (!(array[0] < 0.0) && !(array[1] < 0.0) && !(array[0] < array[1]))
			{
				return new NumberValue(DistributionFunctions.FallingFactorial(array[0], array[1]));
			}
			return NumErrorNode.Instance;
		case FunctionId.const_294:
			return DistributionFunctions.StudentTTailResult(array[0], array[1], (int)array[2]);
		case FunctionId.const_416:
			if (array[0] < 0.0)
			{
				return NumErrorNode.Instance;
			}
			return new NumberValue(1.0 - BaseConversion.ErrorFunction(array[0]));
		case FunctionId.const_407:
			if (array[0] < 0.0)
			{
				return NumErrorNode.Instance;
			}
			return new NumberValue(StatisticsMath.DoubleFactorial((int)array[0]));
		case FunctionId.const_408:
			if (array[0] < 0.0)
			{
				return NumErrorNode.Instance;
			}
			return new NumberValue(Math.Sqrt(array[0] * Math.PI));
		case FunctionId.const_409:
			if (array[1] == 0.0)
			{
				return DivisionByZeroError.Instance;
			}
			// The int cast truncates toward zero, so 7 / 2 gives 3 and -7 / 2 gives -3. A quotient
			// beyond int range does not give a meaningful value.
			return new NumberValue((int)(array[0] / array[1]));
		case FunctionId.const_412:
			// Parity is tested after truncating to int, so 3.7 counts as odd and -2.5 counts as
			// even.
			if ((int)array[0] % 2 != 0)
			{
				return FalseValue.Instance;
			}
			return TrueValue.Instance;
		case FunctionId.const_413:
			if ((int)array[0] % 2 == 0)
			{
				return FalseValue.Instance;
			}
			return TrueValue.Instance;
		// Rounds to the nearest multiple, with halves going up: 7 and 2 give floor(3.5 + 0.5) = 4,
		// so 8. A mismatch in sign is rejected, as in the other multiple-rounding cases.
		case FunctionId.const_414:
			if (array[0] == 0.0 || array[1] == 0.0)
			{
				return new NumberValue(0.0);
			}
			if (Math.Sign(array[0]) != Math.Sign(array[1]))
			{
				return NumErrorNode.Instance;
			}
			return new NumberValue(array[1] * Math.Floor(array[0] / array[1] + 0.5));
		case FunctionId.const_417:
			if (array[1] < 0.0)
			{
				return NumErrorNode.Instance;
			}
			return new NumberValue(BaseConversion.BesselI(array[0], (int)array[1]));
		case FunctionId.const_418:
			if (array[1] < 0.0)
			{
				return NumErrorNode.Instance;
			}
			return new NumberValue(BaseConversion.BesselJ(array[0], (int)array[1]));
		case FunctionId.const_419:
			if (array[1] < 0.0)
			{
				return NumErrorNode.Instance;
			}
			return new NumberValue(BaseConversion.BesselK(array[0], (int)array[1]));
		case FunctionId.const_420:
			if (array[1] < 0.0)
			{
				return NumErrorNode.Instance;
			}
			return new NumberValue(BaseConversion.BesselY(array[0], (int)array[1]));
		case FunctionId.const_342:
			if (array[2] == 0.0)
			{
				return DivisionByZeroError.Instance;
			}
			return new NumberValue(array[0] * array[3] * (array[1] / array[2] - 1.0));
		case FunctionId.const_456:
		{
			// Returns a random integer between the two bounds. When both round up to the same
			// integer, that integer is returned without calling Random. A new Random is created on
			// each call.
			if (array[0] > array[1])
			{
				return NumErrorNode.Instance;
			}
			int low = (int)Math.Ceiling(array[0]);
			int high = (int)Math.Ceiling(array[1]);
			if (low == high)
			{
				return new NumberValue(low);
			}
			return new NumberValue(new Random().Next(low, (int)array[1] + 1));
		}
		case FunctionId.const_435:
			if (array[1] < 0.0)
			{
				return NumErrorNode.Instance;
			}
			// Divisors between 0 and 1 truncate to 0, so they are rejected here with
			// DivisionByZeroError before the truncation below.
			if (array[1] < 1.0)
			{
				return DivisionByZeroError.Instance;
			}
			array[1] = (int)array[1];
			// Reinterprets the fractional digits of the first argument as a fraction over the
			// truncated second argument. For 1.02 and 16, 0.02 / 16 * 10^2 = 0.125, so the result
			// is 1.125. Binary rounding of % 1.0 can leave tiny residues.
			return new NumberValue((int)array[0] + array[0] % 1.0 / array[1] * Math.Pow(10.0, 1.0 + (int)Math.Floor(Math.Log10(array[1]))));
		case FunctionId.const_436:
			if (array[1] < 0.0)
			{
				return NumErrorNode.Instance;
			}
			if (array[1] == 0.0)
			{
				return DivisionByZeroError.Instance;
			}
			array[1] = (int)array[1];
			// The inverse of the previous case: for 1.125 and 16, 0.125 * 16 / 100 = 0.02, so the
			// result is 1.02. A divisor between 0 and 1 passes the checks and truncates to 0,
			// which makes Log10 negative infinity.
			return new NumberValue((int)array[0] + array[0] % 1.0 * array[1] / Math.Pow(10.0, 1.0 + (int)Math.Floor(Math.Log10(array[1]))));
		case FunctionId.const_437:
			if (!(array[0] <= 0.0) && !(array[1] < 1.0))
			{
				int periods = (int)array[1];
				// Converts an effective rate to a nominal rate over periods that are truncated to
				// int. For 0.1 and 4, (1.1^0.25 - 1) * 4 ≈ 0.09645.
				return new NumberValue((Math.Pow(1.0 + array[0], 1.0 / periods) - 1.0) * periods);
			}
			return NumErrorNode.Instance;
		case FunctionId.const_438:
			if (!(array[0] <= 0.0) && !(array[1] < 1.0))
			{
				int periods = (int)array[1];
				// Converts a nominal rate to an effective one. For 0.1 and 4, 1.025^4 - 1 ≈
				// 0.10381.
				return new NumberValue(Math.Pow(1.0 + array[0] / periods, periods) - 1.0);
			}
			return NumErrorNode.Instance;
		default:
			return null;
		}
	}

	public static IExpression EvaluateDateFinance(FunctionId functionId, IExpression[] args, CalcContext2 context)
	{
		// All three arguments must be present, otherwise the result is NotAvailableError. The
		// first two are read as dates and the third as a rate.
		if (args[0] != null && args[1] != null && args[2] != null)
		{
			DateTime[] dates = new DateTime[2];
			ErrorResult? error = FormulaOperations.CollectDates(args, context, 0, dates, CalculationMode.const_5);
			if (error != null)
			{
				return error;
			}
			double[] rates = new double[1];
			error = FormulaOperations.CollectNumbers(args, context, 2, rates, CalculationMode.const_5);
			if (error != null)
			{
				return error;
			}
			// The case is evaluated only when the rate is positive, the first date does not follow
			// the second, the first year is at most 9998, and the second date is within one year
			// of the first. Any other combination gives NumErrorNode.
			if (!(rates[0] <= 0.0) && !(dates[0] > dates[1]) && dates[0].Year <= 9998 && !(dates[0].AddYears(1) < dates[1]))
			{
				switch (functionId)
				{
				case FunctionId.const_430:
					return new NumberValue(BondFunctions.TBillEquivalentYield(dates[0], dates[1], rates[0]));
				case FunctionId.const_431:
					return new NumberValue(BondFunctions.TBillPrice(dates[0], dates[1], rates[0]));
				case FunctionId.const_432:
					return new NumberValue(BondFunctions.TBillYield(dates[0], dates[1], rates[0]));
				default:
					return null;
				}
			}
			return NumErrorNode.Instance;
		}
		return NotAvailableError.Instance;
	}

	public static IExpression EvaluateBondFinance(FunctionId functionId, IExpression[] args, CalcContext2 context)
	{
		// Six arguments are required. The fourth and fifth are truncated to int when passed on,
		// and the sixth must be exactly 0 or 1.
		if (args[0] != null && args[1] != null && args[2] != null && args[3] != null && args[4] != null && args[5] != null)
		{
			double[] array = new double[6];
			ErrorResult? error = FormulaOperations.CollectNumbers(args, context, 0, array, CalculationMode.const_1);
			if (error != null)
			{
				return error;
			}
			if (!(array[0] <= 0.0) && !(array[1] <= 0.0) && !(array[2] <= 0.0) && !(array[3] <= 0.0) && !(array[3] > array[4]) && (array[5] == 0.0 || array[5] == 1.0))
			{
				// An id matched by neither case leaves num at 0, so the method returns a zero node
				// rather than null.
				double num = 0.0;
				switch (functionId)
				{
				case FunctionId.const_439:
					num = BondFunctions.CumulativePrincipalPaid(array[0], array[1], array[2], (int)array[3], (int)array[4], (int)array[5]);
					break;
				case FunctionId.const_440:
					num = BondFunctions.CumulativeInterestPaid(array[0], array[1], array[2], (int)array[3], (int)array[4], (int)array[5]);
					break;
				}
				return FormulaOperations.CreateNumberNodeSafe(num);
			}
			return NumErrorNode.Instance;
		}
		return NotAvailableError.Instance;
	}

	public static IExpression EvaluateDistribution(FunctionId functionId, IExpression[] args, CalcContext2 context, CalculationMode mode, int count)
	{
		double[] array = new double[count];
		ErrorResult? error = FormulaOperations.CollectNumbers(args, context, 0, array, mode);
		if (error != null)
		{
			return error;
		}
		// One boolean is read from index count, right after the numbers, so every case here takes
		// a trailing boolean flag.
		bool[] flags = new bool[1];
		error = FormulaOperations.CollectBooleans(args, context, count, flags);
		if (error != null)
		{
			return error;
		}
		switch (functionId)
		{
		case FunctionId.const_273:
			if (!(array[0] < 0.0) && !(array[1] < 0.0))
			{
				// A rate of exactly 0 returns 1 when the flag is true and NumErrorNode when it is
				// false.
				if (array[1] == 0.0)
				{
					if (!flags[0])
					{
						return NumErrorNode.Instance;
					}
					return new NumberValue(1.0);
				}
				// With flag true this is 1 - e^(-λx), otherwise λe^(-λx). For x = 1 and λ = 2, the
				// cumulative value is ≈ 0.8647.
				return new NumberValue(flags[0] ? (1.0 - Math.Exp((0.0 - array[1]) * array[0])) : (array[1] * Math.Exp((0.0 - array[1]) * array[0])));
			}
			return NumErrorNode.Instance;
		case FunctionId.const_266:
			return DistributionFunctions.BinomialProbability((int)array[0], (int)array[1], array[2], flags[0]);
		case FunctionId.const_293:
			if (!(array[0] < 0.0) && !(array[1] < 0.0))
			{
				if (array[1] == 0.0)
				{
					// A mean of 0 returns 1, except when the flag is false and the count is
					// nonzero, which returns 0.
					return new NumberValue((!flags[0] && array[0] != 0.0) ? 0.0 : 1.0);
				}
				int events = (int)array[0];
				if (flags[0])
				{
					double sum = 0.0;
					// The cumulative branch sums the point terms from 0 through the truncated
					// count. Each term recomputes its power and its FallingFactorial value, so the
					// cost grows with the count.
					for (int i = 0; i <= events; i++)
					{
						sum += Math.Exp(0.0 - array[1]) * Math.Pow(array[1], i) / (double)DistributionFunctions.FallingFactorial(i, i);
					}
					return new NumberValue(sum);
				}
				return new NumberValue(Math.Exp(0.0 - array[1]) * Math.Pow(array[1], events) / (double)DistributionFunctions.FallingFactorial(events, events));
			}
			return NumErrorNode.Instance;
		case FunctionId.const_295:
			if (!(array[0] < 0.0) && !(array[1] <= 0.0) && !(array[2] <= 0.0))
			{
				return new NumberValue(DistributionFunctions.WeibullDistribution(array[0], array[1], array[2], flags[0]));
			}
			return NumErrorNode.Instance;
		case FunctionId.const_286:
			if (array[2] <= 0.0)
			{
				return NumErrorNode.Instance;
			}
			return new NumberValue(FinancialMath.NormalDistribution(array[0], array[1], array[2], flags[0]));
		case FunctionId.const_279:
			return DistributionFunctions.PoissonCdf(array[0], array[1], array[2], flags[0]);
		default:
			return null;
		}
	}

	public static IExpression EvaluateTextFunction(FunctionId functionId, IExpression[] args, CalcContext2 context, int count)
	{
		string[] array = new string[count];
		// Collects count strings, and every case reads only the first one or two.
		ErrorResult? error = FormulaOperations.CollectStrings(args, context, 0, array);
		if (error != null)
		{
			return error;
		}
		switch (functionId)
		{
		case FunctionId.const_161:
			return new ResultKind(App.Calculation.TextFunctions.RemoveNonPrintable(array[0]));
		case FunctionId.const_111:
			return new ResultKind(array[0].ToLower());
		case FunctionId.const_112:
			return new ResultKind(array[0].ToUpper());
		case FunctionId.const_113:
			return new ResultKind(App.Calculation.TextFunctions.ToProperCase(array[0]));
		case FunctionId.const_116:
			// Equals is ordinal and case-sensitive, so "a" and "A" return FalseValue.
			if (!array[0].Equals(array[1]))
			{
				return FalseValue.Instance;
			}
			return TrueValue.Instance;
		case FunctionId.const_117:
			return new ResultKind(App.Calculation.TextFunctions.TrimExtraSpaces(array[0]));
		case FunctionId.const_120:
			if (array[0].Length < 1)
			{
				return ValueError.Instance;
			}
			// Returns the UTF-16 code of the first character as a number. An empty string gives
			// ValueError.
			return new NumberValue(array[0][0]);
		case FunctionId.const_32:
			return new NumberValue(array[0].Length);
		case FunctionId.const_384:
		{
			// Each Normalize helper returns null for text it rejects, which becomes NumErrorNode.
			// Valid text is converted to base 10 and parsed with double.Parse under the current
			// culture.
			string text3 = BaseConversion.NormalizeOctal(array[0]);
			if (text3 == null)
			{
				return NumErrorNode.Instance;
			}
			return new NumberValue(double.Parse(BaseConversion.ConvertBase(text3, 8, 10)));
		}
		case FunctionId.const_385:
		{
			string text = BaseConversion.NormalizeBinary(array[0]);
			if (text == null)
			{
				return NumErrorNode.Instance;
			}
			return new NumberValue(double.Parse(BaseConversion.ConvertBase(text, 2, 10)));
		}
		case FunctionId.const_377:
		{
			string text2 = BaseConversion.NormalizeHex(array[0]);
			if (text2 == null)
			{
				return NumErrorNode.Instance;
			}
			return new NumberValue(double.Parse(BaseConversion.ConvertBase(text2, 16, 10)));
		}
		case FunctionId.const_208:
			return new NumberValue(App.Calculation.TextFunctions.CountBytes(array[0]));
		default:
			return null;
		}
	}

	public static IExpression EvaluateComplexFunction(FunctionId functionId, IExpression[] args, CalcContext2 context, int count)
	{
		// Every case reads only the first one or two complex values. Results other than magnitude,
		// argument, real part and imaginary part are returned as text.
		ComplexNumber[] array = new ComplexNumber[count];
		ErrorResult? error = FormulaOperations.CollectComplexNumbers(args, context, 0, array);
		if (error != null)
		{
			return error;
		}
		switch (functionId)
		{
		case FunctionId.const_388:
			return new ResultKind(array[0].Subtract(array[1]).ToString());
		case FunctionId.const_389:
			return new ResultKind(array[0].Divide(array[1]).ToString());
		default:
			return null;
		case FunctionId.const_391:
			return new NumberValue(array[0].Magnitude());
		case FunctionId.const_392:
			return new ResultKind(array[0].Sqrt().ToString());
		case FunctionId.const_393:
			return new ResultKind(array[0].Logarithm().ToString());
		case FunctionId.const_394:
			// Math.Log(Math.E, 2.0) equals 1 / ln 2, so multiplying the natural logarithm by it
			// gives the base-2 logarithm. The next case uses log10(e) in the same way for base 10.
			return new ResultKind(array[0].Logarithm().Multiply(new ComplexNumber(Math.Log(Math.E, 2.0), 0.0)).ToString());
		case FunctionId.const_395:
			return new ResultKind(array[0].Logarithm().Multiply(new ComplexNumber(Math.Log10(Math.E), 0.0)).ToString());
		case FunctionId.const_396:
			return new ResultKind(array[0].Sine().ToString());
		case FunctionId.const_397:
			return new ResultKind(array[0].Cosine().ToString());
		case FunctionId.const_398:
			return new ResultKind(array[0].Exp().ToString());
		case FunctionId.const_399:
			return new NumberValue(array[0].Argument());
		case FunctionId.const_400:
			return new ResultKind(array[0].Conjugate().ToString());
		case FunctionId.const_401:
			return new NumberValue(array[0].GetImaginary());
		case FunctionId.const_402:
			return new NumberValue(array[0].GetReal());
		}
	}

	public static IExpression EvaluateTruncation(FunctionId functionId, IExpression value, CalcContext2 context)
	{
		// After dereferencing, an error passes through unchanged. Only text that parses as a date
		// produces a number, so a numeric input and text that fails to parse both give ValueError.
		if (value != null)
		{
			value = value.Dereference(context);
		}
		if (value != null && value.GetValueCategory() == CalcResultType.const_0)
		{
			return value;
		}
		if (value != null && value.GetValueCategory() == CalcResultType.const_2)
		{
			NumberValue? parsed = FormulaOperations.ParseDateNode(((ResultKind)value).StringValue, context);
			if (parsed != null)
			{
				switch (functionId)
				{
				case FunctionId.const_139:
					// The int cast truncates, so a parsed value of 45000.75 yields 45000 here and
					// 0.75 for const_140.
					return new NumberValue((int)parsed.DoubleValue);
				case FunctionId.const_140:
					return new NumberValue(parsed.DoubleValue - (double)(int)parsed.DoubleValue);
				}
			}
		}
		return ValueError.Instance;
	}

	public static IExpression EvaluateSubstringFunction(FunctionId functionId, IExpression[] args, CalcContext2 context, int stringCount, int numberCount, CalculationMode mode)
	{
		// The strings come first and are followed by numbers starting at index stringCount. Two
		// cases read one more string at index 3, which assumes that stringCount + numberCount
		// equals 3.
		string[] array = new string[stringCount];
		ErrorResult? error = FormulaOperations.CollectStrings(args, context, 0, array);
		if (error != null)
		{
			return error;
		}
		double[] numbers = new double[numberCount];
		error = FormulaOperations.CollectNumbers(args, context, stringCount, numbers, mode);
		if (error != null)
		{
			return error;
		}
		switch (functionId)
		{
		case FunctionId.const_207:
			if (!(numbers[0] < 1.0) && !(numbers[1] < 0.0))
			{
				// The byte-based helper returns a string on success and any non-string on failure,
				// and a failure becomes ValueError.
				return App.Calculation.TextFunctions.SubstringByBytes(array[0], (int)numbers[0], (int)numbers[1]) is string part ? (IExpression)new ResultKind(part) : ValueError.Instance;
			}
			return ValueError.Instance;
		case FunctionId.const_204:
			if (!(numbers[0] < 1.0) && !(numbers[1] < 0.0))
			{
				string[] newText = new string[1];
				error = FormulaOperations.CollectStrings(args, context, 3, newText);
				if (error != null)
				{
					return error;
				}
				return App.Calculation.TextFunctions.ReplaceMid(array[0], (int)numbers[0], (int)numbers[1], newText[0]) is string replaced ? (IExpression)new ResultKind(replaced) : ValueError.Instance;
			}
			return ValueError.Instance;
		case FunctionId.const_118:
			if (!(numbers[0] < 1.0) && !(numbers[1] < 0.0))
			{
				string[] replacement = new string[1];
				error = FormulaOperations.CollectStrings(args, context, 3, replacement);
				if (error != null)
				{
					return error;
				}
				// Replaces length characters starting at a 1-based position. For "abcdef", 2, 3
				// and "XY", start becomes 1 and the result is "a" + "XY" + "ef", which is "aXYef".
				int start = (int)numbers[0];
				int length = (int)numbers[1];
				// A start past the end appends the replacement instead of failing.
				if (start > array[0].Length)
				{
					return new ResultKind(array[0] + replacement[0]);
				}
				start--;
				if (start + length < array[0].Length)
				{
					char[] source = array[0].ToCharArray();
					char[] inserted = replacement[0].ToCharArray();
					char[] result = new char[source.Length - length + inserted.Length];
					if (start > 0)
					{
						Array.Copy(source, 0, result, 0, start);
					}
					Array.Copy(inserted, 0, result, start, inserted.Length);
					Array.Copy(source, start + length, result, start + inserted.Length, source.Length - start - length);
					return new ResultKind(new string(result));
				}
				// When the replaced span reaches or passes the end, only the prefix is kept and
				// the replacement is appended.
				return new ResultKind(array[0].Substring(0, start) + replacement[0]);
			}
			return ValueError.Instance;
		case FunctionId.const_30:
		{
			if (numbers[0] < 0.0)
			{
				return ValueError.Instance;
			}
			int times = (int)numbers[0];
			// The combined output is capped at 32767 characters. This check runs before the
			// empty-string shortcut, but an empty source always passes it because its product is
			// 0.
			if (array[0].Length * times > 32767)
			{
				return ValueError.Instance;
			}
			if (array[0].Length < 1)
			{
				return new ResultKind("");
			}
			char[] buffer = new char[array[0].Length * times];
			char[] chars = array[0].ToCharArray();
			for (int i = 0; i < times; i++)
			{
				Array.Copy(chars, 0, buffer, i * chars.Length, chars.Length);
			}
			return new ResultKind(new string(buffer));
		}
		case FunctionId.const_31:
			if (!(numbers[0] < 1.0) && !(numbers[1] < 0.0))
			{
				int start = (int)numbers[0];
				int length = (int)numbers[1];
				// The start is 1-based. For "hello", 2, 3 the result is Substring(1, 3), which is
				// "ell". A zero length or a start past the end returns an empty string.
				start--;
				if (length > 0 && start < array[0].Length)
				{
					return new ResultKind(array[0].Substring(start, Math.Min(length, array[0].Length - start)));
				}
				return new ResultKind("");
			}
			return ValueError.Instance;
		default:
			return null;
		}
	}

	public static IExpression EvaluateNot(FunctionId functionId, IExpression[] args, CalcContext2 context, int count)
	{
		bool[] array = new bool[count];
		ErrorResult? error = FormulaOperations.CollectBooleans(args, context, 0, array);
		if (error != null)
		{
			return error;
		}
		// Only the first collected boolean is used. The result is its negation.
		if (!array[0])
		{
			return TrueValue.Instance;
		}
		return FalseValue.Instance;
	}

	public static IExpression EvaluateComplexPower(IExpression[] args, CalcContext2 context)
	{
		ComplexNumber[] complex = new ComplexNumber[1];
		ErrorResult? error = FormulaOperations.CollectComplexNumbers(args, context, 0, complex);
		if (error != null)
		{
			return error;
		}
		double[] exponent = new double[1];
		error = FormulaOperations.CollectNumbers(args, context, 1, exponent, CalculationMode.const_5);
		if (error != null)
		{
			return error;
		}
		// A zero base with a negative exponent is rejected. A zero base with a zero exponent goes
		// on to Power.
		if (complex[0].GetReal() == 0.0 && complex[0].GetImaginary() == 0.0 && exponent[0] < 0.0)
		{
			return NumErrorNode.Instance;
		}
		return new ResultKind(complex[0].Power(exponent[0]).ToString());
	}

	public static IExpression EvaluateTextFormat(IExpression value, IExpression format, CalcContext2 context)
	{
		// The value and a TypeCode are built first and then the format text. An error in the value
		// is returned before the format argument is examined.
		object obj = null;
		TypeCode typeCode = TypeCode.Double;
		if (value != null)
		{
			value = value.Dereference(context);
			if (value != null)
			{
				switch (value.GetValueCategory())
				{
				case CalcResultType.const_0:
					return value;
				case CalcResultType.const_1:
					obj = value.GetRawValue();
					typeCode = TypeCode.Boolean;
					break;
				case CalcResultType.const_2:
				{
					// Text that parses as a number is formatted as a double. Other text keeps its
					// raw value with TypeCode.String.
					NumberValue? parsed = FormulaOperations.ParseNumberNode(((ResultKind)value).StringValue, context);
					if (parsed != null)
					{
						obj = parsed.DoubleValue;
					}
					else
					{
						obj = value.GetRawValue();
						typeCode = TypeCode.String;
					}
					break;
				}
				// Numbers keep the default TypeCode.Double set above.
				case CalcResultType.const_3:
					obj = value.GetRawValue();
					break;
				default:
					obj = value.GetRawValue();
					if (obj != null)
					{
						typeCode = Type.GetTypeCode(obj.GetType());
					}
					break;
				}
			}
		}
		string text = "";
		if (format != null)
		{
			format = format.Dereference(context);
			if (format != null)
			{
				if (format.GetValueCategory() == CalcResultType.const_0)
				{
					return format;
				}
				format = format.GetResultKind(context);
				if (format != null)
				{
					text = ((ResultKind)format).StringValue;
				}
			}
		}
		// A missing or unresolved value is formatted as 0.0.
		if (obj == null)
		{
			obj = 0.0;
		}
		// Formatting failures are reported both through IsError and by throwing. Both paths give
		// ValueError.
		try
		{
			FormatResult result = context.Format(text, typeCode, obj);
			if (result.IsError())
			{
				return ValueError.Instance;
			}
			return new ResultKind(result.StringValue);
		}
		catch
		{
			return ValueError.Instance;
		}
	}

	public static IExpression EvaluateTextValue(IExpression value, CalcContext2 context)
	{
		if (value != null)
		{
			value = value.Dereference(context);
			if (value != null)
			{
				// Errors and text pass through unchanged. Every other value, including a missing
				// one, becomes an empty string.
				switch (value.GetValueCategory())
				{
				case CalcResultType.const_0:
				case CalcResultType.const_2:
					return value;
				}
			}
		}
		return new ResultKind("");
	}

	public static IExpression EvaluateNumberValue(IExpression value, CalcContext2 context)
	{
		if (value != null)
		{
			value = value.Dereference(context);
			if (value != null)
			{
				// A boolean becomes 1 or 0, and errors and numbers pass through. Text and every
				// other category give 0.
				switch (value.GetValueCategory())
				{
				case CalcResultType.const_1:
					return new NumberValue(((BooleanValue)value).GetBoolean() ? 1.0 : 0.0);
				case CalcResultType.const_0:
				case CalcResultType.const_3:
					return value;
				}
			}
		}
		return new NumberValue(0.0);
	}

	public static IExpression EvaluateValue(IExpression value, CalcContext2 context)
	{
		if (value != null)
		{
			value = value.Dereference(context);
			if (value != null)
			{
				// Text is parsed as a number. Errors and numbers pass through. Text that fails to
				// parse and any other present value give ValueError, while a missing value gives
				// 0.
				switch (value.GetValueCategory())
				{
				case CalcResultType.const_2:
				{
					NumberValue? parsed = FormulaOperations.ParseNumberNode(((ResultKind)value).StringValue, context);
					if (parsed != null)
					{
						return parsed;
					}
					break;
				}
				case CalcResultType.const_0:
				case CalcResultType.const_3:
					return value;
				}
				return ValueError.Instance;
			}
		}
		return new NumberValue(0.0);
	}

	public static IExpression EvaluateTypeCode(IExpression value, CalcContext2 context)
	{
		if (value == null)
		{
			return new NumberValue(1.0);
		}
		// The const_6 check runs before Dereference, so an array argument is classified before it
		// could be resolved to anything else.
		if (value.GetValueCategory() == CalcResultType.const_6)
		{
			return new NumberValue(64.0);
		}
		value = value.Dereference(context);
		if (value == null)
		{
			return new NumberValue(1.0);
		}
		// Errors give 16, booleans 4, text 2, numbers 1, and any other category 0. A missing value
		// gives 1, like a number.
		return value.GetValueCategory() switch
		{
			CalcResultType.const_0 => new NumberValue(16.0), 
			CalcResultType.const_1 => new NumberValue(4.0), 
			CalcResultType.const_2 => new NumberValue(2.0), 
			CalcResultType.const_3 => new NumberValue(1.0), 
			_ => new NumberValue(0.0), 
		};
	}

	public static IExpression EvaluateErrorType(IExpression value, CalcContext2 context)
	{
		if (value != null)
		{
			value = value.Dereference(context);
			if (value != null && value.GetValueCategory() == CalcResultType.const_0)
			{
				// Maps each error kind to a fixed code from 1 to 7. A non-error value, or an error
				// kind not listed here, gives NotAvailableError.
				switch (((ErrorResult)value).GetErrorType())
				{
				case Aspose.Cells.ErrorType.Value:
					return new NumberValue(3.0);
				case Aspose.Cells.ErrorType.Div:
					return new NumberValue(2.0);
				case Aspose.Cells.ErrorType.Null:
					return NumberValue.OneValue;
				case Aspose.Cells.ErrorType.Name:
					return new NumberValue(5.0);
				case Aspose.Cells.ErrorType.Ref:
					return new NumberValue(4.0);
				case Aspose.Cells.ErrorType.NA:
					return new NumberValue(7.0);
				case Aspose.Cells.ErrorType.Number:
					return new NumberValue(6.0);
				}
			}
		}
		return NotAvailableError.Instance;
	}

	public static IExpression EvaluateRowsOrColumns(bool countRows, IExpression value, CalcContext2 context)
	{
		if (value != null)
		{
			// Calculate is used instead of Dereference, so a range argument stays a RangeValue and
			// its bounds can be read.
			value = value.Calculate(context);
			if (value != null)
			{
				CalcResultType kind = value.GetValueCategory();
				switch (kind)
				{
				case CalcResultType.const_3:
					return new NumberValue(1.0);
				case CalcResultType.const_0:
					return value;
				case CalcResultType.const_6:
				{
					IExpression[][] rows = ((ArrayValue)value).Values();
					// The array's first row gives the column count, so an array with no rows would
					// throw here.
					return new NumberValue(countRows ? rows.Length : rows[0].Length);
				}
				case CalcResultType.Standard:
				{
					AreaToken area = ((RangeValue)value).Area();
					// Area bounds are inclusive, so rows 3 through 7 count as 5.
					return new NumberValue((countRows ? (area.EndRow - area.StartRow) : (area.EndColumn - area.StartColumn)) + 1.0);
				}
				}
			}
		}
		return ValueError.Instance;
	}

	public static BooleanValue EvaluateIsCheck(FunctionId functionId, IExpression value, CalcContext2 context)
	{
		if (value == null)
		{
			// A missing argument is true only for const_128. Every other check returns false for
			// it.
			if (functionId == FunctionId.const_128)
			{
				return TrueValue.Instance;
			}
			return FalseValue.Instance;
		}
		if (functionId == FunctionId.const_104)
		{
			// const_104 uses Calculate instead of Dereference so that a range is still a range
			// when its category is tested.
			value = value.Calculate(context);
			if (value.GetValueCategory() == CalcResultType.Standard)
			{
				return TrueValue.Instance;
			}
			return FalseValue.Instance;
		}
		value = value.Dereference(context);
		if (value == null)
		{
			if (functionId == FunctionId.const_128)
			{
				return TrueValue.Instance;
			}
			return FalseValue.Instance;
		}
		switch (value.GetValueCategory())
		{
		case CalcResultType.const_0:
			switch (functionId)
			{
			// Among the error checks, const_125 is true for every error except the NA kind,
			// const_2 only for NA, and const_3 for any error.
			case FunctionId.const_125:
				if (((ErrorResult)value).GetErrorType() == Aspose.Cells.ErrorType.NA)
				{
					return FalseValue.Instance;
				}
				return TrueValue.Instance;
			case FunctionId.const_2:
				if (((ErrorResult)value).GetErrorType() != Aspose.Cells.ErrorType.NA)
				{
					return FalseValue.Instance;
				}
				return TrueValue.Instance;
			case FunctionId.const_3:
				return TrueValue.Instance;
			default:
				return FalseValue.Instance;
			}
		case CalcResultType.const_1:
			if (functionId != FunctionId.const_197)
			{
				return FalseValue.Instance;
			}
			return TrueValue.Instance;
		case CalcResultType.const_2:
			if (functionId != FunctionId.const_126)
			{
				return FalseValue.Instance;
			}
			return TrueValue.Instance;
		case CalcResultType.const_3:
			if (functionId != FunctionId.const_127)
			{
				return FalseValue.Instance;
			}
			return TrueValue.Instance;
		default:
			return FalseValue.Instance;
		}
	}

	public static IExpression EvaluateSumOfValues(IExpression value, CalcContext2 context)
	{
		if (value != null)
		{
			value = value.Calculate(context);
		}
		if (value == null)
		{
			return new NumberValue(0.0);
		}
		switch (value.GetValueCategory())
		{
		// Operator nodes are walked recursively, left then right, and their counts are added. An
		// error from either side is returned as it is. For example, an operator with two range
		// operands gives 1 + 1 = 2.
		case CalcResultType.const_5:
		{
			OperatorBase operation = (OperatorBase)value;
			IExpression operandResult = EvaluateSumOfValues(operation.GetLeftOperand(), context);
			if (operandResult.GetValueCategory() == CalcResultType.const_0)
			{
				return operandResult;
			}
			// The cast is valid because every path of this method returns either an error or a
			// NumberValue.
			double doubleValue = ((NumberValue)operandResult).DoubleValue;
			operandResult = EvaluateSumOfValues(operation.GetRightOperand(), context);
			if (operandResult.GetValueCategory() == CalcResultType.const_0)
			{
				return operandResult;
			}
			return new NumberValue(doubleValue + ((NumberValue)operandResult).DoubleValue);
		}
		case CalcResultType.const_0:
			return value;
		// Each range counts as 1. A missing value and every other category count as 0.
		case CalcResultType.Standard:
			return new NumberValue(1.0);
		default:
			return new NumberValue(0.0);
		}
	}
}

using System;
using System.Globalization;
using System.Text;

namespace Formulas
{
	/// <summary>
	/// Number bases for the engineering functions (BIN2DEC, DEC2HEX ...): ten digits, the
	/// negative numbers in ten-digit two's complement; and the error function and Bessel
	/// functions.
	/// </summary>
	internal class BaseConversion
	{
		private const string Digits = "0123456789ABCDEF";

		internal static string NormalizeBinary(string text)
		{
			return Normalize(text, 2);
		}

		internal static string NormalizeOctal(string text)
		{
			return Normalize(text, 8);
		}

		internal static string NormalizeHex(string text)
		{
			return Normalize(text, 16);
		}

		/// <summary>
		/// The digits in upper case, or null when the text is longer than ten digits or holds a
		/// digit outside the base. Empty text reads as 0.
		/// </summary>
		private static string Normalize(string text, int numberBase)
		{
			text = text.Trim().ToUpperInvariant();
			if (text.Length == 0)
			{
				return "0";
			}
			if (text.Length > 10)
			{
				return null;
			}
			foreach (char ch in text)
			{
				int digit = Digits.IndexOf(ch);
				if (digit < 0 || digit >= numberBase)
				{
					return null;
				}
			}
			return text;
		}

		/// <summary>
		/// Converts digits from one base to another. Ten digits starting with the top half of the
		/// base are negative; a negative result in base 2, 8 or 16 is written as ten digits of
		/// two's complement, in base 10 with a minus sign.
		/// </summary>
		internal static string ConvertBase(string digits, int fromBase, int toBase)
		{
			long value;
			if (fromBase == 10)
			{
				value = (long)double.Parse(digits, CultureInfo.InvariantCulture);
			}
			else
			{
				value = 0L;
				foreach (char ch in digits.ToUpperInvariant())
				{
					value = value * fromBase + Digits.IndexOf(ch);
				}
				long full = (long)Math.Pow(fromBase, 10.0);
				if (digits.Length == 10 && value >= full / 2)
				{
					value -= full;
				}
			}
			if (toBase == 10)
			{
				return value.ToString(CultureInfo.InvariantCulture);
			}
			if (value < 0L)
			{
				value += (long)Math.Pow(toBase, 10.0);
			}
			if (value == 0L)
			{
				return "0";
			}
			StringBuilder builder = new StringBuilder();
			while (value > 0L)
			{
				builder.Insert(0, Digits[(int)(value % toBase)]);
				value /= toBase;
			}
			return builder.ToString();
		}

		/// <summary>
		/// erf(x), by its series below 3 and its continued fraction above.
		/// </summary>
		internal static double ErrorFunction(double x)
		{
			if (x < 0.0)
			{
				return -ErrorFunction(-x);
			}
			if (x < 3.0)
			{
				double term = x;
				double sum = x;
				for (int n = 1; n < 200; n++)
				{
					term *= -x * x / n;
					double add = term / (2 * n + 1);
					sum += add;
					if (Math.Abs(add) < 1E-17 * Math.Abs(sum))
					{
						break;
					}
				}
				return 2.0 / Math.Sqrt(Math.PI) * sum;
			}
			return 1.0 - Math.Exp(-x * x) / Math.Sqrt(Math.PI) * ComplementFraction(x);
		}

		private static double ComplementFraction(double x)
		{
			// erfc(x) = exp(-x^2)/sqrt(pi) * 1/(x + 1/2/(x + 1/(x + 3/2/(x + ...)))).
			double fraction = 0.0;
			for (int n = 60; n >= 1; n--)
			{
				fraction = n / 2.0 / (x + fraction);
			}
			return 1.0 / (x + fraction);
		}

		/// <summary>
		/// J_n: its power series for moderate x, the asymptotic form beyond, where the series'
		/// alternating terms cancel.
		/// </summary>
		internal static double BesselJ(double x, int n)
		{
			if (Math.Abs(x) > 25.0 + n)
			{
				double ax = Math.Abs(x);
				double value = Math.Sqrt(2.0 / (Math.PI * ax)) * Math.Cos(ax - n * Math.PI / 2.0 - Math.PI / 4.0);
				return x < 0.0 && n % 2 == 1 ? -value : value;
			}
			return BesselSeries(x, n, -1.0);
		}

		internal static double BesselI(double x, int n)
		{
			return BesselSeries(x, n, 1.0);
		}

		/// <summary>
		/// The power series of J_n (sign -1) or I_n (sign 1): sum of sign^k (x/2)^(2k+n) / (k! (n+k)!).
		/// </summary>
		private static double BesselSeries(double x, int n, double sign)
		{
			double half = x / 2.0;
			double term = Math.Pow(half, n) / Math.Exp(GammaHelper.LogGamma(n + 1.0));
			double sum = term;
			for (int k = 1; k < 500; k++)
			{
				term *= sign * half * half / (k * (double)(n + k));
				sum += term;
				if (Math.Abs(term) < 1E-17 * Math.Abs(sum))
				{
					break;
				}
			}
			return sum;
		}

		/// <summary>
		/// Y_n from Y_0 and Y_1 by upward recurrence; Y_0 and Y_1 by numerical integration of
		/// their integral forms.
		/// </summary>
		internal static double BesselY(double x, int n)
		{
			double y0 = BesselYIntegral(x, 0);
			if (n == 0)
			{
				return y0;
			}
			double y1 = BesselYIntegral(x, 1);
			for (int k = 1; k < n; k++)
			{
				double next = 2.0 * k / x * y1 - y0;
				y0 = y1;
				y1 = next;
			}
			return y1;
		}

		private static double BesselYIntegral(double x, int n)
		{
			// Y_n(x) = 1/pi int_0^pi sin(x sin t - n t) dt - 1/pi int_0^inf (e^{nt} + (-1)^n e^{-nt}) e^{-x sinh t} dt.
			int steps = 2000;
			double first = Simpson(t => Math.Sin(x * Math.Sin(t) - n * t), 0.0, Math.PI, steps);
			double upper = 1.0;
			while (Math.Exp(n * upper - x * Math.Sinh(upper)) > 1E-18)
			{
				upper += 1.0;
			}
			double second = Simpson(t => (Math.Exp(n * t) + ((n & 1) == 0 ? 1.0 : -1.0) * Math.Exp(-n * t)) * Math.Exp(-x * Math.Sinh(t)), 0.0, upper, steps * 4);
			return (first - second) / Math.PI;
		}

		/// <summary>
		/// K_n from K_0 and K_1 by upward recurrence; K_n(x) = int_0^inf e^{-x cosh t} cosh(n t) dt.
		/// </summary>
		internal static double BesselK(double x, int n)
		{
			double k0 = BesselKIntegral(x, 0);
			if (n == 0)
			{
				return k0;
			}
			double k1 = BesselKIntegral(x, 1);
			for (int k = 1; k < n; k++)
			{
				double next = 2.0 * k / x * k1 + k0;
				k0 = k1;
				k1 = next;
			}
			return k1;
		}

		private static double BesselKIntegral(double x, int n)
		{
			double upper = 1.0;
			while (Math.Exp(-x * Math.Cosh(upper) + n * upper) > 1E-18)
			{
				upper += 1.0;
			}
			return Simpson(t => Math.Exp(-x * Math.Cosh(t)) * Math.Cosh(n * t), 0.0, upper, 8000);
		}

		private static double Simpson(Func<double, double> f, double a, double b, int steps)
		{
			double h = (b - a) / steps;
			double sum = f(a) + f(b);
			for (int i = 1; i < steps; i++)
			{
				sum += f(a + i * h) * ((i & 1) == 1 ? 4.0 : 2.0);
			}
			return sum * h / 3.0;
		}
	}
}

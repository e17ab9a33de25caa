/*
 * Computes the inverse standard normal CDF from three rational approximations. One covers
 * probabilities within 0.425 of one half. The other two cover the tails, chosen by r = sqrt(-ln p)
 * of the smaller tail. Quantile picks the region and restores the sign; the other methods only
 * hold fixed coefficient tables.
 */
using System;

namespace Formulas
{
	internal abstract class InverseNormal
	{
		protected InverseNormal()
		{
		}

		/// <summary>
		/// Evaluates both polynomials by Horner's rule, with coefficients listed from the constant
		/// term up, and returns their ratio. Example: {1, 2} at x = 3 gives 2 * 3 + 1 = 7.
		/// </summary>
		private static double EvaluateRational(double[] numerator, int numeratorLength, double[] denominator, int denominatorLength, double x)
		{
			double top = numerator[numeratorLength - 1];
			for (int i = numeratorLength - 1; i > 0; i--)
			{
				top = x * top + numerator[i - 1];
			}
			double bottom = denominator[denominatorLength - 1];
			for (int j = denominatorLength - 1; j > 0; j--)
			{
				bottom = x * bottom + denominator[j - 1];
			}
			return top / bottom;
		}

		private static double CentralRegion(double q)
		{
			double[] numerator = new double[]
			{
				3.3871328727963665,
				133.14166789178438,
				1971.5909503065513,
				13731.69376550946,
				45921.95393154987,
				67265.7709270087,
				33430.57558358813,
				2509.0809287301227
			};
			double[] denominator = new double[]
			{
				1.0,
				42.31333070160091,
				687.1870074920579,
				5394.196021424751,
				21213.794301586597,
				39307.89580009271,
				28729.085735721943,
				5226.495278852854
			};
			// 0.180625 is 0.425 squared, so the argument falls from 0.180625 at q = 0 to 0 at the
			// region's edge.
			return q * InverseNormal.EvaluateRational(numerator, 8, denominator, 8, 0.180625 - q * q);
		}

		private static double IntermediateTail(double r)
		{
			double[] numerator = new double[]
			{
				1.4234371107496835,
				4.630337846156546,
				5.769497221460691,
				3.6478483247632045,
				1.2704582524523684,
				0.2417807251774506,
				0.022723844989269184,
				0.0007745450142783414
			};
			double[] denominator = new double[]
			{
				1.0,
				2.053191626637759,
				1.6763848301838038,
				0.6897673349851,
				0.14810397642748008,
				0.015198666563616457,
				0.0005475938084995345,
				1.0507500716444169E-09
			};
			return InverseNormal.EvaluateRational(numerator, 8, denominator, 8, r - 1.6);
		}

		private static double FarTail(double r)
		{
			double[] numerator = new double[]
			{
				6.657904643501103,
				5.463784911164114,
				1.7848265399172913,
				0.29656057182850487,
				0.026532189526576124,
				0.0012426609473880784,
				2.7115555687434876E-05,
				2.0103343992922881E-07
			};
			double[] denominator = new double[]
			{
				1.0,
				0.599832206555888,
				0.1369298809227358,
				0.014875361290850615,
				0.0007868691311456133,
				1.8463183175100548E-05,
				1.421511758316446E-07,
				2.0442631033899397E-15
			};
			return InverseNormal.EvaluateRational(numerator, 8, denominator, 8, r - 5.0);
		}

		public static double Quantile(double probability)
		{
			// The end points return ±100000 before the logarithm below could see a zero tail.
			if (probability == 1.0)
			{
				return 100000.0;
			}
			if (probability == 0.0)
			{
				return -100000.0;
			}
			double q = probability - 0.5;
			if (Math.Abs(q) <= 0.425)
			{
				return InverseNormal.CentralRegion(q);
			}
			// Here the smaller tail is below 0.075, so r exceeds about 1.61. The approximation
			// gives the upper-side value, which is negated when probability is below one half.
			double tail = (probability < 0.5) ? probability : (1.0 - probability);
			double r = Math.Sqrt(-Math.Log(tail));
			double z;
			if (r <= 5.0)
			{
				z = InverseNormal.IntermediateTail(r);
			}
			else
			{
				z = InverseNormal.FarTail(r);
			}
			if (probability < 0.5)
			{
				return -z;
			}
			return z;
		}
	}
}

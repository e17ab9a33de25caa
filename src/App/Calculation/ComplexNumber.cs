/*
 * Holds a complex number as two doubles plus a display suffix, normally "i" or "j", parses it from
 * text such as "3+4i" or "-j", formats it back, and provides arithmetic and elementary functions.
 * Binary operations return new instances and use "j" if either operand does, otherwise "i". The
 * unary functions also return new instances, but SquareRoot, Sine, Cosine, Power and Exponential
 * first set this instance's own suffix to "i" when it is empty, so calling them changes how the
 * original prints.
 */
using System;

namespace App.Calculation
{
	internal class ComplexNumber
	{
		private double real;

		private double imaginary;

		/// <summary>
		/// Appended after the imaginary coefficient when printing; the string constructor leaves it
		/// empty for purely real text.
		/// </summary>
		private string suffix = "i";

		public double RealPart()
		{
			return real;
		}

		public double ImaginaryPart()
		{
			return imaginary;
		}

		public ComplexNumber()
		{
			real = 0.0;
			imaginary = 0.0;
			suffix = "i";
		}

		public ComplexNumber(double realPart, double imaginaryPart)
		{
			real = realPart;
			imaginary = imaginaryPart;
			suffix = "i";
		}

		public ComplexNumber(double realPart, double imaginaryPart, string unit)
		{
			real = realPart;
			imaginary = imaginaryPart;
			suffix = unit;
		}

		/// <summary>
		/// Parsing runs in order: DetectSign finds the separator between the parts, DetectSuffix
		/// the unit letter, then ParseParts splits and converts with double.Parse, which throws on
		/// malformed pieces.
		/// </summary>
		public ComplexNumber(string text)
		{
			string sign = DetectSign(text);
			suffix = DetectSuffix(text);
			ParseParts(text, sign, suffix);
		}

		private string DetectSign(string text)
		{
			// The minus search starts at index 1 so a leading sign, as in "-3", is not taken for
			// the separator; a "+" anywhere wins over any minus.
			int minusIndex = text.IndexOf("-", Math.Min(1, text.Length));
			if (text.IndexOf("+") != -1)
			{
				return "+";
			}
			if (minusIndex != -1 && minusIndex != 0)
			{
				return "-";
			}
			return "";
		}

		private string DetectSuffix(string text)
		{
			// Only presence of the letter is checked, not its position; "i" wins if both appear.
			if (text.IndexOf("i") != -1)
			{
				return "i";
			}
			if (text.IndexOf("j") != -1)
			{
				return "j";
			}
			return "";
		}

		private void ParseParts(string text, string sign, string unit)
		{
			int signIndex = 0;
			int length = text.Length;
			// Without a separator the text is either a plain real number or a pure imaginary term
			// ending in the unit: "-j" gives imaginary -1, "i" gives 1, "2.5i" gives 2.5.
			if (sign.Length == 0)
			{
				if (unit.Length == 0)
				{
					real = double.Parse(text);
					return;
				}
				string coefficient = text.Substring(0, length - 1);
				if (coefficient.Equals("-"))
				{
					imaginary = -1.0;
					return;
				}
				if (coefficient.Length == 0)
				{
					imaginary = 1.0;
					return;
				}
				imaginary = double.Parse(coefficient);
			}
			else
			{
				// Example "3-4i": signIndex is 1, realText is "3", and the substring from index 2
				// of length 4-1-2=1 is "4", so imaginary becomes -4; the -2 drops the separator
				// and the trailing unit.
				signIndex = text.IndexOf(sign, sign.Equals("-") ? 1 : 0);
				length = text.Length;
				string realText = text.Substring(0, signIndex);
				string imaginaryText = text.Substring(signIndex + 1, length - signIndex - 2);
				// An empty coefficient, as in "3+i", stands for 1.
				if (imaginaryText.Length == 0)
				{
					imaginaryText = "1";
				}
				realText = realText.Trim();
				imaginaryText = imaginaryText.Trim();
				// An empty real part leaves real at its default of 0.
				if (realText.Length != 0)
				{
					real = double.Parse(realText);
				}
				if (sign.Equals("-"))
				{
					imaginary = -double.Parse(imaginaryText);
				}
				else
				{
					imaginary = double.Parse(imaginaryText);
				}
			}
		}

		public override string ToString()
		{
			// Coefficients of plus or minus 1 print as the bare suffix, so (2, -1) gives "2-i" and
			// (0, 1) gives "i"; a zero imaginary part prints the real value alone, so (0, 0) gives
			// "0".
			if (real != 0.0)
			{
				if (imaginary > 0.0)
				{
					if (imaginary == 1.0)
					{
						return real.ToString() + "+" + suffix;
					}
					return real.ToString() + "+" + imaginary.ToString() + suffix;
				}
				if (imaginary < 0.0)
				{
					if (imaginary == -1.0)
					{
						return real.ToString() + "-" + suffix;
					}
					// The minus is written explicitly, so the magnitude is printed without its own
					// sign.
					double magnitude = -1.0 * imaginary;
					return real.ToString() + "-" + magnitude.ToString() + suffix;
				}
				return real.ToString();
			}
			if (imaginary == 0.0)
			{
				return real.ToString();
			}
			if (imaginary == -1.0)
			{
				return "-" + suffix;
			}
			if (imaginary == 1.0)
			{
				return suffix;
			}
			return imaginary.ToString() + suffix;
		}

		public ComplexNumber Add(ComplexNumber other)
		{
			double sumReal = real + other.real;
			double sumImaginary = imaginary + other.imaginary;
			string text = "i";
			if (other.suffix.Equals("j") || suffix.Equals("j"))
			{
				text = "j";
			}
			return new ComplexNumber(sumReal, sumImaginary, text);
		}

		public ComplexNumber Subtract(ComplexNumber other)
		{
			double diffReal = real - other.real;
			double diffImaginary = imaginary - other.imaginary;
			string text = "i";
			if (other.suffix.Equals("j") || suffix.Equals("j"))
			{
				text = "j";
			}
			return new ComplexNumber(diffReal, diffImaginary, text);
		}

		public ComplexNumber Multiply(ComplexNumber other)
		{
			double productReal = real * other.real - imaginary * other.imaginary;
			double productImaginary = real * other.imaginary + imaginary * other.real;
			string text = "i";
			if (other.suffix.Equals("j") || suffix.Equals("j"))
			{
				text = "j";
			}
			return new ComplexNumber(productReal, productImaginary, text);
		}

		public ComplexNumber Divide(ComplexNumber other)
		{
			double numeratorReal = 0.0;
			double numeratorImaginary = 0.0;
			double denominator = 0.0;
			// Multiplies through by the divisor's conjugate: (1+2i)/(3+4i) gives (3+8)/25 = 0.44
			// and (6-4)/25 = 0.08. A zero divisor makes the denominator 0, and double division
			// then yields infinity or NaN rather than throwing.
			numeratorReal = real * other.real + imaginary * other.imaginary;
			numeratorImaginary = imaginary * other.real - real * other.imaginary;
			denominator = other.real * other.real + other.imaginary * other.imaginary;
			double quotientReal = numeratorReal / denominator;
			double quotientImaginary = numeratorImaginary / denominator;
			string unit = "i";
			if (other.suffix.Equals("j") || suffix.Equals("j"))
			{
				unit = "j";
			}
			return new ComplexNumber(quotientReal, quotientImaginary, unit);
		}

		public double Magnitude()
		{
			return Math.Sqrt(real * real + imaginary * imaginary);
		}

		public ComplexNumber Logarithm()
		{
			// Natural log of the modulus plus the Atan2 angle as imaginary part; for zero the
			// modulus is 0 and Math.Log returns negative infinity.
			double logModulus = Math.Log(Math.Sqrt(real * real + imaginary * imaginary));
			return new ComplexNumber(logModulus, Math.Atan2(imaginary, real), suffix.Length == 0 ? "i" : suffix);
		}

		public ComplexNumber SquareRoot()
		{
			// Takes the root of the modulus and halves the angle: -4 has modulus 4 and angle pi,
			// giving about 0+2i.
			double modulus = Math.Sqrt(real * real + imaginary * imaginary);
			double angle = Math.Atan2(imaginary, real);
			if (suffix.Length == 0)
			{
				suffix = "i";
			}
			return new ComplexNumber(Math.Sqrt(modulus) * Math.Cos(angle / 2.0), Math.Sqrt(modulus) * Math.Sin(angle / 2.0), suffix);
		}

		public ComplexNumber Sine()
		{
			if (suffix.Length == 0)
			{
				suffix = "i";
			}
			return new ComplexNumber(Math.Sin(real) * Math.Cosh(imaginary), Math.Cos(real) * Math.Sinh(imaginary), suffix);
		}

		public ComplexNumber Cosine()
		{
			if (suffix.Length == 0)
			{
				suffix = "i";
			}
			double resultReal = Math.Cos(real) * Math.Cosh(imaginary);
			double resultImaginary = -(Math.Sin(real) * Math.Sinh(imaginary));
			return new ComplexNumber(resultReal, resultImaginary, suffix);
		}

		public ComplexNumber Power(double exponent)
		{
			if (suffix.Length == 0)
			{
				suffix = "i";
			}
			// Raises the modulus to the exponent and multiplies the angle by it, so (1+i) squared
			// has modulus 2 and angle pi/2, about 0+2i.
			double modulus = Math.Sqrt(real * real + imaginary * imaginary);
			double angle = Math.Atan2(imaginary, real);
			double resultReal = Math.Pow(modulus, exponent) * Math.Cos(exponent * angle);
			double resultImaginary = Math.Pow(modulus, exponent) * Math.Sin(exponent * angle);
			return new ComplexNumber(resultReal, resultImaginary, suffix);
		}

		public ComplexNumber Exponential()
		{
			if (suffix.Length == 0)
			{
				suffix = "i";
			}
			// e to the real part scales the unit vector at the imaginary part's angle.
			double resultReal = Math.Pow(Math.E, real) * Math.Cos(imaginary);
			double resultImaginary = Math.Pow(Math.E, real) * Math.Sin(imaginary);
			return new ComplexNumber(resultReal, resultImaginary, suffix);
		}

		public double Argument()
		{
			return Math.Atan2(imaginary, real);
		}

		public ComplexNumber Conjugate()
		{
			return new ComplexNumber(real, -imaginary, suffix);
		}
	}
}

/*
 * Represents a complex number as a real part, an imaginary part and an imaginary unit text, which
 * is "i", "j" or empty. It can be parsed from text such as "3+4i", printed back in that form, and
 * combined by arithmetic and elementary functions that return new instances. Binary operations
 * give "j" when either operand uses it. Several functions change an empty unit on the receiver
 * itself to "i" before building their result.
 */
using System;

using Aspose.Cells;

namespace Formulas
{
	internal class ComplexNumber
	{
		private double real;

		private double imaginary;

		private string unit;

		public double GetReal()
		{
			return this.real;
		}

		public double GetImaginary()
		{
			return this.imaginary;
		}

		public string GetImaginaryUnit()
		{
			return this.unit;
		}

		public ComplexNumber()
		{
			this.real = 0.0;
			this.imaginary = 0.0;
			this.unit = "i";
		}

		public ComplexNumber(double realPart, double imaginaryPart)
		{
			this.real = realPart;
			this.imaginary = imaginaryPart;
			this.unit = "i";
		}

		public ComplexNumber(double realPart, double imaginaryPart, string imaginaryUnit)
		{
			this.real = realPart;
			this.imaginary = imaginaryPart;
			this.unit = imaginaryUnit;
		}

		public ComplexNumber(string text)
		{
			// The sign is found first because it decides whether the text holds one part or a real
			// part and an imaginary part joined by that sign.
			string sign = this.DetectSign(text);
			this.unit = this.DetectUnit(text);
			this.ParseParts(text, sign, this.unit);
		}

		private string DetectSign(string text)
		{
			// A plus anywhere wins. A minus counts only when its last occurrence is past position
			// 0, so a lone leading minus, as in "-5" or "-2i", leaves the sign empty.
			int minusIndex = text.LastIndexOf("-");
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

		private string DetectUnit(string text)
		{
			// "i" is checked before "j". An empty unit tells ParseParts that the text is a plain
			// real number.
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

		private void ParseParts(string text, string sign, string imaginaryUnit)
		{
			int signIndex = 0;
			int length = text.Length;
			if (sign.Length == 0)
			{
				if (imaginaryUnit.Length == 0)
				{
					this.real = double.Parse(text);
					return;
				}
				// The last character is taken to be the unit, so "-i" gives -1, "i" gives 1 and
				// "2.5j" gives 2.5.
				string coefficient = text.Substring(0, length - 1);
				if (coefficient.Equals("-"))
				{
					this.imaginary = -1.0;
					return;
				}
				if (coefficient.Length == 0)
				{
					this.imaginary = 1.0;
					return;
				}
				this.imaginary = double.Parse(coefficient);
				return;
			}
			else
			{
				// Splits at the first occurrence of the sign past a leading minus; "3-4i" gives real
				// "3", imaginary "4", made negative below.
				signIndex = sign.Equals("-") ? text.IndexOf(sign, 1) : text.IndexOf(sign);
				length = text.Length;
				string realPart = text.Substring(0, signIndex);
				// Takes the text between the sign and the final unit character. For "3+4i" the
				// sign is at 1, so Substring(2, 4 - 1 - 2) is "4"; "3+i" leaves it empty, and it
				// becomes 1.
				string imaginaryPart = text.Substring(signIndex + 1, length - signIndex - 2);
				if (imaginaryPart.Length == 0)
				{
					imaginaryPart = "1";
				}
				realPart = realPart.Trim();
				imaginaryPart = imaginaryPart.Trim();
				// An empty real part, as in "+4i", leaves the real field at its default of 0.
				if (realPart.Length != 0)
				{
					this.real = double.Parse(realPart);
				}
				if (sign.Equals("-"))
				{
					this.imaginary = -double.Parse(imaginaryPart);
					return;
				}
				this.imaginary = double.Parse(imaginaryPart);
				return;
			}
		}

		public override string ToString()
		{
			// Coefficients of 1 and -1 are written as the bare unit, and zero parts are left out.
			// So (2, -1, "j") prints "2-j", (0, 3, "i") prints "3i" and (0, 0) prints "0".
			if (this.real != 0.0)
			{
				if (this.imaginary > 0.0)
				{
					if (this.imaginary == 1.0)
					{
						return this.real + "+" + this.unit;
					}
					return this.real + "+" + this.imaginary + this.unit;
				}
				else if (this.imaginary < 0.0)
				{
					if (this.imaginary == -1.0)
					{
						return this.real + "-" + this.unit;
					}
					double absImaginary = -1.0 * this.imaginary;
					return this.real + "-" + absImaginary + this.unit;
				}
				else
				{
					return this.real.ToString();
				}
			}
			else
			{
				if (this.imaginary == 0.0)
				{
					return this.real.ToString();
				}
				if (this.imaginary == -1.0)
				{
					return "-" + this.unit;
				}
				if (this.imaginary == 1.0)
				{
					return this.unit;
				}
				return this.imaginary + this.unit;
			}
		}
		
		public ComplexNumber Add(ComplexNumber other)
		{
			double complexReal = this.real + other.real;
			double complexImc = this.imaginary + other.imaginary;
			string text = "i";
			// The result uses "j" if either operand does and "i" otherwise, so an empty unit comes
			// back as "i".
			if (other.unit.Equals("j") || this.unit.Equals("j"))
			{
				text = "j";
			}
			return new ComplexNumber(complexReal, complexImc, text);
		}

		public ComplexNumber Subtract(ComplexNumber other)
		{
			double complexReal = this.real - other.real;
			double complexImc = this.imaginary - other.imaginary;
			string text = "i";
			if (other.unit.Equals("j") || this.unit.Equals("j"))
			{
				text = "j";
			}
			return new ComplexNumber(complexReal, complexImc, text);
		}

		public ComplexNumber Multiply(ComplexNumber other)
		{
			double complexReal = this.real * other.real - this.imaginary * other.imaginary;
			double complexImc = this.real * other.imaginary + this.imaginary * other.real;
			string text = "i";
			if (other.unit.Equals("j") || this.unit.Equals("j"))
			{
				text = "j";
			}
			return new ComplexNumber(complexReal, complexImc, text);
		}

		public ComplexNumber Divide(ComplexNumber other)
		{
			double realNumerator = 0.0;
			double imaginaryNumerator = 0.0;
			double denominator = 0.0;
			// Multiplies by the conjugate of other: (1+2i)/(3+4i) gives (3+8)/25 = 0.44 and
			// (6-4)/25 = 0.08. A zero divisor makes the denominator 0, and the parts follow
			// floating-point division.
			realNumerator = this.real * other.real + this.imaginary * other.imaginary;
			imaginaryNumerator = this.imaginary * other.real - this.real * other.imaginary;
			denominator = other.real * other.real + other.imaginary * other.imaginary;
			double complexReal = realNumerator / denominator;
			double complexImc = imaginaryNumerator / denominator;
			string text = "i";
			if (other.unit.Equals("j") || this.unit.Equals("j"))
			{
				text = "j";
			}
			return new ComplexNumber(complexReal, complexImc, text);
		}

		public double Magnitude()
		{
			return Math.Sqrt(this.real * this.real + this.imaginary * this.imaginary);
		}

		public ComplexNumber Logarithm()
		{
			// Natural log is ln of the modulus plus the argument as the imaginary part. Unlike the
			// functions below, it leaves the receiver's unit untouched.
			double complexReal = Math.Log(Math.Sqrt(this.real * this.real + this.imaginary * this.imaginary));
			return new ComplexNumber(complexReal, Math.Atan2(this.imaginary, this.real), this.unit.Length == 0 ? "i" : this.unit);
		}

		public ComplexNumber Sqrt()
		{
			double modulus = Math.Sqrt(this.real * this.real + this.imaginary * this.imaginary);
			double angle = Math.Atan2(this.imaginary, this.real);
			if (this.unit.Length == 0)
			{
				this.unit = "i";
			}
			// Principal root in polar form with the angle halved. For -4, the modulus 4 and angle
			// π give 2cos(π/2) ≈ 0 and 2sin(π/2) = 2, which is 2i.
			double complexReal = Math.Sqrt(modulus) * Math.Cos(angle / 2.0);
			double complexImc = Math.Sqrt(modulus) * Math.Sin(angle / 2.0);
			return new ComplexNumber(complexReal, complexImc, this.unit);
		}

		public ComplexNumber Sine()
		{
			if (this.unit.Length == 0)
			{
				this.unit = "i";
			}
			double complexReal = Math.Sin(this.real) * Math.Cosh(this.imaginary);
			double complexImc = Math.Cos(this.real) * Math.Sinh(this.imaginary);
			return new ComplexNumber(complexReal, complexImc, this.unit);
		}

		public ComplexNumber Cosine()
		{
			if (this.unit.Length == 0)
			{
				this.unit = "i";
			}
			double complexReal = Math.Cos(this.real) * Math.Cosh(this.imaginary);
			double complexImc = -(Math.Sin(this.real) * Math.Sinh(this.imaginary));
			return new ComplexNumber(complexReal, complexImc, this.unit);
		}

		public ComplexNumber Power(double exponent)
		{
			if (this.unit.Length == 0)
			{
				this.unit = "i";
			}
			double modulus = Math.Sqrt(this.real * this.real + this.imaginary * this.imaginary);
			double angle = Math.Atan2(this.imaginary, this.real);
			// Raises the modulus to the exponent and multiplies the angle by it, so (0, 1) squared
			// has angle π and comes out near -1.
			double complexReal = Math.Pow(modulus, exponent) * Math.Cos(exponent * angle);
			double complexImc = Math.Pow(modulus, exponent) * Math.Sin(exponent * angle);
			return new ComplexNumber(complexReal, complexImc, this.unit);
		}

		public ComplexNumber Exp()
		{
			if (this.unit.Length == 0)
			{
				this.unit = "i";
			}
			// e to the real part scales the unit-circle point at the imaginary part, so (0, π)
			// gives about -1.
			double complexReal = Math.Pow(Math.E, this.real) * Math.Cos(this.imaginary);
			double complexImc = Math.Pow(Math.E, this.real) * Math.Sin(this.imaginary);
			return new ComplexNumber(complexReal, complexImc, this.unit);
		}
		public double Argument()
		{
			return Math.Atan2(this.imaginary, this.real);
		}

		public ComplexNumber Conjugate()
		{
			return new ComplexNumber(this.real, -this.imaginary, this.unit);
		}
	}
}

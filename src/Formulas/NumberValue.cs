/*
 * A numeric formula value that wraps a double, with shared Zero and OneValue instances. Its
 * conversions to text, booleans and formula text all come from that double, and it counts as equal
 * only to other numbers with the same value.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using Aspose.Cells;
using App.Helpers;

namespace Formulas
{
	internal class NumberValue : ValueBase
	{
		public double DoubleValue
		{
			get
			{
				return this.value;
			}
		}

		public bool IsValid
		{
			get
			{
				bool result;
				// Zero and OneValue are checked by reference and are always valid; any other value
				// must be finite and not NaN.
				if (this != NumberValue.Zero)
				{
					if (this != NumberValue.OneValue)
					{
						result = (!double.IsInfinity(this.value) && !double.IsNaN(this.value));
					}
					else
					{
						result = true;
					}
				}
				else
				{
					result = true;
				}
				return result;
			}
		}

		public NumberValue(double value)
		{
			this.value = value;
		}

		[SpecialName]
		public override CalcResultType GetValueCategory()
		{
			return CalcResultType.Number;
		}

		[SpecialName]
		public override object GetRawValue()
		{
			return this.value;
		}

		[SpecialName]
		public override byte GetTypeCode()
		{
			int num = (int)this.value;
			// Whole numbers from 0 to 65535 give code 30; fractions, negatives and larger values
			// give 31. So 3.0 yields 30, and 3.5 or -1 yields 31.
			return (((double)num != this.value) || num < 0 || num > 65535) ? (byte)31 : (byte)30;
		}

		public override NumberValue GetNumberValue(CalcContext2 context, CalculationMode mode)
		{
			return this;
		}

		public override ResultKind GetResultKind(CalcContext2 context)
		{
			return new ResultKind(this.value.ToString());
		}

		public override BooleanValue GetBooleanValue(CalcContext2 context)
		{
			// Any nonzero value, NaN included, is true.
			bool flag = this.value == 0.0;
			BooleanValue result;
			if (flag)
			{
				result = FalseValue.Instance;
			}
			else
			{
				result = TrueValue.Instance;
			}
			return result;
		}

		public override void ToString(StringBuilder builder, CalcContext2 context)
		{
			// Values of 1E+21 and above, and values whose magnitude is at most 1E-21 (zero and NaN
			// included), use double.ToString; all other values, such as 0.5 or -1E+22, go through
			// NumberFormatter.
			bool flag = this.value >= 1E+21 || !(Math.Abs(this.value) > 1E-21);
			if (flag)
			{
				builder.Append(this.value.ToString());
			}
			else
			{
				builder.Append(NumberFormatter.DoubleToString(this.value));
			}
		}

		public override bool IsEqualTo(IExpression other)
		{
			bool result;
			if (other.GetValueCategory() == CalcResultType.Number)
			{
				// The cast assumes that anything reporting the Number category is a NumberValue;
				// because == is used, NaN never equals itself.
				NumberValue number = (NumberValue)other;
				result = (number.value == this.value);
			}
			else
			{
				result = false;
			}
			return result;
		}

		private double value;

		internal static readonly NumberValue Zero = new NumberValue(0.0);

		internal static readonly NumberValue OneValue = new NumberValue(1.0);
	}
}

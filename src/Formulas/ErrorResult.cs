/*
 * Base class for formula error values. FromCode turns a stored error byte into a shared error
 * instance, and every subclass reports the Error category and type code 28. The raw value comes
 * from the subclass text, and equality rests on object identity.
 */
using System.Runtime.CompilerServices;
using Aspose.Cells;

namespace Formulas
{
	internal abstract class ErrorResult : ValueBase
	{
		[SpecialName]
		public abstract ErrorType GetErrorType();

		internal static ErrorResult FromCode(byte code)
		{
			ErrorResult result;
			switch (code)
			{
				case 0:
				result = EmptyIntersectionError.Instance;
				break;
				case 7:
				result = DivisionByZeroError.Instance;
				break;
				case 15:
				result = ValueError.Instance;
				break;
				case 23:
				result = RefErrorValue.Instance;
				break;
				// Codes other than 0, 7, 15, 23, 29, 36 and 42 fall back to ValueError, the same
				// instance that code 15 returns.
				default:
				switch (code)
				{
					case 36:
					result = NumErrorNode.Instance;
					break;
					case 42:
					result = NotAvailableError.Instance;
					break;
					default:
					if (code != 29)
					{
						result = ValueError.Instance;
					}
					else
					{
						result = NameErrorNode.Instance;
					}
					break;
				}
				break;
			}
			return result;
		}

		[SpecialName]
		public override CalcResultType GetValueCategory()
		{
			return CalcResultType.Error;
		}

		[SpecialName]
		public override byte GetTypeCode()
		{
			return 28;
		}

		public override object GetRawValueIn(CalcContext2 context)
		{
			// The raw value is the error's display text, taken from the subclass's GetResultKind.
			return this.GetResultKind(context).StringValue;
		}

		public override NumberValue GetNumberValue(CalcContext2 context, CalculationMode mode)
		{
			return null;
		}

		public override bool IsEqualTo(IExpression other)
		{
			// Equality is by reference, which works because FromCode hands out one Instance per
			// error kind.
			return other == this;
		}
	}
}

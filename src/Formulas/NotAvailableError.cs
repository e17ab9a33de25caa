/*
 * Singleton #N/A error result built once in the static constructor, with a private constructor
 * keeping Instance the only one. HarmonicMeanAggregator returns it when it has no values.
 */
using System.Text;

using Aspose.Cells;

namespace Formulas
{
	internal class NotAvailableError : ErrorResult
	{
		internal static readonly ErrorResult Instance;

		private NotAvailableError()
		{
		}

		public override ErrorType GetErrorType()
		{
			return ErrorType.NA;
		}

		public override object GetRawValue()
		{
			return (byte)42;
		}

		public override ResultKind GetResultKind(CalcContext2 context)
		{
			return ResultKind.NotAvailableText;
		}

		public override void ToString(StringBuilder builder, CalcContext2 context)
		{
			builder.Append("#N/A");
		}

		static NotAvailableError()
		{
			NotAvailableError.Instance = new NotAvailableError();
		}
	}
}

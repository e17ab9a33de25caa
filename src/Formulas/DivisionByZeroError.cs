/*
 * Singleton #DIV/0! error result, created once by the static constructor behind a private
 * constructor. AverageAggregator and StatisticsMath return the shared Instance rather than
 * building new errors.
 */
using System.Text;

using Aspose.Cells;

namespace Formulas
{
	internal class DivisionByZeroError : ErrorResult
	{
		internal static readonly ErrorResult Instance;

		private DivisionByZeroError()
		{
		}

		public override ErrorType GetErrorType()
		{
			return ErrorType.Div;
		}

		public override object GetRawValue()
		{
			return (byte)7;
		}

		public override ResultKind GetResultKind(CalcContext2 context)
		{
			return ResultKind.DivZeroText;
		}

		public override void ToString(StringBuilder builder, CalcContext2 context)
		{
			builder.Append("#DIV/0!");
		}

		static DivisionByZeroError()
		{
			DivisionByZeroError.Instance = new DivisionByZeroError();
		}
	}
}

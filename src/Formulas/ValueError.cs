/*
 * Singleton #VALUE! error created once by the static constructor. StatisticAggregator returns its
 * Instance when a boolean or text argument cannot be used as a number.
 */
using System.Text;

using Aspose.Cells;

namespace Formulas
{
	internal class ValueError : ErrorResult
	{
		internal static readonly ErrorResult Instance;

		private ValueError()
		{
		}

		public override ErrorType GetErrorType()
		{
			return ErrorType.Value;
		}

		public override object GetRawValue()
		{
			return (byte)15;
		}

		public override ResultKind GetResultKind(CalcContext2 context)
		{
			return ResultKind.ValueErrorText;
		}

		public override void ToString(StringBuilder builder, CalcContext2 context)
		{
			builder.Append("#VALUE!");
		}

		static ValueError()
		{
			ValueError.Instance = new ValueError();
		}
	}
}

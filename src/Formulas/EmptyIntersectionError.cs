using System.Text;

using Aspose.Cells;

namespace Formulas
{
	/// <summary>
	/// Singleton for the #NULL! error; the private constructor keeps Instance the only object.
	/// </summary>
	internal class EmptyIntersectionError : ErrorResult
	{
		internal static readonly ErrorResult Instance;

		private EmptyIntersectionError()
		{
		}

		public override ErrorType GetErrorType()
		{
			return ErrorType.Null;
		}

		public override object GetRawValue()
		{
			// Raw error code reported for #NULL!.
			return (byte)0;
		}

		public override ResultKind GetResultKind(CalcContext2 context)
		{
			return ResultKind.NullErrorText;
		}

		public override void ToString(StringBuilder builder, CalcContext2 context)
		{
			builder.Append("#NULL!");
		}

		static EmptyIntersectionError()
		{
			EmptyIntersectionError.Instance = new EmptyIntersectionError();
		}
	}
}

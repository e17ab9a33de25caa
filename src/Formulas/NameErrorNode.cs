using System.Text;

using Aspose.Cells;

namespace Formulas
{
	/// <summary>
	/// Singleton for the #NAME? error; the private constructor keeps Instance the only object.
	/// </summary>
	internal class NameErrorNode : ErrorResult
	{
		internal static readonly ErrorResult Instance;

		private NameErrorNode()
		{
		}

		public override ErrorType GetErrorType()
		{
			return ErrorType.Name;
		}

		public override object GetRawValue()
		{
			// Raw error code reported for #NAME?.
			return (byte)29;
		}

		public override ResultKind GetResultKind(CalcContext2 context)
		{
			return ResultKind.NameErrorText;
		}

		public override void ToString(StringBuilder builder, CalcContext2 context)
		{
			builder.Append("#NAME?");
		}

		static NameErrorNode()
		{
			NameErrorNode.Instance = new NameErrorNode();
		}
	}
}

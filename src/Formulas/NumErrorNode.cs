using System.Text;

using Aspose.Cells;

namespace Formulas
{
	/// <summary>
	/// Singleton for the #NUM! error; the private constructor keeps Instance the only object.
	/// </summary>
	internal class NumErrorNode : ErrorResult
	{
		internal static readonly ErrorResult Instance;

		private NumErrorNode()
		{
		}

		public override ErrorType GetErrorType()
		{
			return ErrorType.Number;
		}

		public override object GetRawValue()
		{
			// Raw error code reported for #NUM!.
			return (byte)36;
		}

		public override ResultKind GetResultKind(CalcContext2 context)
		{
			return ResultKind.NumErrorText;
		}

		public override void ToString(StringBuilder builder, CalcContext2 context)
		{
			builder.Append("#NUM!");
		}

		static NumErrorNode()
		{
			NumErrorNode.Instance = new NumErrorNode();
		}
	}
}

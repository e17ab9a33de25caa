/*
 * Single shared result for an invalid reference: the private constructor makes Instance the only
 * object, which reports the Ref error type and raw byte 23 and writes as #REF!.
 */
using App.Helpers;
using System.Text;
using Aspose.Cells;
namespace Formulas {
	/// <summary>Summary description for RefErrorValue.</summary>
	internal class RefErrorValue : ErrorResult
	{
		#region Constructors

		private RefErrorValue() {}

		#endregion

		#region Properties

		internal static readonly ErrorResult Instance = new RefErrorValue();

		public override ErrorType GetErrorType()
		{
			return ErrorType.Ref;
		}

		public override object GetRawValue()
		{
			return (byte)23;
		}

		public override ResultKind GetResultKind(CalcContext2 context)
		{
			return ResultKind.RefErrorText;
		}
		#endregion
        public override void ToString(StringBuilder  builder, CalcContext2 context)
        { builder.Append("#REF!"); }
    }
}

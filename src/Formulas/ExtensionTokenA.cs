using System;
using System.Text;
using Aspose.Cells;

namespace Formulas
{
	/// <summary>
	/// A pivot table name token (0x18, subtype 0x1D): the index of a name among a pivot table's
	/// calculated items, which only a pivot table calculation resolves; a cell formula gets
	/// #NAME? from it.
	/// </summary>
	internal class ExtensionTokenA : ErrorResult
	{
		private int nameIndex;

		internal ExtensionTokenA(byte[] data, int position)
		{
			this.nameIndex = BitConverter.ToInt32(data, position + 2);
		}

		public override ErrorType GetErrorType()
		{
			return ErrorType.Name;
		}

		public override object GetRawValue()
		{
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
	}
}

using System;
using System.Text;

using Aspose.Cells;
using App.Formatting.Tokens;

namespace Formulas
{
	/// <summary>
	/// Singleton for TRUE; BooleanValue compares by reference, so only Instance may exist.
	/// </summary>
	internal class TrueValue : BooleanValue
	{
		internal static readonly BooleanValue Instance;

		private TrueValue()
		{
		}

		public override bool GetBoolean()
		{
			return true;
		}

		public override object GetRawValue()
		{
			return WorkbookDefaults.TrueValue;
		}

		public override NumberValue GetNumberValue(CalcContext2 context, CalculationMode mode)
		{
			// Counts as 1 only if the mode has the bit HasOptionBit2 tests or the worksheet treats
			// booleans as numbers; otherwise null.
			if (!FormulaOperations.HasOptionBit2(mode) && !context.Sheet.TreatsBooleansAsNumbers())
			{
				return null;
			}
			return new NumberValue(1.0);
		}

		public override ResultKind GetResultKind(CalcContext2 context)
		{
			return ResultKind.TrueText;
		}

		public override void ToString(StringBuilder builder, CalcContext2 context)
		{
			builder.Append("TRUE");
		}

		static TrueValue()
		{
			TrueValue.Instance = new TrueValue();
		}
	}
}

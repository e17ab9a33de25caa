/*
 * The shared FALSE boolean. It prints as FALSE and takes its raw value from WorkbookDefaults.
 */
using System;
using System.Text;

using Aspose.Cells;
using App.Formatting.Tokens;

namespace Formulas
{
	internal class FalseValue : BooleanValue
	{
		internal static readonly BooleanValue Instance;

		private FalseValue()
		{
		}

		public override bool GetBoolean()
		{
			return false;
		}

		public override object GetRawValue()
		{
			return WorkbookDefaults.FalseValue;
		}

		public override NumberValue GetNumberValue(CalcContext2 context, CalculationMode mode)
		{
			// FALSE converts to 0 only when the mode carries option bit 2 or the context's sheet
			// treats booleans as numbers. Otherwise null reports that no numeric value exists.
			if (!FormulaOperations.HasOptionBit2(mode) && !context.Sheet.TreatsBooleansAsNumbers())
			{
				return null;
			}
			return NumberValue.Zero;
		}

		public override ResultKind GetResultKind(CalcContext2 context)
		{
			return ResultKind.FalseText;
		}

		public override void ToString(StringBuilder builder, CalcContext2 context)
		{
			builder.Append("FALSE");
		}

		static FalseValue()
		{
			FalseValue.Instance = new FalseValue();
		}
	}
}

/*
 * Points to one formula cell on a given sheet by index. Every value request dereferences to that
 * formula's result. With on-demand calculation, the formula is first calculated in a context
 * switched to its own sheet. When the result is null, number, text and boolean requests fall back
 * to defaults.
 */
using System.Text;
using App.Formatting.Tokens;

namespace Formulas
{
	internal class SheetCellReference : ValueBase
	{
		private CellFormula formula;

		private int sheetIndex;

		public SheetCellReference(int sheetIndex, CellFormula formula)
		{
			this.formula = formula;
			this.sheetIndex = sheetIndex;
		}

		public override CalcResultType GetValueCategory()
		{
			return CalcResultType.SheetReference;
		}

		public override object GetRawValue()
		{
			return formula;
		}

		public override object GetRawValueIn(CalcContext2 context)
		{
			return Dereference(context)?.GetRawValueIn(context);
		}

		public override App.Calculation.ArgumentKind GetValueMode()
		{
			return App.Calculation.ArgumentKind.Single;
		}

		/// <summary>
		/// byte.MaxValue has no case in OperatorBase.CreateFromCode, so that method never rebuilds
		/// this node from a code.
		/// </summary>
		public override byte GetTypeCode()
		{
			return byte.MaxValue;
		}

		/// <summary>
		/// A null result becomes 0 only when option bit 4 is set in mode. Otherwise the result is
		/// null.
		/// </summary>
		public override NumberValue GetNumberValue(CalcContext2 context, CalculationMode mode)
		{
			IExpression target = Dereference(context);
			if (target == null)
			{
				if (FormulaOperations.HasOptionBit4(mode))
				{
					return new NumberValue(0.0);
				}
				return null;
			}
			return target.GetNumberValue(context, mode);
		}

		/// <summary>
		/// A null result reads as empty text, and in GetBooleanValue below it reads as false.
		/// </summary>
		public override ResultKind GetResultKind(CalcContext2 context)
		{
			IExpression target = Dereference(context);
			if (target == null)
			{
				return new ResultKind("");
			}
			return target.GetResultKind(context);
		}

		public override BooleanValue GetBooleanValue(CalcContext2 context)
		{
			IExpression target = Dereference(context);
			if (target == null)
			{
				return FalseValue.Instance;
			}
			return target.GetBooleanValue(context);
		}

		/// <summary>
		/// The formula is recalculated only when on-demand calculation is on and ResolveValue
		/// returns true. The result is then read with the caller's context.
		/// </summary>
		public override IExpression Dereference(CalcContext2 context)
		{
			if (context.CalculateOnDemand && formula.ResolveValue(context))
			{
				// Works on a copy so that the caller's context keeps its sheet. The copy is reset
				// to the target worksheet only when it is on a different sheet.
				CalcContext2 sheetContext = new CalcContext2(context);
				if (sheetContext.SheetIndex != sheetIndex)
				{
					sheetContext.Reset(context.Worksheets[sheetIndex]);
				}
				formula.Calculate(sheetContext);
			}
			return formula.GetCalcResult(context);
		}

		public override IExpression Calculate(CalcContext2 context)
		{
			return Dereference(context);
		}

		public override bool IsSingleValue()
		{
			return false;
		}

		public override IExpression MarkReferenceDims(int[] dims, CalcContext2 context, bool expand)
		{
			dims[0] = 1;
			dims[1] = 1;
			return Dereference(context);
		}

		public override ICellIterator CreateReference(CalcContext2 context, bool expand)
		{
			return new SingleValueReference(Dereference(context));
		}

		/// <summary>
		/// With a context, prints the sheet name followed by an A1 or a 1-based R1C1 address, so
		/// row 0, column 2 gives R1C3. Without a context, prints "Sheet[index]!" followed by an A1
		/// address.
		/// </summary>
		public override void ToString(StringBuilder builder, CalcContext2 context)
		{
			if (context != null)
			{
				builder.Append(context.Worksheets[sheetIndex].Name);
				builder.Append("!");
				if (context.A1Style)
				{
					builder.Append(Aspose.Cells.CellsHelper.CellIndexToName(formula.Row, formula.Column));
					return;
				}
				builder.Append('R');
				builder.Append(formula.Row + 1);
				builder.Append('C');
				builder.Append(formula.Column + 1);
			}
			else
			{
				builder.Append("Sheet[");
				builder.Append(sheetIndex);
				builder.Append("]!");
				builder.Append(Aspose.Cells.CellsHelper.CellIndexToName(formula.Row, formula.Column));
			}
		}
	}
}

/*
 * Defines the ':' node. RangeBinaryNode passes it two AreaTokens, and it returns the smallest
 * rectangle covering both as a RangeValue in the node's value mode.
 */
using System.Text;
using App.Formatting.Tokens;

namespace Formulas
{
	internal class RangeOperator : RangeBinaryNode
	{
		public override byte GetTypeCode()
		{
			return 17;
		}

		public override OperatorBase CreateEmpty()
		{
			return new RangeOperator();
		}

		public override void AppendOperator(StringBuilder builder, CalcContext2 context)
		{
			builder.Append(":");
		}

		protected override IExpression ComputeRange(AreaToken first, AreaToken second, CompositeKey key, CalcContext2 context)
		{
			// Takes the minimum of the starts and the maximum of the ends. For example, rows 2–4
			// and cols 1–1 with rows 0–3 and cols 2–5 give rows 0–4 and cols 1–5.
			return new RangeValue(GetValueMode(), new AreaToken(key, System.Math.Min(first.StartRow, second.StartRow), System.Math.Min(first.StartColumn, second.StartColumn), System.Math.Max(first.EndRow, second.EndRow), System.Math.Max(first.EndColumn, second.EndColumn)));
		}
	}
}

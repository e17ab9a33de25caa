/*
 * Defines the space operator, which intersects two areas. RangeBinaryNode passes it two AreaTokens
 * and a CompositeKey. The result is the overlapping rectangle as a RangeValue, or
 * EmptyIntersectionError when the areas do not overlap.
 */
using System.Text;
using App.Formatting.Tokens;

namespace Formulas
{
	internal class IntersectionOperator : RangeBinaryNode
	{
		public override byte GetTypeCode()
		{
			return 15;
		}

		public override OperatorBase CreateEmpty()
		{
			return new IntersectionOperator();
		}

		public override void AppendOperator(StringBuilder builder, CalcContext2 context)
		{
			builder.Append(" ");
		}

		protected override IExpression ComputeRange(AreaToken first, AreaToken second, CompositeKey key, CalcContext2 context)
		{
			// When a key is present and its Minor and Revision differ, the result is ValueError
			// before any geometry is checked.
			if (key != null && key.Minor != key.Revision)
			{
				return ValueError.Instance;
			}
			// The overlap runs from the larger start to the smaller end on each axis. For example,
			// rows 1–5 and 3–8 give rows 3–5, while rows 1–2 and 4–6 give start 4 > end 2, which
			// means no overlap.
			int startRow = System.Math.Max(first.StartRow, second.StartRow);
			int endRow = System.Math.Min(first.EndRow, second.EndRow);
			if (startRow <= endRow)
			{
				int firstStartColumn = first.StartColumn;
				int secondStartColumn = second.StartColumn;
				int startColumn = System.Math.Max(firstStartColumn, secondStartColumn);
				int firstEndColumn = first.EndColumn;
				int secondEndColumn = second.EndColumn;
				int endColumn = System.Math.Min(firstEndColumn, secondEndColumn);
				if (startColumn <= endColumn)
				{
					return new RangeValue(GetValueMode(), new AreaToken(key, startRow, startColumn, endRow, endColumn));
				}
			}
			return EmptyIntersectionError.Instance;
		}
	}
}

/*
 * Counts the positions at which every criterion holds, as the per-index tests and tally behind
 * CriteriaIterationBase.Process. Each criterion is tested against the cell value, or against null
 * for a blank. Each match adds one, and SkipMatches adds a whole run at once.
 */
using Aspose.Cells;

namespace Formulas
{
	/// <summary>
	/// Counts the positions that satisfy all criteria.
	/// </summary>
	class CountAggregator : CriteriaIterationBase
	{
		readonly CalcContext2 context;

		readonly OperatorBase[] criteria;

		int count;

		public CountAggregator(CalcContext2 context, OperatorBase[] criteria)
		{
			this.context = context;
			this.criteria = criteria;
		}

		protected override bool MatchesAt(int index, IExpression value)
		{
			return FormulaOperations.MatchesCriteria(value, criteria[index], context);
		}

		protected override bool MatchesBlankAt(int index)
		{
			return FormulaOperations.MatchesCriteria(null, criteria[index], context);
		}

		protected override ErrorResult AddMatch()
		{
			count++;
			return null;
		}

		protected override ErrorResult SkipMatches(int skipped)
		{
			count += skipped;
			return null;
		}

		protected override IExpression BuildResult()
		{
			// A count of zero returns the shared NumberValue.Zero instead of building a new value.
			if (count == 0)
			{
				return NumberValue.Zero;
			}

			return new NumberValue(count);
		}
	}
}

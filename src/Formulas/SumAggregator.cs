/*
 * Adds up the numbers in range 0 at positions where every criteria range matches, and with average
 * set divides by the number of such positions. Criterion i - 1 belongs to range i.
 */
using System;

namespace Formulas
{
	/// <summary>
	/// Sums, or averages, the values at the positions that satisfy all criteria.
	/// </summary>
	class SumAggregator : CriteriaIterationBase
	{
		readonly CalcContext2 context;

		readonly OperatorBase[] criteria;

		int count;

		double total;

		double currentValue;

		bool average;

		public SumAggregator(CalcContext2 context, OperatorBase[] criteria, bool average)
		{
			this.context = context;
			this.criteria = criteria;
			this.average = average;
		}

		/// <summary>
		/// At index 0, a number counts as a match and is kept in currentValue for AddMatch;
		/// anything else rules the position out.
		/// </summary>
		protected override bool MatchesAt(int index, IExpression value)
		{
			if (index < 1)
			{
				value = value.Dereference(context);
				if (value != null && value.GetValueCategory() == CalcResultType.Double)
				{
					currentValue = ((NumberValue)value).DoubleValue;
					return true;
				}

				return false;
			}

			return FormulaOperations.MatchesCriteria(value, criteria[index - 1], context);
		}

		protected override bool MatchesBlankAt(int index)
		{
			// Blanks never match at index 0, so Process never sets allBlanksMatch and SkipMatches
			// is never called.
			if (index < 1)
			{
				return false;
			}

			return FormulaOperations.MatchesCriteria(null, criteria[index - 1], context);
		}

		protected override ErrorResult AddMatch()
		{
			count++;
			total += currentValue;
			return null;
		}

		protected override ErrorResult SkipMatches(int skipped)
		{
			return null;
		}

		protected override IExpression BuildResult()
		{
			// No match gives #DIV/0! when averaging, else 0; a total of 6 over 3 matches averages
			// to 2.
			if (count == 0)
			{
				if (average)
				{
					return DivisionByZeroError.Instance;
				}

				return NumberValue.Zero;
			}

			if (total != 0.0)
			{
				return new NumberValue(average ? total / count : total);
			}

			return NumberValue.Zero;
		}
	}
}

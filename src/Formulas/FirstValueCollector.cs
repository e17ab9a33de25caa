/*
 * Collects exactly one argument: a second one of either kind yields NumErrorNode, and GetResult
 * returns ValueError until an argument arrives.
 */
namespace Formulas
{
	internal class FirstValueCollector : IAggregator
	{
		private IExpression value;

		private bool hasValue;

		public IExpression GetResult()
		{
			if (!this.hasValue)
			{
				return ValueError.Instance;
			}
			return this.value;
		}

		public bool HandleBooleanArgument(bool argument)
		{
			return false;
		}

		public bool HandleBooleanReference(bool argument)
		{
			return false;
		}

		/// <summary>
		/// A count argument takes the single slot with a null value, and a count above one is
		/// itself an error.
		/// </summary>
		public IExpression AddCountArgument(CalcContext2 context, bool isReference, int argumentCount)
		{
			if (this.hasValue)
			{
				return NumErrorNode.Instance;
			}
			this.hasValue = true;
			this.value = null;
			if (argumentCount > 1)
			{
				return NumErrorNode.Instance;
			}
			return null;
		}

		public IExpression AddValue(IExpression argument, CalcContext2 context, bool isReference)
		{
			if (this.hasValue)
			{
				return NumErrorNode.Instance;
			}
			this.hasValue = true;
			this.value = argument;
			return null;
		}
	}
}

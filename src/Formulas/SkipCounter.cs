/*
 * Counts arguments and returns the total as a number. Non-reference arguments are counted outright
 * when countAll is set or the value is null; otherwise they count if dereferencing gives null or a
 * non-const_0 value that converts to a number. Reference arguments count only when they
 * dereference to non-null and countAll is set or the category is const_3.
 */
namespace Formulas
{
	internal class SkipCounter : IAggregator
	{
		private bool countAll;

		private int count;

		public SkipCounter(bool countAll)
		{
			this.countAll = countAll;
		}

		public bool HandleBooleanArgument(bool value)
		{
			return value;
		}

		public bool HandleBooleanReference(bool value)
		{
			return value;
		}

		/// <summary>
		/// Only non-reference count arguments add to the total.
		/// </summary>
		public IExpression AddCountArgument(CalcContext2 context, bool isReference, int argumentCount)
		{
			if (!isReference)
			{
				this.count += argumentCount;
			}
			return null;
		}

		public IExpression AddValue(IExpression value, CalcContext2 context, bool isReference)
		{
			if (isReference)
			{
				if (value == null)
				{
					return null;
				}
				value = value.Dereference(context);
				if (value == null)
				{
					return null;
				}
			}
			else if (!this.countAll && value != null)
			{
				value = value.Dereference(context);
				if (value == null)
				{
					this.count++;
					return null;
				}
			}
			else
			{
				this.count++;
				return null;
			}
			if (isReference)
			{
				if (this.countAll || value.GetValueCategory() == CalcResultType.const_3)
				{
					this.count++;
				}
			}
			else if (value.GetValueCategory() != CalcResultType.const_0 && value.GetNumberValue(context, CalculationMode.const_5) != null)
			{
				this.count++;
			}
			return null;
		}

		public IExpression GetResult()
		{
			return new NumberValue((double)this.count);
		}
	}
}

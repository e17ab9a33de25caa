/*
 * Front end shared by the numeric aggregators. AddValue and AddCountArgument sort each argument by
 * its kind and by whether it came from a reference, then pass numbers to AddNumber and empties to
 * AddCount in the subclass. A null return means the argument was taken or skipped; any other
 * return is an error expression for the caller. TreatTextAsZero and AcceptsDirectValues choose
 * which of these rules apply, and Reset returns a subclass to its starting state.
 */
using System;

namespace Formulas
{
	internal abstract class StatisticAggregator : IAggregator
	{
		/// <summary>
		/// When set, a boolean from a reference counts as 1 or 0 and text from a reference counts
		/// as 0, instead of both being skipped.
		/// </summary>
		protected readonly bool TreatTextAsZero;

		/// <summary>
		/// When set, empties from references are counted, every boolean gives #VALUE! and text is
		/// parsed as a number.
		/// </summary>
		protected readonly bool AcceptsDirectValues;

		public StatisticAggregator(bool treatTextAsZero, bool acceptsDirectValues)
		{
			this.TreatTextAsZero = treatTextAsZero;
			this.AcceptsDirectValues = acceptsDirectValues;
		}

		protected abstract IExpression AddNumber(double value);

		protected abstract IExpression AddCount(int count);

		protected abstract bool BooleanArgumentResult();

		protected abstract bool BooleanReferenceResult();

		public abstract void Reset();

		public abstract IExpression GetResult();

		/// <summary>
		/// For a reference this returns true unless AcceptsDirectValues is set; in every other case
		/// the subclass hook decides.
		/// </summary>
		public bool HandleBooleanArgument(bool isReference)
		{
			if (isReference)
			{
				if (!this.AcceptsDirectValues)
				{
					return true;
				}
				else
				{
					return this.BooleanArgumentResult();
				}
			}
			else
			{
				return this.BooleanArgumentResult();
			}
		}

		public bool HandleBooleanReference(bool isReference)
		{
			if (isReference)
			{
				if (!this.AcceptsDirectValues)
				{
					return true;
				}
				else
				{
					return this.BooleanReferenceResult();
				}
			}
			else
			{
				return this.BooleanReferenceResult();
			}
		}

		public IExpression AddCountArgument(CalcContext2 context, bool isReference, int count)
		{
			if (isReference)
			{
				if (!this.AcceptsDirectValues)
				{
					return null;
				}
				else
				{
					return this.AddCount(count);
				}
			}
			else
			{
				return this.AddCount(count);
			}
		}

		public IExpression AddValue(IExpression expression, CalcContext2 context, bool isReference)
		{
			if (expression != null)
			{
				expression = expression.Dereference(context);
			}
			// A null after dereferencing is an empty cell. It is skipped from a reference unless
			// AcceptsDirectValues is set; otherwise it is counted once through AddCount.
			if (expression == null)
			{
				if (isReference)
				{
					if (!this.AcceptsDirectValues)
					{
						return null;
					}
					else
					{
						return this.AddCount(1);
					}
				}
				else
				{
					return this.AddCount(1);
				}
			}
			else
			{
				switch (expression.GetValueCategory())
				{
					// Errors are returned unchanged so they become the result.
					case CalcResultType.Error:
						{
							return expression;
						}
					case CalcResultType.Boolean:
						{
							if (this.AcceptsDirectValues)
							{
								return ValueError.Instance;
							}
							// A boolean from a reference is skipped unless TreatTextAsZero is set;
							// a typed boolean counts as 1 or 0.
							if (!this.TreatTextAsZero && isReference)
							{
								return null;
							}
							if (((BooleanValue)expression).GetBoolean())
							{
								return this.AddNumber(1);
							}
							else
							{
								return this.AddNumber(0);
							}
						}
					default:
						{
							if (expression.GetValueCategory() == CalcResultType.Number)
							{
								return this.AddNumber(((NumberValue)expression).DoubleValue);
							}
							if (this.AcceptsDirectValues)
							{
								// Text given as a value (typed, or a single cell in a value
								// parameter) is parsed and text in a range is not: text that is
								// not a number yields #VALUE! rather than being skipped.
								NumberValue number = expression.GetNumberValue(context, isReference ? CalculationMode.StrictNumber : CalculationMode.ParseText);
								if (number == null)
								{
									return ValueError.Instance;
								}
								return this.AddNumber(number.DoubleValue);
							}
							else if (isReference)
							{
								// Text from a range counts as 0 when TreatTextAsZero is set and is
								// skipped otherwise.
								if (this.TreatTextAsZero)
								{
									return this.AddNumber(0.0);
								}
								else
								{
									return null;
								}
							}
							else
							{
								// Typed text must parse as a number, so "5" adds 5 and "abc" gives
								// #VALUE!.
								NumberValue number2 = expression.GetNumberValue(context, CalculationMode.ParseText);
								if (number2 == null)
								{
									return ValueError.Instance;
								}
								return this.AddNumber(number2.DoubleValue);
							}
						}
				}
			}
		}
	}
}

/*
 * Base for the boolean results, which report the Boolean category. Comparison is by identity, so
 * two booleans match only when they are the same instance, such as FalseValue.Instance.
 */
using System;

namespace Formulas
{
	internal abstract class BooleanValue : ValueBase
	{
		protected BooleanValue()
		{
		}

		public abstract bool GetBoolean();

		public override CalcResultType GetValueCategory()
		{
			return CalcResultType.Boolean;
		}

		public override byte GetTypeCode()
		{
			return 29;
		}

		public override BooleanValue GetBooleanValue(CalcContext2 context)
		{
			return this;
		}

		public override bool IsEqualTo(IExpression other)
		{
			return other == this;
		}
	}
}

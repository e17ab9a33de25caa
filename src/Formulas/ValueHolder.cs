/*
 * Holds one expression plus a flag saying whether one was ever set, so a stored null can be told
 * apart from nothing stored.
 */
namespace Formulas
{
	internal class ValueHolder
	{
		private IExpression value;

		private bool hasValue;
		
		public bool GetHasValue()
		{
			return this.hasValue;
		}

		public IExpression GetValue()
		{
			return this.value;
		}

		public void SetValue(IExpression newValue)
		{
			this.hasValue = true;
			this.value = newValue;
		}
	}
}

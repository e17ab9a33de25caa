namespace Formulas
{
	/// <summary>
	/// Gathers the values of a function's arguments one by one (SUM, COUNT, MAX ...) and gives
	/// the result; an error it meets is given back at once.
	/// </summary>
	internal interface IAggregator
	{
		bool HandleBooleanArgument(bool value);

		bool HandleBooleanReference(bool value);

		IExpression AddCountArgument(CalcContext2 context, bool isReference, int argumentCount);

		IExpression AddValue(IExpression value, CalcContext2 context, bool isReference);

		IExpression GetResult();
	}
}

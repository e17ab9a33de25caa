using App.Calculation;

namespace Formulas
{
	/// <summary>
	/// The argument kinds of a function: the kind of its result and the kinds of its arguments,
	/// read by position. A position past the listed kinds takes the last one listed.
	/// </summary>
	internal interface IParameterPattern
	{
		ArgumentKind GetLeadingKind();

		ArgumentKind GetOddKind(int index);

		ArgumentKind GetEvenKind(int index);
	}
}

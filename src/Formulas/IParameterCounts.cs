namespace Formulas
{
	/// <summary>
	/// The argument kinds of a function together with how many arguments it takes: the leading
	/// count is the least, the trailing count the most.
	/// </summary>
	internal interface IParameterCounts : IParameterPattern
	{
		int GetTrailingCount();

		int GetLeadingCount();

		bool IsSymmetric();
	}
}

namespace Formulas
{
	/// <summary>
	/// Where a calculation pass stands in the workbook's calculation chain; a context keeps one.
	/// </summary>
	internal class CalcChainState
	{
	}
}

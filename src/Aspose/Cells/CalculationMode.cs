namespace Aspose.Cells
{
	/// <summary>
	/// How the formula evaluator is calculating: const_0 (Default) while the workbook's
	/// formulas are calculated in full, when the ranges each formula reads may be recorded;
	/// SingleFormula for evaluating single formulas, the evaluator's start.
	/// </summary>
	internal enum CalculationMode
	{
		const_0 = 0,
		Default = 0,
		SingleFormula = 1
	}
}

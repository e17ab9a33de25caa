namespace Formulas
{
	/// <summary>
	/// What a calculation context is doing: calculating cells, or writing formulas out.
	/// </summary>
	internal enum ContextState
	{
		Normal,
		Writing
	}
}

namespace App.Calculation
{
	/// <summary>
	/// How a function argument or result is taken: as a plain value, as a reference to cells,
	/// or as an array. The letters V, R and A of a FunctionInfo pattern stand for them.
	/// </summary>
	internal enum ArgumentKind
	{
		Value,
		Reference,
		Array
	}
}

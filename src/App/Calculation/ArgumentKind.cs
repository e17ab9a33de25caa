namespace App.Calculation
{
	/// <summary>
	/// How a function argument or result is taken: as a plain value, as a reference to cells,
	/// or as an array. The letters V, R and A of a FunctionInfo pattern stand for them. The
	/// values are the class bits (0x60) of a token: 0x20 reference, 0x40 value, 0x60 array.
	/// Unknown (also Single) is a kind the calculation context decides.
	/// </summary>
	internal enum ArgumentKind
	{
		None = 0,
		Unknown = 1,
		Reference = 0x20,
		Value = 0x40,
		Array = 0x60,
		Single = Unknown,
		const_0 = Reference,
		const_1 = Value,
		const_2 = Array
	}
}

namespace Formulas
{
	/// <summary>
	/// The kind of a calculated node. TYPE() gives 16, 4, 2 and 1 for the first four; an array
	/// gives 64.
	/// </summary>
	internal enum CalcResultType
	{
		Error,
		Boolean,
		Text,
		Number,
		Standard,
		Operator,
		Array,
		Composite,
		Name,
		SheetReference,
		Jagged,
		Empty,
		BinaryArray,
		UnaryArray,
		Computed,
		String = Text,
		Double = Number,
		Reference = Standard,
		Range = Operator,
		Formula = Name,
		const_0 = Error,
		const_1 = Boolean,
		const_2 = Text,
		const_3 = Number,
		const_5 = Operator,
		const_6 = Array,
		const_7 = Composite,
		const_8 = Name
	}
}

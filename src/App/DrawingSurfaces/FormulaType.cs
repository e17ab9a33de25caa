namespace App.DrawingSurfaces
{
	/// <summary>
	/// The operators of a DrawingML shape guide, in the order of the schema's formula names
	/// (*/, +-, +/, ?:, abs, at2, cat2, cos, max, min, mod, pin, sat2, sin, sqrt, tan, val).
	/// </summary>
	internal enum FormulaType
	{
		MultiplyDivide = 0,
		const_0 = MultiplyDivide,
		AddSubtract = 1,
		const_1 = AddSubtract,
		AddDivide = 2,
		const_2 = AddDivide,
		IfElse = 3,
		const_3 = IfElse,
		Absolute = 4,
		const_4 = Absolute,
		ArcTangent = 5,
		const_5 = ArcTangent,
		CosineArcTangent = 6,
		const_6 = CosineArcTangent,
		Cosine = 7,
		const_7 = Cosine,
		Maximum = 8,
		const_8 = Maximum,
		Minimum = 9,
		const_9 = Minimum,
		Modulo = 10,
		const_10 = Modulo,
		Pin = 11,
		const_11 = Pin,
		SineArcTangent = 12,
		const_12 = SineArcTangent,
		Sine = 13,
		const_13 = Sine,
		SquareRoot = 14,
		const_14 = SquareRoot,
		Tangent = 15,
		const_15 = Tangent,
		Value = 16,
		const_16 = Value
	}
}

namespace Formulas
{
	/// <summary>
	/// How a value converts to a number: bit 1 parses text, bit 2 takes booleans as 0 and 1,
	/// bit 4 takes a missing value as 0.
	/// </summary>
	internal enum CalculationMode : byte
	{
		StrictNumber = 0,
		NumbersOnly = 0,
		const_1 = 1,
		ParseText = 1,
		Number = 3,
		Integer = 3,
		const_5 = 7,
		Numeric = 7
	}
}

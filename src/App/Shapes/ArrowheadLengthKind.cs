namespace App.Shapes
{
	/// <summary>
	/// Arrowhead sizes across the line.
	/// </summary>
	internal enum ArrowheadLengthKind
	{
		Narrow = 0,
		const_0 = Narrow,
		Medium = 1,
		const_1 = Medium,
		Wide = 2,
		const_2 = Wide
	}
}

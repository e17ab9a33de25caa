namespace App.Shapes
{
	/// <summary>
	/// Alignment of a text effect.
	/// </summary>
	internal enum TextEffectAlignment
	{
		const_0 = 0,
		const_1 = 1,
		const_2 = 2,
		const_3 = 3,
		const_4 = 4,
		const_5 = 5,
		const_6 = 6
	}
}

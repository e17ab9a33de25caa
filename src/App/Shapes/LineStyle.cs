namespace App.Shapes
{
	/// <summary>
	/// Compound line styles: single or made of two or three strokes.
	/// </summary>
	internal enum LineStyle
	{
		Single = 0,
		const_0 = Single,
		ThickBetweenThin = 1,
		const_1 = ThickBetweenThin,
		ThinThick = 2,
		const_2 = ThinThick,
		ThickThin = 3,
		const_3 = ThickThin,
		ThinThin = 4,
		const_4 = ThinThin
	}
}

namespace App.Shapes
{
	/// <summary>
	/// Where a gradient starts.
	/// </summary>
	internal enum GradientDirection
	{
		FromCorner1 = 0,
		const_0 = FromCorner1,
		FromCorner2 = 1,
		const_1 = FromCorner2,
		FromCorner3 = 2,
		const_2 = FromCorner3,
		FromCorner4 = 3,
		const_3 = FromCorner4,
		FromCenter = 4,
		const_4 = FromCenter,
		FromDefault = 5,
		const_5 = FromDefault
	}
}

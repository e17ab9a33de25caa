namespace App.Shapes
{
	/// <summary>
	/// Reading order of shape text.
	/// </summary>
	internal enum TextDirection
	{
		Context = 0,
		const_0 = Context,
		LeftToRight = 1,
		const_1 = LeftToRight,
		RightToLeft = 2,
		const_2 = RightToLeft
	}
}

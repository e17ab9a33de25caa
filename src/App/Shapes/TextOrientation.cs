namespace App.Shapes
{
	/// <summary>
	/// Orientation of shape text.
	/// </summary>
	internal enum TextOrientation
	{
		Upward = 0,
		const_0 = Upward,
		Downward = 1,
		const_1 = Downward,
		NoRotation = 2,
		const_2 = NoRotation,
		Horizontal = 3,
		const_3 = Horizontal
	}
}

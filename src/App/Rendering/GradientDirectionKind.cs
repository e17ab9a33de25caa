namespace App.Rendering
{
	/// <summary>
	/// The corner or centre a gradient starts from.
	/// </summary>
	internal enum GradientDirectionKind
	{
		Unknown,
		FromUpperLeftCorner,
		FromUpperRightCorner,
		FromLowerLeftCorner,
		FromLowerRightCorner,
		FromCenter
	}
}

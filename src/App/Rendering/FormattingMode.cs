namespace App.Rendering
{
	/// <summary>
	/// How a line or area is formatted; None (0) draws nothing.
	/// </summary>
	internal enum FormattingMode
	{
		None,
		Automatic,
		Custom,
		Gradient
	}
}

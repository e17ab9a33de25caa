namespace App.Rendering
{
	/// <summary>
	/// How a line or area is formatted.
	/// </summary>
	internal enum FormattingMode
	{
		Automatic,
		Custom,
		Gradient,
		None
	}
}

namespace App.Rendering
{
	/// <summary>
	/// Which ends of an error bar are drawn.
	/// </summary>
	internal enum ErrorBarDisplayType2
	{
		Both,
		Minus,
		None,
		Plus
	}
}

namespace App.Rendering
{
	/// <summary>
	/// Whether a bubble value sets the bubble area or its width.
	/// </summary>
	internal enum BubbleSizeMode
	{
		Area,
		Width
	}
}

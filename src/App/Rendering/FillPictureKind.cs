namespace App.Rendering
{
	/// <summary>
	/// How a picture fills an area.
	/// </summary>
	internal enum FillPictureKind
	{
		Stretch,
		Stack,
		StackAndScale
	}
}

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// How a picture fills a shape.
	/// </summary>
	public enum FillPictureType
	{
		Stretch,
		Stack,
		StackAndScale
	}
}

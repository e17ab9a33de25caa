namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// What happens to text that does not fit its shape.
	/// </summary>
	public enum TextOverflowType
	{
		Clip,
		Ellipsis,
		Overflow
	}
}

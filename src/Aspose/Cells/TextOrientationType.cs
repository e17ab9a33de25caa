namespace Aspose.Cells
{
	/// <summary>
	/// Orientations of shape text.
	/// </summary>
	public enum TextOrientationType
	{
		ClockWise,
		CounterClockWise,
		NoRotation,
		TopToBottom
	}
}

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// Where a gradient fill starts.
	/// </summary>
	public enum GradientDirectionType
	{
		FromDefault,
		FromUpperLeftCorner,
		FromUpperRightCorner,
		FromLowerLeftCorner,
		FromLowerRightCorner,
		FromCenter
	}
}

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// Compound line styles of a shape outline.
	/// </summary>
	public enum MsoLineStyle
	{
		Single,
		ThickBetweenThin,
		ThinThick,
		ThickThin,
		ThinThin
	}
}

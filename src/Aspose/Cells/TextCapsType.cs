namespace Aspose.Cells
{
	/// <summary>
	/// How the letters of a text run are capitalised when drawn.
	/// </summary>
	public enum TextCapsType
	{
		None,
		All,
		Small
	}
}

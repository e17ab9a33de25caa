namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// How a drawing object follows the cells under it: moved and sized with them, moved only,
	/// or left where it is.
	/// </summary>
	public enum PlacementType
	{
		FreeFloating,
		Move,
		MoveAndSize
	}
}

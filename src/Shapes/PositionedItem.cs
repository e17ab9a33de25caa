namespace Shapes
{
	/// <summary>
	/// An item that PositionComparer orders by its Position.
	/// </summary>
	internal class PositionedItem
	{
		internal int Position;
	}
}

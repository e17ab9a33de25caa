namespace ShapeGeometry
{
	/// <summary>
	/// The side of a shape a connection point stands on.
	/// </summary>
	internal enum ConnectionKind
	{
		Top,
		Left,
		Bottom,
		Right
	}
}

namespace App.Shapes
{
	/// <summary>
	/// How a tiled texture is mirrored.
	/// </summary>
	internal enum MirrorKind
	{
		None = 0,
		const_0 = None,
		Horizontal = 1,
		const_1 = Horizontal,
		Vertical = 2,
		const_2 = Vertical,
		Both = 3,
		const_3 = Both
	}
}

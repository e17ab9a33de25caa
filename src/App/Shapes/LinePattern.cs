namespace App.Shapes
{
	/// <summary>
	/// Line patterns of a shape line; only a solid line is drawn unbroken.
	/// </summary>
	internal enum LinePattern
	{
		Solid = 0
	}
}

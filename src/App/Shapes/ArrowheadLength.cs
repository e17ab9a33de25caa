namespace App.Shapes
{
	/// <summary>
	/// Arrowhead sizes along the line.
	/// </summary>
	internal enum ArrowheadLength
	{
		Short = 0,
		const_0 = Short,
		Medium = 1,
		const_1 = Medium,
		Long = 2,
		const_2 = Long
	}
}

namespace Snapshots
{
	/// <summary>
	/// One adjust guide of a shape's geometry; string_1 holds its formula, such as "val 50000".
	/// </summary>
	internal class GeometryItem
	{
		internal string string_1;
	}
}

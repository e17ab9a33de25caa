namespace Snapshots
{
	/// <summary>
	/// One adjust guide of a shape's geometry; Formula holds its formula, such as "val 50000".
	/// </summary>
	internal class GeometryItem
	{
		internal string Formula;
	}
}

namespace App.Nodes
{
	/// <summary>
	/// The layout a render context hands out.
	/// </summary>
	internal class LayoutInfo
	{
	}
}

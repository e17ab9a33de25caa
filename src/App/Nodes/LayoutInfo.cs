namespace App.Nodes
{
	/// <summary>
	/// The layout a render context hands out; nothing asks for it, so it holds nothing.
	/// </summary>
	internal class LayoutInfo
	{
	}
}

namespace App.Nodes
{
	/// <summary>
	/// The font metrics a render context hands out; nothing asks for them, so it holds nothing.
	/// </summary>
	internal class MetricSet
	{
	}
}

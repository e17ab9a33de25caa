namespace App.Nodes
{
	/// <summary>
	/// The font metrics a render context hands out.
	/// </summary>
	internal class MetricSet
	{
	}
}

namespace App.Nodes
{
	/// <summary>
	/// The nodes that page elements add as they are drawn, in drawing order.
	/// </summary>
	internal class ElementList : ContainerNode
	{
	}
}

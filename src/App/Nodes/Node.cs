namespace App.Nodes
{
	/// <summary>
	/// A part of a page's drawing: it knows the container it was added to and tells a NodeVisitor
	/// what kind of part it is.
	/// </summary>
	internal abstract class Node
	{
		private ContainerNode parent;

		/// <summary>
		/// Called by the container the node is added to.
		/// </summary>
		internal void SetParent(ContainerNode container)
		{
			this.parent = container;
		}

		public virtual void Accept(NodeVisitor visitor)
		{
			this.Visit(visitor);
		}

		public virtual void Visit(NodeVisitor visitor)
		{
		}
	}
}

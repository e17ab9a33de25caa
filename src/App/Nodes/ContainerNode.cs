/*
 * Keeps an ordered list of child nodes, setting each node's parent to this container as it is
 * added. Accept forwards the visitor to each child in insertion order and does not visit the
 * container itself.
 */
using System;
using System.Collections;


namespace App.Nodes
{
	
	//==========================================================
	/// <summary>
	/// This node represents a node that holds other nodes.
	/// </summary>
	internal abstract class ContainerNode : Node
	{
		private ArrayList children;

		protected ContainerNode()
		{
			children = new ArrayList();
		}

		public int Add(Node node)
		{
			if (node == null)
			{
				throw new ArgumentNullException("node");
			}
			// The parent is set before storing. Adding the same node twice stores it twice at two
			// indexes.
			node.SetParent(this);
			return children.Add(node);
		}

		public override void Accept(NodeVisitor visitor)
		{
			foreach (Node child in children)
			{
				child.Accept(visitor);
			}
		}

		public Node this[int index]
		{
			get
			{
				return (Node)children[index];
			}
		}

		public System.Collections.ArrayList GetChildren()
		{
			// The live list is returned, so items added through it skip Add's null check and
			// SetParent.
			return children;
		}
	}
}

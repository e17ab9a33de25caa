using System.Collections;

namespace Markup
{
	/// <summary>
	/// The attributes of an element, in document order.
	/// </summary>
	internal class NodeContext
	{
		private Node owner;

		private ArrayList attributes;

		public NodeContext(Node owner, int capacity)
		{
			this.owner = owner;
			attributes = new ArrayList(capacity);
		}

		public void Add(Attribute2 attribute)
		{
			attribute.Parent = owner;
			attributes.Add(attribute);
		}

		public int Count => attributes.Count;

		public Attribute2 this[int index] => (Attribute2)attributes[index];

		/// <summary>
		/// The first attribute with the local name, or null; the namespace is not compared.
		/// </summary>
		public Attribute2 this[string localName, string namespaceUri]
		{
			get
			{
				foreach (Attribute2 attribute in attributes)
				{
					if (attribute.LocalName == localName)
					{
						return attribute;
					}
				}
				return null;
			}
		}
	}
}

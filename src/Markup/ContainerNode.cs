namespace Markup
{
	/// <summary>
	/// An element of a built tree: a node with children and attributes (Context).
	/// </summary>
	internal class ContainerNode : Node
	{
		public NodeContext Context;

		public ContainerNode(Node parent) : base(parent, XmlNodeKind.Element)
		{
		}

		/// <summary>
		/// True when the element has no child nodes.
		/// </summary>
		public bool HasNoChildren()
		{
			return LastChild == null;
		}

		/// <summary>
		/// The children of the element.
		/// </summary>
		public NodeReference GetChildren()
		{
			return GetSelfReference();
		}

		/// <summary>
		/// The value of the attribute with the local name, or null when the element has none.
		/// </summary>
		public string GetAttribute(string name)
		{
			Attribute2 attribute = (Context == null) ? null : Context[name, null];
			return (attribute == null) ? null : attribute.Value;
		}

		/// <summary>
		/// The element with its attributes and children as markup, unindented.
		/// </summary>
		public virtual string ToMarkup()
		{
			System.Text.StringBuilder output = new System.Text.StringBuilder();
			XmlWriter writer = new XmlWriter(output);
			try
			{
				WriteBody(writer);
			}
			finally
			{
				writer.Close();
			}
			return output.ToString();
		}

		/// <summary>
		/// Adds a text node with the given text after the last child.
		/// </summary>
		public void AppendText(string text)
		{
			ValueNode textNode = new ValueNode(this);
			textNode.Value = text;
			AppendChild(textNode);
		}

		/// <summary>
		/// The attribute list, made empty on first use.
		/// </summary>
		public override NodeContext GetContext()
		{
			if (Context == null)
			{
				Context = new NodeContext(this, 0);
			}
			return Context;
		}

		public override void WriteBody(XmlWriter writer)
		{
			writer.StartQualifiedElement(Prefix, LocalName, null);
			if (Context != null)
			{
				for (int i = 0; i < Context.Count; i++)
				{
					Attribute2 attribute = Context[i];
					writer.WriteQualifiedAttribute(attribute.Prefix, attribute.LocalName, null, attribute.Value);
				}
			}
			for (Node child = GetFirstChild(); child != null; child = child.GetNextSibling())
			{
				child.WriteBody(writer);
			}
			writer.EndElementAuto();
		}
	}
}

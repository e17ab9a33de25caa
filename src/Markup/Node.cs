/*
 * Base tree node for an XML-like document model. Children form a circular singly linked list
 * reached through LastChild: LastChild.NextSibling is the first child, and the links go on until
 * they wrap back around. GetFirstChild and GetNextSibling turn this ring into a null-terminated
 * sequence by stopping at the parent's LastChild. Inner text is collected by walking that sequence
 * recursively. Text output comes from the virtual WriteBody and WriteContent methods, which
 * subclasses override.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using App.Helpers;

namespace Markup
{
	internal abstract class Node : IEnumerable
	{
		public Node Parent;

		public Node NextSibling;

		public Node LastChild;

		public XmlNodeKind Kind;

		public string Prefix;

		public string LocalName;

		public string Value;

		/// <summary>
		/// Built lazily by the Name getter and cleared by its setter.
		/// </summary>
		public string CachedName;

		public bool PreserveSpace;

		public Node(Node parent, XmlNodeKind kind)
		{
			Parent = parent;
			Kind = kind;
		}

		public virtual string GetInnerText()
		{
			Node first = GetFirstChild();
			if (first == null)
			{
				return string.Empty;
			}
			// Fast path: a single text child returns its value without using a builder.
			if (first.GetNextSibling() == null && first.Kind == XmlNodeKind.Text)
			{
				return first.Value;
			}
			StringBuilder stringBuilder = new StringBuilder();
			AppendInnerText(stringBuilder);
			return stringBuilder.ToString();
		}

		public virtual void SetInnerText(string text)
		{
			Node first = GetFirstChild();
			if (first != null && first.GetNextSibling() == null && first.Kind == XmlNodeKind.Text)
			{
				first.Value = text;
				return;
			}
			// Any other child layout is discarded and replaced by one text node whose NextSibling
			// points to itself, forming a one-element ring.
			ClearChildren();
			ValueNode textNode = new ValueNode(this);
			textNode.Value = text;
			this.LastChild = textNode;
			this.LastChild.NextSibling = this.LastChild;
		}

		public virtual void ClearChildren()
		{
			Node current = GetFirstChild();
			Node next = null;
			while (current != null)
			{
				// Clearing each link breaks the ring; the removed children keep their Parent
				// references.
				next = current.NextSibling;
				current.NextSibling = null;
				current = next;
			}
			LastChild = null;
			// Element nodes are cast to ContainerNode, so every Element node must be one.
			if (Kind == XmlNodeKind.Element)
			{
				((ContainerNode)this).Context = null;
			}
		}

		private void AppendInnerText(StringBuilder builder)
		{
			for (Node child = GetFirstChild(); child != null; child = child.GetNextSibling())
			{
				// Text leaves add their text and leaves of other kinds are skipped; nodes that
				// have children are descended into whatever their own kind.
				if (child.GetFirstChild() == null)
				{
					if (child.Kind == XmlNodeKind.Text)
					{
						builder.Append(child.GetInnerText());
					}
				}
				else
				{
					child.AppendInnerText(builder);
				}
			}
		}

		public Node AppendChild(Node child)
		{
			child.Parent = this;
			// Example: with children A and B (B last, B.NextSibling = A), appending C sets
			// C.NextSibling = A and B.NextSibling = C and makes C last, so the ring stays closed.
			if (this.LastChild != null)
			{
				Node first = this.LastChild.NextSibling;
				child.NextSibling = first;
				this.LastChild.NextSibling = child;
				this.LastChild = child;
			}
			else
			{
				child.NextSibling = child;
				this.LastChild = child;
			}
			return child;
		}

		public Node InsertChildAfter(Node child, Node reference)
		{
			if (reference == null)
			{
				return AppendChild(child);
			}
			// Inserting a node after itself changes nothing.
			if (child == reference)
			{
				return child;
			}
			if (this.LastChild == null)
			{
				AppendChild(child);
			}
			else
			{
				// Walks the ring starting from LastChild; if reference is not found before the
				// walk returns to LastChild, nothing is inserted and the child is returned
				// unchanged.
				Node current = this.LastChild;
				while (current != reference)
				{
					current = current.NextSibling;
					if (current == this.LastChild)
					{
						return child;
					}
				}
				child.Parent = this;
				child.NextSibling = current.NextSibling;
				current.NextSibling = child;
				// Inserting after the last child makes the new node the last one.
				if (current == this.LastChild)
				{
					this.LastChild = child;
				}
				return child;
			}
			return child;
		}

		public NodeReference CreateQualifiedReference(string qualifiedName)
		{
			// Splits at the first colon, so "a:b:c" gives prefix "a" and name "b:c"; without a
			// colon the prefix is null.
			int index = qualifiedName.IndexOf(':');
			string name = qualifiedName;
			string prefix = null;
			if (index != -1)
			{
				prefix = qualifiedName.Substring(0, index);
				name = qualifiedName.Substring(index + 1);
			}
			return new NamedNodeReference(this, prefix, name);
		}

		public NodeReference CreateNamedReference(string name, string namespaceUri)
		{
			return new NamedNodeReference(this, name);
		}

		public IEnumerator GetEnumerator()
		{
			return new NodeEnumerator(this);
		}

		public virtual string GetIndentedText()
		{
			// Indented output comes from WriteBody, while GetRawText writes WriteContent without
			// indentation.
			StringBuilder output = new StringBuilder();
			XmlWriter writer = new XmlWriter(output);
			writer.SetNameEscapeEnabled(PreserveSpace);
			writer.Formatting = IndentStyle.Indented;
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

		[Enabled(true)]
		public virtual void WriteContent(XmlWriter writer)
		{
		}

		[Enabled(true)]
		public virtual void WriteBody(XmlWriter writer)
		{
		}

		public virtual string GetRawText()
		{
			StringBuilder output = new StringBuilder();
			XmlWriter writer = new XmlWriter(output);
			writer.SetNameEscapeEnabled(PreserveSpace);
			try
			{
				WriteContent(writer);
			}
			finally
			{
				writer.Close();
			}
			return output.ToString();
		}

		public virtual string Name
		{
			get
			{
				// The composed name is cached; the setter splits at the first colon and clears the
				// cache.
				if (CachedName == null)
				{
					if (Prefix == null)
					{
						CachedName = LocalName;
					}
					else
					{
						CachedName = Prefix + ":" + LocalName;
					}
				}
				return CachedName;
			}
			set
			{
				CachedName = null;
				int index = value.IndexOf(':');
				if (index == -1)
				{
					Prefix = null;
					LocalName = value;
					return;
				}
				Prefix = value.Substring(0, index);
				LocalName = value.Substring(index + 1);
			}
		}

		public NodeReference GetSelfReference()
		{
			return new NodeReference(this);
		}

		public Node GetFirstChild()
		{
			Node last = LastChild;
			if (last != null)
			{
				return last.NextSibling;
			}
			return null;
		}

		public Node this[string name] => GetSelfReference()[name];

		public Node GetNextSibling()
		{
			// Stopping at the parent's last child means its wrap-around link is never followed; a
			// node with no parent has no next sibling.
			if (Parent != null && Parent.LastChild != this)
			{
				return NextSibling;
			}
			return null;
		}

		public void Copy(NodeInfo info)
		{
			// Only names, kind and value are copied; CachedName and PreserveSpace keep their
			// current values.
			LocalName = info.LocalName;
			Prefix = info.Prefix;
			Kind = info.Kind;
			Value = info.Value;
		}

		public virtual NodeContext GetContext()
		{
			return null;
		}
	}
}

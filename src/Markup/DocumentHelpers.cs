using System.IO;

namespace Markup
{
	internal class DocumentHelpers
	{
		public static DefaultTreeNode Parse(string text)
		{
			return DocumentHelpers.ParseWith(text, null, false);
		}

		public static DefaultTreeNode ParseWith(string text, INodeResolver filter, bool preserveWhitespace)
		{
			DefaultTreeNode document = new DefaultTreeNode();
			document.resolver = filter;
			document.LoadText(text, preserveWhitespace);
			return document;
		}

		public static DefaultTreeNode ParseStream(Stream stream, INodeResolver filter, bool preserveWhitespace)
		{
			DefaultTreeNode document = new DefaultTreeNode();
			// The filter is assigned before LoadStream runs, so it is already in place while the
			// stream is read.
			document.resolver = filter;
			document.LoadStream(stream, preserveWhitespace, false);
			return document;
		}

		public static DefaultTreeNode ParseStreamDefault(Stream stream)
		{
			DefaultTreeNode document = new DefaultTreeNode();
			document.LoadStream(stream, false, false);
			return document;
		}

		public static bool IsEmpty(ContainerNode node)
		{
			return node.HasNoChildren();
		}

		public static NodeReference FindItem(ContainerNode node, string name, string namespaceUri)
		{
			return node.CreateNamedReference(name, namespaceUri);
		}

		public static Attribute2 FindEntryByName(ContainerNode node, string name)
		{
			// Returns the first attribute whose LocalName matches name, or null if there is none.
			// The == comparison is ordinal and case-sensitive, and the namespace is ignored.
			NodeContext attributes = node.GetContext();
			for (int i = 0; i < attributes.Count; i++)
			{
				Attribute2 attribute = attributes[i];
				if (attribute.LocalName == name)
				{
					return attribute;
				}
			}
			return null;
		}

		public static Attribute2 GetEntry(ContainerNode node, string name, string namespaceUri)
		{
			return node.GetContext()[name, namespaceUri];
		}

		public static Node Clone(Node element)
		{
			return element.GetFirstChild();
		}

		public static Node Combine(Node element, Node first, Node second)
		{
			return element.InsertChildAfter(first, second);
		}

		public static string Render(Node element, bool formatted)
		{
			// The flag is stored on the element itself, so it stays set after this call returns
			// and carries over to later renders.
			element.PreserveSpace = formatted;
			return element.GetIndentedText();
		}

		public static void SetText(Node element, string text)
		{
			element.SetInnerText(text);
		}

		public static string GetText(Node element)
		{
			return element.GetInnerText();
		}

		public static void AppendText(ContainerNode node, string text)
		{
			node.AppendText(text);
		}

		/// <summary>
		/// Loops until the reader reports None, Element or EndElement. Attribute, Text and every
		/// other node kind are skipped with SkipElement and the loop checks again. Only EndElement
		/// consumes its node before returning false. None and Element return with the reader
		/// left where it is.
		/// </summary>
		public static bool TryReadValue(MarkupReader reader)
		{
			while (true)
			{
				switch (reader.NodeType())
				{
				case XmlNodeKind.None:
					return false;
				case XmlNodeKind.Element:
					return true;
				case XmlNodeKind.Attribute:
				case XmlNodeKind.Text:
					break;
				case XmlNodeKind.EndElement:
					reader.Advance();
					return false;
				}
				reader.SkipElement();
			}
		}
	}
}

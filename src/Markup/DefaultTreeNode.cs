using System.IO;

namespace Markup
{
	/// <summary>
	/// Root of a tree built by MarkupReader: its children are the top-level nodes of the markup.
	/// resolver, when set, picks the text mode per element while the tree is built.
	/// </summary>
	internal class DefaultTreeNode : Node
	{
		public INodeResolver resolver;

		public DefaultTreeNode() : base(null, XmlNodeKind.None)
		{
		}

		/// <summary>
		/// Builds the tree from markup text; rawText keeps leading whitespace of text.
		/// </summary>
		public void LoadText(string text, bool rawText)
		{
			Load(new MarkupReader(text, false), rawText, false);
		}

		/// <summary>
		/// Builds the tree from a UTF-8 stream; resolveCharRefs decodes "_xHHHH_" escapes.
		/// </summary>
		public void LoadStream(Stream stream, bool rawText, bool resolveCharRefs)
		{
			Load(new MarkupReader(stream), rawText, resolveCharRefs);
		}

		private void Load(MarkupReader reader, bool rawText, bool resolveCharRefs)
		{
			reader.Root = this;
			reader.SetRawTextMode(rawText);
			reader.SetResolveCharRefs(resolveCharRefs);
			reader.BuildTree(resolver, true);
		}

		public override void WriteBody(XmlWriter writer)
		{
			for (Node child = GetFirstChild(); child != null; child = child.GetNextSibling())
			{
				child.WriteBody(writer);
			}
		}
	}
}

namespace Markup
{
	/// <summary>
	/// The children of a node that have one local name (and prefix, when one is given).
	/// </summary>
	internal class NamedNodeReference : NodeReference
	{
		private string prefix;

		private string localName;

		public NamedNodeReference(Node owner, string prefix, string localName) : base(owner)
		{
			this.prefix = prefix;
			this.localName = localName;
		}

		public NamedNodeReference(Node owner, string localName) : this(owner, null, localName)
		{
		}

		protected override bool Takes(Node child)
		{
			return child.LocalName == localName && (prefix == null || child.Prefix == prefix);
		}
	}
}

/*
 * Plain holder for a node's names, kind and value, which Node.Copy reads from. Kind starts as
 * None, and Name is cached once built; without a LocalName it is just the prefix.
 */
namespace Markup
{
	internal class NodeInfo
	{
		public string Prefix;

		public string LocalName;

		public XmlNodeKind Kind;

		public string Value;

		public string CachedName;

		public bool PreserveSpace;

		public string Name
		{
			get
			{
				if (CachedName == null)
				{
					if (Prefix == null)
					{
						CachedName = LocalName;
					}
					else if (LocalName == null)
					{
						CachedName = Prefix;
					}
					else
					{
						CachedName = Prefix + ":" + LocalName;
					}
				}
				return CachedName;
			}
		}

		public NodeInfo()
		{
			Kind = XmlNodeKind.None;
		}
	}
}

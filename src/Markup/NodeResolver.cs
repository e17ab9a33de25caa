/*
 * Resolves a node by checking whether its local name is exactly "t". Every call reuses and
 * overwrites one shared result object.
 */
namespace Markup
{
	internal class NodeResolver : INodeResolver
	{
		private ResolveResult result;

		public NodeResolver()
		{
			result = new ResolveResult();
		}

		public ResolveResult Resolve(Node node)
		{
			string localName = node.LocalName;
			string text = localName;
			if (text != null && text == "t")
			{
				result.IsTrue = true;
			}
			else
			{
				result.IsTrue = false;
			}
			return result;
		}
	}
}

namespace Markup
{
	/// <summary>
	/// Decides per element, while MarkupReader builds a tree, whether the element's text is read
	/// raw (ResolveResult.IsTrue) or with leading whitespace dropped.
	/// </summary>
	internal interface INodeResolver
	{
		ResolveResult Resolve(Node node);
	}
}

namespace Markup
{
	/// <summary>
	/// Kind of the node a MarkupReader stands on, and of the nodes of a built tree.
	/// </summary>
	internal enum XmlNodeKind
	{
		/// <summary>
		/// No node: before the first read and at end of input; also the document root.
		/// </summary>
		None,
		/// <summary>
		/// A start tag (an element).
		/// </summary>
		Element,
		/// <summary>
		/// An attribute.
		/// </summary>
		Attribute,
		/// <summary>
		/// Text.
		/// </summary>
		Text,
		/// <summary>
		/// An end tag.
		/// </summary>
		EndElement,
		/// <summary>
		/// A "&lt;!" declaration such as DOCTYPE.
		/// </summary>
		Declaration,
		/// <summary>
		/// A processing instruction or XML declaration.
		/// </summary>
		ProcessingInstruction,
		/// <summary>
		/// A comment.
		/// </summary>
		Comment,
		/// <summary>
		/// A CDATA section.
		/// </summary>
		CData
	}
}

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
		const_0,
		/// <summary>
		/// A start tag (an element).
		/// </summary>
		const_1,
		/// <summary>
		/// An attribute.
		/// </summary>
		const_2,
		/// <summary>
		/// Text.
		/// </summary>
		const_3,
		/// <summary>
		/// An end tag.
		/// </summary>
		const_4,
		/// <summary>
		/// A "&lt;!" declaration such as DOCTYPE.
		/// </summary>
		const_5,
		/// <summary>
		/// A processing instruction or XML declaration.
		/// </summary>
		const_6,
		/// <summary>
		/// A comment.
		/// </summary>
		const_7,
		/// <summary>
		/// A CDATA section.
		/// </summary>
		const_8
	}
}

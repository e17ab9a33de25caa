namespace Markup
{
	/// <summary>
	/// A text node of a built tree; the text is in Value.
	/// </summary>
	internal class ValueNode : Node
	{
		public ValueNode(Node parent) : base(parent, XmlNodeKind.Text)
		{
		}

		public override void WriteBody(XmlWriter writer)
		{
			writer.WriteString(Value);
		}
	}
}

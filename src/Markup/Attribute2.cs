namespace Markup
{
	/// <summary>
	/// An attribute of an element of a built tree; the value is in Value.
	/// </summary>
	internal class Attribute2 : Node
	{
		public Attribute2(Node owner) : base(owner, XmlNodeKind.Attribute)
		{
		}
	}
}

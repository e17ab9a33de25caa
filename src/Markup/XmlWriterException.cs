using System;

namespace Markup
{
	/// <summary>
	/// Thrown by XmlWriter on text it cannot write, such as half a surrogate pair.
	/// </summary>
	internal class XmlWriterException : Exception
	{
		public XmlWriterException(string message) : base(message)
		{
		}
	}
}

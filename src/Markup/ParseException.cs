using System;

namespace Markup
{
	/// <summary>
	/// Thrown by MarkupReader on markup it cannot read.
	/// </summary>
	internal class ParseException : Exception
	{
		public ParseException(string message) : base(message)
		{
		}
	}
}

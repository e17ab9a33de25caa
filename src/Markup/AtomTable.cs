using System.Collections;

namespace Markup
{
	/// <summary>
	/// Name table of a MarkupReader: equal names come back as the same string instance, so
	/// names can be compared by reference.
	/// </summary>
	internal class AtomTable
	{
		private Hashtable atoms = new Hashtable();

		public string Add(string text)
		{
			string atom = (string)atoms[text];
			if (atom == null)
			{
				atoms[text] = text;
				atom = text;
			}
			return atom;
		}

		public string Add(char[] chars, int start, int length)
		{
			return Add(new string(chars, start, length));
		}
	}
}

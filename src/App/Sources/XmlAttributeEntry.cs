/*
 * Holds one attribute name and its unescaped value; the element nodes escape the value when they
 * output it.
 */
using System.Windows.Forms;

namespace App.Sources
{
	internal class XmlAttributeEntry
	{
		internal string Name;
		internal string Value;
		public XmlAttributeEntry(string name, string value)
		{
			Name = name;
			Value = value;
		}
	}
}

/*
 * Base for the tree nodes: each keeps a name and an ordered child list, and output follows the
 * order in which children were added.
 */
using System.Collections;
using System.Windows.Forms;

namespace App.Sources
{
	internal abstract class XmlNodeBase
	{
		internal string Name = "";
		internal System.Collections.ArrayList Children = new System.Collections.ArrayList();

		internal abstract void Write(XmlOutputWriter writer);

		internal abstract void Render(ref string text);
		internal void Add(XmlNodeBase node)
		{
			Children.Add(node);
		}
	}
}

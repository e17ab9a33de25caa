using System.IO;
using Markup;

namespace App.Records
{
	/// <summary>
	/// An XML part of a package, built into a tree when it is opened.
	/// </summary>
	internal class XmlPart
	{
		private DefaultTreeNode document = new DefaultTreeNode();

		internal XmlPart(Stream stream)
		{
			this.document.LoadStream(stream, false, false);
		}

		/// <summary>
		/// The root element of the part, or null when it has none.
		/// </summary>
		internal ContainerNode GetRootElement()
		{
			for (Node child = this.document.GetFirstChild(); child != null; child = child.GetNextSibling())
			{
				if (child is ContainerNode)
				{
					return (ContainerNode)child;
				}
			}
			return null;
		}
	}
}

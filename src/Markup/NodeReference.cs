using System.Collections;

namespace Markup
{
	/// <summary>
	/// The children of a node, looked up by qualified name.
	/// </summary>
	internal class NodeReference
	{
		protected Node owner;

		public NodeReference(Node owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// The first child this reference takes whose qualified name is name, or null.
		/// </summary>
		public Node this[string name]
		{
			get
			{
				for (Node child = owner.GetFirstChild(); child != null; child = child.GetNextSibling())
				{
					if (Takes(child) && child.Name == name)
					{
						return child;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// The number of children this reference takes.
		/// </summary>
		public int Count
		{
			get
			{
				return GetTaken().Count;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return GetTaken().GetEnumerator();
		}

		private ArrayList GetTaken()
		{
			ArrayList list = new ArrayList();
			for (Node child = owner.GetFirstChild(); child != null; child = child.GetNextSibling())
			{
				if (Takes(child))
				{
					list.Add(child);
				}
			}
			return list;
		}

		protected virtual bool Takes(Node child)
		{
			return true;
		}
	}
}

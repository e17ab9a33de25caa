using System;
using System.Collections;

namespace Markup
{
	/// <summary>
	/// Walks the children of a node from the first to the last.
	/// </summary>
	internal class NodeEnumerator : IEnumerator
	{
		private Node parent;

		private Node current;

		private bool started;

		public NodeEnumerator(Node parent)
		{
			this.parent = parent;
		}

		public object Current
		{
			get
			{
				if (current == null)
				{
					throw new InvalidOperationException();
				}
				return current;
			}
		}

		public bool MoveNext()
		{
			current = started ? (current == null ? null : current.GetNextSibling()) : parent.GetFirstChild();
			started = true;
			return current != null;
		}

		public void Reset()
		{
			current = null;
			started = false;
		}
	}
}

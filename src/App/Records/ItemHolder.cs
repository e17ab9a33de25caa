/*
 * Holds a lazily created list: PeekItems may return null, while GetOrCreateItems creates the list
 * on first use.
 */
using System.Collections;

namespace App.Records
{
	internal class ItemHolder
	{
		private ArrayList items;

		internal ArrayList PeekItems()
		{
			return items;
		}

		internal ArrayList GetOrCreateItems()
		{
			if (items == null)
			{
				items = new ArrayList();
			}
			return items;
		}
	}
}

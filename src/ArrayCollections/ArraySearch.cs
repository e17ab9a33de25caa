namespace ArrayCollections
{
	/// <summary>
	/// Searches over IKeyedList keys in ascending order. A hit gives the entry's index, a miss
	/// gives -(insertion point) - 1.
	/// </summary>
	internal class ArraySearch
	{
		/// <summary>
		/// Binary search of the keys low..high inclusive.
		/// </summary>
		internal static int BinarySearch(IKeyedList list, int key, int low, int high)
		{
			while (low <= high)
			{
				int mid = (low + high) >> 1;
				int found = list.GetKey(mid);
				if (found < key)
				{
					low = mid + 1;
				}
				else if (found > key)
				{
					high = mid - 1;
				}
				else
				{
					return mid;
				}
			}
			return -low - 1;
		}

		/// <summary>
		/// Finds key over the whole list, starting at the hint: the hint entry and its neighbours
		/// are tried first, as callers walk keys in order; a negative hint searches the whole list.
		/// </summary>
		internal static int IndexOfSorted(IKeyedList list, int key, int hint)
		{
			int count = list.Count;
			if (count < 1)
			{
				return -1;
			}
			if (hint < 0 || hint >= count)
			{
				return BinarySearch(list, key, 0, count - 1);
			}
			int found = list.GetKey(hint);
			if (found == key)
			{
				return hint;
			}
			if (found < key)
			{
				if (hint + 1 < count)
				{
					found = list.GetKey(hint + 1);
					if (found == key)
					{
						return hint + 1;
					}
					if (found > key)
					{
						return -(hint + 1) - 1;
					}
					return BinarySearch(list, key, hint + 2, count - 1);
				}
				return -count - 1;
			}
			return BinarySearch(list, key, 0, hint - 1);
		}
	}
}

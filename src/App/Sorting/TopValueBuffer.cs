/*
 * Keeps at most Capacity values in sorted order, largest first when Descending is set and smallest
 * first otherwise. Add handles the empty, single-slot, front and back cases directly, then
 * binary-searches the interior indices 1 to Size-2. Insert shifts later values right, and when the
 * buffer is full the last value drops off.
 */
using System;

namespace App.Sorting
{
	internal class TopValueBuffer
	{
		internal int Capacity;

		internal double[] Items;

		internal int Size;

		internal bool Descending;

		public double this[int index]
		{
			get
			{
				return Items[index];
			}
		}

		public TopValueBuffer(int capacity, bool descending)
		{
			Capacity = capacity;
			Descending = descending;
			Items = new double[capacity];
		}

		public void Add(double value)
		{
			if (Size == 0)
			{
				Items[Size++] = value;
				return;
			}
			if (Descending)
			{
				if (Capacity == 1)
				{
					if (Items[0] < value)
					{
						Items[0] = value;
					}
					return;
				}
				if (Items[0] <= value)
				{
					Insert(0, value);
					return;
				}
				// A value no better than the last is appended only while there is room; otherwise
				// it is discarded.
				if (Items[Size - 1] >= value)
				{
					if (Size != Capacity)
					{
						Items[Size++] = value;
					}
					return;
				}
				if (Size == 2)
				{
					Insert(1, value);
					return;
				}
				int low = 1;
				int high = Size - 2;
				int mid = 0;
				while (low <= high)
				{
					mid = (low + high) / 2;
					if (Items[mid] == value)
					{
						break;
					}
					if (Items[mid] > value)
					{
						low = mid + 1;
					}
					else
					{
						high = mid - 1;
					}
				}
				// If the search stops on a larger value, stepping past it keeps larger values
				// ahead. For example, [9,5,2] plus 6 ends at index 1 and becomes [9,6,5].
				if (Items[mid] > value)
				{
					mid++;
				}
				Insert(mid, value);
			}
			else
			{
				if (Capacity == 1)
				{
					if (Items[0] > value)
					{
						Items[0] = value;
					}
					return;
				}
				if (Items[0] >= value)
				{
					Insert(0, value);
					return;
				}
				if (Items[Size - 1] <= value)
				{
					if (Size != Capacity)
					{
						Items[Size++] = value;
					}
					return;
				}
				if (Size == 2)
				{
					Insert(1, value);
					return;
				}
				int low = 1;
				int high = Size - 2;
				int mid = 0;
				while (low <= high)
				{
					mid = (low + high) / 2;
					if (Items[mid] == value)
					{
						break;
					}
					if (Items[mid] > value)
					{
						high = mid - 1;
					}
					else
					{
						low = mid + 1;
					}
				}
				if (Items[mid] < value)
				{
					mid++;
				}
				Insert(mid, value);
			}
		}

		private void Insert(int index, double value)
		{
			if (Size == Capacity)
			{
				// When full, one fewer value is shifted, so the last one is overwritten.
				Array.Copy(Items, index, Items, index + 1, Size - index - 1);
			}
			else
			{
				Array.Copy(Items, index, Items, index + 1, Size - index);
				Size++;
			}
			Items[index] = value;
		}
	}
}

using System;

namespace ArrayCollections
{
	/// <summary>
	/// A growable list of ints over one buffer; used as a list of offsets and as a stack of free
	/// slot indexes (Add pushes, Pop pops the last).
	/// </summary>
	internal class FreeIndexStack
	{
		private int[] items;

		private int count;

		internal FreeIndexStack() : this(10)
		{
		}

		internal FreeIndexStack(int capacity)
		{
			this.items = new int[capacity < 1 ? 1 : capacity];
		}

		/// <summary>
		/// Takes buffer as its own, holding its first count entries.
		/// </summary>
		internal FreeIndexStack(int[] buffer, int count)
		{
			this.items = buffer;
			this.count = count;
		}

		internal int Count
		{
			get
			{
				return this.count;
			}
		}

		internal int this[int index]
		{
			get
			{
				return this.items[index];
			}
			set
			{
				this.items[index] = value;
			}
		}

		/// <summary>
		/// The buffer itself; entries from Count on are not in use.
		/// </summary>
		internal int[] GetBuffer()
		{
			return this.items;
		}

		/// <summary>
		/// Makes room for extra more entries.
		/// </summary>
		internal void EnsureCapacity(int extra)
		{
			int required = this.count + extra;
			if (required > this.items.Length)
			{
				int size = this.items.Length * 2;
				if (size < required)
				{
					size = required;
				}
				int[] array = new int[size];
				Array.Copy(this.items, 0, array, 0, this.count);
				this.items = array;
			}
		}

		internal void Add(int value)
		{
			this.EnsureCapacity(1);
			this.items[this.count++] = value;
		}

		internal void Insert(int index, int value)
		{
			this.EnsureCapacity(1);
			if (index < this.count)
			{
				Array.Copy(this.items, index, this.items, index + 1, this.count - index);
			}
			this.items[index] = value;
			this.count++;
		}

		internal void Insert(int index, int[] values, int start, int length)
		{
			this.EnsureCapacity(length);
			if (index < this.count)
			{
				Array.Copy(this.items, index, this.items, index + length, this.count - index);
			}
			Array.Copy(values, start, this.items, index, length);
			this.count += length;
		}

		internal void Remove(int index, int length)
		{
			if (index + length < this.count)
			{
				Array.Copy(this.items, index + length, this.items, index, this.count - index - length);
			}
			this.count -= length;
		}

		internal void Clear()
		{
			this.count = 0;
		}

		/// <summary>
		/// Removes and returns the last entry.
		/// </summary>
		internal int Pop()
		{
			return this.items[--this.count];
		}
	}
}

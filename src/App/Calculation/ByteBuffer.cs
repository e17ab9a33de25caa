/*
 * Growable byte array that appends bytes at the end, can open gaps inside its content, and hands
 * back the used part. Write, Insert and Seek call EnsureCapacity first, which grows storage to
 * twice its size or to the exact need, whichever is larger. CopyFrom skips that step and only
 * overwrites bytes already inside the array.
 */
using System;

namespace App.Calculation
{
	internal class ByteBuffer
	{
		internal byte[] buffer;

		private int count;

		internal int Length => count;

		internal ByteBuffer(byte[] data)
		{
			buffer = data;
			count = data.Length;
		}

		/// <summary>
		/// Capacities below 16 are doubled, so 5 becomes 10 and 0 stays 0; a zero-sized buffer then
		/// grows on its first write to exactly the bytes needed.
		/// </summary>
		internal ByteBuffer(int capacity)
		{
			if (capacity < 16)
			{
				capacity *= 2;
			}
			buffer = new byte[capacity];
			count = 0;
		}

		internal void Write(byte value)
		{
			EnsureCapacity(1);
			buffer[count++] = value;
		}

		internal void Write(byte[] source, int sourceIndex, int length)
		{
			EnsureCapacity(length);
			Array.Copy(source, sourceIndex, buffer, count, length);
			count += length;
		}

		internal void CopyFrom(int position, byte[] source, int sourceIndex, int length)
		{
			Array.Copy(source, sourceIndex, buffer, position, length);
		}

		internal void Insert(int position, int length)
		{
			EnsureCapacity(length);
			// Shifts the tail right by length bytes; the bytes left in the gap are stale until
			// CopyFrom overwrites them.
			Array.Copy(buffer, position, buffer, position + length, count - position);
			count += length;
		}

		internal void Seek(int offset)
		{
			EnsureCapacity(offset);
			count += offset;
		}

		internal void Read(byte[] destination, int destinationIndex)
		{
			Array.Copy(buffer, 0, destination, destinationIndex, count);
		}

		internal byte[] ToArray()
		{
			// When the array is exactly full the internal array itself is returned, not a copy, so
			// later writes to it show through.
			if (count == buffer.Length)
			{
				return buffer;
			}
			byte[] array = new byte[count];
			Array.Copy(buffer, 0, array, 0, count);
			return array;
		}

		private void EnsureCapacity(int extra)
		{
			if (count + extra > buffer.Length)
			{
				byte[] array = new byte[Math.Max(buffer.Length * 2, count + extra)];
				Array.Copy(buffer, 0, array, 0, count);
				buffer = array;
			}
		}
	}
}

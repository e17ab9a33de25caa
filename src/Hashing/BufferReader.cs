/*
 * Reads consecutive byte runs out of a borrowed array, tracking the read position and the bytes
 * left after it.
 */
namespace Hashing;

using System;

internal class BufferReader
{
	private uint length;

	private uint position;

	private byte[] buffer;

	public BufferReader()
	{
		this.position = 0u;
		this.buffer = null;
	}

	public void Initialize(byte[] data, ushort offset, uint totalSize)
	{
		this.buffer = data;
		this.position = offset;
		this.length = totalSize - offset;
	}

	/// <summary>
	/// Position plus remaining count stays equal to the totalSize passed to Initialize, however
	/// many reads have run.
	/// </summary>
	public uint GetEndOffset()
	{
		return this.length + this.position;
	}

	public uint Read(byte[] destination, int destinationIndex, uint count)
	{
		Array.Copy(this.buffer, this.position, destination, destinationIndex, count);
		this.position += count;
		this.length -= count;
		return count;
	}
}

/*
 * Reads an 8-byte header from the stream, passes it through cipher.method_5 with seed 0, and takes
 * a table offset and a table length from it. The table is passed through method_5 in the same way
 * and lists the entries. Each entry's bytes are then read at its offset, passed through method_5
 * with that entry's seed, and added to the reader's root storage under the entry's name.
 */
using CompoundFiles;
using System;
using System.IO;
using System.Text;

namespace Hashing;

internal class ResourceEntry
{
	internal int offset;

	internal int length;

	internal int seed;

	internal bool isRaw;

	internal string name;
}
internal class ResourceLoader
{
	internal static void LoadResources(Stream stream, CompoundFileReader reader, ObjectInfo cipher)
	{
		byte[] array = new byte[8];
		stream.Read(array, 0, 8);
		array = cipher.method_5(array, 0u);
		int tableOffset = BitConverter.ToInt32(array, 0);
		int tableLength = BitConverter.ToInt32(array, 4);
		stream.Seek(tableOffset, SeekOrigin.Begin);
		array = new byte[tableLength];
		stream.Read(array, 0, array.Length);
		array = cipher.method_5(array, 0u);
		ResourceEntry[] entries = null;
		int position = 0;
		int count = BitConverter.ToInt32(array, position);
		position += 4;
		entries = new ResourceEntry[count];
		for (int i = 0; i < count; i++)
		{
			ResourceEntry entry = new ResourceEntry();
			// Each record holds an offset and a length (4 bytes each), a seed (2), the name length
			// in characters (1) and a flag byte whose bit 0 sets isRaw. Then come 4 skipped bytes,
			// the UTF-16 name and 2 trailing bytes, so a 5-character name makes a 28-byte record.
			entry.offset = BitConverter.ToInt32(array, position);
			entry.length = BitConverter.ToInt32(array, position + 4);
			position += 8;
			entry.seed = BitConverter.ToInt16(array, position);
			position += 2;
			int nameLength = array[position++];
			entry.isRaw = ((array[position++] & 1) != 0);
			position += 4;
			entry.name = Encoding.Unicode.GetString(array, position, nameLength * 2);
			position += nameLength * 2 + 2;
			entries[i] = entry;
		}
		if (entries == null)
		{
			return;
		}
		for (int j = 0; j < entries.Length; j++)
		{
			ResourceEntry current = entries[j];
			stream.Seek(current.offset, SeekOrigin.Begin);
			array = new byte[current.length];
			stream.Read(array, 0, array.Length);
			array = cipher.method_5(array, (uint)current.seed);
			if (current.isRaw)
			{
				reader.GetRootStorage().Add(current.name, new MemoryStream(array));
				continue;
			}
			// Non-raw entries are tried as compound files; if parsing throws, the bytes are stored
			// as a plain stream instead.
			CompoundFileReader nested = null;
			try
			{
				nested = new CompoundFileReader(new MemoryStream(array));
			}
			catch
			{
				reader.GetRootStorage().Add(current.name, new MemoryStream(array));
				continue;
			}
			reader.GetRootStorage().Add(current.name, nested.GetRootStorage());
		}
	}

	/// <summary>
	/// A plain resource embedded in the library under its full name, or null when there is none.
	/// </summary>
	internal static Stream GetResourceStream(string name)
	{
		return typeof(ResourceLoader).Assembly.GetManifestResourceStream(name);
	}
}

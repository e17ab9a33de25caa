using System;
using System.Collections;
using System.IO;
using System.IO.Compression;

namespace App.Records
{
	/// <summary>
	/// A zip package (xlsx, ods, a resource archive) opened for reading, over
	/// System.IO.Compression.
	/// </summary>
	internal class ZipPackage
	{
		private ZipArchive archive;

		private ArrayList entries;

		private ZipPackage(ZipArchive archive)
		{
			this.archive = archive;
			entries = new ArrayList();
			foreach (ZipArchiveEntry entry in archive.Entries)
			{
				entries.Add(new IconArchiveEntry(entry));
			}
		}

		/// <summary>
		/// Opens the zip held in the stream. A stream that is not a zip throws.
		/// </summary>
		internal static ZipPackage Read(Stream stream)
		{
			return new ZipPackage(new ZipArchive(stream, ZipArchiveMode.Read, true));
		}

		internal void Close()
		{
			archive.Dispose();
		}

		/// <summary>
		/// The index of the entry with that full name, or -1.
		/// </summary>
		internal int FindEntry(string name, bool ignoreCase)
		{
			StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
			for (int i = 0; i < entries.Count; i++)
			{
				if (string.Equals(((IconArchiveEntry)entries[i]).entry.FullName, name, comparison))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// The entry with that full name, or null.
		/// </summary>
		internal IconArchiveEntry GetEntry(string name)
		{
			int index = FindEntry(name, false);
			return (index == -1) ? null : (IconArchiveEntry)entries[index];
		}

		internal IconArchiveEntry GetEntry(int index)
		{
			return (IconArchiveEntry)entries[index];
		}

		/// <summary>
		/// The uncompressed content of the entry, read whole into a MemoryStream at position 0.
		/// </summary>
		internal Stream OpenEntry(IconArchiveEntry entry)
		{
			MemoryStream memoryStream = new MemoryStream((int)entry.Size);
			using (Stream stream = entry.entry.Open())
			{
				stream.CopyTo(memoryStream);
			}
			memoryStream.Position = 0L;
			return memoryStream;
		}
	}
}

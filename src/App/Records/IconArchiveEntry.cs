using System;
using System.IO.Compression;

namespace App.Records
{
	/// <summary>
	/// One entry of a ZipPackage.
	/// </summary>
	internal class IconArchiveEntry
	{
		internal ZipArchiveEntry entry;

		internal IconArchiveEntry(ZipArchiveEntry entry)
		{
			this.entry = entry;
		}

		/// <summary>
		/// The uncompressed size in bytes.
		/// </summary>
		internal long Size
		{
			get
			{
				return entry.Length;
			}
		}

		/// <summary>
		/// Sets the time the entry was last changed.
		/// </summary>
		internal void SetLastWriteTime(DateTime time)
		{
			this.entry.LastWriteTime = time;
		}
	}
}

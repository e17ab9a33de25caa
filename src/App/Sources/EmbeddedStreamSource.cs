/*
 * Reads an archive entry's bytes from its package into memory and returns them as a MemoryStream,
 * so the package stream can be closed at once.
 */
using System.Runtime;
using System.Drawing;
using System.IO;
using App.Records;

namespace App.Sources
{
	internal class EmbeddedStreamSource
	{
		private IconArchiveEntry _entry;
		private ZipPackage _package;

		public EmbeddedStreamSource(IconArchiveEntry entry, ZipPackage package)
		{
			_entry = entry;
			_package = package;
		}

		public Stream GetSource()
		{
			Stream stream = _package.OpenEntry(_entry);

			BinaryReader br=new BinaryReader(stream);

			byte[] bytes=br.ReadBytes((int)_entry.Size);

			stream.Close();

			return new MemoryStream(bytes);
		}
	}
}

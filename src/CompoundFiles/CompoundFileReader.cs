using System;
using System.IO;
using OpenMcdf;

namespace CompoundFiles
{
	/// <summary>
	/// A compound (OLE2) file read into memory, or a new one, as a tree of CompoundStorage under
	/// the root storage (GetRootStorage). The byte layout is read and written by OpenMcdf.
	/// </summary>
	internal class CompoundFileReader
	{
		private CompoundStorage root;

		/// <summary>
		/// Reads the compound file that starts at the stream's position. A stream that is not a
		/// compound file throws.
		/// </summary>
		internal CompoundFileReader(Stream stream)
		{
			MemoryStream data = new MemoryStream();
			stream.CopyTo(data);
			data.Position = 0L;
			using (RootStorage rootStorage = RootStorage.Open(data, StorageModeFlags.None))
			{
				root = new CompoundStorage(rootStorage.CLSID);
				root.Load(rootStorage);
			}
		}

		/// <summary>
		/// A new, empty compound file whose root storage has the class id.
		/// </summary>
		internal CompoundFileReader(Guid classId)
		{
			root = new CompoundStorage(classId);
		}

		/// <summary>
		/// The root storage.
		/// </summary>
		internal CompoundStorage GetRootStorage()
		{
			return root;
		}

		/// <summary>
		/// Writes the whole file into the stream.
		/// </summary>
		internal void Save(Stream stream)
		{
			using (RootStorage rootStorage = RootStorage.Create(stream, OpenMcdf.Version.V3, StorageModeFlags.LeaveOpen))
			{
				root.Save(rootStorage);
				rootStorage.Flush(false);
			}
		}
	}
}

using System;
using System.Collections;
using System.IO;
using OpenMcdf;

namespace CompoundFiles
{
	/// <summary>
	/// One storage of a compound (OLE2) file, held in memory: its entries keyed by name, each a
	/// MemoryStream (a stream entry) or a CompoundStorage (a sub-storage), and its class id.
	/// Names compare without case, as in the file format.
	/// </summary>
	internal class CompoundStorage : SortedList
	{
		private Guid classId;

		internal CompoundStorage(Guid classId) : base(StringComparer.OrdinalIgnoreCase)
		{
			this.classId = classId;
		}

		/// <summary>
		/// The stream entry of that name, or null.
		/// </summary>
		internal MemoryStream GetStream(string name)
		{
			return this[name] as MemoryStream;
		}

		/// <summary>
		/// The sub-storage of that name, or null.
		/// </summary>
		internal CompoundStorage GetStorage(string name)
		{
			return this[name] as CompoundStorage;
		}

		/// <summary>
		/// The class id of the storage.
		/// </summary>
		internal Guid GetClassId()
		{
			return classId;
		}

		/// <summary>
		/// Copies every entry of a storage of an open file, sub-storages included.
		/// </summary>
		internal void Load(Storage storage)
		{
			foreach (EntryInfo info in storage.EnumerateEntries())
			{
				if (info.Type == EntryType.Storage)
				{
					Storage child = storage.OpenStorage(info.Name);
					CompoundStorage childStorage = new CompoundStorage(child.CLSID);
					childStorage.Load(child);
					Add(info.Name, childStorage);
				}
				else
				{
					using (CfbStream stream = storage.OpenStream(info.Name))
					{
						MemoryStream memoryStream = new MemoryStream((int)stream.Length);
						stream.CopyTo(memoryStream);
						memoryStream.Position = 0L;
						Add(info.Name, memoryStream);
					}
				}
			}
		}

		/// <summary>
		/// Writes every entry into a storage of a file being made, sub-storages included.
		/// </summary>
		internal void Save(Storage storage)
		{
			storage.CLSID = classId;
			foreach (DictionaryEntry entry in this)
			{
				string name = (string)entry.Key;
				CompoundStorage childStorage = entry.Value as CompoundStorage;
				if (childStorage != null)
				{
					childStorage.Save(storage.CreateStorage(name));
				}
				else
				{
					using (CfbStream stream = storage.CreateStream(name))
					{
						((MemoryStream)entry.Value).WriteTo(stream);
					}
				}
			}
		}
	}
}

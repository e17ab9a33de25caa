/*
 * Writes a project model into compound-file storage. Write puts the PROJECT and PROJECTwm streams
 * in the root storage, then fills a VBA sub-storage with a _VBA_PROJECT stream, a compressed dir
 * stream of binary records and one stream per module. Every step reads the same ProjectModel and
 * calls GetModules repeatedly, so the module list must keep its count and order for the whole
 * Write. Most dir records share one layout: a two-byte id, a four-byte size and then the value
 * bytes.
 */
using System;
using System.IO;
using System.Text;
namespace Office.Vba
{
	internal class VbaProjectWriter
	{
		/// <summary>
		/// Receives the dir, _VBA_PROJECT and module streams; an existing VBA entry is reused,
		/// otherwise an empty storage is created and attached.
		/// </summary>
		private CompoundFiles.CompoundStorage vbaStorage;
		private ProjectModel project;
		/// <summary>
		/// Receives only the PROJECT and PROJECTwm streams.
		/// </summary>
		private CompoundFiles.CompoundStorage rootStorage;

		internal VbaProjectWriter(ProjectModel projectModel, CompoundFiles.CompoundStorage storage)
		{
			this.project = projectModel;
			this.rootStorage = storage;
			this.vbaStorage = storage.GetStorage("VBA");
			if (this.vbaStorage == null)
			{
				this.vbaStorage = new CompoundFiles.CompoundStorage(Guid.Empty);
				storage.Add("VBA", this.vbaStorage);
			}
		}

		internal void Write()
		{
			this.WriteProjectStream();
			this.WriteProjectWmStream();
			this.EnsureVbaProjectStream();
			this.WriteDirStream();
			this.WriteModuleStreams();
		}

		private void WriteDirStream()
		{
			MemoryStream ms = new MemoryStream();
			// Records collect in memory first because the finished dir stream is compressed as one
			// block at the end.
			this.WriteIntRecord(ms, 1, (int)this.project.sysKind);
			this.WriteIntRecord(ms, 2, 1033);
			this.WriteIntRecord(ms, 0x14, 1033);
			// The cast keeps the low 16 bits, so code page 65001 becomes -535 but still writes the
			// same two bytes.
			this.WriteShortRecord(ms, 3, (short)this.project.encoding.CodePage);
			this.WriteStringRecord(ms, 4, this.project.name, true);
			this.WriteStringRecord(ms, 5, this.project.description, true);
			// Text appears as a pair of records: first in the project encoding, then again as
			// UTF-16 under a second id.
			this.WriteStringRecord(ms, 0x40, this.project.description, false);
			this.WriteStringRecord(ms, 6, this.project.helpFile, true);
			this.WriteStringRecord(ms, 0x3d, this.project.helpFile2, true);
			this.WriteIntRecord(ms, 7, this.project.helpTopic);
			this.WriteIntRecord(ms, 8, this.project.libFlags);
			// Hand-built record: id 9 in byte 0, majorVersion in bytes 6 to 9 and minorVersion in
			// bytes 10 and 11.
			byte[] buffer = new byte[12];
			buffer[0] = 9;
			buffer[2] = 4;
			Array.Copy(BitConverter.GetBytes(this.project.majorVersion), 0, buffer, 6, 4);
			Array.Copy(BitConverter.GetBytes(this.project.minorVersion), 0, buffer, 10, 2);
			ms.Write(buffer, 0, buffer.Length);
			this.WriteStringRecord(ms, 12, this.project.constants, true);
			this.WriteStringRecord(ms, 60, this.project.constants, false);
			if (this.project.references != null)
			{
				// Each entry is a ready-made byte block copied unchanged; a null list writes
				// nothing.
				foreach (byte[] bytes in this.project.references)
				{
					ms.Write(bytes, 0, bytes.Length);
				}
			}
			// The count written here and the module loop below both come from GetModules, so they
			// match as long as it returns the same list.
			this.WriteShortRecord(ms, 15, (short)this.project.GetModules().Count);
			this.WriteShortRecord(ms, 0x13, -1);
			foreach (ModuleInfo module in this.project.GetModules())
			{
				this.WriteStringRecord(ms, 0x19, module.name, true);
				this.WriteStringRecord(ms, 0x47, module.name, false);
				this.WriteStringRecord(ms, 0x1a, module.streamName, true);
				this.WriteStringRecord(ms, 50, module.streamName, false);
				this.WriteStringRecord(ms, 0x1c, module.description, true);
				this.WriteStringRecord(ms, 0x48, module.description, false);
				this.WriteIntRecord(ms, 0x31, module.sourceOffset);
				this.WriteIntRecord(ms, 30, module.helpTopic);
				// The cast keeps only the low 16 bits of cookie.
				this.WriteShortRecord(ms, 0x2c, (short)module.cookie);
				// The numeric value of moduleType is itself the record id, written as a bare
				// record with no value.
				this.WriteRecordId(ms, (int)module.moduleType);
				if (module.isReadOnly)
				{
					this.WriteRecordId(ms, 0x25);
				}
				if (module.isPrivate)
				{
					this.WriteRecordId(ms, 40);
				}
				// Closes this module's group of records.
				this.WriteRecordId(ms, 0x2b);
			}
			// Closes the whole record list after the last module.
			this.WriteRecordId(ms, 0x10);
			ms.Flush();
			// Rewinds so reading for compression starts at the first record instead of the end.
			ms.Seek(0L, SeekOrigin.Begin);
			Stream stream = VbaCompressor.Compress(ms, 0);
			this.vbaStorage.Add("dir", stream);
		}

		/// <summary>
		/// Writes six bytes: the id in bytes 0 and 1 as taken from BitConverter, then a size of
		/// zero and no value.
		/// </summary>
		private void WriteRecordId(Stream output, int recordId)
		{
			byte[] buffer = new byte[6];
			Array.Copy(BitConverter.GetBytes(recordId), 0, buffer, 0, 2);
			output.Write(buffer, 0, 6);
		}

		/// <summary>
		/// Eight bytes: id, a four-byte size of 2, then the two value bytes.
		/// </summary>
		private void WriteShortRecord(Stream output, int recordId, short value)
		{
			byte[] buffer = new byte[8];
			Array.Copy(BitConverter.GetBytes(recordId), 0, buffer, 0, 2);
			buffer[2] = 2;
			Array.Copy(BitConverter.GetBytes(value), 0, buffer, 6, 2);
			output.Write(buffer, 0, buffer.Length);
		}

		/// <summary>
		/// Ten bytes: id, a four-byte size of 4, then the four value bytes.
		/// </summary>
		private void WriteIntRecord(Stream output, int recordId, int value)
		{
			byte[] buffer = new byte[10];
			Array.Copy(BitConverter.GetBytes(recordId), 0, buffer, 0, 2);
			buffer[2] = 4;
			Array.Copy(BitConverter.GetBytes(value), 0, buffer, 6, 4);
			output.Write(buffer, 0, buffer.Length);
		}

		/// <summary>
		/// For example "ab" with useProjectEncoding false gives four UTF-16 bytes, so the record is
		/// 10 bytes with a size field of 4.
		/// </summary>
		private void WriteStringRecord(Stream output, int recordId, string value, bool useProjectEncoding)
		{
			byte[] buffer = null;
			byte[] buffer2 = null;
			if ((value != null) && (value != ""))
			{
				if (useProjectEncoding)
				{
					buffer2 = this.project.encoding.GetBytes(value);
				}
				else
				{
					buffer2 = Encoding.Unicode.GetBytes(value);
				}
			}
			// Null or empty text yields a six-byte record whose size field stays zero.
			buffer = new byte[(buffer2 == null) ? 6 : (6 + buffer2.Length)];
			Array.Copy(BitConverter.GetBytes(recordId), 0, buffer, 0, 2);
			if (buffer2 != null)
			{
				Array.Copy(BitConverter.GetBytes(buffer2.Length), 0, buffer, 2, 4);
				Array.Copy(buffer2, 0, buffer, 6, buffer2.Length);
			}
			output.Write(buffer, 0, buffer.Length);
		}

		private void WriteModuleStreams()
		{
			foreach (ModuleInfo module in this.project.GetModules())
			{
				Stream stream = null;
				// Stored bytes take precedence and are written unchanged; otherwise the text from
				// GetCode is encoded with the project encoding.
				if (module.streamData != null)
				{
					// Stored bytes are not compressed here, so streamData must already be in
					// stored form.
					stream = new MemoryStream(module.streamData);
				}
				else
				{
					stream = new MemoryStream();
					StreamWriter writer = new StreamWriter(stream, this.project.encoding);
					writer.Write(module.GetCode());
					writer.Flush();
					// Rewinds so compression reads the encoded text from the start.
					stream.Seek(0L, SeekOrigin.Begin);
					stream = VbaCompressor.Compress(stream, 0);
				}
				// Each module stream is named after streamName, so two modules with the same
				// streamName collide in the storage.
				this.vbaStorage.Add(module.streamName, stream);
			}
		}

		private void WriteProjectStream()
		{
			Stream stream = new MemoryStream();
			// StreamWriter here uses the project encoding.
			StreamWriter writer = new StreamWriter(stream, this.project.encoding);
			// Forces CR LF line endings regardless of the platform default.
			writer.NewLine = "\r\n";
			this.rootStorage.Add("PROJECT", stream);
			ProjectPropertyList sectionProperties = this.project.Properties;
			// Each entry becomes one line; Name A with Value B gives "A=B" followed by CR LF.
			for (int i = 0; i < sectionProperties.Count; i++)
			{
				ProjectProperty property = sectionProperties[i];
				writer.Write(property.Name);
				writer.Write('=');
				writer.WriteLine(property.Value);
			}
			// A blank line follows each section even when the next section is skipped, so empty
			// lists still leave blank lines.
			writer.WriteLine();
			sectionProperties = this.project.hostExtenderInfo;
			if ((sectionProperties != null) && (sectionProperties.Count > 0))
			{
				writer.WriteLine("[Host Extender Info]");
				for (int j = 0; j < sectionProperties.Count; j++)
				{
					ProjectProperty item = sectionProperties[j];
					writer.Write(item.Name);
					writer.Write('=');
					writer.WriteLine(item.Value);
				}
			}
			writer.WriteLine();
			WorkspaceList workspace = this.project.workspace;
			if ((workspace != null) && (workspace.Count > 0))
			{
				writer.WriteLine("[Workspace]");
				for (int k = 0; k < workspace.Count; k++)
				{
					WorkspaceEntry entry = workspace[k];
					writer.Write(entry.Name);
					writer.Write('=');
					writer.WriteLine(entry.Value);
				}
			}
			writer.WriteLine();
			writer.Flush();
		}

		private void WriteProjectWmStream()
		{
			Stream stream = new MemoryStream();
			this.rootStorage.Add("PROJECTwm", stream);
			// Both bytes stay zero; it serves only as the source of terminators.
			byte[] buffer = new byte[2];
			for (int i = 0; i < this.project.GetModules().Count; i++)
			{
				ModuleInfo module = this.project.GetModules()[i];
				byte[] bytes = this.project.encoding.GetBytes(module.name);
				stream.Write(bytes, 0, bytes.Length);
				// One zero byte ends the encoded name, and two end the UTF-16 copy of the same
				// name.
				stream.Write(buffer, 0, 1);
				byte[] buffer3 = Encoding.Unicode.GetBytes(module.name);
				stream.Write(buffer3, 0, buffer3.Length);
				stream.Write(buffer, 0, 2);
			}
			// Closing two zero bytes; with no modules the stream holds only these.
			stream.Write(buffer, 0, 2);
		}

		private void EnsureVbaProjectStream()
		{
			// An existing _VBA_PROJECT stream is left unchanged; the seven default bytes are added
			// only when it is missing.
			if (!this.vbaStorage.ContainsKey("_VBA_PROJECT"))
			{
				Stream stream = new MemoryStream(new byte[] { 0xcc, 0x61, 0xff, 0xff, 0, 1, 0 });
				this.vbaStorage.Add("_VBA_PROJECT", stream);
			}
		}
	}
}

using System.IO;
using System.Text;

namespace Office.Vba
{
	/// <summary>
	/// One module of a project: its name, the stream that holds it and its source. The module
	/// stream is the source compressed, with no performance cache before it, so the source
	/// starts at offset 0.
	/// </summary>
	internal class ModuleInfo
	{
		/// <summary>
		/// The module name.
		/// </summary>
		internal string name;

		/// <summary>
		/// The name of the module's stream in the VBA storage.
		/// </summary>
		internal string streamName;

		/// <summary>
		/// The description.
		/// </summary>
		internal string description = "";

		/// <summary>
		/// The offset of the compressed source in the module stream.
		/// </summary>
		internal int sourceOffset;

		/// <summary>
		/// The help topic.
		/// </summary>
		internal int helpTopic;

		/// <summary>
		/// The cookie, 0xFFFF.
		/// </summary>
		internal int cookie = 0xffff;

		internal ModuleType moduleType = ModuleType.Procedural;

		/// <summary>
		/// Read-only.
		/// </summary>
		internal bool isReadOnly;

		/// <summary>
		/// Private.
		/// </summary>
		internal bool isPrivate;

		/// <summary>
		/// The module stream as stored.
		/// </summary>
		internal byte[] streamData;

		private string code;

		/// <summary>
		/// A standard module named so, whose source is its name attribute line followed by the
		/// code, compressed in the encoding given.
		/// </summary>
		internal ModuleInfo(string name, string code, Encoding encoding)
		{
			this.name = name;
			this.streamName = name;
			this.code = "Attribute VB_Name = \"" + name + "\"\r\n" + code;
			MemoryStream source = new MemoryStream(encoding.GetBytes(this.code));
			this.streamData = ((MemoryStream)VbaCompressor.Compress(source, 0)).ToArray();
		}

		/// <summary>
		/// The source text.
		/// </summary>
		internal string GetCode()
		{
			return this.code;
		}
	}
}

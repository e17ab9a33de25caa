using Aspose.Cells;
using BiffStreams;

namespace Biff8Records
{
	/// <summary>
	/// One BIFF8 record: a 16-bit code, a 16-bit length and Length bytes of data, written
	/// little-endian.
	/// </summary>
	internal class RecordBase
	{
		internal byte[] byte_0;

		internal FileFormatType fileFormatType_0;

		private short code;

		private short length;

		internal short Length
		{
			get
			{
				return length;
			}
		}

		internal byte[] Data
		{
			get
			{
				return byte_0;
			}
		}

		internal void method_0(short value)
		{
			length = value;
		}

		internal short method_1()
		{
			return code;
		}

		internal void method_2(short value)
		{
			code = value;
		}

		/// <summary>
		/// Sets the data; the length becomes the data's size.
		/// </summary>
		internal void method_3(byte[] data)
		{
			byte_0 = data;
			length = (short)data.Length;
		}

		/// <summary>
		/// Writes the code, the length and the first Length bytes of the data.
		/// </summary>
		internal virtual void WriteTo(RecordWriter writer)
		{
			writer.method_7(code);
			writer.method_7(length);
			if (length > 0)
			{
				writer.method_1(byte_0, length);
			}
		}
	}
}

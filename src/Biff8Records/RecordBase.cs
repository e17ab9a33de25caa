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
		internal byte[] recordData;

		internal FileFormatType fileFormat;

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
				return recordData;
			}
		}

		internal void SetLength(short value)
		{
			length = value;
		}

		internal short GetCode()
		{
			return code;
		}

		internal void SetCode(short value)
		{
			code = value;
		}

		/// <summary>
		/// Sets the data; the length becomes the data's size.
		/// </summary>
		internal void SetData(byte[] data)
		{
			recordData = data;
			length = (short)data.Length;
		}

		/// <summary>
		/// Writes the code, the length and the first Length bytes of the data.
		/// </summary>
		internal virtual void WriteTo(RecordWriter writer)
		{
			writer.WriteInt16(code);
			writer.WriteInt16(length);
			if (length > 0)
			{
				writer.WriteFirstBytes(recordData, length);
			}
		}
	}
}

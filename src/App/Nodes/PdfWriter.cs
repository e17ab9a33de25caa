using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace App.Nodes
{
	/// <summary>
	/// Writes the bytes of a PDF file: text in Latin-1, numbered objects whose offsets it keeps for
	/// the cross-reference table, streams (plain or Flate-compressed), and the trailer.
	/// </summary>
	internal class PdfWriter
	{
		private Stream stream;

		private long position;

		private ArrayList offsets = new ArrayList();

		internal PdfWriter(Stream stream)
		{
			this.stream = stream;
		}

		internal void Write(string text)
		{
			byte[] bytes = PdfWriter.ToSingleByteText(text);
			this.stream.Write(bytes, 0, bytes.Length);
			this.position += bytes.Length;
		}

		/// <summary>
		/// Reserves the next object number, so objects can name ones written later.
		/// </summary>
		internal int NewObjectNumber()
		{
			this.offsets.Add(-1L);
			return this.offsets.Count;
		}

		/// <summary>
		/// Starts object number (from NewObjectNumber) here.
		/// </summary>
		internal void BeginObject(int number)
		{
			this.offsets[number - 1] = this.position;
			this.Write(number + " 0 obj\n");
		}

		internal void EndObject()
		{
			this.Write("\nendobj\n");
		}

		/// <summary>
		/// Writes object number as a stream of data whose dictionary holds entries besides its
		/// length and filter.
		/// </summary>
		internal void WriteStreamObject(int number, string entries, byte[] data, bool flate)
		{
			byte[] bytes = flate ? PdfWriter.ZlibCompress(data) : data;
			this.BeginObject(number);
			this.Write("<< " + entries + " /Length " + bytes.Length + (flate ? " /Filter /FlateDecode" : "") + " >>\nstream\n");
			this.stream.Write(bytes, 0, bytes.Length);
			this.position += bytes.Length;
			this.Write("\nendstream");
			this.EndObject();
		}

		/// <summary>
		/// The data in the zlib format Flate streams hold: a two-byte header, the deflated data and
		/// the Adler-32 checksum of the data, high byte first.
		/// </summary>
		internal static byte[] ZlibCompress(byte[] data)
		{
			MemoryStream output = new MemoryStream();
			output.WriteByte(0x78);
			output.WriteByte(0x9C);
			using (DeflateStream deflate = new DeflateStream(output, CompressionMode.Compress, true))
			{
				deflate.Write(data, 0, data.Length);
			}
			// Mono's DeflateStream writes nothing for no data; a Flate stream needs a final
			// block, so an empty one (fixed codes, end of block) is written.
			if (output.Length == 2)
			{
				output.WriteByte(0x03);
				output.WriteByte(0x00);
			}
			uint a = 1;
			uint b = 0;
			foreach (byte value in data)
			{
				a = (a + value) % 65521;
				b = (b + a) % 65521;
			}
			uint adler = (b << 16) | a;
			for (int shift = 24; shift >= 0; shift -= 8)
			{
				output.WriteByte((byte)(adler >> shift));
			}
			return output.ToArray();
		}

		/// <summary>
		/// Writes the cross-reference table and the trailer naming the catalog object root and the
		/// document information object info.
		/// </summary>
		internal void WriteXrefAndTrailer(int root, int info)
		{
			long start = this.position;
			StringBuilder builder = new StringBuilder();
			builder.Append("xref\n0 ").Append(this.offsets.Count + 1).Append("\n0000000000 65535 f \n");
			foreach (long offset in this.offsets)
			{
				builder.Append(offset.ToString("0000000000")).Append(" 00000 n \n");
			}
			builder.Append("trailer\n<< /Size ").Append(this.offsets.Count + 1).Append(" /Root ").Append(root).Append(" 0 R /Info ").Append(info).Append(" 0 R >>\nstartxref\n").Append(start).Append("\n%%EOF\n");
			this.Write(builder.ToString());
		}

		/// <summary>
		/// Appends "x y" with at most two decimals.
		/// </summary>
		internal static void AppendPoint(PointF point, StringBuilder builder)
		{
			builder.Append(PdfWriter.FormatNumber(point.X)).Append(' ').Append(PdfWriter.FormatNumber(point.Y));
		}

		/// <summary>
		/// Appends text as a string: in parentheses, with parentheses and backslashes escaped.
		/// </summary>
		internal static void AppendLiteralString(string text, StringBuilder builder)
		{
			builder.Append('(');
			foreach (char c in text)
			{
				if (c == '(' || c == ')' || c == '\\')
				{
					builder.Append('\\');
				}
				builder.Append(c);
			}
			builder.Append(')');
		}

		internal static string FormatNumber(float value)
		{
			return value.ToString("0.##", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Latin-1 bytes; characters beyond it become '?'.
		/// </summary>
		internal static byte[] ToSingleByteText(string text)
		{
			byte[] bytes = new byte[text.Length];
			for (int i = 0; i < text.Length; i++)
			{
				bytes[i] = (text[i] < 256) ? ((byte)text[i]) : ((byte)'?');
			}
			return bytes;
		}
	}
}

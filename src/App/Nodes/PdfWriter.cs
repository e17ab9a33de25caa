using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;

namespace App.Nodes
{
	/// <summary>
	/// Writes the bytes of a PDF file: text in Latin-1, numbered objects whose offsets it keeps for
	/// the cross-reference table, streams, and the trailer.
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
			byte[] bytes = PdfWriter.smethod_0(text);
			this.stream.Write(bytes, 0, bytes.Length);
			this.position += bytes.Length;
		}

		/// <summary>
		/// Reserves the next object number, so objects can name ones written later.
		/// </summary>
		internal int method_0()
		{
			this.offsets.Add(-1L);
			return this.offsets.Count;
		}

		/// <summary>
		/// Starts object number (from method_0) here.
		/// </summary>
		internal void method_1(int number)
		{
			this.offsets[number - 1] = this.position;
			this.Write(number + " 0 obj\n");
		}

		internal void method_2()
		{
			this.Write("\nendobj\n");
		}

		/// <summary>
		/// Writes object number as a stream holding content.
		/// </summary>
		internal void method_3(int number, string content)
		{
			byte[] bytes = PdfWriter.smethod_0(content);
			this.method_1(number);
			this.Write("<< /Length " + bytes.Length + " >>\nstream\n");
			this.stream.Write(bytes, 0, bytes.Length);
			this.position += bytes.Length;
			this.Write("\nendstream");
			this.method_2();
		}

		/// <summary>
		/// Writes the cross-reference table and the trailer naming the catalog object root.
		/// </summary>
		internal void method_4(int root)
		{
			long start = this.position;
			StringBuilder builder = new StringBuilder();
			builder.Append("xref\n0 ").Append(this.offsets.Count + 1).Append("\n0000000000 65535 f \n");
			foreach (long offset in this.offsets)
			{
				builder.Append(offset.ToString("0000000000")).Append(" 00000 n \n");
			}
			builder.Append("trailer\n<< /Size ").Append(this.offsets.Count + 1).Append(" /Root ").Append(root).Append(" 0 R >>\nstartxref\n").Append(start).Append("\n%%EOF\n");
			this.Write(builder.ToString());
		}

		/// <summary>
		/// Appends "x y" with at most two decimals.
		/// </summary>
		internal static void smethod_2(PointF point, StringBuilder builder)
		{
			builder.Append(PdfWriter.smethod_1(point.X)).Append(' ').Append(PdfWriter.smethod_1(point.Y));
		}

		internal static string smethod_1(float value)
		{
			return value.ToString("0.##", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Latin-1 bytes; characters beyond it become '?'.
		/// </summary>
		internal static byte[] smethod_0(string text)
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

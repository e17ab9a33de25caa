using System;
using Aspose.Cells;
using App.Formatting.Tokens;
namespace Biff8Records
{
	/// <summary>
	/// Builds a name record: a 14-byte header, then the name, the formula bytes and up to four
	/// optional strings, in that exact order.
	/// </summary>
	internal class DefinedNameRecord : RecordBase
	{
		internal DefinedNameRecord(Name name)
		{
			method_2(24);
			string text = name.Text;
			method_0(14);
			if (name.method_2() != null)
			{
				// The first two bytes of the formula array go into the header at offset 4, so only
				// Length - 2 bytes are added to the body.
				method_0((short)(Length + (name.method_2().Length - 2)));
			}
			// Names of this type take 2 bytes: a flag byte and a one-byte code at offset 15,
			// instead of text.
			if (name.Type == DefinedNameKind.const_0)
			{
				method_0((short)(Length + 2));
			}
			else
			{
				// Each text field costs one flag byte plus its characters, one or two bytes each;
				// e.g. "Total" in single bytes adds 6.
				method_0((short)(Length + (NumberParser.IsCompressible(name.Text) ? (1 + name.Text.Length) : (1 + name.Text.Length * 2))));
			}
			if (name.method_4() != null)
			{
				method_0((short)(Length + (NumberParser.IsCompressible(name.method_4()) ? (1 + name.method_4().Length) : (1 + name.method_4().Length * 2))));
			}
			if (name.method_6() != null)
			{
				method_0((short)(Length + (NumberParser.IsCompressible(name.method_6()) ? (1 + name.method_6().Length) : (1 + name.method_6().Length * 2))));
			}
			if (name.method_8() != null)
			{
				method_0((short)(Length + (NumberParser.IsCompressible(name.method_8()) ? (1 + name.method_8().Length) : (1 + name.method_8().Length * 2))));
			}
			if (name.method_10() != null)
			{
				method_0((short)(Length + (NumberParser.IsCompressible(name.method_10()) ? (1 + name.method_10().Length) : (1 + name.method_10().Length * 2))));
			}
			byte_0 = new byte[(int)Length];
			Array.Copy(BitConverter.GetBytes(name.method_0()), byte_0, 2);
			byte_0[2] = name.method_12();
			if (name.Type == DefinedNameKind.const_0)
			{
				byte_0[3] = 1;
			}
			else
			{
				byte_0[3] = (byte)name.Text.Length;
			}
			if (name.method_2() != null)
			{
				Array.Copy(name.method_2(), 0, byte_0, 4, 2);
			}
			Array.Copy(BitConverter.GetBytes(name.SheetIndex), 0, byte_0, 8, 2);
			// The four optional string lengths are one byte each, so longer strings would record a
			// truncated count.
			byte_0[10] = (byte)((name.method_4() != null) ? name.method_4().Length : 0);
			byte_0[11] = (byte)((name.method_6() != null) ? name.method_6().Length : 0);
			byte_0[12] = (byte)((name.method_8() != null) ? name.method_8().Length : 0);
			byte_0[13] = (byte)((name.method_10() != null) ? name.method_10().Length : 0);
			int offset = 14;
			if (name.Type == DefinedNameKind.const_0)
			{
				byte_0[15] = name.method_25();
				offset = 16;
			}
			else
			{
				text = name.Text;
				// An empty name writes only the encoding flag byte, matching the one byte reserved
				// for it in the size calculation.
				if (text != "")
				{
					byte[] array = NumberParser.GetStoredBytes(text);
					byte_0[offset++] = (byte)((array.Length == text.Length) ? 0u : 1u);
					Array.Copy(array, 0, byte_0, offset, array.Length);
					offset += array.Length;
				}
				else
				{
					byte_0[offset++] = 0;
				}
			}
			// Formula bytes must come after the name and before the optional strings, matching the
			// header's length fields.
			if (name.method_2() != null)
			{
				Array.Copy(name.method_2(), 2, byte_0, offset, name.method_2().Length - 2);
				offset += name.method_2().Length - 2;
			}
			if (name.method_4() != null)
			{
				text = name.method_4();
				byte[] array2 = NumberParser.GetStoredBytes(text);
				byte_0[offset++] = (byte)((array2.Length == text.Length) ? 0u : 1u);
				Array.Copy(array2, 0, byte_0, offset, array2.Length);
				offset += array2.Length;
			}
			if (name.method_6() != null)
			{
				text = name.method_6();
				byte[] array3 = NumberParser.GetStoredBytes(text);
				byte_0[offset++] = (byte)((array3.Length == text.Length) ? 0u : 1u);
				Array.Copy(array3, 0, byte_0, offset, array3.Length);
				offset += array3.Length;
			}
			if (name.method_8() != null)
			{
				text = name.method_8();
				byte[] array4 = NumberParser.GetStoredBytes(text);
				byte_0[offset++] = (byte)((array4.Length == text.Length) ? 0u : 1u);
				Array.Copy(array4, 0, byte_0, offset, array4.Length);
				offset += array4.Length;
			}
			if (name.method_10() != null)
			{
				text = name.method_10();
				byte[] array5 = NumberParser.GetStoredBytes(text);
				byte_0[offset++] = (byte)((array5.Length == text.Length) ? 0u : 1u);
				Array.Copy(array5, 0, byte_0, offset, array5.Length);
				offset += array5.Length;
			}
		}
	}
}

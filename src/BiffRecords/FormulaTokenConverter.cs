using System;
using System.IO;
using System.Text;
using App.Formatting.Tokens;

namespace BiffRecords
{
	/// <summary>
	/// Turns the formula engine's tokens (the 97-2003 form) into the binary workbook's form: rows
	/// take 4 bytes in references and areas, strings are UTF-16 with a 2-byte length, and the
	/// jump hints of IF and CHOOSE (which only speed up calculation) are left out.
	/// </summary>
	internal class FormulaTokenConverter
	{
		/// <summary>
		/// An array formula's header as FormulaRecord writes it: the length of the tokens, the
		/// tokens in the binary form (none where they have no such form) and an empty extra data
		/// length.
		/// </summary>
		internal static FormulaInfo ToArrayFormula(FormulaInfo formula)
		{
			byte[] tokens = ToBinaryForm(formula.Formula) ?? new byte[0];
			byte[] data = new byte[8 + tokens.Length];
			Array.Copy(BitConverter.GetBytes(tokens.Length), 0, data, 0, 4);
			Array.Copy(tokens, 0, data, 4, tokens.Length);
			return new FormulaInfo(data, formula.CellArea, true);
		}

		/// <summary>
		/// The converted tokens, or null when they hold a token the binary form is not given for
		/// here (array constants, tables, sub-expressions, extended tokens).
		/// </summary>
		internal static byte[] ToBinaryForm(byte[] tokens)
		{
			if (tokens == null)
			{
				return null;
			}
			MemoryStream output = new MemoryStream();
			int i = 0;
			while (i < tokens.Length)
			{
				byte ptg = tokens[i];
				int code = (ptg >= 0x20) ? (ptg & 0x1F) | 0x20 : ptg;
				switch (code)
				{
				case 0x03:
				case 0x04:
				case 0x05:
				case 0x06:
				case 0x07:
				case 0x08:
				case 0x09:
				case 0x0A:
				case 0x0B:
				case 0x0C:
				case 0x0D:
				case 0x0E:
				case 0x0F:
				case 0x10:
				case 0x11:
				case 0x12:
				case 0x13:
				case 0x14:
				case 0x15:
				case 0x16:
					output.WriteByte(ptg);
					i += 1;
					break;
				case 0x1C:
				case 0x1D:
					output.Write(tokens, i, 2);
					i += 2;
					break;
				case 0x1E:
					output.Write(tokens, i, 3);
					i += 3;
					break;
				case 0x1F:
					output.Write(tokens, i, 9);
					i += 9;
					break;
				case 0x17:
				{
					int length = tokens[i + 1];
					bool wide = (tokens[i + 2] & 1) != 0;
					string text = wide ? Encoding.Unicode.GetString(tokens, i + 3, length * 2) : Encoding.GetEncoding(28591).GetString(tokens, i + 3, length);
					output.WriteByte(ptg);
					output.Write(BitConverter.GetBytes((ushort)length), 0, 2);
					byte[] chars = Encoding.Unicode.GetBytes(text);
					output.Write(chars, 0, chars.Length);
					i += 3 + (wide ? length * 2 : length);
					break;
				}
				case 0x19:
				{
					byte kind = tokens[i + 1];
					int size = 4;
					if ((kind & 0x04) != 0)
					{
						size += (BitConverter.ToUInt16(tokens, i + 2) + 1) * 2;
					}
					// IF, CHOOSE and GOTO hints hold byte offsets that no longer hold once the
					// tokens change size.
					if ((kind & (0x02 | 0x04 | 0x08)) == 0)
					{
						output.Write(tokens, i, size);
					}
					i += size;
					break;
				}
				case 0x21:
					output.Write(tokens, i, 3);
					i += 3;
					break;
				case 0x22:
					output.Write(tokens, i, 4);
					i += 4;
					break;
				case 0x23:
					output.Write(tokens, i, 5);
					i += 5;
					break;
				case 0x39:
					output.Write(tokens, i, 7);
					i += 7;
					break;
				case 0x24:
				case 0x2C:
					output.WriteByte(ptg);
					FormulaTokenConverter.WriteRow(output, tokens, i + 1, code == 0x2C);
					output.Write(tokens, i + 3, 2);
					i += 5;
					break;
				case 0x25:
				case 0x2D:
					output.WriteByte(ptg);
					FormulaTokenConverter.WriteRow(output, tokens, i + 1, code == 0x2D);
					FormulaTokenConverter.WriteRow(output, tokens, i + 3, code == 0x2D);
					output.Write(tokens, i + 5, 4);
					i += 9;
					break;
				case 0x2A:
					output.WriteByte(ptg);
					output.Write(new byte[6], 0, 6);
					i += 5;
					break;
				case 0x2B:
					output.WriteByte(ptg);
					output.Write(new byte[12], 0, 12);
					i += 9;
					break;
				case 0x3A:
					output.Write(tokens, i, 3);
					FormulaTokenConverter.WriteRow(output, tokens, i + 3, false);
					output.Write(tokens, i + 5, 2);
					i += 7;
					break;
				case 0x3B:
					output.Write(tokens, i, 3);
					FormulaTokenConverter.WriteRow(output, tokens, i + 3, false);
					FormulaTokenConverter.WriteRow(output, tokens, i + 5, false);
					output.Write(tokens, i + 7, 4);
					i += 11;
					break;
				case 0x3C:
					output.Write(tokens, i, 3);
					output.Write(new byte[6], 0, 6);
					i += 7;
					break;
				case 0x3D:
					output.Write(tokens, i, 3);
					output.Write(new byte[12], 0, 12);
					i += 11;
					break;
				default:
					return null;
				}
			}
			return output.ToArray();
		}

		/// <summary>
		/// Widens a 2-byte row to 4 bytes; a relative row offset keeps its sign.
		/// </summary>
		private static void WriteRow(MemoryStream output, byte[] tokens, int offset, bool signed)
		{
			int row = signed ? (int)BitConverter.ToInt16(tokens, offset) : (int)BitConverter.ToUInt16(tokens, offset);
			output.Write(BitConverter.GetBytes(row), 0, 4);
		}
	}
}

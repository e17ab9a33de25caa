using System;
using System.Collections;
using System.Globalization;
using System.Text;
using Aspose.Cells;
using App.Formatting.Tokens;

namespace Formulas
{
	/// <summary>
	/// Writes BIFF8 formula tokens back as A1-style text: each operand pushes its text on a stack,
	/// and each operator or function pops the texts it takes. Parentheses come only from tParen
	/// tokens, so the text keeps the parentheses it was written with.
	/// </summary>
	internal class FormulaTextWriter
	{
		private FormulaManager manager;

		private byte[] data;

		private int position;

		internal FormulaTextWriter(FormulaManager manager)
		{
			this.manager = manager;
		}

		/// <summary>
		/// Row and column are the cell the formula belongs to; tRefN and tAreaN tokens count from
		/// it. The text has no leading '='.
		/// </summary>
		internal string Write(byte[] tokens, int row, int column)
		{
			this.data = tokens;
			this.position = 0;
			Stack stack = new Stack();
			while (this.position < tokens.Length)
			{
				byte token = tokens[this.position];
				switch (token)
				{
				case 3:
				case 4:
				case 5:
				case 6:
				case 7:
				case 8:
				case 9:
				case 10:
				case 11:
				case 12:
				case 13:
				case 14:
				case 15:
				case 16:
				case 17:
				{
					string right = this.Pop(stack);
					string left = this.Pop(stack);
					stack.Push(left + FormulaTextWriter.Operators[token - 3] + right);
					this.position++;
					break;
				}
				case 18:
					stack.Push("+" + this.Pop(stack));
					this.position++;
					break;
				case 19:
					stack.Push("-" + this.Pop(stack));
					this.position++;
					break;
				case 20:
					stack.Push(this.Pop(stack) + "%");
					this.position++;
					break;
				case 21:
					stack.Push("(" + this.Pop(stack) + ")");
					this.position++;
					break;
				case 22:
					stack.Push("");
					this.position++;
					break;
				case 23:
				{
					int length = tokens[this.position + 1];
					this.position += 2;
					stack.Push("\"" + this.ReadCharacters(length).Replace("\"", "\"\"") + "\"");
					break;
				}
				case 25:
					this.WriteAttribute(stack);
					break;
				case 28:
					stack.Push(FormulaManager.GetErrorName(tokens[this.position + 1]));
					this.position += 2;
					break;
				case 29:
					stack.Push(tokens[this.position + 1] != 0 ? "TRUE" : "FALSE");
					this.position += 2;
					break;
				case 30:
					stack.Push(BitConverter.ToUInt16(tokens, this.position + 1).ToString(CultureInfo.InvariantCulture));
					this.position += 3;
					break;
				case 31:
					stack.Push(FormulaTextWriter.FormatNumber(BitConverter.ToDouble(tokens, this.position + 1)));
					this.position += 9;
					break;
				case 32:
				case 64:
				case 96:
					this.position += 8;
					stack.Push(this.ReadArray());
					break;
				case 33:
				case 65:
				case 97:
				{
					int id = BitConverter.ToUInt16(tokens, this.position + 1);
					FunctionInfo function = this.GetFunction(id);
					this.position += 3;
					stack.Push(this.Call(function.Name, stack, function.ParameterSpec().GetLeadingCount()));
					break;
				}
				case 34:
				case 66:
				case 98:
				{
					int count = tokens[this.position + 1] & 0x7F;
					int id = BitConverter.ToUInt16(tokens, this.position + 2) & 0x7FFF;
					this.position += 4;
					if (id == 255)
					{
						string text = this.Call("", stack, count - 1);
						stack.Push(this.Pop(stack) + text);
					}
					else
					{
						stack.Push(this.Call(this.GetFunction(id).Name, stack, count));
					}
					break;
				}
				case 35:
				case 67:
				case 99:
					stack.Push(this.manager.GetNameText(BitConverter.ToUInt16(tokens, this.position + 1) - 1));
					this.position += 5;
					break;
				case 36:
				case 68:
				case 100:
					stack.Push(this.CellText(BitConverter.ToUInt16(tokens, this.position + 1), BitConverter.ToUInt16(tokens, this.position + 3), 0, 0));
					this.position += 5;
					break;
				case 37:
				case 69:
				case 101:
					stack.Push(this.AreaText(this.position + 1, 0, 0));
					this.position += 9;
					break;
				case 44:
				case 76:
				case 108:
					stack.Push(this.CellText(BitConverter.ToUInt16(tokens, this.position + 1), BitConverter.ToUInt16(tokens, this.position + 3), row, column));
					this.position += 5;
					break;
				case 45:
				case 77:
				case 109:
					stack.Push(this.AreaText(this.position + 1, row, column));
					this.position += 9;
					break;
				case 42:
				case 74:
				case 106:
					stack.Push("#REF!");
					this.position += 5;
					break;
				case 43:
				case 75:
				case 107:
					stack.Push("#REF!");
					this.position += 9;
					break;
				case 57:
				case 89:
				case 121:
					stack.Push(this.SheetText(BitConverter.ToUInt16(tokens, this.position + 1)) + this.manager.GetNameText(BitConverter.ToUInt16(tokens, this.position + 3) - 1));
					this.position += 7;
					break;
				case 58:
				case 90:
				case 122:
					stack.Push(this.SheetText(BitConverter.ToUInt16(tokens, this.position + 1)) + this.CellText(BitConverter.ToUInt16(tokens, this.position + 3), BitConverter.ToUInt16(tokens, this.position + 5), 0, 0));
					this.position += 7;
					break;
				case 59:
				case 91:
				case 123:
					stack.Push(this.SheetText(BitConverter.ToUInt16(tokens, this.position + 1)) + this.AreaText(this.position + 3, 0, 0));
					this.position += 11;
					break;
				case 60:
				case 92:
				case 124:
					stack.Push(this.SheetText(BitConverter.ToUInt16(tokens, this.position + 1)) + "#REF!");
					this.position += 7;
					break;
				case 61:
				case 93:
				case 125:
					stack.Push(this.SheetText(BitConverter.ToUInt16(tokens, this.position + 1)) + "#REF!");
					this.position += 11;
					break;
				case 38:
				case 39:
				case 40:
				case 70:
				case 71:
				case 72:
				case 102:
				case 103:
				case 104:
					// A tMem token only announces the tokens of the reference that follow it.
					this.position += 7;
					break;
				case 41:
				case 46:
				case 47:
				case 73:
				case 78:
				case 79:
				case 105:
				case 110:
				case 111:
					this.position += 3;
					break;
				default:
					throw new CellsException(ExceptionType.Formula, "Invalid formula: unknown token " + token);
				}
			}
			if (stack.Count != 1)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula: " + stack.Count + " values left");
			}
			return (string)stack.Pop();
		}

		private static readonly string[] Operators = new string[] { "+", "-", "*", "/", "^", "&", "<", "<=", "=", ">=", ">", "<>", " ", ",", ":" };

		/// <summary>
		/// tAttr tokens change no text except tAttrSum, a SUM of one argument. tAttrChoose carries
		/// a jump table after it.
		/// </summary>
		private void WriteAttribute(Stack stack)
		{
			byte kind = this.data[this.position + 1];
			if ((kind & 4) != 0)
			{
				this.position += 4 + 2 * (BitConverter.ToUInt16(this.data, this.position + 2) + 1);
				return;
			}
			if ((kind & 16) != 0)
			{
				stack.Push("SUM(" + this.Pop(stack) + ")");
			}
			this.position += 4;
		}

		private FunctionInfo GetFunction(int id)
		{
			FunctionInfo function = FunctionInfo.GetByIndex(id);
			if (function == null)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula: unknown function with id[" + id + "]");
			}
			return function;
		}

		private string Call(string name, Stack stack, int count)
		{
			string[] arguments = new string[count];
			for (int i = count - 1; i >= 0; i--)
			{
				arguments[i] = this.Pop(stack);
			}
			return name + "(" + string.Join(",", arguments) + ")";
		}

		private string Pop(Stack stack)
		{
			if (stack.Count == 0)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula: missing operand");
			}
			return (string)stack.Pop();
		}

		private string ReadCharacters(int length)
		{
			bool wide = (this.data[this.position] & 1) != 0;
			this.position++;
			string text;
			if (wide)
			{
				text = Encoding.Unicode.GetString(this.data, this.position, length * 2);
				this.position += length * 2;
			}
			else
			{
				char[] chars = new char[length];
				for (int i = 0; i < length; i++)
				{
					chars[i] = (char)this.data[this.position + i];
				}
				text = new string(chars);
				this.position += length;
			}
			return text;
		}

		/// <summary>
		/// Reads the values that follow a tArray token, as FormulaTextParser writes them.
		/// </summary>
		private string ReadArray()
		{
			int columns = this.data[this.position] + 1;
			int rows = BitConverter.ToUInt16(this.data, this.position + 1) + 1;
			this.position += 3;
			StringBuilder builder = new StringBuilder("{");
			for (int r = 0; r < rows; r++)
			{
				if (r > 0)
				{
					builder.Append(';');
				}
				for (int c = 0; c < columns; c++)
				{
					if (c > 0)
					{
						builder.Append(',');
					}
					byte type = this.data[this.position++];
					switch (type)
					{
					case 1:
						builder.Append(FormulaTextWriter.FormatNumber(BitConverter.ToDouble(this.data, this.position)));
						this.position += 8;
						break;
					case 2:
					{
						int length = BitConverter.ToUInt16(this.data, this.position);
						this.position += 2;
						builder.Append('"').Append(this.ReadCharacters(length).Replace("\"", "\"\"")).Append('"');
						break;
					}
					case 4:
						builder.Append(this.data[this.position] != 0 ? "TRUE" : "FALSE");
						this.position += 8;
						break;
					case 16:
						builder.Append(FormulaManager.GetErrorName(this.data[this.position]));
						this.position += 8;
						break;
					default:
						this.position += 8;
						break;
					}
				}
			}
			return builder.Append('}').ToString();
		}

		private static string FormatNumber(double value)
		{
			return value.ToString("R", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The column word holds the column in its low 14 bits, bit 14 set for a relative column
		/// and bit 15 for a relative row. Relative parts of tRefN/tAreaN are offsets from the cell.
		/// </summary>
		private string CellText(int row, int columnWord, int baseRow, int baseColumn)
		{
			StringBuilder builder = new StringBuilder();
			this.AppendColumn(builder, columnWord, baseColumn);
			this.AppendRow(builder, row, columnWord, baseRow);
			return builder.ToString();
		}

		private string AreaText(int offset, int baseRow, int baseColumn)
		{
			int row1 = BitConverter.ToUInt16(this.data, offset);
			int row2 = BitConverter.ToUInt16(this.data, offset + 2);
			int column1 = BitConverter.ToUInt16(this.data, offset + 4);
			int column2 = BitConverter.ToUInt16(this.data, offset + 6);
			StringBuilder builder = new StringBuilder();
			if (row1 == 0 && row2 == 65535)
			{
				this.AppendColumn(builder, column1, baseColumn);
				builder.Append(':');
				this.AppendColumn(builder, column2, baseColumn);
				return builder.ToString();
			}
			if ((column1 & 0x3FFF) == 0 && (column2 & 0x3FFF) == 255)
			{
				this.AppendRow(builder, row1, column1, baseRow);
				builder.Append(':');
				this.AppendRow(builder, row2, column2, baseRow);
				return builder.ToString();
			}
			builder.Append(this.CellText(row1, column1, baseRow, baseColumn));
			builder.Append(':');
			builder.Append(this.CellText(row2, column2, baseRow, baseColumn));
			return builder.ToString();
		}

		private void AppendColumn(StringBuilder builder, int columnWord, int baseColumn)
		{
			int column = columnWord & 0xFF;
			if ((columnWord & 0x4000) == 0)
			{
				builder.Append('$');
			}
			else if (baseColumn != 0)
			{
				column = (column + baseColumn) & 0xFF;
			}
			builder.Append(CellsHelper.ColumnIndexToName(column));
		}

		private void AppendRow(StringBuilder builder, int row, int columnWord, int baseRow)
		{
			if ((columnWord & 0x8000) == 0)
			{
				builder.Append('$');
			}
			else if (baseRow != 0)
			{
				row = (row + baseRow) & 0xFFFF;
			}
			builder.Append(row + 1);
		}

		/// <summary>
		/// Sheet1!, Sheet1:Sheet3!, [1]Sheet1! for a sheet of a linked workbook (by its link
		/// number) or, when a name needs it, 'My Sheet'! with quotes doubled.
		/// </summary>
		private string SheetText(int externSheet)
		{
			CompositeKey key = this.manager.GetExternSheet(externSheet);
			if (key != null && key.Major != 0)
			{
				string[] names = this.manager.GetLinkSheetNames(key.Major);
				if (names == null || key.Minor >= names.Length)
				{
					return "#REF!";
				}
				string sheet = "[" + key.Major + "]" + names[key.Minor];
				return FormulaTextWriter.NeedsQuotes(names[key.Minor]) ? "'" + sheet.Replace("'", "''") + "'!" : sheet + "!";
			}
			if (key == null || key.Minor >= this.manager.SheetCount || key.Revision >= this.manager.SheetCount)
			{
				return "#REF!";
			}
			string name = this.manager.GetSheetName(key.Minor);
			bool quote = FormulaTextWriter.NeedsQuotes(name);
			if (key.Revision != key.Minor)
			{
				string last = this.manager.GetSheetName(key.Revision);
				quote = quote || FormulaTextWriter.NeedsQuotes(last);
				name = name + ":" + last;
			}
			if (quote)
			{
				return "'" + name.Replace("'", "''") + "'!";
			}
			return name + "!";
		}

		/// <summary>
		/// A name needs quotes unless it is letters, digits, '_' and '.', starts with neither a
		/// digit nor '.', and cannot be read as a cell address or as TRUE or FALSE.
		/// </summary>
		internal static bool NeedsQuotes(string name)
		{
			if (name.Length == 0 || char.IsDigit(name[0]) || name[0] == '.')
			{
				return true;
			}
			foreach (char c in name)
			{
				if (!char.IsLetterOrDigit(c) && c != '_' && c != '.')
				{
					return true;
				}
			}
			int letters = 0;
			while (letters < name.Length && char.IsLetter(name[letters]) && name[letters] < 128)
			{
				letters++;
			}
			if (letters > 0 && letters <= 3 && letters < name.Length)
			{
				bool digits = true;
				for (int i = letters; i < name.Length; i++)
				{
					digits &= char.IsDigit(name[i]);
				}
				if (digits)
				{
					return true;
				}
			}
			string upper = name.ToUpperInvariant();
			return upper == "TRUE" || upper == "FALSE" || (upper.Length > 1 && (upper[0] == 'R' || upper[0] == 'C') && FormulaTextWriter.IsR1C1(upper));
		}

		private static bool IsR1C1(string name)
		{
			foreach (char c in name)
			{
				if (c != 'R' && c != 'C' && !char.IsDigit(c))
				{
					return false;
				}
			}
			return true;
		}
	}
}

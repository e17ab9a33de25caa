using System;
using System.Text;
using App.Formatting.Tokens;
using Aspose.Cells;

namespace Formulas
{
	/// <summary>
	/// Reads the BIFF8 tokens FormulaTextParser writes, for the stack evaluators: each read
	/// leaves Position at the next token. Areas come back as AreaToken, array constants as rows
	/// of values, strings as text; tRefErr and tAreaErr tokens give #REF!.
	/// </summary>
	internal class FormulaTokenReader : TokenReader
	{
		/// <summary>
		/// A negative end reads to the end of the data.
		/// </summary>
		public override void SetTokens(byte[] data, int start, int end)
		{
			this.Tokens = data;
			this.StartIndex = start;
			this.Position = start;
			this.End = (end < 0 || data == null) ? (data == null ? 0 : data.Length) : end;
		}

		/// <summary>
		/// tExp and tTbl give the cell they point at; tRefN and tAreaN count their relative parts
		/// from the context's cell; tRef3d and tArea3d take the sheets of their sheet reference.
		/// </summary>
		public override AreaToken ReadArea(CalcContext2 context)
		{
			byte[] data = this.Tokens;
			int position = this.Position;
			byte token = data[position];
			this.Position += FormulaManager.GetTokenLength(data, position);
			if (token == 1 || token == 2)
			{
				int row = BitConverter.ToUInt16(data, position + 1);
				int column = BitConverter.ToUInt16(data, position + 3);
				return new AreaToken((CompositeKey)null, row, column, row, column);
			}
			CompositeKey key = null;
			int offset = position + 1;
			int kind = token & 0x1F;
			if (kind == 26 || kind == 27)
			{
				key = context.Worksheets.Formula.GetExternSheet(BitConverter.ToUInt16(data, offset));
				offset += 2;
			}
			int row1, row2, column1, column2;
			if (kind == 4 || kind == 12 || kind == 26)
			{
				row1 = row2 = BitConverter.ToUInt16(data, offset);
				column1 = column2 = BitConverter.ToUInt16(data, offset + 2);
			}
			else
			{
				row1 = BitConverter.ToUInt16(data, offset);
				row2 = BitConverter.ToUInt16(data, offset + 2);
				column1 = BitConverter.ToUInt16(data, offset + 4);
				column2 = BitConverter.ToUInt16(data, offset + 6);
			}
			bool relative = kind == 12 || kind == 13;
			AreaToken area = new AreaToken(key, FormulaTokenReader.Row(row1, column1, relative, context), FormulaTokenReader.Column(column1, relative, context), FormulaTokenReader.Row(row2, column2, relative, context), FormulaTokenReader.Column(column2, relative, context));
			area.SetRowAbsolute((column1 & 0x8000) == 0 && (column2 & 0x8000) == 0);
			area.SetColumnAbsolute((column1 & 0x4000) == 0 && (column2 & 0x4000) == 0);
			return area;
		}

		private static int Row(int row, int columnWord, bool relative, CalcContext2 context)
		{
			if (relative && (columnWord & 0x8000) != 0)
			{
				return (row + context.Row) & 0xFFFF;
			}
			return row;
		}

		private static int Column(int columnWord, bool relative, CalcContext2 context)
		{
			int column = columnWord & 0x3FFF;
			if (relative && (columnWord & 0x4000) != 0)
			{
				return (column + context.Column) & 0xFF;
			}
			return column;
		}

		/// <summary>
		/// The values after a tArray token, row by row: numbers, text, TRUE/FALSE and errors.
		/// </summary>
		public override IExpression[][] ReadArrayConstant()
		{
			byte[] data = this.Tokens;
			int position = this.Position + 8;
			int columns = data[position] + 1;
			int rows = BitConverter.ToUInt16(data, position + 1) + 1;
			position += 3;
			IExpression[][] values = new IExpression[rows][];
			for (int r = 0; r < rows; r++)
			{
				values[r] = new IExpression[columns];
				for (int c = 0; c < columns; c++)
				{
					byte type = data[position++];
					switch (type)
					{
					case 1:
						values[r][c] = new NumberValue(BitConverter.ToDouble(data, position));
						position += 8;
						break;
					case 2:
					{
						int length = BitConverter.ToUInt16(data, position);
						values[r][c] = new ResultKind(FormulaTokenReader.ReadText(data, position + 2, length));
						position += 3 + ((data[position + 2] & 1) != 0 ? length * 2 : length);
						break;
					}
					case 4:
						values[r][c] = data[position] != 0 ? TrueValue.Instance : FalseValue.Instance;
						position += 8;
						break;
					case 16:
						values[r][c] = ErrorResult.FromCode(data[position]);
						position += 8;
						break;
					default:
						values[r][c] = null;
						position += 8;
						break;
					}
				}
			}
			this.Position = position;
			return values;
		}

		public override string ReadString()
		{
			int length = this.Tokens[this.Position + 1];
			string text = FormulaTokenReader.ReadText(this.Tokens, this.Position + 2, length);
			this.Position += FormulaManager.GetTokenLength(this.Tokens, this.Position);
			return text;
		}

		/// <summary>
		/// tRefErr, tAreaErr and their 3-D forms stand for a reference that was deleted.
		/// </summary>
		public override ErrorResult ReadReferenceError(CalcContext2 context)
		{
			this.Position += FormulaManager.GetTokenLength(this.Tokens, this.Position);
			return ErrorResult.FromCode(23);
		}

		/// <summary>
		/// Skips the tokens whose length the base does not know: tExp, tTbl, tStr, tArray and the
		/// references.
		/// </summary>
		public override bool SkipToken()
		{
			switch (this.Tokens[this.Position])
			{
			case 1:
			case 2:
			case 23:
				this.Position += FormulaManager.GetTokenLength(this.Tokens, this.Position);
				return true;
			}
			if (this.Tokens[this.Position] >= 32)
			{
				switch (this.Tokens[this.Position] & 0x1F)
				{
				case 0:
				case 4:
				case 5:
				case 10:
				case 11:
				case 12:
				case 13:
				case 26:
				case 27:
				case 28:
				case 29:
					this.Position += FormulaManager.GetTokenLength(this.Tokens, this.Position);
					return true;
				}
			}
			return base.SkipToken();
		}

		/// <summary>
		/// BIFF8 text: a flags byte, bit 0 set for UTF-16, then the characters.
		/// </summary>
		private static string ReadText(byte[] data, int offset, int length)
		{
			if ((data[offset] & 1) != 0)
			{
				return Encoding.Unicode.GetString(data, offset + 1, length * 2);
			}
			char[] chars = new char[length];
			for (int i = 0; i < length; i++)
			{
				chars[i] = (char)data[offset + 1 + i];
			}
			return new string(chars);
		}
	}
}

using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using Aspose.Cells;
using App.Calculation;

namespace Formulas
{
	/// <summary>
	/// Turns formula text in A1 style into BIFF8 tokens, in the order the stack evaluators read
	/// them: operands first, then the operator or function that takes them. Operator precedence is
	/// the spreadsheet one: reference operators (range, intersection, union), then unary minus
	/// and plus, percent, power, multiply and divide, add and subtract, concatenation, and
	/// comparisons last. An array constant's values follow its tArray token directly.
	/// </summary>
	internal class FormulaTextParser
	{
		private const int MaxRow = 65535;

		private const int MaxColumn = 255;

		private FormulaManager manager;

		private int sheetIndex;

		private string text;

		private int position;

		private MemoryStream output;

		private long lastOperand;

		private long lastOperandEnd;

		/// <summary>
		/// Where each token with a class (name, reference, area, function) starts, in writing
		/// order: those of an argument a function takes as an array take the array class.
		/// </summary>
		private ArrayList operands = new ArrayList();

		internal FormulaTextParser(FormulaManager manager, int sheetIndex)
		{
			this.manager = manager;
			this.sheetIndex = sheetIndex;
		}

		/// <summary>
		/// Parses text with or without its leading '='. Anything that is not a whole formula throws
		/// a CellsException of type Formula.
		/// </summary>
		internal byte[] Parse(string formula)
		{
			this.text = formula;
			this.position = 0;
			this.output = new MemoryStream();
			this.operands.Clear();
			this.SkipSpaces();
			if (this.Peek() == '=')
			{
				this.position++;
			}
			this.SkipSpaces();
			if (this.AtEnd())
			{
				this.Fail("empty formula");
			}
			this.ParseComparison(false);
			this.SkipSpaces();
			if (!this.AtEnd())
			{
				this.Fail("unexpected '" + this.Peek() + "'");
			}
			return this.output.ToArray();
		}

		private void ParseComparison(bool union)
		{
			this.ParseConcat(union);
			while (true)
			{
				this.SkipSpaces();
				byte token;
				char c = this.Peek();
				if (c == '=')
				{
					token = 11;
					this.position++;
				}
				else if (c == '<')
				{
					this.position++;
					if (this.Peek() == '=')
					{
						token = 10;
						this.position++;
					}
					else if (this.Peek() == '>')
					{
						token = 14;
						this.position++;
					}
					else
					{
						token = 9;
					}
				}
				else if (c == '>')
				{
					this.position++;
					if (this.Peek() == '=')
					{
						token = 12;
						this.position++;
					}
					else
					{
						token = 13;
					}
				}
				else
				{
					return;
				}
				this.ParseConcat(union);
				this.output.WriteByte(token);
			}
		}

		private void ParseConcat(bool union)
		{
			this.ParseAdditive(union);
			while (this.SkipSpaces() && this.Peek() == '&')
			{
				this.position++;
				this.ParseAdditive(union);
				this.output.WriteByte(8);
			}
		}

		private void ParseAdditive(bool union)
		{
			this.ParseMultiplicative(union);
			while (this.SkipSpaces() && (this.Peek() == '+' || this.Peek() == '-'))
			{
				byte token = (byte)(this.Peek() == '+' ? 3 : 4);
				this.position++;
				this.ParseMultiplicative(union);
				this.output.WriteByte(token);
			}
		}

		private void ParseMultiplicative(bool union)
		{
			this.ParsePower(union);
			while (this.SkipSpaces() && (this.Peek() == '*' || this.Peek() == '/'))
			{
				byte token = (byte)(this.Peek() == '*' ? 5 : 6);
				this.position++;
				this.ParsePower(union);
				this.output.WriteByte(token);
			}
		}

		private void ParsePower(bool union)
		{
			this.ParsePercent(union);
			while (this.SkipSpaces() && this.Peek() == '^')
			{
				this.position++;
				this.ParsePercent(union);
				this.output.WriteByte(7);
			}
		}

		private void ParsePercent(bool union)
		{
			this.ParseUnary(union);
			while (this.SkipSpaces() && this.Peek() == '%')
			{
				this.position++;
				this.output.WriteByte(20);
			}
		}

		/// <summary>
		/// Unary minus binds tighter than power, so -A1^2 squares the negated value.
		/// </summary>
		private void ParseUnary(bool union)
		{
			this.SkipSpaces();
			char c = this.Peek();
			if (c == '-' || c == '+')
			{
				this.position++;
				this.ParseUnary(union);
				this.output.WriteByte((byte)(c == '-' ? 19 : 18));
				return;
			}
			this.ParseUnion(union);
		}

		/// <summary>
		/// A comma joins references only inside parentheses that are not a function's; in an
		/// argument list it separates the arguments.
		/// </summary>
		private void ParseUnion(bool union)
		{
			long operandStart = this.output.Position;
			this.ParseIntersection();
			if (!union)
			{
				return;
			}
			while (this.SkipSpaces() && this.Peek() == ',')
			{
				this.SetReferenceOperand(operandStart);
				this.position++;
				operandStart = this.output.Position;
				this.ParseIntersection();
				this.SetReferenceOperand(operandStart);
				this.output.WriteByte(16);
			}
		}

		/// <summary>
		/// Spaces between two references are the intersection operator.
		/// </summary>
		private void ParseIntersection()
		{
			long operandStart = this.output.Position;
			this.ParseRange();
			while (true)
			{
				int start = this.position;
				this.SkipSpaces();
				if (this.position == 0 || this.text[this.position - 1] != ' ' || !this.StartsOperand())
				{
					this.position = start;
					return;
				}
				this.SetReferenceOperand(operandStart);
				operandStart = this.output.Position;
				this.ParseRange();
				this.SetReferenceOperand(operandStart);
				this.output.WriteByte(15);
			}
		}

		/// <summary>
		/// An operand of the union or intersection operator that is a single reference, name or
		/// reference-giving function takes the reference class.
		/// </summary>
		private void SetReferenceOperand(long start)
		{
			if (this.lastOperand >= start && this.lastOperandEnd == this.output.Position)
			{
				this.SetClass(this.lastOperand, ArgumentKind.Reference);
			}
		}

		private void ParseRange()
		{
			this.ParsePrimary();
			while (this.SkipSpaces() && this.Peek() == ':')
			{
				this.position++;
				this.ParsePrimary();
				this.output.WriteByte(17);
			}
		}

		private bool StartsOperand()
		{
			char c = this.Peek();
			return c == '(' || c == '\'' || c == '$' || char.IsLetterOrDigit(c) || c == '_' || c == '\\';
		}

		private void ParsePrimary()
		{
			this.SkipSpaces();
			if (this.AtEnd())
			{
				this.Fail("operand expected at end of formula");
			}
			char c = this.Peek();
			if (c == '(')
			{
				this.position++;
				this.ParseComparison(true);
				this.Expect(')');
				this.output.WriteByte(21);
				return;
			}
			if (c == '"')
			{
				this.WriteString(this.ReadString());
				return;
			}
			if (c == '{')
			{
				this.ParseArray();
				return;
			}
			if (c == '#')
			{
				this.output.WriteByte(28);
				this.output.WriteByte(this.ReadError());
				return;
			}
			if (char.IsDigit(c) || c == '.')
			{
				if (this.TryWholeRows(-1))
				{
					return;
				}
				this.WriteNumber(this.ReadNumber());
				return;
			}
			if (c == '\'')
			{
				this.ParseSheetOperand(this.ReadQuotedSheets());
				return;
			}
			if (c == '[')
			{
				int start = this.position;
				int close = this.text.IndexOf(']', start);
				this.position = close < 0 ? this.text.Length : close + 1;
				string name = this.text.Substring(start, this.position - start) + this.ReadWord();
				this.Expect('!');
				this.ParseSheetOperand(this.ReadExternalSheet(name, start));
				return;
			}
			if (char.IsLetter(c) || c == '_' || c == '\\' || c == '$')
			{
				this.ParseWord();
				return;
			}
			this.Fail("unexpected '" + c + "'");
		}

		/// <summary>
		/// A word is a reference, a sheet name before '!', a function before '(', TRUE or FALSE,
		/// or else a defined name.
		/// </summary>
		private void ParseWord()
		{
			int start = this.position;
			string word = this.ReadWord();
			if (this.Peek() == '!')
			{
				this.position++;
				int sheet = this.manager.GetSheetIndex(word);
				this.ParseSheetOperand(new int[] { sheet, sheet, start });
				return;
			}
			if (this.Peek() == ':' && this.IsSheetRange(word))
			{
				return;
			}
			if (this.Peek() == '(' && word.IndexOf('$') < 0)
			{
				this.position++;
				this.ParseFunction(word);
				return;
			}
			this.position = start;
			if (this.TryReference(-1))
			{
				return;
			}
			this.position = start + word.Length;
			string upper = word.ToUpperInvariant();
			if (upper == "TRUE" || upper == "FALSE")
			{
				this.output.WriteByte(29);
				this.output.WriteByte((byte)(upper == "TRUE" ? 1 : 0));
				return;
			}
			if (word.IndexOf('$') >= 0)
			{
				this.Fail("invalid reference " + word);
			}
			this.WriteName(word);
		}

		/// <summary>
		/// Sheet1:Sheet3!A1 names a block of sheets; a plain Sheet1:... is left to the range
		/// operator.
		/// </summary>
		private bool IsSheetRange(string first)
		{
			int start = this.position;
			this.position++;
			if (this.Peek() == '\'' || !(char.IsLetter(this.Peek()) || this.Peek() == '_'))
			{
				this.position = start;
				return false;
			}
			string last = this.ReadWord();
			if (this.Peek() != '!')
			{
				this.position = start;
				return false;
			}
			this.position++;
			this.ParseSheetOperand(new int[] { this.manager.GetSheetIndex(first), this.manager.GetSheetIndex(last), start });
			return true;
		}

		/// <summary>
		/// Reads 'Sheet name'! or 'First:Last'!, with a doubled quote standing for one.
		/// </summary>
		private int[] ReadQuotedSheets()
		{
			int start = this.position;
			this.position++;
			StringBuilder builder = new StringBuilder();
			while (true)
			{
				if (this.AtEnd())
				{
					this.Fail("missing closing quote");
				}
				char c = this.text[this.position++];
				if (c == '\'')
				{
					if (this.Peek() == '\'')
					{
						builder.Append('\'');
						this.position++;
						continue;
					}
					break;
				}
				builder.Append(c);
			}
			this.Expect('!');
			string name = builder.ToString();
			int first = this.manager.GetSheetIndex(name);
			if (first < 0 && name.StartsWith("["))
			{
				return this.ReadExternalSheet(name, start);
			}
			int last = first;
			int colon = name.IndexOf(':');
			if (first < 0 && colon > 0)
			{
				first = this.manager.GetSheetIndex(name.Substring(0, colon));
				last = this.manager.GetSheetIndex(name.Substring(colon + 1));
			}
			return new int[] { first, last, start };
		}

		private void ParseSheetOperand(int[] sheets)
		{
			if (sheets[0] < 0 || sheets[1] < 0)
			{
				this.Fail("unknown sheet in " + this.text.Substring(sheets[2], this.position - sheets[2]));
			}
			int externSheet = sheets.Length > 3 ? sheets[3] : this.manager.GetExternSheetIndex(sheets[0], sheets[1]);
			if (!this.TryReference(externSheet))
			{
				this.Fail("reference expected after sheet name");
			}
		}

		/// <summary>
		/// The sheet of [1]Sheet1 or [Book2.xlsx]Sheet1, a sheet of a linked workbook named by its
		/// link number or file name, in ReadQuotedSheets' form with the sheet reference to it as a
		/// fourth entry; the entries are -1 when no link holds that sheet.
		/// </summary>
		private int[] ReadExternalSheet(string name, int start)
		{
			int close = name.IndexOf(']');
			int externSheet = close < 0 ? -1 : this.manager.GetExternSheetIndex(name.Substring(1, close - 1), name.Substring(close + 1));
			return new int[] { externSheet, externSheet, start, externSheet };
		}

		/// <summary>
		/// Reads a cell (A1), an area (A1:B2), whole columns (A:B) or whole rows (1:2), each with
		/// optional '$' marks, and writes tRef/tArea, or tRef3d/tArea3d when a sheet was named.
		/// </summary>
		private bool TryReference(int externSheet)
		{
			int start = this.position;
			int row1, column1, row2, column2;
			bool rowAbsolute1, columnAbsolute1, rowAbsolute2, columnAbsolute2;
			if (this.ReadCell(out row1, out column1, out rowAbsolute1, out columnAbsolute1))
			{
				int afterFirst = this.position;
				if (this.Peek() == ':')
				{
					this.position++;
					if (this.ReadCell(out row2, out column2, out rowAbsolute2, out columnAbsolute2))
					{
						this.WriteArea(externSheet, row1, row2, column1, column2, rowAbsolute1, rowAbsolute2, columnAbsolute1, columnAbsolute2);
						return true;
					}
				}
				this.position = afterFirst;
				this.WriteRef(externSheet, row1, column1, rowAbsolute1, columnAbsolute1);
				return true;
			}
			this.position = start;
			if (this.ReadColumn(out column1, out columnAbsolute1) && this.Peek() == ':')
			{
				this.position++;
				if (this.ReadColumn(out column2, out columnAbsolute2) && !this.IsWordChar(this.Peek()))
				{
					this.WriteArea(externSheet, 0, MaxRow, column1, column2, true, true, columnAbsolute1, columnAbsolute2);
					return true;
				}
			}
			this.position = start;
			return this.TryWholeRows(externSheet);
		}

		private bool TryWholeRows(int externSheet)
		{
			int start = this.position;
			int row1, row2;
			bool rowAbsolute1, rowAbsolute2;
			if (this.ReadRow(out row1, out rowAbsolute1) && this.Peek() == ':')
			{
				this.position++;
				if (this.ReadRow(out row2, out rowAbsolute2) && !this.IsWordChar(this.Peek()))
				{
					this.WriteArea(externSheet, row1, row2, 0, MaxColumn, rowAbsolute1, rowAbsolute2, true, true);
					return true;
				}
			}
			this.position = start;
			return false;
		}

		private bool ReadCell(out int row, out int column, out bool rowAbsolute, out bool columnAbsolute)
		{
			row = 0;
			rowAbsolute = false;
			int start = this.position;
			if (!this.ReadColumn(out column, out columnAbsolute) || !this.ReadRow(out row, out rowAbsolute) || this.IsWordChar(this.Peek()) || this.Peek() == '(')
			{
				this.position = start;
				return false;
			}
			return true;
		}

		/// <summary>
		/// One to three letters, A to IV: the BIFF8 token keeps at most 256 columns.
		/// </summary>
		private bool ReadColumn(out int column, out bool absolute)
		{
			column = -1;
			int start = this.position;
			absolute = this.Peek() == '$';
			if (absolute)
			{
				this.position++;
			}
			int letters = 0;
			int value = 0;
			while (letters < 4 && this.Peek() < 128 && char.IsLetter(this.Peek()))
			{
				value = value * 26 + (char.ToUpperInvariant(this.Peek()) - 'A' + 1);
				this.position++;
				letters++;
			}
			if (letters == 0 || letters > 3 || value - 1 > MaxColumn)
			{
				this.position = start;
				return false;
			}
			column = value - 1;
			return true;
		}

		private bool ReadRow(out int row, out bool absolute)
		{
			row = -1;
			int start = this.position;
			absolute = this.Peek() == '$';
			if (absolute)
			{
				this.position++;
			}
			long value = 0;
			int digits = 0;
			while (char.IsDigit(this.Peek()) && digits < 8)
			{
				value = value * 10 + (this.Peek() - '0');
				this.position++;
				digits++;
			}
			if (digits == 0 || value < 1 || value - 1 > MaxRow || this.Peek() == '.')
			{
				this.position = start;
				return false;
			}
			row = (int)value - 1;
			return true;
		}

		/// <summary>
		/// Functions FunctionInfo knows are written as tFunc when their argument count is fixed and
		/// tFuncVar otherwise. Any other name is kept as a name, called through tFuncVar with
		/// function number 255, so the evaluators can answer #NAME? for it.
		/// </summary>
		private void ParseFunction(string name)
		{
			FunctionInfo function = FunctionInfo.FindByName(name);
			if (function != null && function.Index == FunctionId.None)
			{
				function = null;
			}
			if (function == null)
			{
				this.WriteName(name);
			}
			int count = 0;
			this.SkipSpaces();
			if (this.Peek() == ')')
			{
				this.position++;
			}
			else
			{
				while (true)
				{
					this.SkipSpaces();
					if (this.Peek() == ',' || this.Peek() == ')')
					{
						this.output.WriteByte(22);
					}
					else
					{
						long argumentStart = this.output.Position;
						this.ParseComparison(false);
						this.SkipSpaces();
						if (function != null && this.lastOperand >= argumentStart && this.lastOperandEnd == this.output.Position)
						{
							this.SetClass(this.lastOperand, function.ParameterSpec().GetOddKind(count));
						}
						if (function != null && function.ParameterSpec().GetOddKind(count) == ArgumentKind.Array)
						{
							this.SetArrayClass(argumentStart);
						}
					}
					count++;
					if (this.AtEnd())
					{
						this.Fail("missing ')' after arguments of " + name);
					}
					char c = this.text[this.position++];
					if (c == ')')
					{
						break;
					}
					if (c != ',')
					{
						this.Fail("unexpected '" + c + "' in arguments of " + name);
					}
				}
			}
			this.lastOperand = -1;
			this.operands.Add(this.output.Position);
			if (function == null)
			{
				this.output.WriteByte(66);
				this.output.WriteByte((byte)(count + 1));
				this.WriteUInt16(255);
				return;
			}
			IParameterCounts counts = function.ParameterSpec();
			if (count < counts.GetLeadingCount() || count > Math.Max(counts.GetLeadingCount(), counts.GetTrailingCount()))
			{
				this.Fail("wrong number of arguments for " + function.Name + ": " + count);
			}
			if (counts.GetLeadingKind() == ArgumentKind.Reference)
			{
				this.lastOperand = this.output.Position;
			}
			if (counts.IsSymmetric())
			{
				this.output.WriteByte(65);
				this.WriteUInt16((int)function.Index);
				this.lastOperandEnd = this.output.Position;
				return;
			}
			this.output.WriteByte(66);
			this.output.WriteByte((byte)count);
			this.WriteUInt16((int)function.Index);
			this.lastOperandEnd = this.output.Position;
		}

		/// <summary>
		/// {1,2;3,4}: commas part columns, semicolons part rows, and every row must be as long as
		/// the first. The values follow the 8-byte tArray token: columns - 1 as a byte, rows - 1
		/// as a 16-bit number, then each value row by row with its BIFF8 type byte.
		/// </summary>
		private void ParseArray()
		{
			this.position++;
			ArrayList rows = new ArrayList();
			ArrayList row = new ArrayList();
			while (true)
			{
				this.SkipSpaces();
				row.Add(this.ReadArrayValue());
				this.SkipSpaces();
				char c = this.AtEnd() ? '\0' : this.text[this.position++];
				if (c == ',')
				{
					continue;
				}
				rows.Add(row);
				if (c == '}')
				{
					break;
				}
				if (c != ';')
				{
					this.Fail("array constant not closed");
				}
				row = new ArrayList();
			}
			int columns = ((ArrayList)rows[0]).Count;
			foreach (ArrayList values in rows)
			{
				if (values.Count != columns)
				{
					this.Fail("array constant rows differ in length");
				}
			}
			if (columns > 256 || rows.Count > 65536)
			{
				this.Fail("array constant too large");
			}
			this.output.WriteByte(64);
			this.output.Write(new byte[7], 0, 7);
			this.output.WriteByte((byte)(columns - 1));
			this.WriteUInt16(rows.Count - 1);
			foreach (ArrayList values in rows)
			{
				foreach (object value in values)
				{
					this.WriteArrayValue(value);
				}
			}
		}

		private object ReadArrayValue()
		{
			char c = this.Peek();
			if (c == '"')
			{
				return this.ReadString();
			}
			if (c == '#')
			{
				return new ErrorCode(this.ReadError());
			}
			if (c == '-' || c == '+')
			{
				this.position++;
				this.SkipSpaces();
				double number = this.ReadNumber();
				return c == '-' ? -number : number;
			}
			if (char.IsDigit(c) || c == '.')
			{
				return this.ReadNumber();
			}
			if (char.IsLetter(c))
			{
				string word = this.ReadWord().ToUpperInvariant();
				if (word == "TRUE")
				{
					return true;
				}
				if (word == "FALSE")
				{
					return false;
				}
			}
			this.Fail("invalid value in array constant");
			return null;
		}

		private void WriteArrayValue(object value)
		{
			if (value is double)
			{
				this.output.WriteByte(1);
				this.output.Write(BitConverter.GetBytes((double)value), 0, 8);
			}
			else if (value is string)
			{
				string s = (string)value;
				this.output.WriteByte(2);
				this.WriteUInt16(s.Length);
				this.WriteCharacters(s);
			}
			else if (value is bool)
			{
				this.output.WriteByte(4);
				this.output.WriteByte((byte)((bool)value ? 1 : 0));
				this.output.Write(new byte[7], 0, 7);
			}
			else
			{
				this.output.WriteByte(16);
				this.output.WriteByte(((ErrorCode)value).Code);
				this.output.Write(new byte[7], 0, 7);
			}
		}

		private string ReadWord()
		{
			int start = this.position;
			while (this.IsWordChar(this.Peek()) || this.Peek() == '$')
			{
				this.position++;
			}
			return this.text.Substring(start, this.position - start);
		}

		private bool IsWordChar(char c)
		{
			return char.IsLetterOrDigit(c) || c == '_' || c == '.' || c == '\\' || c == '?';
		}

		private string ReadString()
		{
			this.position++;
			StringBuilder builder = new StringBuilder();
			while (true)
			{
				if (this.AtEnd())
				{
					this.Fail("missing closing '\"'");
				}
				char c = this.text[this.position++];
				if (c == '"')
				{
					if (this.Peek() != '"')
					{
						break;
					}
					this.position++;
				}
				builder.Append(c);
			}
			if (builder.Length > 255)
			{
				this.Fail("text longer than 255 characters");
			}
			return builder.ToString();
		}

		private double ReadNumber()
		{
			int start = this.position;
			while (char.IsDigit(this.Peek()))
			{
				this.position++;
			}
			if (this.Peek() == '.')
			{
				this.position++;
				while (char.IsDigit(this.Peek()))
				{
					this.position++;
				}
			}
			if (this.Peek() == 'E' || this.Peek() == 'e')
			{
				int mark = this.position;
				this.position++;
				if (this.Peek() == '+' || this.Peek() == '-')
				{
					this.position++;
				}
				if (!char.IsDigit(this.Peek()))
				{
					this.position = mark;
				}
				while (char.IsDigit(this.Peek()))
				{
					this.position++;
				}
			}
			double value;
			if (!double.TryParse(this.text.Substring(start, this.position - start), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
			{
				this.Fail("invalid number");
			}
			return value;
		}

		private byte ReadError()
		{
			foreach (string name in FormulaManager.ErrorNames)
			{
				if (string.Compare(this.text, this.position, name, 0, name.Length, StringComparison.OrdinalIgnoreCase) == 0)
				{
					this.position += name.Length;
					return FormulaManager.GetErrorCode(name);
				}
			}
			this.Fail("unknown error value");
			return 0;
		}

		private void WriteNumber(double value)
		{
			if (value >= 0 && value <= 65535 && value == Math.Floor(value))
			{
				this.output.WriteByte(30);
				this.WriteUInt16((int)value);
				return;
			}
			this.output.WriteByte(31);
			this.output.Write(BitConverter.GetBytes(value), 0, 8);
		}

		private void WriteString(string value)
		{
			this.output.WriteByte(23);
			this.output.WriteByte((byte)value.Length);
			this.WriteCharacters(value);
		}

		/// <summary>
		/// BIFF8 text: a flags byte, 0 for one byte per character when every character fits, else
		/// 1 and UTF-16.
		/// </summary>
		private void WriteCharacters(string value)
		{
			bool wide = false;
			foreach (char c in value)
			{
				if (c > 255)
				{
					wide = true;
					break;
				}
			}
			this.output.WriteByte((byte)(wide ? 1 : 0));
			foreach (char c in value)
			{
				this.output.WriteByte((byte)c);
				if (wide)
				{
					this.output.WriteByte((byte)(c >> 8));
				}
			}
		}

		/// <summary>
		/// An argument that is a single reference, name or reference-giving function takes the
		/// class its parameter asks for: 0x20 reference, 0x40 value, 0x60 array.
		/// </summary>
		private void SetClass(long offset, ArgumentKind kind)
		{
			byte[] buffer = this.output.GetBuffer();
			int classBits = kind == ArgumentKind.Reference ? 32 : (kind == ArgumentKind.Array ? 96 : 64);
			buffer[offset] = (byte)((buffer[offset] & 0x9F) | classBits);
		}

		/// <summary>
		/// The tokens of a value class written from start on take the array class, so that the
		/// operators and functions of the argument are calculated over whole ranges.
		/// </summary>
		private void SetArrayClass(long start)
		{
			byte[] buffer = this.output.GetBuffer();
			foreach (long offset in this.operands)
			{
				if (offset >= start && (buffer[offset] & 0x60) == 64)
				{
					this.SetClass(offset, ArgumentKind.Array);
				}
			}
		}

		private void WriteName(string name)
		{
			this.operands.Add(this.output.Position);
			this.lastOperand = this.output.Position;
			this.output.WriteByte(67);
			this.WriteUInt16(this.manager.GetNameIndex(this.sheetIndex, name) + 1);
			this.WriteUInt16(0);
			this.lastOperandEnd = this.output.Position;
		}

		private void WriteRef(int externSheet, int row, int column, bool rowAbsolute, bool columnAbsolute)
		{
			this.lastOperand = this.output.Position;
			this.operands.Add(this.lastOperand);
			this.output.WriteByte((byte)(externSheet < 0 ? 68 : 90));
			if (externSheet >= 0)
			{
				this.WriteUInt16(externSheet);
			}
			this.WriteUInt16(row);
			this.WriteUInt16(FormulaManager.PackColumn(column, rowAbsolute, columnAbsolute));
			this.lastOperandEnd = this.output.Position;
		}

		private void WriteArea(int externSheet, int row1, int row2, int column1, int column2, bool rowAbsolute1, bool rowAbsolute2, bool columnAbsolute1, bool columnAbsolute2)
		{
			this.lastOperand = this.output.Position;
			this.operands.Add(this.lastOperand);
			this.output.WriteByte((byte)(externSheet < 0 ? 69 : 91));
			if (externSheet >= 0)
			{
				this.WriteUInt16(externSheet);
			}
			this.WriteUInt16(row1);
			this.WriteUInt16(row2);
			this.WriteUInt16(FormulaManager.PackColumn(column1, rowAbsolute1, columnAbsolute1));
			this.WriteUInt16(FormulaManager.PackColumn(column2, rowAbsolute2, columnAbsolute2));
			this.lastOperandEnd = this.output.Position;
		}

		private void WriteUInt16(int value)
		{
			this.output.WriteByte((byte)value);
			this.output.WriteByte((byte)(value >> 8));
		}

		private char Peek()
		{
			return this.position < this.text.Length ? this.text[this.position] : '\0';
		}

		private bool AtEnd()
		{
			return this.position >= this.text.Length;
		}

		/// <summary>
		/// Skips spaces and line breaks; true while text is left.
		/// </summary>
		private bool SkipSpaces()
		{
			while (this.position < this.text.Length && (this.text[this.position] == ' ' || this.text[this.position] == '\n' || this.text[this.position] == '\r'))
			{
				this.position++;
			}
			return this.position < this.text.Length;
		}

		private void Expect(char c)
		{
			this.SkipSpaces();
			if (this.Peek() != c)
			{
				this.Fail("'" + c + "' expected");
			}
			this.position++;
		}

		private void Fail(string message)
		{
			throw new CellsException(ExceptionType.Formula, "Invalid formula " + this.text + ": " + message);
		}

		/// <summary>
		/// An error value inside an array constant, kept apart from numbers by its type.
		/// </summary>
		private class ErrorCode
		{
			internal byte Code;

			internal ErrorCode(byte code)
			{
				this.Code = code;
			}
		}
	}
}

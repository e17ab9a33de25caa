/*
 * Abstract cursor over a formula token byte array. Subclasses load Tokens through SetTokens and
 * parse individual token kinds, while this base moves Position toward End. SkipToken steps over
 * one token by its identifying first byte. ReadName turns a name token into a NameReference, using
 * either the workbook's own names or an external link's names.
 */
using System;
using App.Formatting.Tokens;
using App.Helpers;
using Aspose.Cells;

namespace Formulas
{
	internal abstract class TokenReader
	{
		/// <summary>
		/// Offset of the current token's identifying byte in Tokens; End is the exclusive limit
		/// that HasMoreTokens checks.
		/// </summary>
		protected int Position;

		protected int End;

		protected int StartIndex;

		protected byte[] Tokens;

		public int GetPosition()
		{
			return this.Position;
		}

		public void SetPosition(int position)
		{
			this.Position = position;
		}

		public int GetEnd()
		{
			return this.End;
		}

		public void SetEnd(int end)
		{
			this.End = end;
		}

		public bool HasMoreTokens()
		{
			return this.Position < this.End;
		}

		public abstract void SetTokens(byte[] data, int start, int end);

		public abstract AreaToken ReadArea(CalcContext2 context);

		public abstract IExpression[][] ReadArrayConstant();

		public abstract string ReadString();

		public abstract ErrorResult ReadReferenceError(CalcContext2 context);

		/// <summary>
		/// Moves Position past the current token, whose size depends on its first byte and, for 24
		/// and 25, on the byte after it. Token 25 with subtype 4 has a 16-bit count at Position + 2
		/// and spans count * 2 + 6 bytes; for example, count 3 gives 12. An unknown byte is logged,
		/// moves Position to End so loops on HasMoreTokens stop, and returns false.
		/// </summary>
		public virtual bool SkipToken()
		{
			switch (this.Tokens[this.Position])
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
			case 18:
			case 19:
			case 20:
			case 21:
			case 22:
				this.Position++;
				break;
			case 24:
			{
				byte b = this.Tokens[this.Position + 1];
				if (b == 25)
				{
					this.Position += 14;
				}
				else
				{
					this.Position += 6;
				}
				break;
			}
			case 25:
			{
				byte b = this.Tokens[this.Position + 1];
				if (b == 4)
				{
					int count = (int)BitConverter.ToUInt16(this.Tokens, this.Position + 2);
					this.Position += count * 2 + 6;
				}
				else
				{
					this.Position += 4;
				}
				break;
			}
			case 28:
			case 29:
				this.Position += 2;
				break;
			case 30:
				this.Position += 3;
				break;
			case 31:
				this.Position += 9;
				break;
			case 33:
			case 65:
			case 97:
				this.Position += 3;
				break;
			case 34:
			case 66:
			case 98:
				this.Position += 4;
				break;
			case 35:
			case 67:
			case 99:
				this.Position += 5;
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
				this.Position += 7;
				break;
			case 41:
			case 73:
			case 105:
				this.Position += 3;
				break;
			case 46:
			case 47:
			case 78:
			case 79:
			case 110:
			case 111:
				this.Position += 3;
				break;
			case 57:
			case 89:
			case 121:
				this.Position += 7;
				break;
			default:
				ExceptionHelper.Log("Unknown token type encounted: " + this.Tokens[this.Position]);
				this.Position = this.End;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Reads the name token at Position; any other token returns null and leaves Position
		/// unchanged. Tokens 35, 67 and 99 span 5 bytes and hold a 1-based 16-bit index into the
		/// workbook names. Tokens 57, 89 and 121 span 7 bytes and hold an extern sheet index
		/// followed by a 1-based name index.
		/// </summary>
		public NameReference ReadName(Workbook workbook)
		{
			byte token = this.Tokens[this.Position];
			if (token <= 67)
			{
				if (token != 35 && token != 57 && token != 67)
				{
					return null;
				}
			}
			else if (token != 89 && token != 99 && token != 121)
			{
				return null;
			}
			if (token != 35 && token != 67 && token != 99)
			{
				int externSheetIndex = (int)BitConverter.ToUInt16(this.Tokens, this.Position + 1);
				int nameIndex = (int)(BitConverter.ToUInt16(this.Tokens, this.Position + 3) - 1);
				WorksheetCollection worksheets = workbook.Worksheets;
				int externIndex = worksheets.Formula.GetExternSheet(externSheetIndex).Major;
				SheetData externSheet = null;
				// When the external link is absent, out of range or internal, the workbook's own
				// names are used instead.
				if (worksheets.GetExternalLinks() != null && externIndex < worksheets.GetExternalLinks().Count)
				{
					externSheet = worksheets.GetExternalLinks()[externIndex];
					if (externSheet.IsInternal())
					{
						externSheet = null;
					}
				}
				Name localName;
				NameReference result;
				if (externSheet == null)
				{
					localName = worksheets.Names[nameIndex];
					result = new NameReference(FormulaOperations.GetReferenceKind(this.Tokens[this.Position]), localName, externSheetIndex);
				}
				else
				{
					FormulaExpression externalName = (FormulaExpression)externSheet.GetNames()[nameIndex];
					result = new NameReference(FormulaOperations.GetReferenceKind(this.Tokens[this.Position]), externalName, externSheetIndex);
				}
				this.Position += 7;
				return result;
			}
			NameReference localResult = new NameReference(FormulaOperations.GetReferenceKind(this.Tokens[this.Position]), workbook.Worksheets.Names[(int)(BitConverter.ToUInt16(this.Tokens, this.Position + 1) - 1)], -1);
			this.Position += 5;
			return localResult;
		}

		protected TokenReader()
		{
		}
	}
}

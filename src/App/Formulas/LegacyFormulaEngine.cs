using System;
using System.IO;
using System.Text;
using Aspose.Cells;
using App.Formatting.Tokens;
using Formulas;

namespace App.Formulas
{
	/// <summary>
	/// The formula work EngineAdapter hands on for a workbook whose formulas are BIFF8 tokens:
	/// calculating through the workbook's engine and writing tokens and FormulaNode trees back
	/// as text through the sheets' FormulaManager.
	/// </summary>
	internal class LegacyFormulaEngine
	{
		private WorksheetCollection worksheets;

		/// <summary>
		/// The level EngineAdapter sets.
		/// </summary>
		internal int level;

		internal LegacyFormulaEngine(WorksheetCollection worksheets)
		{
			this.worksheets = worksheets;
		}

		/// <summary>
		/// Calculates every formula cell of the workbook.
		/// </summary>
		internal void CalculateAll()
		{
			this.worksheets.Workbook.CalculateWithEngine(null, null, null);
		}

		/// <summary>
		/// Calculates the formula cells again, as CalculateAll.
		/// </summary>
		internal void Recalculate()
		{
			this.CalculateAll();
		}

		/// <summary>
		/// The formula text of a cell, or null for a cell without one.
		/// </summary>
		internal string GetFormulaText(Cell cell)
		{
			return cell.Formula;
		}

		internal void WriteFormula(StringBuilder builder, FormulaNode node, int row, int column, bool flag)
		{
			this.AppendNodeText(builder, node, row, column, flag);
		}

		/// <summary>
		/// The text of the length bytes of tokens from offset, as the cell at row 0, column 0
		/// of the sheet reads them.
		/// </summary>
		internal string GetTokenText(int sheetIndex, int rangeIndex, byte[] data, int offset, int length, bool flag)
		{
			byte[] tokens = new byte[length];
			Array.Copy(data, offset, tokens, 0, length);
			return new FormulaTextWriter(this.worksheets.Formula).Write(tokens, 0, 0);
		}

		/// <summary>
		/// Appends the text of the tree at node, as the cell at row and column reads it. An
		/// operation under another operation is written in parentheses.
		/// </summary>
		internal void AppendNodeText(StringBuilder builder, FormulaNode node, int row, int column, bool flag)
		{
			MemoryStream stream = new MemoryStream();
			this.WriteTokens(stream, node);
			builder.Append(new FormulaTextWriter(this.worksheets.Formula).Write(stream.ToArray(), row, column));
		}

		/// <summary>
		/// Writes the tree back as tokens: the operands first, then the node's own token.
		/// </summary>
		private void WriteTokens(MemoryStream stream, FormulaNode node)
		{
			byte[] tokens = node.GetTokens();
			if (node.Type == FormulaNodeType.const_5)
			{
				int index = this.worksheets.Formula.GetNameIndex(-1, node.GetLabel()) + 1;
				stream.Write(new byte[] { 0x23, (byte)index, (byte)(index >> 8), 0, 0 }, 0, 5);
			}
			FormulaNode[][] values = null;
			if (node.GetChildren() != null)
			{
				foreach (object child in node.GetChildren())
				{
					values = child as FormulaNode[][];
					if (values != null)
					{
						break;
					}
					this.WriteTokens(stream, (FormulaNode)child);
					if (node.Type == FormulaNodeType.Operator && ((FormulaNode)child).Type == FormulaNodeType.Operator)
					{
						stream.WriteByte(21);
					}
				}
			}
			stream.Write(tokens, 0, tokens.Length);
			if (values != null)
			{
				stream.WriteByte((byte)(values[0].Length - 1));
				stream.Write(BitConverter.GetBytes((ushort)(values.Length - 1)), 0, 2);
				foreach (FormulaNode[] line in values)
				{
					foreach (FormulaNode value in line)
					{
						this.WriteArrayValue(stream, value.GetTokens());
					}
				}
			}
		}

		/// <summary>
		/// An array constant's value from its scalar token: a number (1), text (2), a boolean (4)
		/// or an error (16).
		/// </summary>
		private void WriteArrayValue(MemoryStream stream, byte[] tokens)
		{
			switch (tokens[0])
			{
				case 23:
					stream.WriteByte(2);
					stream.WriteByte(tokens[1]);
					stream.WriteByte(0);
					stream.Write(tokens, 2, tokens.Length - 2);
					break;
				case 28:
				case 29:
					stream.WriteByte((byte)(tokens[0] == 29 ? 4 : 16));
					stream.WriteByte(tokens[1]);
					stream.Write(new byte[7], 0, 7);
					break;
				default:
					stream.WriteByte(1);
					stream.Write(tokens, 1, 8);
					break;
			}
		}
	}
}

using System;
using System.Collections;
using Aspose.Cells;
using App.Formatting.Tokens;

namespace Formulas
{
	/// <summary>
	/// Builds the FormulaNode tree the legacy evaluator walks from BIFF8 tokens. An operand token
	/// becomes an Operand node holding the token's bytes; an operator an Operator node with its
	/// operands as children; a function a Function node labelled with its name and holding its
	/// arguments in order. A function called through a name (number 255) is a const_5 node
	/// labelled with that name. Parentheses leave no node; an array constant keeps its values as
	/// a FormulaNode[][] child of scalar tokens.
	/// </summary>
	internal class FormulaNodeBuilder
	{
		private FormulaManager manager;

		private WorksheetCollection worksheets;

		private byte[] data;

		internal FormulaNodeBuilder(FormulaManager manager, WorksheetCollection worksheets)
		{
			this.manager = manager;
			this.worksheets = worksheets;
		}

		internal FormulaNode Build(byte[] tokens)
		{
			this.data = tokens;
			Stack stack = new Stack();
			int position = 0;
			while (position < tokens.Length)
			{
				byte token = tokens[position];
				int length = FormulaManager.GetTokenLength(tokens, position);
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
					FormulaNode right = this.Pop(stack);
					FormulaNode left = this.Pop(stack);
					FormulaNode node = this.CreateNode(FormulaNodeType.Operator, position, length);
					if (token == 15 || token == 17)
					{
						// The evaluator tells the intersection and range operators by these labels.
						node.SetLabel(token == 15 ? " " : ":");
					}
					node.AddChild(left);
					node.AddChild(right);
					stack.Push(node);
					break;
				}
				case 18:
				case 19:
				case 20:
				{
					FormulaNode node = this.CreateNode(FormulaNodeType.Operator, position, length);
					node.AddChild(this.Pop(stack));
					stack.Push(node);
					break;
				}
				case 21:
					break;
				case 25:
					if ((tokens[position + 1] & 16) != 0)
					{
						FormulaNode node = this.CreateNode(FormulaNodeType.Function, position, length);
						node.SetLabel("SUM");
						node.AddChild(this.Pop(stack));
						stack.Push(node);
					}
					break;
				case 32:
				case 64:
				case 96:
				{
					FormulaNode node = this.CreateNode(FormulaNodeType.Operand, position, 8);
					node.AddChildArray(this.ReadArray(position + 8));
					stack.Push(node);
					break;
				}
				case 33:
				case 65:
				case 97:
				{
					FunctionInfo function = FunctionInfo.GetByIndex(BitConverter.ToUInt16(tokens, position + 1));
					if (function == null)
					{
						throw new CellsException(ExceptionType.Formula, "Invalid formula: unknown function with id[" + BitConverter.ToUInt16(tokens, position + 1) + "]");
					}
					stack.Push(this.CreateCall(FormulaNodeType.Function, function.Name, position, length, stack, function.ParameterSpec().GetLeadingCount()));
					break;
				}
				case 34:
				case 66:
				case 98:
				{
					int count = tokens[position + 1] & 0x7F;
					int id = BitConverter.ToUInt16(tokens, position + 2) & 0x7FFF;
					if (id == 255)
					{
						FormulaNode call = this.CreateCall(FormulaNodeType.const_5, null, position, length, stack, count - 1);
						FormulaNode name = this.Pop(stack);
						call.SetLabel(this.manager.GetNameText(BitConverter.ToUInt16(name.GetTokens(), name.GetTokens()[0] % 32 == 25 ? 3 : 1) - 1));
						stack.Push(call);
					}
					else
					{
						FunctionInfo function = FunctionInfo.GetByIndex(id);
						if (function == null)
						{
							throw new CellsException(ExceptionType.Formula, "Invalid formula: unknown function with id[" + id + "]");
						}
						stack.Push(this.CreateCall(FormulaNodeType.Function, function.Name, position, length, stack, count));
					}
					break;
				}
				case 38:
				case 39:
				case 40:
				case 41:
				case 46:
				case 47:
				case 70:
				case 71:
				case 72:
				case 73:
				case 78:
				case 79:
				case 102:
				case 103:
				case 104:
				case 105:
				case 110:
				case 111:
					// tMem tokens only announce the reference tokens that follow them.
					break;
				default:
					stack.Push(this.CreateNode(FormulaNodeType.Operand, position, length));
					break;
				}
				position += length;
			}
			if (stack.Count != 1)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula: " + stack.Count + " values left");
			}
			return (FormulaNode)stack.Pop();
		}

		private FormulaNode CreateNode(FormulaNodeType type, int position, int length)
		{
			FormulaNode node = new FormulaNode(this.worksheets);
			byte[] tokens = new byte[length];
			Array.Copy(this.data, position, tokens, 0, length);
			node.SetTokens(tokens);
			node.Type = type;
			return node;
		}

		private FormulaNode CreateCall(FormulaNodeType type, string name, int position, int length, Stack stack, int count)
		{
			FormulaNode node = this.CreateNode(type, position, length);
			node.SetLabel(name);
			FormulaNode[] arguments = new FormulaNode[count];
			for (int i = count - 1; i >= 0; i--)
			{
				arguments[i] = this.Pop(stack);
			}
			foreach (FormulaNode argument in arguments)
			{
				node.AddChild(argument);
			}
			return node;
		}

		private FormulaNode Pop(Stack stack)
		{
			if (stack.Count == 0)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula: missing operand");
			}
			return (FormulaNode)stack.Pop();
		}

		/// <summary>
		/// Each value of the array becomes the scalar token that writes it: tNum, tStr, tBool or
		/// tErr.
		/// </summary>
		private FormulaNode[][] ReadArray(int position)
		{
			int columns = this.data[position] + 1;
			int rows = BitConverter.ToUInt16(this.data, position + 1) + 1;
			position += 3;
			FormulaNode[][] values = new FormulaNode[rows][];
			for (int r = 0; r < rows; r++)
			{
				values[r] = new FormulaNode[columns];
				for (int c = 0; c < columns; c++)
				{
					byte type = this.data[position++];
					byte[] tokens;
					switch (type)
					{
					case 2:
					{
						int length = BitConverter.ToUInt16(this.data, position);
						int size = (this.data[position + 2] & 1) != 0 ? length * 2 : length;
						tokens = new byte[3 + size];
						tokens[0] = 23;
						tokens[1] = (byte)length;
						Array.Copy(this.data, position + 2, tokens, 2, size + 1);
						position += 3 + size;
						break;
					}
					case 4:
						tokens = new byte[] { 29, this.data[position] };
						position += 8;
						break;
					case 16:
						tokens = new byte[] { 28, this.data[position] };
						position += 8;
						break;
					default:
						tokens = new byte[9];
						tokens[0] = 31;
						Array.Copy(this.data, position, tokens, 1, 8);
						position += 8;
						break;
					}
					FormulaNode node = new FormulaNode(this.worksheets);
					node.SetTokens(tokens);
					node.Type = FormulaNodeType.Operand;
					values[r][c] = node;
				}
			}
			return values;
		}
	}
}

/*
 * Builds an unevaluated expression tree from the same token stream FormulaParser reads. Values and
 * references are pushed on a local stack, and operators and function calls pop their operands into
 * new nodes. Unlike FormulaParser, it computes nothing and skips IF and CHOOSE attributes, so both
 * branches parse as ordinary tokens. With shareValues set, each new node is linked through a
 * common ValueHolder to a matching entry still on the stack. Each Parse call resets the reader and
 * uses a fresh stack, so one builder can parse repeatedly.
 */
using System;
using System.Collections;
using System.Text;
using Aspose.Cells;
using App.Calculation;

namespace Formulas
{
	internal class FormulaTreeBuilder
	{
		private CalcContext2 context;

		private TokenReader tokenReader;

		/// <summary>
		/// Only creates the reader; the bytes to parse are supplied to Parse.
		/// </summary>
		public FormulaTreeBuilder(CalcContext2 calcContext)
		{
			context = calcContext;
			tokenReader = calcContext.CreateTokenReader();
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal TokenReader GetTokenStream()
		{
			return tokenReader;
		}

		/// <summary>
		/// Returns null for null data, on token 1 or 2, or when an unknown token cannot be skipped.
		/// Otherwise it returns the entry on top of the stack.
		/// </summary>
		public IExpression Parse(byte[] data, int position, int length, bool shareValues)
		{
			if (data == null)
			{
				return null;
			}
			tokenReader.SetTokens(data, position, length);
			Stack stack = new Stack();
			while (tokenReader.HasMoreTokens())
			{
				position = tokenReader.GetPosition();
				switch (data[position])
				{
				case 1:
				case 2:
					return null;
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
					// Codes 3 to 17 all take two operands, and CreateFromCode picks the node class
					// from the code byte. The right operand pops first.
					OperatorBase binaryOperator = OperatorBase.CreateFromCode(data[position]);
					binaryOperator.SetRightOperand((IExpression)stack.Pop());
					binaryOperator.SetLeftOperand((IExpression)stack.Pop());
					// Sharing is tried only when other entries remain on the stack to match
					// against.
					if (shareValues && stack.Count > 0)
					{
						ShareValueHolder(stack, binaryOperator);
					}
					stack.Push(binaryOperator);
					tokenReader.SetPosition(position + 1);
					break;
				}
				case 20:
				{
					OperatorBase percentOperator = new PercentOperator();
					percentOperator.SetLeftOperand((IExpression)stack.Pop());
					if (shareValues && stack.Count > 0)
					{
						ShareValueHolder(stack, percentOperator);
					}
					stack.Push(percentOperator);
					tokenReader.SetPosition(position + 1);
					break;
				}
				case 18:
				case 19:
				case 21:
				{
					// Codes 18, 19 and 21 take one operand, stored as the left operand.
					OperatorBase unaryOperator = OperatorBase.CreateFromCode(data[position]);
					unaryOperator.SetLeftOperand((IExpression)stack.Pop());
					if (shareValues && stack.Count > 0)
					{
						ShareValueHolder(stack, unaryOperator);
					}
					stack.Push(unaryOperator);
					tokenReader.SetPosition(position + 1);
					break;
				}
				case 22:
					stack.Push(null);
					tokenReader.SetPosition(position + 1);
					break;
				case 23:
					stack.Push(new ResultKind(tokenReader.ReadString()));
					break;
				case 24:
					switch (data[position + 1])
					{
					// Codes 7 and 29 both become a 6-byte ExtensionToken here.
					case 7:
					case 29:
						stack.Push(new ExtensionToken(data, position, 6));
						tokenReader.SetPosition(position + 6);
						break;
					case 25:
						stack.Push(new ArrayExtensionToken(data, position));
						tokenReader.SetPosition(position + 14);
						break;
					default:
						stack.Push(null);
						tokenReader.SetPosition(position + 6);
						break;
					}
					break;
				case 25:
				{
					byte attributeType = data[position + 1];
					// Only attribute type 16 adds a node; every other attribute, IF and CHOOSE
					// included, is passed over.
					if (attributeType == 16)
					{
						CompositeExpression functionCall = new CompositeExpression(App.Calculation.ArgumentKind.const_1, FunctionInfo.GetByIndex(4));
						IExpression[] arguments = new IExpression[1];
						arguments[0] = (IExpression)stack.Pop();
						functionCall.SetArguments(arguments);
						if (shareValues && stack.Count > 0)
						{
							ShareValueHolder(stack, functionCall);
						}
						stack.Push(functionCall);
						tokenReader.SetPosition(position + 4);
					}
					else
					{
						tokenReader.SkipToken();
					}
					break;
				}
				case 28:
				{
					ErrorResult errorValue = ErrorResult.FromCode(data[position + 1]);
					stack.Push(errorValue);
					tokenReader.SetPosition(position + 2);
					break;
				}
				case 29:
				{
					BooleanValue booleanValue = ((data[position + 1] != 0) ? TrueValue.Instance : FalseValue.Instance);
					stack.Push(booleanValue);
					tokenReader.SetPosition(position + 2);
					break;
				}
				case 30:
					stack.Push(new NumberValue(BitConverter.ToUInt16(data, position + 1)));
					tokenReader.SetPosition(position + 3);
					break;
				case 31:
				{
					NumberValue numberValue = new NumberValue(BitConverter.ToDouble(data, position + 1));
					stack.Push(numberValue);
					tokenReader.SetPosition(position + 9);
					break;
				}
				case 32:
				case 64:
				case 96:
				{
					ArrayValue arrayValue = new ArrayValue(tokenReader.ReadArrayConstant());
					stack.Push(arrayValue);
					break;
				}
				case 33:
				case 65:
				case 97:
				{
					// The fixed-argument count comes from the parameter spec, and a short stack is
					// reported with the function's name.
					FunctionInfo function = FunctionInfo.GetByIndex(BitConverter.ToUInt16(data, position + 1));
					if (function == null)
					{
						throw new CellsException(ExceptionType.Formula, "Formula error: unknown function with id[" + BitConverter.ToUInt16(data, position + 1) + "]");
					}
					CompositeExpression functionCall = new CompositeExpression(FormulaOperations.GetReferenceKind(data[position]), function);
					IExpression[] arguments = new IExpression[function.ParameterSpec().GetLeadingCount()];
					if (stack.Count < arguments.Length)
					{
						throw new CellsException(ExceptionType.Formula, new StringBuilder("Formula error: need more parameters for function[").Append(function.Name).Append(": expected ").Append(arguments.Length)
							.Append(" but was ")
							.Append(stack.Count)
							.Append(']')
							.ToString());
					}
					for (int i = arguments.Length - 1; i > -1; i--)
					{
						arguments[i] = (IExpression)stack.Pop();
					}
					functionCall.SetArguments(arguments);
					if (shareValues && stack.Count > 0)
					{
						ShareValueHolder(stack, functionCall);
					}
					stack.Push(functionCall);
					tokenReader.SetPosition(position + 3);
					break;
				}
				case 34:
				case 66:
				case 98:
				{
					// The low 7 bits give the count, checked against the stack before any pop.
					int argumentCount = data[position + 1] & 0x7F;
					if (stack.Count < argumentCount)
					{
						throw new CellsException(ExceptionType.Formula, new StringBuilder("Formula error: need more parameters for function[").Append(data[position]).Append(": expected ").Append(argumentCount)
							.Append(" but was ")
							.Append(stack.Count)
							.Append(']')
							.ToString());
					}
					int functionId = BitConverter.ToUInt16(data, position + 2);
					// An id with the high bit set is rejected rather than masked.
					if ((functionId & 0x8000) != 0)
					{
						throw new CellsException(ExceptionType.Formula, "Formula error: unsupported function with macro flag. [id=" + functionId + "]");
					}
					CompositeExpression functionCall = null;
					if (functionId == 255)
					{
						// With argumentCount 1 or less, arguments stays null and SetArguments
						// receives null.
						IExpression[] arguments = null;
						if (argumentCount > 1)
						{
							arguments = new IExpression[argumentCount - 1];
							for (int i = arguments.Length - 1; i > -1; i--)
							{
								arguments[i] = (IExpression)stack.Pop();
							}
						}
						IExpression addInFunction = (IExpression)stack.Pop();
						switch (addInFunction.GetValueCategory())
						{
						default:
							throw new CellsException(ExceptionType.Formula, "Unknown add-in function type: " + addInFunction.GetValueCategory());
						case CalcResultType.const_7:
							functionCall = (CompositeExpression)addInFunction;
							break;
						case CalcResultType.const_8:
						{
							NameReference nameReference = (NameReference)addInFunction;
							string name = (nameReference.IsExternal() ? nameReference.ToString(context) : ((Aspose.Cells.Name)nameReference.GetRawValue()).Text);
							FunctionInfo function = FunctionInfo.FindByName(name);
							if (function == null)
							{
								function = FunctionInfo.CreateCustom(name);
							}
							functionCall = new CompositeExpression(FormulaOperations.GetReferenceKind(data[position]), function);
							break;
						}
						}
						functionCall.SetArguments(arguments);
					}
					else
					{
						FunctionInfo function = FunctionInfo.GetByIndex(functionId & 0x7FFF);
						if (function == null)
						{
							throw new CellsException(ExceptionType.Formula, "Formula error: unknown function with id[" + (functionId & 0x7FFF) + "]");
						}
						functionCall = new CompositeExpression(FormulaOperations.GetReferenceKind(data[position]), function);
						if (argumentCount > 0)
						{
							IExpression[] arguments = new IExpression[argumentCount];
							for (int i = argumentCount - 1; i > -1; i--)
							{
								arguments[i] = (IExpression)stack.Pop();
							}
							functionCall.SetArguments(arguments);
						}
					}
					if (shareValues && stack.Count > 0)
					{
						ShareValueHolder(stack, functionCall);
					}
					stack.Push(functionCall);
					tokenReader.SetPosition(position + 4);
					break;
				}
				default:
					if (!tokenReader.SkipToken())
					{
						return null;
					}
					break;
				case 35:
				case 57:
				case 67:
				case 89:
				case 99:
				case 121:
				{
					NameReference nameReference = tokenReader.ReadName(context.Workbook);
					if (shareValues && stack.Count > 0)
					{
						ShareValueHolder(stack, nameReference);
					}
					stack.Push(nameReference);
					break;
				}
				case 36:
				case 37:
				case 44:
				case 45:
				case 58:
				case 59:
				case 68:
				case 69:
				case 76:
				case 77:
				case 90:
				case 91:
				case 100:
				case 101:
				case 108:
				case 109:
				case 122:
				case 123:
				{
					RangeValue rangeValue = new RangeValue(FormulaOperations.GetReferenceKind(data[position]), tokenReader.ReadArea(context));
					stack.Push(rangeValue);
					break;
				}
				case 42:
				case 43:
				case 60:
				case 61:
				case 74:
				case 75:
				case 92:
				case 93:
				case 106:
				case 107:
				case 124:
				case 125:
				{
					IExpression expression = tokenReader.ReadReferenceError(context);
					stack.Push(expression);
					break;
				}
				}
			}
			return (IExpression)stack.Pop();
		}

		/// <summary>
		/// Stack.ToArray lists entries from top to bottom, so the most recently pushed match wins.
		/// The first non-null entry whose MatchValue returns a node supplies that node's
		/// ValueHolder, created and attached to it if absent. The new expression gets the same
		/// holder, and at most one link is made per call.
		/// </summary>
		private void ShareValueHolder(Stack stack, IExpression expression)
		{
			object[] array = stack.ToArray();
			if (array != null && array.Length > 0)
			{
				foreach (object item in array)
				{
					if (item != null)
					{
						IExpression match = ((IExpression)item).MatchValue(expression);
						if (match != null)
						{
							ValueHolder holder = match.GetValueHolder();
							if (holder == null)
							{
								holder = new ValueHolder();
								match.SetValueHolder(holder);
							}
							expression.SetValueHolder(holder);
							return;
						}
					}
				}
			}
		}
	}
}

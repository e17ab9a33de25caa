/*
 * Turns a formula token byte stream into an expression and evaluates as it goes. Each token either
 * pushes a value or pops operands from a shared stack. Operators and function calls whose value
 * mode allows it are computed at once, so only their result is pushed. The TokenReader is the
 * shared cursor: ParseTokens reads data at its position, and each handler moves it past the bytes
 * it used. IF and CHOOSE attributes are resolved by narrowing the reader's end to one branch,
 * recursing into ParseTokens, then restoring the end and jumping past the other branches.
 * Calculate expects exactly one entry left on the stack.
 */
using System;
using System.Collections;
using Aspose.Cells;
using App.Calculation;

namespace Formulas
{
	internal class FormulaParser
	{
		/// <summary>
		/// Supplies the token reader, the workbook for names and the current cell name for error
		/// messages, and is passed to every Calculate and Dereference call.
		/// </summary>
		private CalcContext2 context;

		/// <summary>
		/// Cursor over data. Its position and end bound the slice ParseTokens walks, and EvaluateIf
		/// and EvaluateChoose move the end for a while to parse a single branch.
		/// </summary>
		private TokenReader tokenReader;

		/// <summary>
		/// Operand stack of IExpression objects. Null entries stand for absent arguments (token 22)
		/// or unrecognised extension tokens.
		/// </summary>
		private Stack stack;

		private byte[] data;

		/// <summary>
		/// Offset of the token being handled. ParseTokens overwrites it on every iteration, nested
		/// calls included, so code that recurses keeps the offsets it needs in locals or reads them
		/// from the reader.
		/// </summary>
		private int position;

		/// <summary>
		/// Limits the reader to length bytes starting at offset; nothing is parsed until Calculate
		/// is called.
		/// </summary>
		public FormulaParser(CalcContext2 calcContext, byte[] formulaData, int offset, int length)
		{
			stack = new Stack();
			data = formulaData;
			position = offset;
			context = calcContext;
			tokenReader = calcContext.CreateTokenReader();
			tokenReader.SetTokens(data, position, length);
		}

		/// <summary>
		/// Returns null when there is no data, or when ParseTokens stops early on token 1 or 2 or
		/// on a token it cannot skip. Otherwise the single stack entry is the formula's expression
		/// or folded value. More than one entry means operands were left without an operator, and
		/// this is reported as an invalid formula.
		/// </summary>
		public IExpression Calculate()
		{
			if (data == null)
			{
				return null;
			}
			if (!ParseTokens())
			{
				return null;
			}
			if (stack.Count != 1)
			{
				ThrowInvalidFormula("More than one token in stack");
			}
			return (IExpression)stack.Pop();
		}

		/// <summary>
		/// Reads tokens until the reader reaches its current end, dispatching on the first byte.
		/// Fixed-size tokens set the reader position themselves, while cases that call the reader's
		/// Read methods leave the advance to those methods. Returns false to abort on token 1 or 2.
		/// </summary>
		private bool ParseTokens()
		{
			while (tokenReader.HasMoreTokens())
			{
				position = tokenReader.GetPosition();
				switch (data[position])
				{
				case 1:
				case 2:
					return false;
				case 3:
					AddBinaryOperator(new AddOperator());
					break;
				case 4:
					AddBinaryOperator(new SubtractOperator());
					break;
				case 5:
					AddBinaryOperator(new MultiplyOperator());
					break;
				case 6:
					AddBinaryOperator(new DivideOperator());
					break;
				case 7:
					AddBinaryOperator(new PowerOperator());
					break;
				case 8:
					AddBinaryOperator(new ConcatOperator());
					break;
				case 9:
					AddBinaryOperator(new LessThanOperator());
					break;
				case 10:
					AddBinaryOperator(new LessOrEqualOperator());
					break;
				case 11:
					AddBinaryOperator(new EqualOperator());
					break;
				case 12:
					AddBinaryOperator(new GreaterOrEqualOperator());
					break;
				case 13:
					AddBinaryOperator(new GreaterThanOperator());
					break;
				case 14:
					AddBinaryOperator(new NotEqualOperator());
					break;
				case 15:
					AddReferenceOperator(new IntersectionOperator());
					break;
				case 16:
					AddReferenceOperator(new CellReference());
					break;
				case 17:
					AddReferenceOperator(new RangeOperator());
					break;
				case 18:
					AddUnaryOperator(new UnaryPlusOperator());
					break;
				case 19:
					AddUnaryOperator(new NegateOperator());
					break;
				case 20:
					AddUnaryOperator(new PercentOperator());
					break;
				case 21:
					// One-byte token that leaves the stack unchanged.
					tokenReader.SetPosition(position + 1);
					break;
				case 22:
					// Placeholder for an absent argument. AddFunction pops it like any operand,
					// and EvaluateIf treats a null condition as false.
					stack.Push(null);
					tokenReader.SetPosition(position + 1);
					break;
				case 23:
					stack.Push(new ResultKind(tokenReader.ReadString()));
					break;
				case 24:
					// The second byte picks the extension kind. The array form occupies 14 bytes;
					// every other form occupies 6, including unknown kinds, which push null.
					switch (data[position + 1])
					{
					case 29:
						stack.Push(NameErrorNode.Instance);
						tokenReader.SetPosition(position + 6);
						break;
					case 25:
						stack.Push(new ArrayExtensionToken(data, position));
						tokenReader.SetPosition(position + 14);
						break;
					case 7:
						stack.Push(new ExtensionToken(data, position, 6));
						tokenReader.SetPosition(position + 6);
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
					switch (attributeType)
					{
					case 2:
						// When the value on top of the stack has value mode const_2, the 4-byte
						// attribute is stepped over and the branches are parsed as ordinary tokens
						// instead of one being chosen now.
						if (((IExpression)stack.Peek()).GetValueMode() == App.Calculation.ArgumentKind.const_2)
						{
							tokenReader.SetPosition(position + 4);
						}
						else
						{
							EvaluateIf();
						}
						break;
					case 4:
						if (((IExpression)stack.Peek()).GetValueMode() == App.Calculation.ArgumentKind.const_2)
						{
							tokenReader.SetPosition(position + 4);
						}
						else
						{
							EvaluateChoose();
						}
						break;
					case 16:
					{
						// Wraps the top of the stack as the single argument of function index 4
						// and computes it immediately; the attribute is 4 bytes long.
						CompositeExpression functionCall = new CompositeExpression(App.Calculation.ArgumentKind.const_1, FunctionInfo.GetByIndex(4));
						IExpression[] arguments = new IExpression[1];
						arguments[0] = (IExpression)stack.Pop();
						functionCall.SetArguments(arguments);
						stack.Push(functionCall.Calculate(context));
						tokenReader.SetPosition(position + 4);
						break;
					}
					// Other attribute types add nothing to the stack and are passed over.
					default:
						tokenReader.SkipToken();
						break;
					}
					break;
				}
				case 28:
				{
					// Error literal made of the token byte plus one code byte.
					ErrorResult errorValue = ErrorResult.FromCode(data[position + 1]);
					stack.Push(errorValue);
					tokenReader.SetPosition(position + 2);
					break;
				}
				case 29:
				{
					// Any nonzero byte counts as true.
					BooleanValue booleanValue = ((data[position + 1] != 0) ? TrueValue.Instance : FalseValue.Instance);
					stack.Push(booleanValue);
					tokenReader.SetPosition(position + 2);
					break;
				}
				case 30:
				{
					// Unsigned 16-bit integer literal, so 0 to 65535, in 3 bytes.
					NumberValue numberValue = new NumberValue(BitConverter.ToUInt16(data, position + 1));
					stack.Push(numberValue);
					tokenReader.SetPosition(position + 3);
					break;
				}
				case 31:
				{
					// 8-byte double after the token byte, 9 bytes in all.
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
					// Fixed-argument function: -1 tells AddFunction to take the argument count
					// from the function's parameter spec.
					AddFunction(BitConverter.ToUInt16(data, position + 1), -1);
					tokenReader.SetPosition(position + 3);
					break;
				case 34:
				case 66:
				case 98:
				{
					// Variable-argument function. Only the low 7 bits of the count byte and the
					// low 15 bits of the id are used, so a count byte of 0x83 gives 3 arguments.
					int argumentCount = data[position + 1] & 0x7F;
					AddFunction(BitConverter.ToUInt16(data, position + 2) & 0x7FFF, argumentCount);
					tokenReader.SetPosition(position + 4);
					break;
				}
				// Any code not listed, wherever this label sits in the switch, goes to SkipToken,
				// and a failed skip aborts the parse.
				default:
					if (!tokenReader.SkipToken())
					{
						return false;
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
					// The reference kind is derived from the token byte, so all of these codes
					// share one handler and differ only in that kind.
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
			return true;
		}

		/// <summary>
		/// Exposes the shared reader, whose position and end reflect wherever parsing stopped.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName]
		internal TokenReader GetTokenStream()
		{
			return tokenReader;
		}

		/// <summary>
		/// Resolves a CHOOSE by parsing only the selected choice. The index on the stack is popped
		/// and dereferenced. A null index pushes ValueError, and a const_0 category index is pushed
		/// unchanged; in both cases every choice is skipped.
		/// </summary>
		private void EvaluateChoose()
		{
			// The layout is a 4-byte attribute followed by a table of choiceCount+1 16-bit
			// offsets, measured from the table start.
			int choiceCount = BitConverter.ToUInt16(data, position + 2);
			IExpression index = ((IExpression)stack.Pop()).Dereference(context);
			if (index == null)
			{
				stack.Push(ValueError.Instance);
			}
			else if (index.GetValueCategory() == CalcResultType.const_0)
			{
				stack.Push(index);
			}
			else
			{
				NumberValue number = index.GetNumberValue(context, CalculationMode.const_5);
				if (number == null)
				{
					stack.Push(ValueError.Instance);
				}
				else
				{
					// The cast truncates toward zero, so 2.9 selects choice 2; 0, negatives and
					// values above choiceCount push ValueError.
					int choice = (int)number.DoubleValue;
					if (choice > 0 && choice <= choiceCount)
					{
						// Example with choiceCount 3 and choice 2: the table starts at position+4
						// and choice becomes byte offset 4. The branch starts at the table plus
						// the entry at table+2. It ends at the table plus the entry at table+4,
						// minus 4, which keeps the 4-byte token closing the branch out of the
						// parse.
						position += 4;
						choice <<= 1;
						int savedEnd = tokenReader.GetEnd();
						tokenReader.SetPosition(position + BitConverter.ToUInt16(data, position + choice - 2));
						tokenReader.SetEnd(position + BitConverter.ToUInt16(data, position + choice) - 4);
						if (!ParseTokens())
						{
							ThrowInvalidFormula("Absent parameter for CHOOSE function");
						}
						// The token at the branch end holds the distance to the end of the whole
						// CHOOSE; adding that value plus 5 lands after it. Restoring the saved end
						// lets the outer ParseTokens continue from there.
						tokenReader.SetPosition(tokenReader.GetEnd() + BitConverter.ToUInt16(data, tokenReader.GetEnd() + 2) + 5);
						tokenReader.SetEnd(savedEnd);
						return;
					}
					stack.Push(ValueError.Instance);
				}
			}
			// The error paths jump using the last table entry. With choiceCount 3 that entry is
			// read at position+10, and the reader moves to position + 8 + its value.
			tokenReader.SetPosition(position + 8 + BitConverter.ToUInt16(data, position + 4 + (choiceCount << 1)));
		}

		/// <summary>
		/// Resolves an IF by popping the condition and parsing only one branch. The false branch,
		/// if any, follows a skip attribute whose offset also marks the end of the whole IF.
		/// </summary>
		private void EvaluateIf()
		{
			IExpression condition = ((IExpression)stack.Pop()).Dereference(context);
			// The attribute's 16-bit offset locates the skip token between the branches; anything
			// other than attribute type 8 there makes the formula invalid.
			int skipPosition = position + BitConverter.ToUInt16(data, position + 2);
			if (data[skipPosition] != 25 || data[skipPosition + 1] != 8)
			{
				ThrowInvalidFormula("Absent TAttrSkip for tAttrIf");
			}
			// A null condition, meaning an absent argument, leaves this false, so the false branch
			// is taken.
			bool conditionResult = false;
			if (condition != null)
			{
				bool skipBranches = false;
				// A const_0 category condition, or one with no boolean value, is pushed as the
				// result, and both branches are jumped over to skipPosition + skip value + 5.
				if (condition.GetValueCategory() == CalcResultType.const_0)
				{
					skipBranches = true;
					stack.Push(condition);
				}
				else
				{
					BooleanValue booleanValue = condition.GetBooleanValue(context);
					if (booleanValue == null)
					{
						skipBranches = true;
						stack.Push(ValueError.Instance);
					}
					else
					{
						conditionResult = booleanValue.GetBoolean();
					}
				}
				if (skipBranches)
				{
					tokenReader.SetPosition(skipPosition + BitConverter.ToUInt16(data, skipPosition + 2) + 5);
					return;
				}
			}
			if (conditionResult)
			{
				// The true branch runs from just after the 4-byte attribute up to the skip token,
				// then the reader jumps past the skip token and the false branch.
				int savedEnd = tokenReader.GetEnd();
				tokenReader.SetPosition(position + 4);
				tokenReader.SetEnd(skipPosition);
				if (!ParseTokens())
				{
					ThrowInvalidFormula("Absent parameter for TRUE of IF function");
				}
				tokenReader.SetPosition(skipPosition + BitConverter.ToUInt16(data, skipPosition + 2) + 5);
				tokenReader.SetEnd(savedEnd);
				return;
			}
			// A skip value of 3 gives falseEnd 4, meaning there is no false branch: FALSE is
			// pushed and the reader moves 8 bytes past the skip token.
			int falseEnd = BitConverter.ToUInt16(data, skipPosition + 2) + 1;
			if (falseEnd == 4)
			{
				stack.Push(FalseValue.Instance);
				tokenReader.SetPosition(skipPosition + 8);
				return;
			}
			// Example: a skip value of 15 at s gives falseEnd 16. The branch starts at s+4,
			// parsing stops at s+12 and resumes at s+20, the same place the skip jump reaches
			// (s+15+5).
			skipPosition += 4;
			falseEnd += skipPosition;
			tokenReader.SetPosition(skipPosition);
			int previousEnd = tokenReader.GetEnd();
			tokenReader.SetEnd(falseEnd - 8);
			if (!ParseTokens())
			{
				ThrowInvalidFormula("Absent parameter for FALSE of IF function");
			}
			tokenReader.SetPosition(falseEnd);
			tokenReader.SetEnd(previousEnd);
		}

		/// <summary>
		/// Pops the operands so that arguments[0] is the one pushed first, then builds a call node.
		/// The result is folded now when the node's value mode is const_1 and it is not volatile;
		/// otherwise the call node itself is pushed for later evaluation.
		/// </summary>
		private void AddFunction(int functionId, int argumentCount)
		{
			CompositeExpression functionCall = null;
			// Function named by an earlier stack entry. That designator sits below argumentCount-1
			// real arguments, so argumentCount includes it.
			if (functionId == 255)
			{
				IExpression[] arguments = new IExpression[argumentCount];
				if (argumentCount > stack.Count)
				{
					ThrowParameterCountError(functionId, argumentCount - 1);
				}
				if (argumentCount > 1)
				{
					arguments = new IExpression[argumentCount - 1];
					for (int i = arguments.Length - 1; i > -1; i--)
					{
						arguments[i] = (IExpression)stack.Pop();
					}
				}
				IExpression addInFunction = (IExpression)stack.Pop();
				// A const_7 designator is reused as the call node. A const_8 designator is a
				// NameReference: its text, the external form or the Name's Text, is looked up, and
				// unknown names become custom functions.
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
					string name = (nameReference.IsExternal() ? nameReference.ToString(context) : ((Name)nameReference.GetRawValue()).Text);
					FunctionInfo function = FunctionInfo.FindByName(name);
					if (function == null)
					{
						function = FunctionInfo.CreateCustom(name);
					}
					functionCall = new CompositeExpression(FormulaOperations.GetReferenceKind(data[position]), function);
					break;
				}
				}
				if (argumentCount > 1)
				{
					functionCall.SetArguments(arguments);
				}
			}
			else
			{
				FunctionInfo function = null;
				// For fixed-argument tokens the count is the parameter spec's leading count.
				if (argumentCount == -1)
				{
					function = FunctionInfo.GetByIndex(functionId);
					if (function != null)
					{
						argumentCount = function.ParameterSpec().GetLeadingCount();
					}
				}
				else
				{
					function = FunctionInfo.GetByIndex(functionId & 0x7FFF);
				}
				if (function == null)
				{
					throw new CellsException(ExceptionType.Formula, "Formula error: unknown function with id[" + functionId + "]");
				}
				functionCall = new CompositeExpression(FormulaOperations.GetReferenceKind(data[position]), function);
				// A stack shorter than the needed count is reported before anything is popped.
				if (argumentCount > stack.Count)
				{
					ThrowParameterCountError(functionId, argumentCount);
				}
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
			if (functionCall.GetValueMode() == App.Calculation.ArgumentKind.const_1 && !functionCall.IsVolatile(context))
			{
				stack.Push(functionCall.Calculate(context));
			}
			else
			{
				stack.Push(functionCall);
			}
		}

		/// <summary>
		/// The message is prefixed with the current cell name from the context, and the actual
		/// count reported is the stack size.
		/// </summary>
		private void ThrowParameterCountError(int functionId, int expectedCount)
		{
			throw new CellsException(ExceptionType.Formula, context.AppendCurrentCellName(null).Append("-Invalid formula: expected ").Append(expectedCount).Append(" but was ")
				.Append(stack.Count)
				.Append(" parameters for function[")
				.Append(functionId)
				.Append(']')
				.ToString());
		}

		private void ThrowInvalidFormula(string message)
		{
			throw new CellsException(ExceptionType.Formula, context.AppendCurrentCellName(null).Append("-Invalid formula: ").Append(message)
				.ToString());
		}

		/// <summary>
		/// The right operand pops first because it was pushed last: for A-B, B is on top. Nodes
		/// with value mode const_2 stay in the tree, and the rest are replaced by their computed
		/// result. Every operator token is one byte.
		/// </summary>
		private void AddBinaryOperator(OperatorBase operatorNode)
		{
			operatorNode.SetRightOperand((IExpression)stack.Pop());
			operatorNode.SetLeftOperand((IExpression)stack.Pop());
			if (operatorNode.GetValueMode() == App.Calculation.ArgumentKind.const_2)
			{
				stack.Push(operatorNode);
			}
			else
			{
				stack.Push(operatorNode.Calculate(context));
			}
			tokenReader.SetPosition(position + 1);
		}

		/// <summary>
		/// The single operand is stored as the left operand; folding follows the same value-mode
		/// rule as binary operators.
		/// </summary>
		private void AddUnaryOperator(OperatorBase operatorNode)
		{
			operatorNode.SetLeftOperand((IExpression)stack.Pop());
			if (operatorNode.GetValueMode() == App.Calculation.ArgumentKind.const_2)
			{
				stack.Push(operatorNode);
			}
			else
			{
				stack.Push(operatorNode.Calculate(context));
			}
			tokenReader.SetPosition(position + 1);
		}

		/// <summary>
		/// Reference operators are always computed immediately, so the stack receives their result
		/// and never an operator node.
		/// </summary>
		private void AddReferenceOperator(OperatorBase operatorNode)
		{
			operatorNode.SetRightOperand((IExpression)stack.Pop());
			operatorNode.SetLeftOperand((IExpression)stack.Pop());
			stack.Push(operatorNode.Calculate(context));
			tokenReader.SetPosition(position + 1);
		}
	}
}

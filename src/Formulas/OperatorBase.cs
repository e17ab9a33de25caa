/*
 * Provides the shared base for formula operator nodes. Each subclass stores up to two operands and
 * supplies its symbol, a blank copy of itself and a type code. The base walks both operands for
 * value mode, volatility, printing, equality and matching. It also propagates array dimensions
 * through MarkReferenceDims, GetRow and GetColumn, rebuilding a copy via CreateEmpty when the
 * shape changes. For array evaluation, CreateReference either wraps a scalar node or builds a
 * CombinedReference that combines operand iterators cell by cell. CreateFromCode turns a stored
 * type code back into an empty node.
 */
using System.Text;

namespace Formulas
{
	internal abstract class OperatorBase : ValueBase
	{
		public abstract void AppendOperator(StringBuilder builder, CalcContext2 context);
		public abstract IExpression GetLeftOperand();
		public abstract void SetLeftOperand(IExpression operand);
		public abstract IExpression GetRightOperand();
		public abstract void SetRightOperand(IExpression operand);
		public abstract OperatorBase CreateEmpty();

		/// <summary>
		/// An Array mode on the left wins at once. Otherwise a non-None right mode wins, and
		/// failing both, the left mode (possibly None) is returned. For example, left Single with
		/// right None gives Single.
		/// </summary>
		public override App.Calculation.ArgumentKind GetValueMode()
		{
			IExpression operand = GetLeftOperand();
			App.Calculation.ArgumentKind mode = App.Calculation.ArgumentKind.None;
			if (operand != null)
			{
				mode = operand.GetValueMode();
				if (mode == App.Calculation.ArgumentKind.Array)
				{
					return mode;
				}
			}
			operand = GetRightOperand();
			if (operand != null)
			{
				App.Calculation.ArgumentKind rightMode = operand.GetValueMode();
				if (rightMode != App.Calculation.ArgumentKind.None)
				{
					return rightMode;
				}
			}
			return mode;
		}

		/// <summary>
		/// Applies the same precedence as GetValueMode, but asks each operand for its mode within
		/// the given context.
		/// </summary>
		public override App.Calculation.ArgumentKind GetValueModeIn(CalcContext2 context)
		{
			IExpression operand = GetLeftOperand();
			App.Calculation.ArgumentKind mode = App.Calculation.ArgumentKind.None;
			if (operand != null)
			{
				mode = operand.GetValueModeIn(context);
				if (mode == App.Calculation.ArgumentKind.Array)
				{
					return mode;
				}
			}
			operand = GetRightOperand();
			if (operand != null)
			{
				App.Calculation.ArgumentKind rightMode = operand.GetValueModeIn(context);
				if (rightMode != App.Calculation.ArgumentKind.None)
				{
					return rightMode;
				}
			}
			return mode;
		}

		/// <summary>
		/// The node is volatile if either present operand is volatile. The left operand is checked
		/// first.
		/// </summary>
		public override bool IsVolatile(CalcContext2 context)
		{
			IExpression operand = GetLeftOperand();
			if (operand != null && operand.IsVolatile(context))
			{
				return true;
			}
			operand = GetRightOperand();
			if (operand != null && operand.IsVolatile(context))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Prints infix as left, symbol, right. A missing operand is simply skipped, which produces
		/// prefix or postfix forms.
		/// </summary>
		public override void ToString(StringBuilder builder, CalcContext2 context)
		{
			if (GetLeftOperand() != null)
			{
				GetLeftOperand().ToString(builder, context);
			}
			AppendOperator(builder, context);
			if (GetRightOperand() != null)
			{
				GetRightOperand().ToString(builder, context);
			}
		}

		public override CalcResultType GetValueCategory()
		{
			return CalcResultType.Operator;
		}

		public override object GetRawValue()
		{
			return null;
		}

		public override object GetRawValueIn(CalcContext2 context)
		{
			// Evaluates the node and then asks the result for its raw value. A null calculation
			// gives null.
			return Calculate(context)?.GetRawValueIn(context);
		}

		/// <summary>
		/// Stops when Calculate returns the node itself, as CellReference does, so dereferencing
		/// does not loop forever on a node that evaluates to itself.
		/// </summary>
		public override IExpression Dereference(CalcContext2 context)
		{
			IExpression result = Calculate(context);
			if (result != null && result != this)
			{
				result = result.Dereference(context);
			}
			return result;
		}

		public override bool IsSingleValue()
		{
			return false;
		}

		/// <summary>
		/// dims is both input and output. Each operand is measured starting from the caller's
		/// original dims, and the final dims are the larger of the two sizes on each axis. For
		/// example, a left 3×1 with a right 1×4 leaves {3,4}. The node returns itself when the left
		/// operand is 1×1. Otherwise it returns a fresh copy holding the marked operands.
		/// </summary>
		public override IExpression MarkReferenceDims(int[] dims, CalcContext2 context, bool expand)
		{
			IExpression left = GetLeftOperand();
			int rows = dims[0];
			int columns = dims[1];
			int leftRows = 1;
			int leftColumns = 1;
			if (left != null)
			{
				left = left.MarkReferenceDims(dims, context, expand);
				leftRows = dims[0];
				leftColumns = dims[1];
			}
			IExpression right = GetRightOperand();
			if (right != null)
			{
				// Restores the caller's dims because the left call overwrote them with the left
				// size.
				dims[0] = rows;
				dims[1] = columns;
				right = right.MarkReferenceDims(dims, context, expand);
				if (leftRows > dims[0])
				{
					dims[0] = leftRows;
				}
				if (leftColumns > dims[1])
				{
					dims[1] = leftColumns;
				}
			}
			else if (left == null)
			{
				dims[0] = 1;
				dims[1] = 1;
			}
			// Only the left size decides whether a copy is needed, so a right-only expansion still
			// returns this node.
			if (leftRows == 1 && leftColumns == 1)
			{
				return this;
			}
			OperatorBase copy = CreateEmpty();
			copy.SetLeftOperand(left);
			copy.SetRightOperand(right);
			return copy;
		}

		/// <summary>
		/// Works like MarkReferenceDims on one axis only. dims[0] carries the size in and the
		/// larger operand size out.
		/// </summary>
		public override IExpression GetRow(int[] dims, CalcContext2 context)
		{
			IExpression left = GetLeftOperand();
			int size = dims[0];
			int leftSize = 1;
			if (left != null)
			{
				left = left.GetRow(dims, context);
				leftSize = dims[0];
			}
			IExpression right = GetRightOperand();
			if (right != null)
			{
				dims[0] = size;
				right = right.GetRow(dims, context);
				if (leftSize > dims[0])
				{
					dims[0] = leftSize;
				}
			}
			else if (left == null)
			{
				dims[0] = 1;
			}
			if (leftSize == 1)
			{
				return this;
			}
			OperatorBase copy = CreateEmpty();
			copy.SetLeftOperand(left);
			copy.SetRightOperand(right);
			return copy;
		}

		/// <summary>
		/// Uses dims[0] as the single size slot, just as GetRow does.
		/// </summary>
		public override IExpression GetColumn(int[] dims, CalcContext2 context)
		{
			IExpression left = GetLeftOperand();
			int size = dims[0];
			int leftSize = 1;
			if (left != null)
			{
				left = left.GetColumn(dims, context);
				leftSize = dims[0];
			}
			IExpression right = GetRightOperand();
			if (right != null)
			{
				dims[0] = size;
				right = right.GetColumn(dims, context);
				if (leftSize > dims[0])
				{
					dims[0] = leftSize;
				}
			}
			else if (left == null)
			{
				dims[0] = 1;
			}
			if (leftSize == 1)
			{
				return this;
			}
			OperatorBase copy = CreateEmpty();
			copy.SetLeftOperand(left);
			copy.SetRightOperand(right);
			return copy;
		}

		/// <summary>
		/// When neither operand produces a multi-cell iterator, Refresh is called so that a
		/// subclass can set up per-node caching. The node then acts as one scalar cell. Otherwise
		/// the operands are combined cell by cell.
		/// </summary>
		public override ICellIterator CreateReference(CalcContext2 context, bool expand)
		{
			ICellIterator left = ToIterator(GetLeftOperand(), context);
			ICellIterator right = ToIterator(GetRightOperand(), context);
			if ((left == null || left.IsDegenerate()) && (right == null || right.IsDegenerate()))
			{
				Refresh();
				return new SingleValueReference(this);
			}
			return new CombinedReference(this, context, left, right);
		}

		/// <summary>
		/// Returns null for a missing operand. The result of this method feeds the degenerate check
		/// in CreateReference.
		/// </summary>
		private ICellIterator ToIterator(IExpression operand, CalcContext2 context)
		{
			if (operand == null)
			{
				return null;
			}
			// In an array context, or for an Array-mode operand, the full reference is kept
			// without expansion. Otherwise the operand collapses to its single dereferenced value.
			if (context.InArrayContext || operand.GetValueMode() == App.Calculation.ArgumentKind.Array)
			{
				return operand.CreateReference(context, expand: false);
			}
			operand = operand.Dereference(context);
			if (operand == null)
			{
				return null;
			}
			return new SingleValueReference(operand);
		}

		/// <summary>
		/// Two nodes are equal when they have the same type code and pairwise-equal operands, with
		/// null matching only null. A non-Operator category returns false before the cast.
		/// </summary>
		public override bool IsEqualTo(IExpression other)
		{
			if (other.GetValueCategory() != CalcResultType.Operator)
			{
				return false;
			}
			OperatorBase otherOperator = (OperatorBase)other;
			if (otherOperator.GetTypeCode() != GetTypeCode())
			{
				return false;
			}
			IExpression left = GetLeftOperand();
			IExpression otherLeft = otherOperator.GetLeftOperand();
			if (left == null)
			{
				if (otherLeft != null)
				{
					return false;
				}
			}
			else if (otherLeft == null || !otherLeft.IsEqualTo(left))
			{
				return false;
			}
			IExpression right = GetRightOperand();
			IExpression otherRight = otherOperator.GetRightOperand();
			if (right == null)
			{
				if (otherRight != null)
				{
					return false;
				}
			}
			else if (otherRight == null || !otherRight.IsEqualTo(right))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Searches depth-first, checking this node, then the left subtree, then the right. It
		/// returns the first node equal to other, or null if none matches.
		/// </summary>
		public override IExpression MatchValue(IExpression other)
		{
			if (IsEqualTo(other))
			{
				return this;
			}
			if (GetLeftOperand() != null)
			{
				IExpression match = GetLeftOperand().MatchValue(other);
				if (match != null)
				{
					return match;
				}
			}
			if (GetRightOperand() != null)
			{
				IExpression match = GetRightOperand().MatchValue(other);
				if (match != null)
				{
					return match;
				}
			}
			return null;
		}

		/// <summary>
		/// Acts as the inverse of GetTypeCode. Every subclass's GetTypeCode must match its case
		/// here. Unknown codes return null.
		/// </summary>
		public static OperatorBase CreateFromCode(byte code)
		{
			switch (code)
			{
			default:
				return null;
			case 3:
				return new AddOperator();
			case 4:
				return new SubtractOperator();
			case 5:
				return new MultiplyOperator();
			case 6:
				return new DivideOperator();
			case 7:
				return new PowerOperator();
			case 8:
				return new ConcatOperator();
			case 9:
				return new LessThanOperator();
			case 10:
				return new LessOrEqualOperator();
			case 11:
				return new EqualOperator();
			case 12:
				return new GreaterOrEqualOperator();
			case 13:
				return new GreaterThanOperator();
			case 14:
				return new NotEqualOperator();
			case 15:
				return new IntersectionOperator();
			case 16:
				return new CellReference();
			case 17:
				return new RangeOperator();
			case 18:
				return new UnaryPlusOperator();
			case 19:
				return new NegateOperator();
			case 20:
				return new PercentOperator();
			case 21:
				return new ParenthesesOperator();
			}
		}
	}
}

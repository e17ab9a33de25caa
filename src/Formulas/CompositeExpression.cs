using System.Text;
using App.Calculation;

namespace Formulas
{
	/// <summary>
	/// A function call: the function, its arguments and the argument kind its token asks for.
	/// Calculate routes the call by FunctionId to the function library.
	/// </summary>
	internal partial class CompositeExpression : ValueBase
	{
		private ArgumentKind kind;

		private FunctionInfo function;

		private IExpression[] arguments = new IExpression[0];

		internal CompositeExpression(ArgumentKind kind, FunctionInfo function)
		{
			this.kind = kind;
			this.function = function;
		}

		internal CompositeExpression(ArgumentKind kind, FunctionInfo function, IExpression[] arguments) : this(kind, function)
		{
			this.arguments = arguments;
		}

		internal FunctionInfo Function
		{
			get
			{
				return this.function;
			}
		}

		internal void method_1(IExpression[] arguments)
		{
			this.arguments = arguments;
		}

		public override CalcResultType GetValueCategory()
		{
			return CalcResultType.Composite;
		}

		public override byte GetTypeCode()
		{
			return 34;
		}

		public override object GetRawValue()
		{
			return null;
		}

		public override ArgumentKind GetValueMode()
		{
			return this.kind;
		}

		public override void ToString(StringBuilder builder, CalcContext2 context)
		{
			builder.Append(this.function.Name).Append('(');
			for (int i = 0; i < this.arguments.Length; i++)
			{
				if (i > 0)
				{
					builder.Append(',');
				}
				if (this.arguments[i] != null)
				{
					this.arguments[i].ToString(builder, context);
				}
			}
			builder.Append(')');
		}
	}
}

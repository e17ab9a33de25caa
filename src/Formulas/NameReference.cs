using System.Text;
using App.Calculation;

namespace Formulas
{
	/// <summary>
	/// A defined name met in a formula (tName, tNameX): the name object, the extern sheet it was
	/// reached through (-1 for the workbook's own names) and the argument kind of its token.
	/// </summary>
	internal class NameReference : ValueBase
	{
		private ArgumentKind kind;

		private object name;

		private int externSheetIndex;

		internal NameReference(ArgumentKind kind, object name, int externSheetIndex)
		{
			this.kind = kind;
			this.name = name;
			this.externSheetIndex = externSheetIndex;
		}

		/// <summary>
		/// True when the name comes from another workbook (reached through an extern sheet).
		/// </summary>
		internal bool IsExternal()
		{
			return this.externSheetIndex >= 0 && !(this.name is string);
		}

		public override CalcResultType GetValueCategory()
		{
			return CalcResultType.Name;
		}

		public override byte GetTypeCode()
		{
			return 35;
		}

		public override object GetRawValue()
		{
			return this.name;
		}

		public override ArgumentKind GetValueMode()
		{
			return this.kind;
		}

		/// <summary>
		/// The names whose formulas are being calculated on this thread.
		/// </summary>
		[System.ThreadStatic]
		private static System.Collections.ArrayList open;

		/// <summary>
		/// A name of the workbook gives what its formula gives (a reference stays a reference); a
		/// name without a formula, one of another workbook, or one met again inside its own
		/// formula gives #NAME?.
		/// </summary>
		public override IExpression Calculate(CalcContext2 context)
		{
			Aspose.Cells.Name own = this.name as Aspose.Cells.Name;
			open = open ?? new System.Collections.ArrayList();
			byte[] tokens = (own == null || open.Contains(own)) ? null : own.GetTokens();
			if (tokens == null)
			{
				return NameErrorNode.Instance;
			}
			open.Add(own);
			try
			{
				IExpression expression = new FormulaParser(context, tokens, 0, -1).Calculate();
				if (expression == null)
				{
					return NameErrorNode.Instance;
				}
				IExpression result = expression.Calculate(context);
				if (result is RangeValue)
				{
					// The reference takes the class of the name's token, as the function asks for it.
					((RangeValue)result).SetResultKind(this.kind);
				}
				return result;
			}
			finally
			{
				open.Remove(own);
			}
		}

		public override IExpression Dereference(CalcContext2 context)
		{
			return this.Calculate(context).Dereference(context);
		}

		public override ICellIterator CreateReference(CalcContext2 context, bool flag)
		{
			return this.Calculate(context).CreateReference(context, flag);
		}

		public override void ToString(StringBuilder builder, CalcContext2 context)
		{
			builder.Append(this.name);
		}
	}
}

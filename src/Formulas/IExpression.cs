using System.Text;
using App.Calculation;

namespace Formulas
{
	/// <summary>
	/// A node of a calculated formula: a constant, a reference, an operator or a function call.
	/// It calculates to a value, dereferences references and converts to numbers, booleans and
	/// ranges.
	/// </summary>
	internal interface IExpression
	{
		void ToString(StringBuilder builder, CalcContext2 context);

		string ToString(CalcContext2 context);

		byte GetTypeCode();

		CalcResultType GetValueCategory();

		object GetRawValue();

		ArgumentKind GetValueMode();

		ArgumentKind GetValueModeIn(CalcContext2 context);

		object GetRawValueIn(CalcContext2 context);

		bool IsVolatile(CalcContext2 context);

		IExpression Calculate(CalcContext2 context);

		IExpression Dereference(CalcContext2 context);

		bool IsSingleValue();

		IExpression MarkReferenceDims(int[] dims, CalcContext2 context, bool flag);

		IExpression GetRow(int[] dims, CalcContext2 context);

		IExpression GetColumn(int[] dims, CalcContext2 context);

		NumberValue GetNumberValue(CalcContext2 context, CalculationMode mode);

		ResultKind GetResultKind(CalcContext2 context);

		BooleanValue GetBooleanValue(CalcContext2 context);

		ICellIterator CreateReference(CalcContext2 context, bool expand);

		bool IsReference();

		void Refresh();

		ValueHolder GetValueHolder();

		void SetValueHolder(ValueHolder holder);

		bool IsEqualTo(IExpression other);

		IExpression MatchValue(IExpression other);
	}
}

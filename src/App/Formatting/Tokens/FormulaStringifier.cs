namespace App.Formatting.Tokens
{
	/// <summary>
	/// Writes a defined name of a linked workbook as a formula refers to it.
	/// </summary>
	internal class FormulaStringifier
	{
		/// <summary>
		/// The name's text; the flag (the BIFF8 form or the larger grid's) is kept for the
		/// callers' form, as both write a name alike.
		/// </summary>
		internal string ToString(FormulaExpression expression, bool flag)
		{
			return expression.Name;
		}
	}
}

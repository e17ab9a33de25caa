using System;
using Aspose.Cells;
using App.Formatting.Tokens;

namespace App.Formulas
{
	/// <summary>
	/// HLOOKUP: finds the lookup value in the first row of a table and gives the entry of the
	/// asked row in that column (see VlookupFunction.TableLookup).
	/// </summary>
	internal class HlookupFunction
	{
		internal static object Evaluate(FormulaEvaluator evaluator, FormulaNode node, Cell cell)
		{
			return VlookupFunction.TableLookup(evaluator, node, cell, true);
		}
	}
}

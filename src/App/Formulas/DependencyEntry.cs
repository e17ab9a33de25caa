using System;
using Aspose.Cells;
using App.Formatting.Tokens;

namespace App.Formulas
{
	/// <summary>
	/// A cell of a circular reference under iteration: the cell (cell), its formula tree
	/// (formulaNode), its value of the last pass (lastValue), its place in registration order
	/// (registrationIndex), and int_0/bool_0 as the evaluator sets them on registration.
	/// </summary>
	internal class DependencyEntry
	{
		internal Cell cell;

		internal FormulaNode formulaNode;

		internal object lastValue;

		internal int int_0;

		internal int registrationIndex;

		internal bool bool_0;
	}
}

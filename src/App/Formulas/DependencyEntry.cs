using System;
using Aspose.Cells;
using App.Formatting.Tokens;

namespace App.Formulas
{
	/// <summary>
	/// A cell of a circular reference under iteration: the cell (cell_0), its formula tree
	/// (formulaNode), its value of the last pass (object_0), its place in registration order
	/// (int_1), and int_0/bool_0 as the evaluator sets them on registration.
	/// </summary>
	internal class DependencyEntry
	{
		internal Cell cell_0;

		internal FormulaNode formulaNode;

		internal object object_0;

		internal int int_0;

		internal int int_1;

		internal bool bool_0;
	}
}

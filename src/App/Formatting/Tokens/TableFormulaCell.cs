/*
 * A cell formula bound to a TableDescriptor, which GetArrayFormulaObject exposes. It reports
 * itself as neither an array header nor a shared header, always says it references a shared
 * formula, and reports no dependencies. Cloning copies the base state, moves the formula tokens to
 * the destination collection and copies the descriptor into a new one.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using Aspose.Cells;
using Formulas;
using App.Helpers;

namespace App.Formatting.Tokens
{
	internal class TableFormulaCell : CellFormula
	{
		internal TableFormulaCell(int row, int column, TableDescriptor table) : base(row, column)
		{
			this.table = table;
		}

		internal TableFormulaCell(int row, int column, TableDescriptor table, byte[] formula) : base(row, column, formula)
		{
			this.table = table;
		}

		[SpecialName]
		internal override TableDescriptor GetArrayFormulaObject()
		{
			return this.table;
		}

		internal override bool IsArrayHeader
		{
			get
			{
				return false;
			}
		}

		[SpecialName]
		internal override bool IsSharedHeader()
		{
			return false;
		}

		internal override bool ReferencesArrayFormula(Cells cells)
		{
			return false;
		}

		internal override bool ReferencesSharedFormula(Cells cells)
		{
			return true;
		}

		internal override bool CalculateDependencies(Cells cells, WorksheetCollection sheets, Hashtable cellMap, Hashtable nameMap)
		{
			// Returns false without reading cellMap or nameMap.
			return false;
		}

		internal override CellFormula Clone(int row, int column, WorksheetCollection sourceSheets, WorksheetCollection destinationSheets, CopyOptions options)
		{
			TableFormulaCell cell = new TableFormulaCell(row, column, new TableDescriptor());
			cell.CopyFrom(this);
			cell.Formula = destinationSheets.Formula.CopyTokens(sourceSheets.Formula, this.Formula);
			// Unlike FormulaHeaderCell, no ReferenceMap remapping is done, and options is never
			// read.
			cell.table.Copy(this.table);
			return cell;
		}

		private TableDescriptor table;
	}
}

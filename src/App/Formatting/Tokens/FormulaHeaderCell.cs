/*
 * A cell formula that carries its own FormulaInfo and reports itself as an array header or a
 * shared header, depending on whether that info is an array. Dependency checks and cloning both
 * work on the formula held by that info. A clone gets a new FormulaInfo, filled from the source,
 * so the two cells hold distinct objects.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using Aspose.Cells;
using App.Helpers;

namespace App.Formatting.Tokens
{
	internal class FormulaHeaderCell : CellFormula
	{
		internal FormulaHeaderCell(int row, int column, FormulaInfo formulaInfo) : base(row, column)
		{
			this.formulaInfo = formulaInfo;
		}

		[SpecialName]
		internal override FormulaInfo GetFormulaObject()
		{
			return this.formulaInfo;
		}

		internal override bool IsArrayHeader
		{
			get
			{
				return this.formulaInfo.IsArray();
			}
		}

		[SpecialName]
		internal override bool IsSharedHeader()
		{
			return !this.formulaInfo.IsArray();
		}

		internal override bool ReferencesArrayFormula(Cells cells)
		{
			return !this.formulaInfo.IsArray();
		}

		internal override bool ReferencesSharedFormula(Cells cells)
		{
			return false;
		}

		internal override bool CalculateDependencies(Cells cells, WorksheetCollection sheets, Hashtable cellMap, Hashtable nameMap)
		{
			// Precedents are searched in the FormulaInfo's formula, not in the cell's own token
			// bytes, with -1 passed for both position arguments.
			return PrecedentResolver.ContainsPrecedent(this.GetFormulaObject().Formula, -1, -1, sheets, cellMap, nameMap);
		}

		internal override CellFormula Clone(int row, int column, WorksheetCollection sourceSheets, WorksheetCollection destinationSheets, CopyOptions options)
		{
			FormulaHeaderCell cell = new FormulaHeaderCell(row, column, new FormulaInfo());
			// Base state is copied first, and then Formula is replaced by tokens that CopyTokens
			// rebuilds from the source collection into the destination one.
			cell.CopyFrom(this);
			cell.Formula = destinationSheets.Formula.CopyTokens(sourceSheets.Formula, this.Formula);
			cell.formulaInfo.Copy(this.formulaInfo, sourceSheets, destinationSheets);
			bool flag = options != null && options.ReferenceMap != null;
			if (flag)
			{
				// Remapping runs after Copy so that it edits the clone's formula and not the
				// source's; without a ReferenceMap, references stay as copied.
				PrecedentResolver.UpdateReferences(cell.GetFormulaObject().Formula, -1, -1, options.ReferenceMap, destinationSheets);
			}
			return cell;
		}

		private FormulaInfo formulaInfo;
	}
}

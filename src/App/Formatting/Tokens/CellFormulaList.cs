/*
 * Keeps a sheet's formulas in a growable array where each formula's Index equals its slot. Removed
 * slots go onto FreeIndices and are reused by Add before the array grows, so Count is the number
 * of live formulas, not the highest slot. When a Listener is set, any formula displaced by
 * SetFormula or RemoveAt is reported to it.
 */
namespace App.Formatting.Tokens
{
	using System;
	using Aspose.Cells;
	using App.Layout;
	using ArrayCollections;

	internal class CellFormulaList
	{
		internal Worksheet worksheet;

		internal CellFormula[] Formulas;

		internal int Count;

		internal FreeIndexStack FreeIndices;

		internal FormulaPool Listener;

		internal CellFormulaList(Worksheet worksheet)
		{
			this.worksheet = worksheet;
			this.Formulas = new CellFormula[16];
			this.FreeIndices = new FreeIndexStack();
		}

		internal CellFormula this[int index]
		{
			get
			{
				return this.Formulas[index];
			}
		}

		internal void SetFormula(int index, CellFormula formula)
		{
			// Replacing a slot leaves Count unchanged; the old occupant is released to the
			// listener first.
			if (this.Formulas[index] != formula)
			{
				if (this.Listener != null)
				{
					this.Listener.ReleaseFormula(this.Formulas[index]);
				}
				formula.Index = index;
				this.Formulas[index] = formula;
			}
		}

		internal void Clear()
		{
			this.Formulas = new CellFormula[16];
			this.FreeIndices = new FreeIndexStack();
			this.Count = 0;
			this.Listener = null;
			// With CreateCalcChain on, the listener is also dropped from every sheet's list, not
			// just this one.
			if (!this.worksheet.Workbook.Settings.CreateCalcChain)
			{
				return;
			}
			Worksheet[] array = this.worksheet.GetAllSheets();
			foreach (Worksheet sheet in array)
			{
				sheet.Cells.formulas.Listener = null;
			}
		}

		internal int Add(CellFormula formula)
		{
			if (this.FreeIndices.Count == 0)
			{
				// With no free slot, the occupied slots are 0 to Count-1, so Count is the next
				// empty one.
				this.EnsureCapacity(1);
				formula.Index = this.Count;
				this.Formulas[this.Count] = formula;
			}
			else
			{
				int index = this.FreeIndices.Pop();
				this.Formulas[index] = formula;
				formula.Index = index;
			}
			this.Count++;
			return formula.Index;
		}

		internal void RemoveAt(int index)
		{
			if (this.Listener != null)
			{
				this.Listener.ReleaseFormula(this.Formulas[index]);
			}
			this.Formulas[index] = null;
			this.Count--;
			this.FreeIndices.Add(index);
		}

		internal void EnsureCapacity(int extra)
		{
			int required = this.Count + extra;
			if (required > this.Formulas.Length)
			{
				// Doubles the array, or jumps straight to the required size; for example 16 slots
				// with Count 16 and extra 1 grow to 32.
				int size = this.Formulas.Length * 2;
				if (size < required)
				{
					size = required;
				}
				CellFormula[] array = new CellFormula[size];
				Array.Copy(this.Formulas, 0, array, 0, this.Formulas.Length);
				this.Formulas = array;
			}
		}
	}
}

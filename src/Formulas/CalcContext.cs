using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Aspose.Cells;
using App.Formatting;
using App.Formatting.Tokens;
using ArrayCollections;

namespace Formulas;

/// <summary>
/// Holds the state for one calculation pass, including the stack of cells that are being computed.
/// </summary>
internal class CalcContext2
{
	public Workbook OwnerWorkbook;

	public WorksheetCollection Worksheets;

	public int SheetIndex;

	public bool IsDirty;

	public bool IsCalculating;

	public CalculationOptions CalcOptions;

	public ICustomFunction CustomFunction;

	public bool IsInitialized;

	public double Precision;

	public DateTime CalculatedAt;

	public SaveFormat Format;

	public Hashtable NameCache;

	public Hashtable ValueCache;

	public Hashtable ReferenceCache;

	public Hashtable DependencyCache;

	public Hashtable ErrorCache;

	public Hashtable ResultCache;

	public Hashtable ParseCache;

	public Hashtable TokenCache;

	public long[] CellStack;

	public int CellStackTop;

	public CalcChainState ChainState;

	public bool HasChanges;

	public int StackGrowth;

	private static readonly CircularReferenceException circularReference = new CircularReferenceException();

	/// <summary>
	/// Only the live part of the stack, up to CellStackTop, is copied into the larger array.
	/// </summary>
	internal void GrowStack()
	{
		long[] destinationArray = new long[CellStack.Length + StackGrowth];
		Array.Copy(CellStack, 0, destinationArray, 0, CellStackTop);
		CellStack = destinationArray;
	}

	[SpecialName]
	internal bool IsStackEmpty()
	{
		return CellStackTop < 1;
	}

	internal void Push(long key)
	{
		// A full stack is reported as a circular reference. One shared exception instance is
		// thrown each time.
		if (CellStackTop == CellStack.Length)
		{
			throw circularReference;
		}
		CellStack[CellStackTop] = key;
		CellStackTop++;
	}

	/// <summary>
	/// Calling Pop on an empty stack lets the index go below zero.
	/// </summary>
	internal long Pop()
	{
		CellStackTop--;
		return CellStack[CellStackTop];
	}

	/// <summary>
	/// Compacts the stack in place, keeping order and dropping entries whose formula type is 2.
	/// </summary>
	internal void RemoveCompleted()
	{
		int kept = 0;
		for (int i = 0; i < CellStackTop; i++)
		{
			long key = CellStack[i];
			CellFormula formula = Worksheets[CellFormula.GetKeyRow(key)].Cells.FormulaTable[CellFormula.GetKeyColumn(key)];
			if (formula.GetFormulaType() != 2)
			{
				if (kept != i)
				{
					CellStack[kept] = key;
				}
				kept++;
			}
		}
		CellStackTop = kept;
	}
}

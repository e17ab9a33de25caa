using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Aspose.Cells;
using App.Formatting;
using App.Formatting.Tokens;
using ArrayCollections;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using App.Helpers;

namespace Formulas;

/// <summary>
/// Holds the state for one calculation pass, including the stack of cells that are being computed.
/// </summary>
internal class CalcContext2
{
	public Workbook Workbook;

	public WorksheetCollection Worksheets;

	public int SheetIndex;

	public bool IsDirty;

	public bool IsCalculating;

	public CalculationOptions CalcOptions;

	public ICustomFunction CustomFunction;

	public bool IsInitialized;

	public double Precision;

	public DateTime CalculatedAt;

	public SaveFormat SaveFormat;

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
			CellFormula formula = Worksheets[CellFormula.GetKeyRow(key)].Cells.formulas[CellFormula.GetKeyColumn(key)];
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

	/// <summary>
	/// The sheet being calculated, and the cell whose formula is calculated.
	/// </summary>
	internal Worksheet Sheet;

	internal int Row;

	internal int Column;

	internal CellFormula CurrentCell;

	internal ContextState State;

	/// <summary>
	/// Set while an array formula is calculated over ArrayArea.
	/// </summary>
	internal bool InArrayContext;

	internal CellArea ArrayArea;

	internal bool A1Style = true;

	/// <summary>
	/// A formula cell met while another is calculated is calculated first.
	/// </summary>
	internal bool CalculateOnDemand = true;

	/// <summary>
	/// An error inside one formula is logged and leaves that cell, instead of stopping the
	/// calculation.
	/// </summary>
	internal bool IgnoreErrors = true;

	/// <summary>
	/// The key of the sheet being calculated: this workbook (book 0), the sheet's index twice.
	/// </summary>
	internal CompositeKey sheetKey;

	internal CalcContext2(Workbook workbook, CalculationOptions options, ICustomFunction customFunction)
	{
		Workbook = workbook;
		Worksheets = workbook.Worksheets;
		CalcOptions = options;
		CustomFunction = customFunction;
		CellStack = new long[1024];
		StackGrowth = 1024;
		ValueCache = new Hashtable();
		ReferenceCache = new Hashtable();
	}

	/// <summary>
	/// A copy for calculating another cell: it shares the workbook, options, cell stack and
	/// caches, and has its own sheet and cell.
	/// </summary>
	internal CalcContext2(CalcContext2 source)
	{
		Workbook = source.Workbook;
		Worksheets = source.Worksheets;
		CalcOptions = source.CalcOptions;
		CustomFunction = source.CustomFunction;
		CellStack = source.CellStack;
		StackGrowth = source.StackGrowth;
		ValueCache = source.ValueCache;
		ReferenceCache = source.ReferenceCache;
		IgnoreErrors = source.IgnoreErrors;
		CalculateOnDemand = source.CalculateOnDemand;
		A1Style = source.A1Style;
		SaveFormat = source.SaveFormat;
		shared = source;
		Reset(source.Sheet);
	}

	/// <summary>
	/// The context whose cell stack this one shares.
	/// </summary>
	private CalcContext2 shared;

	internal Cells Cells
	{
		get
		{
			return Sheet.Cells;
		}
	}

	/// <summary>
	/// Moves the context to another sheet.
	/// </summary>
	internal void Reset(Worksheet worksheet)
	{
		Sheet = worksheet;
		SheetIndex = worksheet.Index;
		sheetKey = new CompositeKey(0, (ushort)SheetIndex, (ushort)SheetIndex);
	}

	internal CalculationOptions GetSettings()
	{
		return CalcOptions;
	}

	internal CalculationOptions GetOptions()
	{
		return CalcOptions;
	}

	internal INumberFormat GetNumberFormat(string code)
	{
		return CalcOptions.GetNumberFormat(code);
	}

	internal App.Formatting.FormatResult Format(string code, TypeCode type, object value)
	{
		return CalcOptions.Format(code, value, false);
	}

	internal bool IsLogEnabled()
	{
		return ExceptionHelper.IsLogEnabled();
	}

	/// <summary>
	/// This workbook's index among the books sheet keys name: 0.
	/// </summary>
	internal int GetBookIndex()
	{
		return 0;
	}

	internal CompositeKey GetSheetKey(int firstSheet, int lastSheet)
	{
		return new CompositeKey(0, (ushort)firstSheet, (ushort)lastSheet);
	}

	internal int GetMaxRow()
	{
		return 1048575;
	}

	internal int GetMaxColumn()
	{
		return 16383;
	}

	internal TokenReader CreateTokenReader()
	{
		return new FormulaTokenReader();
	}

	internal NumberValue ToDateSerial(DateTime date)
	{
		return new NumberValue(CellsHelper.GetDoubleFromDateTime(date, CalcOptions.Date1904));
	}

	internal DateTime ToDateTime(double serial)
	{
		return CellsHelper.GetDateTimeFromDouble(serial, CalcOptions.Date1904);
	}

	/// <summary>
	/// Serials from 0 to 2958465 (31 December 9999) are dates.
	/// </summary>
	internal bool IsDateSerial(double serial)
	{
		return serial >= 0.0 && serial < 2958466.0;
	}

	internal void PushCell(CellFormula formula)
	{
		if (shared != null)
		{
			CellStackTop = shared.CellStackTop;
		}
		if (CellStackTop == CellStack.Length && shared == null)
		{
			GrowStack();
		}
		Push(CellFormula.MakeKey(SheetIndex, formula.Index));
		if (shared != null)
		{
			shared.CellStack = CellStack;
			shared.CellStackTop = CellStackTop;
		}
	}

	internal void PopCell()
	{
		if (shared != null)
		{
			CellStackTop = shared.CellStackTop;
		}
		Pop();
		if (shared != null)
		{
			shared.CellStackTop = CellStackTop;
		}
	}

	internal void RemoveCompletedCells()
	{
		RemoveCompleted();
	}

	/// <summary>
	/// Appends the current cell as Sheet!A1.
	/// </summary>
	internal StringBuilder AppendCellName(StringBuilder builder)
	{
		if (builder == null)
		{
			builder = new StringBuilder();
		}
		if (Sheet != null)
		{
			builder.Append(Sheet.Name).Append('!');
		}
		return builder.Append(CellsHelper.CellIndexToName(Row, Column));
	}

	internal StringBuilder AppendCurrentCellName(StringBuilder builder)
	{
		return AppendCellName(builder);
	}

	/// <summary>
	/// "Circular reference: " and the cells being calculated, the last first, joined by "<-".
	/// </summary>
	internal StringBuilder DescribeCircularReference(StringBuilder builder)
	{
		if (builder == null)
		{
			builder = new StringBuilder();
		}
		builder.Append("Circular reference: ");
		int top = shared != null ? shared.CellStackTop : CellStackTop;
		for (int i = top - 1; i >= 0; i--)
		{
			long key = CellStack[i];
			CellFormula formula = Worksheets[CellFormula.GetKeyRow(key)].Cells.formulas[CellFormula.GetKeyColumn(key)];
			builder.Append(Worksheets[CellFormula.GetKeyRow(key)].Name).Append('!').Append(CellsHelper.CellIndexToName(formula.Row, formula.Column));
			if (i > 0)
			{
				builder.Append("<-");
			}
		}
		return builder;
	}

	internal void CacheIterator(AreaToken area, CompositeKey key, ICellIterator iterator)
	{
		ReferenceCache[AreaKey(area, key)] = iterator;
	}

	internal ICellIterator GetCachedIterator(AreaToken area, CompositeKey key)
	{
		return (ICellIterator)ReferenceCache[AreaKey(area, key)];
	}

	private static string AreaKey(AreaToken area, CompositeKey key)
	{
		return (key == null ? "" : key.Major + "," + key.Minor + "," + key.Revision) + ":" + area.StartRow + "," + area.StartColumn + "," + area.EndRow + "," + area.EndColumn;
	}

	internal void CacheArea(long key, CellAreaInfo area)
	{
		ValueCache[key] = area;
	}

	internal CellAreaInfo GetCachedArea(long key)
	{
		return (CellAreaInfo)ValueCache[key];
	}

	/// <summary>
	/// Text with the wildcards * and ? (~ escapes them) becomes a regular expression matching
	/// whole texts without case; other text is matched as it is.
	/// </summary>
	internal object GetMatchPattern(string text)
	{
		if (text.IndexOfAny(new char[] { '*', '?', '~' }) < 0)
		{
			return text;
		}
		StringBuilder pattern = new StringBuilder("^");
		for (int i = 0; i < text.Length; i++)
		{
			char ch = text[i];
			if (ch == '~' && i + 1 < text.Length)
			{
				i++;
				pattern.Append(Regex.Escape(text[i].ToString()));
			}
			else if (ch == '*')
			{
				pattern.Append(".*");
			}
			else if (ch == '?')
			{
				pattern.Append('.');
			}
			else
			{
				pattern.Append(Regex.Escape(ch.ToString()));
			}
		}
		return new Regex(pattern.Append('$').ToString(), RegexOptions.IgnoreCase | RegexOptions.Singleline);
	}

	internal string GetUnionSeparator()
	{
		return ",";
	}

	/// <summary>
	/// A sheet name is quoted when it holds anything but letters, digits, '.' and '_'.
	/// </summary>
	internal string FormatSheetName(string name)
	{
		foreach (char ch in name)
		{
			if (!char.IsLetterOrDigit(ch) && ch != '.' && ch != '_')
			{
				return "'" + name.Replace("'", "''") + "'";
			}
		}
		return name;
	}

	internal bool UsesExternalIndexes()
	{
		return false;
	}

	internal int GetExternalIndex(int bookIndex)
	{
		return bookIndex;
	}

	/// <summary>
	/// Parses formula text in the current cell and sheet into a calculated expression.
	/// </summary>
	internal IExpression ParseFormula(string text)
	{
		byte[] tokens = Worksheets.Formula.Parse(SheetIndex, Row, Column, text, 0);
		return new FormulaTreeBuilder(this).Parse(tokens, 0, -1, false);
	}
}

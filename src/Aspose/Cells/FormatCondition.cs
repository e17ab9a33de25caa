using System;
using System.Globalization;
using System.Runtime.InteropServices;
using App.Formatting.Tokens;
using Formulas;

namespace Aspose.Cells
{
	/// <summary>
	/// One conditional-format rule: a cell-value comparison or an expression with its style, or a
	/// colour scale, data bar or icon set. Operands and expressions are formulas, with or without
	/// a leading '=', calculated by the formula engine for the cell being checked.
	/// </summary>
	[ComVisible(true)]
	public class FormatCondition
	{
		internal FormatConditionCollection formatConditions;

		private FormatConditionType type;

		private OperatorType operatorType = OperatorType.None;

		private string formula1;

		private string formula2;

		private Style style;

		private IconSet iconSet;

		private ColorScale colorScale;

		private DataBar dataBar;

		internal FormatCondition(FormatConditionCollection collection, FormatConditionType type)
		{
			this.formatConditions = collection;
			this.type = type;
			switch (type)
			{
				case FormatConditionType.IconSet:
					this.iconSet = new IconSet(this);
					break;
				case FormatConditionType.ColorScale:
					this.colorScale = new ColorScale(this);
					break;
				case FormatConditionType.DataBar:
					this.dataBar = new DataBar(this);
					break;
			}
		}

		public FormatConditionType Type
		{
			get
			{
				return this.type;
			}
		}

		public OperatorType Operator
		{
			get
			{
				return this.operatorType;
			}
			set
			{
				this.operatorType = value;
			}
		}

		public string Formula1
		{
			get
			{
				return this.formula1;
			}
			set
			{
				this.formula1 = value;
			}
		}

		public string Formula2
		{
			get
			{
				return this.formula2;
			}
			set
			{
				this.formula2 = value;
			}
		}

		/// <summary>
		/// The style a matching cell takes; changes to it reach the rule.
		/// </summary>
		public Style Style
		{
			get
			{
				if (this.style == null)
				{
					this.style = new Style(this.GetWorksheet().GetWorksheets());
				}
				return this.style;
			}
			set
			{
				this.Style.Copy(value);
			}
		}

		/// <summary>
		/// The icon set of an IconSet rule; null for other rules.
		/// </summary>
		public IconSet IconSet
		{
			get
			{
				return this.iconSet;
			}
		}

		/// <summary>
		/// The colour scale of a ColorScale rule; null for other rules.
		/// </summary>
		public ColorScale ColorScale
		{
			get
			{
				return this.colorScale;
			}
		}

		/// <summary>
		/// The data bar of a DataBar rule; null for other rules.
		/// </summary>
		public DataBar DataBar
		{
			get
			{
				return this.dataBar;
			}
		}

		internal Worksheet GetWorksheet()
		{
			return this.formatConditions.conditionalFormattings.worksheet;
		}

		/// <summary>
		/// Whether an expression rule or a cell-value rule holds for the cell. An expression holds
		/// when it gives TRUE or a number other than 0. A blank cell counts as 0 against a number
		/// and as "" against a text; text compares without case. A value of another kind than
		/// the operand (an error, say) only meets NotEqual and NotBetween, and a missing operand,
		/// or one giving a blank, makes the rule hold for no cell.
		/// </summary>
		internal bool Matches(Cell cell)
		{
			if (this.type == FormatConditionType.Expression)
			{
				object result = this.Calculate(this.formula1, cell);
				return result is bool ? (bool)result : result is double && (double)result != 0;
			}
			if (this.type != FormatConditionType.CellValue || this.operatorType == OperatorType.None)
			{
				return false;
			}
			object first = this.Calculate(this.formula1, cell);
			object second = null;
			bool between = this.operatorType == OperatorType.Between || this.operatorType == OperatorType.NotBetween;
			if (between)
			{
				second = this.Calculate(this.formula2, cell);
				if (second == null)
				{
					return false;
				}
			}
			if (first == null)
			{
				return false;
			}
			object value = cell.Value;
			if (value == null)
			{
				value = first is string ? (object)"" : 0.0;
			}
			else if (value is DateTime)
			{
				value = CellsHelper.GetDoubleFromDateTime((DateTime)value, cell.Worksheet.Workbook.Settings.Date1904);
			}
			else if (cell.Type == CellValueType.IsError)
			{
				// An error compares with no operand.
				value = cell.Type;
			}
			int? low = Compare(value, first);
			if (between)
			{
				int? high = Compare(value, second);
				bool inside = false;
				if (low != null && high != null)
				{
					// The operands may come in either order.
					inside = Compare(first, second) <= 0 ? (low >= 0 && high <= 0) : (low <= 0 && high >= 0);
				}
				return this.operatorType == OperatorType.Between ? inside : !inside;
			}
			switch (this.operatorType)
			{
				case OperatorType.Equal:
					return low == 0;
				case OperatorType.NotEqual:
					return low != 0;
				case OperatorType.GreaterThan:
					return low > 0;
				case OperatorType.GreaterOrEqual:
					return low >= 0;
				case OperatorType.LessThan:
					return low < 0;
				case OperatorType.LessOrEqual:
					return low <= 0;
			}
			return false;
		}

		/// <summary>
		/// What formula gives for cell, calculated by the formula engine with cell as the formula's
		/// cell: the relative parts of its references are taken as offsets from the top-left cell of
		/// the rule's first area, so "=A1>B1" over A1:A5 reads each row's own A and B cells. A
		/// reference gives its first cell's value, an array its first element; null for no formula.
		/// </summary>
		internal object Calculate(string formula, Cell cell)
		{
			if (formula == null || formula.Trim().Length == 0)
			{
				return null;
			}
			WorksheetCollection sheets = this.GetWorksheet().Workbook.Worksheets;
			byte[] tokens = this.ParseRelative(formula);
			WorkbookEngineSelector engine = new WorkbookEngineSelector(sheets.Workbook);
			engine.SetCell(cell);
			object value = engine.EvaluateCellInContext(new FormulaNodeBuilder(sheets.Formula, sheets).Build(tokens), cell);
			if (value is Cell)
			{
				value = ((Cell)value).GetEvaluatorValue();
			}
			while (value is object[][])
			{
				object[][] rows = (object[][])value;
				value = rows.Length == 0 || rows[0].Length == 0 ? null : rows[0][0];
			}
			return value;
		}

		/// <summary>
		/// Turns the tRef and tArea tokens into tRefN and tAreaN ones, whose relative rows and
		/// columns are offsets from the cell calculated for: each relative part becomes its
		/// distance from row and column.
		/// </summary>
		private static void MakeRelative(byte[] tokens, int row, int column)
		{
			for (int position = 0; position < tokens.Length; position += FormulaManager.GetTokenLength(tokens, position))
			{
				int code = tokens[position] < 0x20 ? 0 : tokens[position] & 0x1F;
				int parts = code == 4 ? 1 : (code == 5 ? 2 : 0);
				for (int i = 0; i < parts; i++)
				{
					// tRef: row at 1, column byte at 3, flags at 4; tArea: rows at 1 and 3,
					// columns at 5 and 7, flags at 6 and 8.
					int columnAt = position + (code == 4 ? 3 : 5 + 2 * i);
					if ((tokens[columnAt + 1] & 0x80) != 0)
					{
						Array.Copy(BitConverter.GetBytes((ushort)(BitConverter.ToUInt16(tokens, position + 1 + 2 * i) - row)), 0, tokens, position + 1 + 2 * i, 2);
					}
					if ((tokens[columnAt + 1] & 0x40) != 0)
					{
						tokens[columnAt] = (byte)(tokens[columnAt] - column);
					}
				}
				if (parts > 0)
				{
					tokens[position] += 8;
				}
			}
		}

		/// <summary>
		/// The order of two values: numbers come before text and text before booleans, as in a
		/// formula's comparison; null where either is no such value.
		/// </summary>
		private static int? Compare(object value, object operand)
		{
			int valueKind = KindOrder(value);
			int operandKind = KindOrder(operand);
			if (valueKind >= 0 && operandKind >= 0 && valueKind != operandKind)
			{
				return Math.Sign(valueKind - operandKind);
			}
			if (value is double && operand is double)
			{
				return ((double)value).CompareTo((double)operand);
			}
			if (value is string && operand is string)
			{
				return Math.Sign(string.Compare((string)value, (string)operand, true, CultureInfo.InvariantCulture));
			}
			if (value is bool && operand is bool)
			{
				return ((bool)value).CompareTo((bool)operand);
			}
			return null;
		}

		private static int KindOrder(object value)
		{
			return value is double ? 0 : value is string ? 1 : value is bool ? 2 : -1;
		}

		/// <summary>
		/// The cell's number; dates give their serial number. False for any other value.
		/// </summary>
		internal static bool TryGetNumber(Cell cell, out double number)
		{
			number = 0;
			switch (cell.Type)
			{
				case CellValueType.IsNumeric:
					number = Convert.ToDouble(cell.Value, CultureInfo.InvariantCulture);
					return true;
				case CellValueType.IsDateTime:
					number = (double)cell.cellValue.Value;
					return true;
			}
			return false;
		}
	

		private Guid guid = Guid.NewGuid();

		/// <summary>
		/// The identifier that ties a data bar rule to its extension in the file.
		/// </summary>
		internal Guid GetConditionGuid()
		{
			return this.guid;
		}
	

		private string text;

		private TimePeriodType timePeriod;

		private AboveAverage aboveAverage;

		private Top10 top10;

		private int priority = 1;

		private bool stopIfTrue;

		/// <summary>
		/// The text a text rule looks for.
		/// </summary>
		public string Text
		{
			get
			{
				return this.text;
			}
			set
			{
				this.text = value;
			}
		}

		public TimePeriodType TimePeriod
		{
			get
			{
				return this.timePeriod;
			}
			set
			{
				this.timePeriod = value;
			}
		}

		public AboveAverage AboveAverage
		{
			get
			{
				if (this.aboveAverage == null && this.type == FormatConditionType.AboveAverage)
				{
					this.aboveAverage = new AboveAverage();
				}
				return this.aboveAverage;
			}
		}

		public Top10 Top10
		{
			get
			{
				if (this.top10 == null && this.type == FormatConditionType.Top10)
				{
					this.top10 = new Top10();
				}
				return this.top10;
			}
		}

		public int Priority
		{
			get
			{
				return this.priority;
			}
			set
			{
				this.priority = value;
			}
		}

		public bool StopIfTrue
		{
			get
			{
				return this.stopIfTrue;
			}
			set
			{
				this.stopIfTrue = value;
			}
		}

		internal Guid GetGuid()
		{
			return this.guid;
		}

		/// <summary>
		/// Whether the rule carries a style, without making one as Style does.
		/// </summary>
		internal bool HasStyle
		{
			get
			{
				return this.style != null;
			}
		}

		/// <summary>
		/// The index of the rule's differential format: its position among the workbook's rules
		/// that carry a style, sheet by sheet, -1 without one.
		/// </summary>
		internal int GetDxfId()
		{
			if (this.style == null)
			{
				return -1;
			}
			int index = 0;
			WorksheetCollection sheets = this.GetWorksheet().Workbook.Worksheets;
			for (int s = 0; s < sheets.Count; s++)
			{
				if (sheets[s].conditionalFormattings == null)
				{
					continue;
				}
				foreach (FormatConditionCollection conditions in sheets[s].conditionalFormattings)
				{
					for (int i = 0; i < conditions.Count; i++)
					{
						if (conditions[i] == this)
						{
							return index;
						}
						if (conditions[i].style != null)
						{
							index++;
						}
					}
				}
			}
			return -1;
		}

		internal byte[] GetFormula1Data()
		{
			return FormatCondition.GetFormulaData(this.GetWorksheet(), this.formula1);
		}

		internal byte[] GetFormula2Data()
		{
			return FormatCondition.GetFormulaData(this.GetWorksheet(), this.formula2);
		}

		/// <summary>
		/// A formula as the file holds it: the token length, the tokens, then the length of the extra
		/// data (none), or null for no formula or one the binary form cannot hold.
		/// </summary>
		internal static byte[] GetFormulaData(Worksheet sheet, string formula)
		{
			if (formula == null || formula.Length == 0 || sheet == null)
			{
				return null;
			}
			byte[] tokens = BiffRecords.FormulaTokenConverter.ToBinaryForm(sheet.Workbook.Worksheets.Formula.Parse(sheet.Index, 0, 0, formula, 0));
			if (tokens == null)
			{
				return null;
			}
			byte[] data = new byte[tokens.Length + 8];
			Array.Copy(BitConverter.GetBytes(tokens.Length), 0, data, 0, 4);
			Array.Copy(tokens, 0, data, 4, tokens.Length);
			return data;
		}

		private byte[] formula1Data;

		private byte[] formula2Data;

		/// <summary>
		/// Parses the formulas into the form a CF record keeps: the token length, then the tokens,
		/// whose relative parts are offsets from the top-left cell of the rule's first area; an
		/// empty formula for none.
		/// </summary>
		internal void ParseFormulas()
		{
			this.formula1Data = this.GetParsedFormula(this.formula1);
			this.formula2Data = this.GetParsedFormula(this.formula2);
		}

		private byte[] GetParsedFormula(string formula)
		{
			if (formula == null || formula.Trim().Length == 0)
			{
				return new byte[2];
			}
			return CellWriting.WorkbookWriter.GetParsedFormula(this.ParseRelative(formula));
		}

		/// <summary>
		/// The formula's tokens, its relative references made offsets from the top-left cell of the
		/// rule's first area (see MakeRelative).
		/// </summary>
		private byte[] ParseRelative(string formula)
		{
			byte[] tokens = this.GetWorksheet().Workbook.Worksheets.Formula.Parse(this.GetWorksheet().Index, 0, 0, formula, 0);
			if (this.formatConditions.AreaList.Count > 0)
			{
				CellArea origin = (CellArea)this.formatConditions.AreaList[0];
				MakeRelative(tokens, origin.StartRow, origin.StartColumn);
			}
			return tokens;
		}

		/// <summary>
		/// The first formula as ParseFormulas parsed it.
		/// </summary>
		internal byte[] GetParsedFormula1()
		{
			return this.formula1Data;
		}

		/// <summary>
		/// The second formula as ParseFormulas parsed it.
		/// </summary>
		internal byte[] GetParsedFormula2()
		{
			return this.formula2Data;
		}
	}
}

using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// A threshold of a colour scale, data bar or icon set: the lowest or highest number of the
	/// areas, a number, a percent of the span, a percentile, or a formula. A value given as text
	/// is a formula the engine calculates, as the rule's operands are.
	/// </summary>
	[ComVisible(true)]
	public class ConditionalFormattingValue
	{
		private FormatCondition condition;

		private FormatConditionValueType type;

		private object value;

		private bool isGTE = true;

		internal ConditionalFormattingValue(FormatCondition condition)
		{
			this.condition = condition;
		}

		internal ConditionalFormattingValue(FormatCondition condition, FormatConditionValueType type, string value)
		{
			this.condition = condition;
			this.type = type;
			this.value = value;
		}

		public FormatConditionValueType Type
		{
			get
			{
				return this.type;
			}
			set
			{
				this.type = value;
			}
		}

		/// <summary>
		/// The number, percent, percentile or formula; not read for Min, Max and the automatic
		/// types.
		/// </summary>
		public object Value
		{
			get
			{
				return this.value;
			}
			set
			{
				this.value = value;
			}
		}

		/// <summary>
		/// For an icon set: whether a value equal to the threshold reaches its icon (true) or
		/// must exceed it (false).
		/// </summary>
		public bool IsGTE
		{
			get
			{
				return this.isGTE;
			}
			set
			{
				this.isGTE = value;
			}
		}

		/// <summary>
		/// Takes source's settings; a formula is kept as its text, not moved by the offsets.
		/// </summary>
		internal void Copy(ConditionalFormattingValue source, WorksheetCollection sourceSheets, WorksheetCollection destSheets, CopyOptions copyOptions, int rowOffset, int columnOffset)
		{
			this.type = source.type;
			this.value = source.value;
			this.isGTE = source.isGTE;
		}

		/// <summary>
		/// The threshold among numbers sorted ascending. Percentiles interpolate between
		/// neighbours, so the 50th percentile of 1, 2, 4, 5 is 3. A formula is calculated for cell.
		/// NaN when there are no numbers or the value gives no number.
		/// </summary>
		internal double Resolve(double[] numbers, Cell cell)
		{
			if (numbers.Length == 0)
			{
				return double.NaN;
			}
			double min = numbers[0];
			double max = numbers[numbers.Length - 1];
			switch (this.type)
			{
				case FormatConditionValueType.Min:
					return min;
				case FormatConditionValueType.Max:
					return max;
				case FormatConditionValueType.AutomaticMin:
					return Math.Min(0, min);
				case FormatConditionValueType.AutomaticMax:
					return Math.Max(0, max);
			}
			double number = this.GetNumber(cell);
			if (double.IsNaN(number))
			{
				return number;
			}
			switch (this.type)
			{
				case FormatConditionValueType.Percent:
					return min + (max - min) * number / 100;
				case FormatConditionValueType.Percentile:
					double rank = Math.Max(0, Math.Min(100, number)) / 100 * (numbers.Length - 1);
					int below = (int)Math.Floor(rank);
					if (below >= numbers.Length - 1)
					{
						return max;
					}
					return numbers[below] + (rank - below) * (numbers[below + 1] - numbers[below]);
				default:
					return number;
			}
		}

		private double GetNumber(Cell cell)
		{
			if (this.value is string)
			{
				object operand = this.condition.Calculate((string)this.value, cell);
				return operand is double ? (double)operand : double.NaN;
			}
			if (this.value == null || this.value is bool)
			{
				return double.NaN;
			}
			try
			{
				return Convert.ToDouble(this.value, CultureInfo.InvariantCulture);
			}
			catch (InvalidCastException)
			{
				return double.NaN;
			}
		}
	

		internal bool IsFormula
		{
			get
			{
				return this.type == FormatConditionValueType.Formula;
			}
		}

		internal byte[] GetFormulaData()
		{
			return FormatCondition.GetFormulaData(this.condition.GetWorksheet(), this.value as string);
		}

		/// <summary>
		/// The value as a number: 0 when it is not one, as for Min and Max.
		/// </summary>
		internal object GetValue()
		{
			double number;
			if (this.value is string && double.TryParse((string)this.value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
			{
				return number;
			}
			if (this.value != null && !(this.value is string) && !(this.value is bool))
			{
				return Convert.ToDouble(this.value, CultureInfo.InvariantCulture);
			}
			return 0.0;
		}
	}
}

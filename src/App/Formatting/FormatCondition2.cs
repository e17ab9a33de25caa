using System;
using System.Globalization;

namespace App.Formatting
{
	/// <summary>
	/// The condition that picks a section of a format code, such as "[&gt;0]" or the implied
	/// sign test of a plain second section. OperatorType.None takes every value.
	/// </summary>
	internal class FormatCondition2
	{
		private readonly Aspose.Cells.OperatorType operatorType;

		private readonly double operand;

		internal FormatCondition2(Aspose.Cells.OperatorType operatorType, double operand)
		{
			this.operatorType = operatorType;
			this.operand = operand;
		}

		internal Aspose.Cells.OperatorType Operator
		{
			get
			{
				return this.operatorType;
			}
		}

		internal double GetOperand()
		{
			return this.operand;
		}

		internal bool Matches(double value)
		{
			switch (this.operatorType)
			{
				case Aspose.Cells.OperatorType.Equal:
					return value == this.operand;
				case Aspose.Cells.OperatorType.NotEqual:
					return value != this.operand;
				case Aspose.Cells.OperatorType.GreaterThan:
					return value > this.operand;
				case Aspose.Cells.OperatorType.GreaterOrEqual:
					return value >= this.operand;
				case Aspose.Cells.OperatorType.LessThan:
					return value < this.operand;
				case Aspose.Cells.OperatorType.LessOrEqual:
					return value <= this.operand;
				default:
					return true;
			}
		}

		/// <summary>
		/// Numbers and dates, by their serial number, are tested; text and booleans meet only a
		/// condition without operator.
		/// </summary>
		internal bool MatchesValue(TypeCode typeCode, object value, bool date1904)
		{
			switch (typeCode)
			{
				case TypeCode.String:
				case TypeCode.Boolean:
				case TypeCode.Empty:
				case TypeCode.Object:
				case TypeCode.DBNull:
					return this.operatorType == Aspose.Cells.OperatorType.None;
				case TypeCode.DateTime:
					return this.Matches(Aspose.Cells.CellsHelper.GetDoubleFromDateTime((DateTime)value, date1904));
			}
			return this.Matches(Convert.ToDouble(value, CultureInfo.InvariantCulture));
		}
	}
}

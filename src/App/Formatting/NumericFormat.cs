using System;
using System.Globalization;

namespace App.Formatting
{
	/// <summary>
	/// Base of the sections that show a value with digit placeholders. Text is shown as it is,
	/// booleans as TRUE or FALSE, and dates by their serial number.
	/// </summary>
	internal abstract class NumericFormat : DateTokenFallback
	{
		protected NumberOptions numberOptions = new NumberOptions();

		internal NumericFormat(FormatContext context, string format) : base(context, format)
		{
		}

		internal NumberOptions GetOptions()
		{
			return this.numberOptions;
		}

		/// <summary>
		/// Rounds a value already scaled by percent signs and commas as the section shows it.
		/// </summary>
		protected virtual double Scale(double value)
		{
			return value;
		}

		internal override double ResolveValue(double value)
		{
			double scale = this.numberOptions.GetScale();
			double shown = this.Scale(Math.Abs(value) * scale) / scale;
			return value < 0.0 ? -shown : shown;
		}

		public override TokenKind GetKind()
		{
			return TokenKind.Number;
		}

		public override Aspose.Cells.NumberCategoryType NumberCategoryType
		{
			get
			{
				return Aspose.Cells.NumberCategoryType.Number;
			}
		}

		public override FormatResult Format(FormatArgs args, TypeCode typeCode, object value)
		{
			this.formatResult.Reset();
			switch (typeCode)
			{
				case TypeCode.String:
					this.formatResult.SetText(TokenKind.Literal, (string)value);
					return this.formatResult;
				case TypeCode.Boolean:
					this.formatResult.SetText(TokenKind.Literal, (bool)value ? "TRUE" : "FALSE");
					return this.formatResult;
				case TypeCode.DateTime:
					this.FormatNumber(this.ToDouble((DateTime)value));
					return this.formatResult;
			}
			this.FormatNumber(Convert.ToDouble(value, CultureInfo.InvariantCulture));
			return this.formatResult;
		}

		/// <summary>
		/// Writes the text of value into the shared result.
		/// </summary>
		protected abstract void FormatNumber(double value);
	}
}

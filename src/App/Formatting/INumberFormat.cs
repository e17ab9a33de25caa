using System;

namespace App.Formatting
{
	/// <summary>
	/// A parsed number-format section or a set of sections that turns a value into display text.
	/// </summary>
	internal interface INumberFormat : IFormatToken
	{
		FormatResult Format(FormatArgs args, TypeCode typeCode, object value);

		FormatResult Format(FormatArgs args, double value);

		Aspose.Cells.NumberCategoryType NumberCategoryType { get; }

		/// <summary>
		/// The section's code and the colour it names.
		/// </summary>
		FormatInfo GetInfo();
	}
}

using System;
using System.Runtime.InteropServices;

using Aspose.Cells.Drawing;





namespace Aspose.Cells
{
	/// <summary>
	/// Defines the available underline types for excel font.
	/// </summary>
	[ComVisible(true)]
	public enum FontUnderlineType 
	{
		/// <summary>
		/// Reserved.
		/// </summary>
		None,
		/// <summary>
		/// Reserved.
		/// </summary>
		Single,
		/// <summary>
		/// Reserved.
		/// </summary>
		Double,
		/// <summary>
		/// Reserved.
		/// </summary>
		Accounting,
		/// <summary>
		/// Reserved.
		/// </summary>
		DoubleAccounting,
		/// <summary>
		/// Reserved.
		/// </summary>
		Dash,
		/// <summary>
		/// Reserved.
		/// </summary>
		DashDotDotHeavy,
		/// <summary>
		/// Reserved.
		/// </summary>
		DashDotHeavy,
		/// <summary>
		/// Reserved.
		/// </summary>
		DashedHeavy,
		/// <summary>
		/// Reserved.
		/// </summary>
		DashLong,
		/// <summary>
		/// Reserved.
		/// </summary>
		DashLongHeavy,
		/// <summary>
		/// Reserved.
		/// </summary>
		DotDash,
		/// <summary>
		/// Reserved.
		/// </summary>
		DotDotDash,
		/// <summary>
		/// Reserved.
		/// </summary>
		Dotted,
		/// <summary>
		/// Reserved.
		/// </summary>
		DottedHeavy,
		/// <summary>
		/// Reserved.
		/// </summary>
		Heavy,
		/// <summary>
		/// Reserved.
		/// </summary>
		Wave,
		/// <summary>
		/// Reserved.
		/// </summary>
		WavyDouble,
		/// <summary>
		/// Reserved.
		/// </summary>
		WavyHeavy,
		/// <summary>
		/// Reserved.
		/// </summary>
		Words
	}

	/// <summary>
	/// Defines the filter operator.
	/// </summary>
	[ComVisible(true)]
	public enum FilterOperatorType 
	{
		/// <summary>
		/// A less-than-or-equal-to condition
		/// </summary>
		LessOrEqual,
		/// <summary>
		/// A less-than condition
		/// </summary>
		LessThan,
		/// <summary>
		/// An equals condition
		/// </summary>
		Equal,
		/// <summary>
		/// A greater-than condition
		/// </summary>
		GreaterThan,
		/// <summary>
		/// Not equals condition
		/// </summary>
		NotEqual,
		/// <summary>
		/// A greater-than-or-equal-to condition
		/// </summary>
		GreaterOrEqual,
		/// <summary>
		/// No operator is specified
		/// </summary>
		None
	}

	/// <summary>
	/// Defines the auto filter type.
	/// </summary>
	[ComVisible(true)]
	public enum FilterType 
	{
		/// <summary>
		/// A color-based filter
		/// </summary>
		ColorFilter,
		/// <summary>
		/// Criteria are explicitly defined in external filter criteria
		/// </summary>
		CustomFilters,
		/// <summary>
		/// A dynamically calculated filter
		/// </summary>
		DynamicFilter,
		/// <summary>
		/// One-to-many filter
		/// </summary>
		MultipleFilters,
		/// <summary>
		/// An icon-based filter
		/// </summary>
		IconFilter,
		/// <summary>
		/// Top ten values filter 
		/// </summary>
		Top10,
		/// <summary>
		/// Reserved
		/// </summary>
		None
	}


	/// <summary>
	/// Defines the type of header or footer command.
	/// </summary>
	[ComVisible(true)]
	public enum HeaderFooterCommandType 
	{
		
		/// <summary>
		/// Text to be drawn to the header (0 bytes for no text).
		/// </summary>
		Text,
		/// <summary>
		/// Current page number.
		/// </summary>
		CurrentPage,
		/// <summary>
		/// Total number of pages.
		/// </summary>
		Pagecount,
		/// <summary>
		/// Current date.
		/// </summary>
		CurrentDate,
		/// <summary>
		/// Current time.
		/// </summary>
		CurrentTime,
		/// <summary>
		/// Name of spreadsheet.
		/// </summary>
		SheetName,
		/// <summary>
		/// Filename of spreadsheet.
		/// </summary>
		FileName,
		/// <summary>
		/// File path of spreadsheet.
		/// </summary>
		FilePath,
		/// <summary>
		/// A picture will be drawn to the header. 
		/// </summary>
		Picture
	}


	



	/// <summary>
	/// Defines the options of HTML exporting.  
	/// </summary>
	[ComVisible(true)]
	public enum HtmlExportDataOptions
	{
		/// <summary>
		/// Export table.
		/// </summary>
		Table = 1,
		/// <summary>
		/// Export all.  
		/// </summary>
		All = 255,
	}

	/// <summary>
	/// Enumeration.
	/// </summary>
	[ComVisible(true)]
	public enum HtmlCrossType  : int
	{
		/// <summary>
		/// the style defined default.
		/// </summary>
		Default,
		/// <summary>
		/// Enumeration.
		/// </summary>
		Cross,
		/// <summary>
		/// Enumeration.
		/// </summary>
		FitToCell,
	}

	/// <summary>
	/// Defines the filter condition type.
	/// </summary>
	[ComVisible(true)]
	public enum FormatConditionType 
	{
		/// <summary>
		/// This type of a conditional format is based on a comparison operation of a cell value against a constant value or another cell's value.
		/// </summary>
		CellValue,
		/// <summary>
		/// This type of a conditional format is based on a formula evaluation.
		/// </summary>
		Expression,
		/// <summary>
		/// This type of a conditional format is based on a color scale.
		/// </summary>
		ColorScale,
		/// <summary>
		/// This type of a conditional format is based on a data bar.
		/// </summary>
		DataBar,
		/// <summary>
		/// This type of a conditional format is based on an icon set.
		/// </summary>
		IconSet,
		/// <summary>
		/// This type of condition format is based on top 10 items rule.
		/// </summary>
		Top10,
		/// <summary>
		/// This type of condition format is based on unique value rule.
		/// </summary>
		UniqueValues,
		/// <summary>
		/// This type of condition format is based on duplicate value rule.
		/// </summary>
		DuplicateValues,
		/// <summary>
		/// This type of condition format is based on contains specified text rule.
		/// </summary>
		ContainsText,
		/// <summary>
		/// This type of condition format is based on not contains specified text rule.
		/// </summary>
		NotContainsText,
		/// <summary>
		/// This type of condition foramt is based on begin with specified text rule.
		/// </summary>
		BeginsWith,
		/// <summary>
		/// This type of condition foramt is based on end with specified text rule.
		/// </summary>
		EndsWith,
		/// <summary>
		/// This type of condition format is based on contains blank rule.
		/// </summary>
		ContainsBlanks,
		/// <summary>
		/// This type of condition format is based on not contains blank rule.
		/// </summary>
		NotContainsBlanks,
		/// <summary>
		/// This type of condition format is based on contains error rule.
		/// </summary>
		ContainsErrors,
		/// <summary>
		/// This type of condition format is based on not contains error rule.
		/// </summary>
		NotContainsErrors,
		/// <summary>
		/// This type of condition format is based on date occurring rule.
		/// </summary>
		TimePeriod,
		/// <summary>
		/// This type of condition format is based on above average rule.
		/// </summary>
		AboveAverage
	}

	

	/// <summary>
	/// Defines cell value type of a condition format.
	/// </summary>
	[ComVisible(true)]
	public enum FormatConditionValueType
	{
		/// <summary>
		/// The condition value is a formula.
		/// </summary>
		Formula,
		/// <summary>
		/// The type is used when using automatically generated maximum value type.
		/// </summary>
		Max,
		/// <summary>
		/// The type is used when using automatically generated minimum value type
		/// </summary>
		Min,
		/// <summary>
		/// The condition value is a number.
		/// </summary>
		Number,
		/// <summary>
		/// The condition value is a percentage.
		/// </summary>
		Percent,
		/// <summary>
		/// The condition value is a percentile.
		/// </summary>
		Percentile,
		/// <summary>
		/// The condition value is calculated automatically, and is the maximum one of all cells.
		/// </summary>
		AutomaticMax,
		/// <summary>
		/// The condition value is calculated automatically, and is the minimum one of all cells.
		/// </summary>
		AutomaticMin
	}

	/// <summary>
	/// Defines how hidden columns are displayed when exporting to HTML. 
	/// </summary>
	[ComVisible(true)]
	public enum HtmlHiddenColDisplayType
	{
		/// <summary>
		/// Hidden column but keeps the cell space.
		/// </summary>
		Hidden = 0,
		/// <summary>
		/// Remove the hidden column.
		/// </summary>
		Remove = 1,
	}

	/// <summary>
	/// Defines how hidden rows are displayed when exporting to HTML. 
	/// </summary>
	[ComVisible(true)]
	public enum HtmlHiddenRowDisplayType
	{
		/// <summary>
		/// Hidden row but keeps the cell space.
		/// </summary>
		Hidden = 0,
		/// <summary>
		/// Remove the hidden row.
		/// </summary>
		Remove = 1,
	}
}

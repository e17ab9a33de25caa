using Aspose.Cells;
using Aspose.Cells.Pivot;

namespace PivotTableWriting
{
	/// <summary>
	/// The numbers the binary workbook records give the public enums.
	/// </summary>
	internal class EnumConverter
	{
		/// <summary>
		/// The underline of a font record: 0 none, 1 single, 2 double, 0x21 and 0x22 the accounting
		/// ones; the other lines count as single.
		/// </summary>
		internal static int GetUnderlineCode(FontUnderlineType underline)
		{
			switch (underline)
			{
			case FontUnderlineType.None:
				return 0;
			case FontUnderlineType.Double:
				return 2;
			case FontUnderlineType.Accounting:
				return 0x21;
			case FontUnderlineType.DoubleAccounting:
				return 0x22;
			default:
				return 1;
			}
		}

		/// <summary>
		/// The font scheme: 0 none, 1 major, 2 minor.
		/// </summary>
		internal static byte GetFontSchemeCode(string scheme)
		{
			return (byte)(scheme == "major" ? 1 : (scheme == "minor" ? 2 : 0));
		}

		/// <summary>
		/// The fill pattern: 0 none, 1 solid.
		/// </summary>
		internal static int GetPatternCode(BackgroundType pattern)
		{
			return pattern == BackgroundType.Solid ? 1 : 0;
		}

		/// <summary>
		/// The horizontal (alc) and vertical (alcv) codes of each TextAlignmentType, in its order.
		/// </summary>
		private static readonly int[] Horizontal = { 0, 0, 2, 6, 7, 4, 5, 1, 3, 0 };

		private static readonly int[] Vertical = { 2, 2, 1, 2, 4, 2, 3, 2, 2, 0 };

		internal static int GetHorizontalAlignmentCode(TextAlignmentType alignment)
		{
			return Horizontal[(int)alignment];
		}

		internal static int GetVerticalAlignmentCode(TextAlignmentType alignment)
		{
			return Vertical[(int)alignment];
		}

		/// <summary>
		/// The border line: CellBorderType is in the format's order.
		/// </summary>
		internal static int GetBorderLineCode(CellBorderType line)
		{
			return (int)line;
		}

		/// <summary>
		/// The threshold kind: 1 number, 2 lowest, 3 highest, 4 percent, 5 percentile, 7 formula,
		/// 8 and 9 the automatic lowest and highest.
		/// </summary>
		internal static int GetConditionOperatorCode(FormatConditionValueType type)
		{
			switch (type)
			{
			case FormatConditionValueType.Number:
				return 1;
			case FormatConditionValueType.Min:
				return 2;
			case FormatConditionValueType.Max:
				return 3;
			case FormatConditionValueType.Percent:
				return 4;
			case FormatConditionValueType.Percentile:
				return 5;
			case FormatConditionValueType.Formula:
				return 7;
			case FormatConditionValueType.AutomaticMin:
				return 8;
			default:
				return 9;
			}
		}

		/// <summary>
		/// The icon sets are numbered in the order of the enum; a custom set has none (-1).
		/// </summary>
		internal static int ToIconSetCode(IconSetType type)
		{
			if (type == IconSetType.CustomSet || type == IconSetType.None)
			{
				return -1;
			}
			return (int)type;
		}

		/// <summary>
		/// The comparison of a custom filter: 1 less, 2 equal, 3 less or equal, 4 greater, 5 not
		/// equal, 6 greater or equal; 0 for none.
		/// </summary>
		internal static byte GetFilterOperatorCode(FilterOperatorType type)
		{
			switch (type)
			{
			case FilterOperatorType.LessThan:
				return 1;
			case FilterOperatorType.Equal:
				return 2;
			case FilterOperatorType.LessOrEqual:
				return 3;
			case FilterOperatorType.GreaterThan:
				return 4;
			case FilterOperatorType.NotEqual:
				return 5;
			case FilterOperatorType.GreaterOrEqual:
				return 6;
			default:
				return 0;
			}
		}

		/// <summary>
		/// The part of a date a group item matches: 0 year, 1 month, 2 day, 3 hour, 4 minute,
		/// 5 second.
		/// </summary>
		internal static int GetDateTimeGroupingCode(DateTimeGroupingType type)
		{
			switch (type)
			{
			case DateTimeGroupingType.Year:
				return 0;
			case DateTimeGroupingType.Month:
				return 1;
			case DateTimeGroupingType.Day:
				return 2;
			case DateTimeGroupingType.Hour:
				return 3;
			case DateTimeGroupingType.Minute:
				return 4;
			default:
				return 5;
			}
		}

		/// <summary>
		/// The dynamic filters: 1 and 2 the averages, 8 to 23 the days, weeks, months, quarters
		/// and years around today, 24 to 27 the quarters and 28 to 39 the months.
		/// </summary>
		internal static int GetDynamicFilterCode(DynamicFilterType type)
		{
			switch (type)
			{
			case DynamicFilterType.AboveAverage:
				return 1;
			case DynamicFilterType.BelowAverage:
				return 2;
			case DynamicFilterType.Tomorrow:
				return 8;
			case DynamicFilterType.Today:
				return 9;
			case DynamicFilterType.Yesterday:
				return 10;
			case DynamicFilterType.NextWeek:
				return 11;
			case DynamicFilterType.ThisWeek:
				return 12;
			case DynamicFilterType.LastWeek:
				return 13;
			case DynamicFilterType.NextMonth:
				return 14;
			case DynamicFilterType.ThisMonth:
				return 15;
			case DynamicFilterType.LastMonth:
				return 16;
			case DynamicFilterType.NextQuarter:
				return 17;
			case DynamicFilterType.ThisQuarter:
				return 18;
			case DynamicFilterType.LastQuarter:
				return 19;
			case DynamicFilterType.NextYear:
				return 20;
			case DynamicFilterType.ThisYear:
				return 21;
			case DynamicFilterType.LastYear:
				return 22;
			case DynamicFilterType.YearToDate:
				return 23;
			case DynamicFilterType.None:
				return 0;
			default:
				if (type >= DynamicFilterType.Quarter1)
				{
					return 24 + (type - DynamicFilterType.Quarter1);
				}
				return 0;
			}
		}
	

		/// <summary>
		/// What a range group gathers by: 0 numbers, 1 seconds .. 7 years.
		/// </summary>
		internal static int ToGroupByCode(PivotGroupByType type)
		{
			return (int)type;
		}

		/// <summary>
		/// True for an error value.
		/// </summary>
		internal static bool IsError(object value)
		{
			return value is ErrorType;
		}
	}
}

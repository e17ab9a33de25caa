/*
 * Converts slicer enums to and from their string names, turns boxed numbers into strings through
 * StringIdResolver, and maps each worksheet position to a sheet id string. The element-type
 * converters throw CellsException on an unknown value, while the preset and sort converters fall
 * back to a default. BuildSheetNameTable visits sheets in order with one running counter, so
 * generated ids rise and skip any id already stored on a sheet.
 */
using System.Collections;
using Aspose.Cells;
using App.Records;

namespace PivotSlicers
{
	internal class SlicerHelper
	{
		/// <summary>
		/// The type checks run in order. Null matches none of them and comes back as null, and any
		/// other non-string type makes the final cast throw InvalidCastException.
		/// </summary>
		internal static string ToInvariantString(object value)
		{
			if (value is byte)
			{
				return StringIdResolver.ByteToString((byte)value);
			}
			if (value is double)
			{
				return StringIdResolver.DoubleToString((double)value);
			}
			if (value is float)
			{
				return StringIdResolver.FloatToString((float)value);
			}
			if (value is int)
			{
				return StringIdResolver.IntToString((int)value);
			}
			if (value is short)
			{
				return StringIdResolver.ShortToString((short)value);
			}
			if (value is uint)
			{
				return StringIdResolver.UIntToString((uint)value);
			}
			return (string)value;
		}

		/// <summary>
		/// Unknown values fall back to "showItemsWithDataAtTop", the same as Descending.
		/// </summary>
		internal static string ItemSortModeName(ItemSortMode mode)
		{
			return mode switch
			{
				ItemSortMode.None => "none", 
				ItemSortMode.ShowItemsWithDataAtTop => "showItemsWithDataAtTop", 
				ItemSortMode.ShowItemsWithNoData => "showItemsWithNoData", 
				_ => "showItemsWithDataAtTop", 
			};
		}

		internal static string SortOrderName(SortOrder order)
		{
			// Only Descending yields "descending"; every other value, including unknown ones, yields
			// "ascending".
			if (SortOrder.Ascending != order && SortOrder.Descending == order)
			{
				return "descending";
			}
			return "ascending";
		}

		/// <summary>
		/// Exactly eight values are mapped, and this method round-trips with
		/// ParseSlicerElementType; anything else throws.
		/// </summary>
		internal static string SlicerElementTypeName(SlicerElementType elementType)
		{
			return elementType switch
			{
				SlicerElementType.UnselectedItemWithData => "unselectedItemWithData", 
				SlicerElementType.SelectedItemWithData => "selectedItemWithData", 
				SlicerElementType.UnselectedItemWithNoData => "unselectedItemWithNoData", 
				SlicerElementType.SelectedItemWithNoData => "selectedItemWithNoData", 
				SlicerElementType.HoveredUnselectedItemWithData => "hoveredUnselectedItemWithData", 
				SlicerElementType.HoveredSelectedItemWithData => "hoveredSelectedItemWithData", 
				SlicerElementType.HoveredUnselectedItemWithNoData => "hoveredUnselectedItemWithNoData", 
				SlicerElementType.HoveredSelectedItemWithNoData => "hoveredSelectedItemWithNoData", 
				_ => throw new CellsException(ExceptionType.InvalidData, "Error SlicerStyleElementType value"), 
			};
		}

		/// <summary>
		/// The match is ordinal and case-sensitive, so a differently cased name, or null, throws
		/// CellsException.
		/// </summary>
		internal static SlicerElementType ParseSlicerElementType(string name)
		{
			return name switch
			{
				"unselectedItemWithData" => SlicerElementType.UnselectedItemWithData, 
				"selectedItemWithData" => SlicerElementType.SelectedItemWithData, 
				"unselectedItemWithNoData" => SlicerElementType.UnselectedItemWithNoData, 
				"selectedItemWithNoData" => SlicerElementType.SelectedItemWithNoData, 
				"hoveredUnselectedItemWithData" => SlicerElementType.HoveredUnselectedItemWithData, 
				"hoveredSelectedItemWithData" => SlicerElementType.HoveredSelectedItemWithData, 
				"hoveredUnselectedItemWithNoData" => SlicerElementType.HoveredUnselectedItemWithNoData, 
				"hoveredSelectedItemWithNoData" => SlicerElementType.HoveredSelectedItemWithNoData, 
				_ => throw new CellsException(ExceptionType.InvalidData, "Error SlicerStyleElementType value"), 
			};
		}

		/// <summary>
		/// Custom and any unknown value both give "Custom".
		/// </summary>
		internal static string SlicerStylePresetName(SlicerStylePreset preset)
		{
			return preset switch
			{
				SlicerStylePreset.Custom => "Custom", 
				SlicerStylePreset.Light1 => "SlicerStyleLight1", 
				SlicerStylePreset.Light2 => "SlicerStyleLight2", 
				SlicerStylePreset.Light3 => "SlicerStyleLight3", 
				SlicerStylePreset.Light4 => "SlicerStyleLight4", 
				SlicerStylePreset.Light5 => "SlicerStyleLight5", 
				SlicerStylePreset.Light6 => "SlicerStyleLight6", 
				SlicerStylePreset.Other1 => "SlicerStyleOther1", 
				SlicerStylePreset.Other2 => "SlicerStyleOther2", 
				SlicerStylePreset.Dark1 => "SlicerStyleDark1", 
				SlicerStylePreset.Dark2 => "SlicerStyleDark2", 
				SlicerStylePreset.Dark3 => "SlicerStyleDark3", 
				SlicerStylePreset.Dark4 => "SlicerStyleDark4", 
				SlicerStylePreset.Dark5 => "SlicerStyleDark5", 
				SlicerStylePreset.Dark6 => "SlicerStyleDark6", 
				_ => "Custom", 
			};
		}

		/// <summary>
		/// Any unlisted name, including "Custom" and null, gives Custom, so "Custom" round-trips.
		/// </summary>
		internal static SlicerStylePreset ParseSlicerStylePreset(string name)
		{
			// The match is case-sensitive, so "slicerstylelight1" falls through to Custom.
			return name switch
			{
				"SlicerStyleLight1" => SlicerStylePreset.Light1, 
				"SlicerStyleLight2" => SlicerStylePreset.Light2, 
				"SlicerStyleLight3" => SlicerStylePreset.Light3, 
				"SlicerStyleLight4" => SlicerStylePreset.Light4, 
				"SlicerStyleLight5" => SlicerStylePreset.Light5, 
				"SlicerStyleLight6" => SlicerStylePreset.Light6, 
				"SlicerStyleOther1" => SlicerStylePreset.Other1, 
				"SlicerStyleOther2" => SlicerStylePreset.Other2, 
				"SlicerStyleDark1" => SlicerStylePreset.Dark1, 
				"SlicerStyleDark2" => SlicerStylePreset.Dark2, 
				"SlicerStyleDark3" => SlicerStylePreset.Dark3, 
				"SlicerStyleDark4" => SlicerStylePreset.Dark4, 
				"SlicerStyleDark5" => SlicerStylePreset.Dark5, 
				"SlicerStyleDark6" => SlicerStylePreset.Dark6, 
				_ => SlicerStylePreset.Custom, 
			};
		}

		/// <summary>
		/// The table is keyed by boxed zero-based sheet position. Take three sheets where only the
		/// second stores the id "2", under a workbook with packageInfo: the first gets "1", the
		/// second keeps "2", and the third skips the taken 2 and gets "3". Without workbook
		/// packageInfo no id counts as taken, so the third would get "2".
		/// </summary>
		internal static Hashtable BuildSheetNameTable(Workbook workbook)
		{
			Hashtable names = new Hashtable();
			int lastId = 0;
			for (int i = 0; i < workbook.Worksheets.Count; i++)
			{
				string name = ResolveSheetName(ref lastId, workbook.Worksheets[i], workbook);
				names.Add(i, name);
			}
			return names;
		}

		private static string ResolveSheetName(ref int lastId, Worksheet worksheet, Workbook workbook)
		{
			// The stored sheetId is returned as is, even when the table has entries and sheetId
			// is null.
			if (worksheet.packageInfo != null && (worksheet.packageInfo.entries.entries.Count > 0 || worksheet.packageInfo.sheetId != null))
			{
				return worksheet.packageInfo.sheetId;
			}
			// Only generated ids advance lastId; a stored id leaves the counter where it was.
			lastId = NextFreeId(lastId, workbook);
			return StringIdResolver.IntToString(lastId);
		}

		/// <summary>
		/// The search starts one past the last generated id and steps up until IsIdInUse reports
		/// the candidate free. It ends because only a finite number of sheets can hold an id.
		/// </summary>
		private static int NextFreeId(int lastId, Workbook workbook)
		{
			int candidate = lastId + 1;
			while (IsIdInUse(candidate, workbook))
			{
				candidate++;
			}
			return candidate;
		}

		private static bool IsIdInUse(int id, Workbook workbook)
		{
			// Without packageInfo no id counts as taken, so ids are simply 1, 2, 3, …
			if (workbook.packageInfo == null)
			{
				return false;
			}
			foreach (Worksheet worksheet in workbook.Worksheets)
			{
				// The condition matches the one in ResolveSheetName, so only ids that some sheet
				// actually keeps block a candidate. Every worksheet is scanned again for each
				// candidate tried.
				if (worksheet.packageInfo != null && (worksheet.packageInfo.entries.entries.Count > 0 || worksheet.packageInfo.sheetId != null) && worksheet.packageInfo.sheetId == StringIdResolver.IntToString(id))
				{
					return true;
				}
			}
			return false;
		}
	}
}

using System.Collections;
using Aspose.Cells;
using App.Records;

namespace PivotSlicers
{
	/// <summary>
	/// Sort, order and style enums map to and from their file-format names, and worksheets get
	/// numbered with ids that do not clash.
	/// </summary>
	internal class SlicerHelper
	{
		/// <summary>
		/// Each numeric type goes to its own StringIdResolver overload. Anything else is cast to
		/// string, so null returns null and any other type (long, decimal, …) throws
		/// InvalidCastException.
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
		/// Unknown values fall back to "showItemsWithDataAtTop", the same as const_1.
		/// </summary>
		internal static string ItemSortModeName(ItemSortMode mode)
		{
			return mode switch
			{
				ItemSortMode.const_0 => "none", 
				ItemSortMode.const_1 => "showItemsWithDataAtTop", 
				ItemSortMode.const_2 => "showItemsWithNoData", 
				_ => "showItemsWithDataAtTop", 
			};
		}

		internal static string SortOrderName(SortOrder order)
		{
			// Only const_1 yields "descending"; every other value, including unknown ones, yields
			// "ascending".
			if (SortOrder.const_0 != order && SortOrder.const_1 == order)
			{
				return "descending";
			}
			return "ascending";
		}

		/// <summary>
		/// Unlike the sort names, an unknown value throws CellsException (InvalidData). Keep this
		/// in step with ParseSlicerElementType so names round-trip.
		/// </summary>
		internal static string SlicerElementTypeName(SlicerElementType elementType)
		{
			return elementType switch
			{
				SlicerElementType.const_0 => "unselectedItemWithData", 
				SlicerElementType.const_1 => "selectedItemWithData", 
				SlicerElementType.const_2 => "unselectedItemWithNoData", 
				SlicerElementType.const_3 => "selectedItemWithNoData", 
				SlicerElementType.const_4 => "hoveredUnselectedItemWithData", 
				SlicerElementType.const_5 => "hoveredSelectedItemWithData", 
				SlicerElementType.const_6 => "hoveredUnselectedItemWithNoData", 
				SlicerElementType.const_7 => "hoveredSelectedItemWithNoData", 
				_ => throw new CellsException(ExceptionType.InvalidData, "Error SlicerStyleElementType value"), 
			};
		}

		/// <summary>
		/// Matching is exact and case-sensitive; null or any other name throws.
		/// </summary>
		internal static SlicerElementType ParseSlicerElementType(string name)
		{
			return name switch
			{
				"unselectedItemWithData" => SlicerElementType.const_0, 
				"selectedItemWithData" => SlicerElementType.const_1, 
				"unselectedItemWithNoData" => SlicerElementType.const_2, 
				"selectedItemWithNoData" => SlicerElementType.const_3, 
				"hoveredUnselectedItemWithData" => SlicerElementType.const_4, 
				"hoveredSelectedItemWithData" => SlicerElementType.const_5, 
				"hoveredUnselectedItemWithNoData" => SlicerElementType.const_6, 
				"hoveredSelectedItemWithNoData" => SlicerElementType.const_7, 
				_ => throw new CellsException(ExceptionType.InvalidData, "Error SlicerStyleElementType value"), 
			};
		}

		/// <summary>
		/// const_14 and any unknown value both give "Custom".
		/// </summary>
		internal static string SlicerStylePresetName(SlicerStylePreset preset)
		{
			return preset switch
			{
				SlicerStylePreset.const_14 => "Custom", 
				SlicerStylePreset.const_0 => "SlicerStyleLight1", 
				SlicerStylePreset.const_1 => "SlicerStyleLight2", 
				SlicerStylePreset.const_2 => "SlicerStyleLight3", 
				SlicerStylePreset.const_3 => "SlicerStyleLight4", 
				SlicerStylePreset.const_4 => "SlicerStyleLight5", 
				SlicerStylePreset.const_5 => "SlicerStyleLight6", 
				SlicerStylePreset.const_6 => "SlicerStyleOther1", 
				SlicerStylePreset.const_7 => "SlicerStyleOther2", 
				SlicerStylePreset.const_8 => "SlicerStyleDark1", 
				SlicerStylePreset.const_9 => "SlicerStyleDark2", 
				SlicerStylePreset.const_10 => "SlicerStyleDark3", 
				SlicerStylePreset.const_11 => "SlicerStyleDark4", 
				SlicerStylePreset.const_12 => "SlicerStyleDark5", 
				SlicerStylePreset.const_13 => "SlicerStyleDark6", 
				_ => "Custom", 
			};
		}

		/// <summary>
		/// Any unlisted name, including "Custom" and null, gives const_14, so "Custom" round-trips.
		/// </summary>
		internal static SlicerStylePreset ParseSlicerStylePreset(string name)
		{
			return name switch
			{
				"SlicerStyleLight1" => SlicerStylePreset.const_0, 
				"SlicerStyleLight2" => SlicerStylePreset.const_1, 
				"SlicerStyleLight3" => SlicerStylePreset.const_2, 
				"SlicerStyleLight4" => SlicerStylePreset.const_3, 
				"SlicerStyleLight5" => SlicerStylePreset.const_4, 
				"SlicerStyleLight6" => SlicerStylePreset.const_5, 
				"SlicerStyleOther1" => SlicerStylePreset.const_6, 
				"SlicerStyleOther2" => SlicerStylePreset.const_7, 
				"SlicerStyleDark1" => SlicerStylePreset.const_8, 
				"SlicerStyleDark2" => SlicerStylePreset.const_9, 
				"SlicerStyleDark3" => SlicerStylePreset.const_10, 
				"SlicerStyleDark4" => SlicerStylePreset.const_11, 
				"SlicerStyleDark5" => SlicerStylePreset.const_12, 
				"SlicerStyleDark6" => SlicerStylePreset.const_13, 
				_ => SlicerStylePreset.const_14, 
			};
		}

		/// <summary>
		/// Keys are 0-based sheet positions; values are the sheet's stored name or a generated id.
		/// lastId is shared across the loop so generated ids rise and never repeat within one call.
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
			// The stored string_4 is returned as is, even when the table has entries and string_4
			// is null.
			if (worksheet.packageInfo != null && (worksheet.packageInfo.entries.hashtable_0.Count > 0 || worksheet.packageInfo.string_4 != null))
			{
				return worksheet.packageInfo.string_4;
			}
			// lastId is updated through ref so the next sheet searches past it. Example: if one
			// sheet already stores "2", the unnamed sheets get 1, then 3.
			lastId = NextFreeId(lastId, workbook);
			return StringIdResolver.IntToString(lastId);
		}

		/// <summary>
		/// Starts one past lastId and skips every id a sheet already stores. The loop ends because
		/// there are finitely many sheets.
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
				// Uses the same "has stored name" test as ResolveSheetName and compares against
				// the formatted id string.
				if (worksheet.packageInfo != null && (worksheet.packageInfo.entries.hashtable_0.Count > 0 || worksheet.packageInfo.string_4 != null) && worksheet.packageInfo.string_4 == StringIdResolver.IntToString(id))
				{
					return true;
				}
			}
			return false;
		}
	}
}

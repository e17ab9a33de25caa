/*
 * Builds the six-byte body of a binary record with code 189 for a FilterField. The body holds a
 * 16-bit flag word summing up the kinds of values among the field's cache items, then the item
 * count. Two private scans over the items feed the constructor: one finds non-numeric values and
 * one finds mixed types.
 */
using System;
using System.Collections;
using System.Text;
using PivotTableWriting;
using RangeModels;

namespace BiffRecords
{
	internal class FilterFlagsRecord : BinaryRecord
	{
		internal FilterFlagsRecord(FilterField field)
		{
			this.Code = 189;
			// Bytes 0–1 take the flag word. Bytes 2–5 take the item count, and they stay zero when
			// items is null.
			this.ExtraBytes = new byte[6];
			// Exactly one of 4 or 2 is always set, depending on HasNoValues.
			short num = 0;
			if (field.HasNoValues())
			{
				num = (short)(num | 4);
			}
			else
			{
				num = (short)(num | 2);
			}
			if (field.HasOnlyWholeNumbers())
			{
				num = (short)(num | 8);
			}
			if (this.HasNonNumericItems(field))
			{
				num = (short)(num | 1);
			}
			if (field.HasBlank())
			{
				num = (short)(num | 16);
			}
			// forceMixedTypes forces the mixed-types bit even when the items are uniform.
			if (field.forceMixedTypes || this.HasMixedTypes(field))
			{
				num = (short)(num | 32);
			}
			// The number and date bits are left clear whenever HasNoValues is true, even if such
			// items exist. For example, 2|64|128 gives 194.
			if (field.HasNumber() && !field.HasNoValues())
			{
				num = (short)(num | 64);
			}
			if (field.HasDate() && !field.HasNoValues())
			{
				num = (short)(num | 128);
			}
			if (field.hasLongText)
			{
				num = (short)(num | 512);
			}
			Array.Copy(BitConverter.GetBytes(num), 0, this.ExtraBytes, 0, 2);
			if (field.items != null)
			{
				Array.Copy(BitConverter.GetBytes(field.items.Count), 0, this.ExtraBytes, 2, 4);
			}
		}

		/// <summary>
		/// Stops at the first item that makes the mix, so later items are not read. An empty list,
		/// null field or null items gives false. Strings mixed only with booleans or errors do not
		/// count.
		/// </summary>
		private bool HasMixedTypes(FilterField field)
		{
			bool hasNumber = false;
			bool hasDate = false;
			bool hasString = false;
			bool hasEnumValue = false;
			bool hasBool = false;
			if (field != null && field.items != null)
			{
				if (field.items.Count == 0)
				{
					return false;
				}
				ArrayList items = field.items;
				CacheItem item = null;
				for (int i = 0; i < items.Count; i++)
				{
					item = (CacheItem)items[i];
					if (item.Value is DateTime)
					{
						hasDate = true;
					}
					else if (item.Value is double)
					{
						hasNumber = true;
					}
					else if (item.Value is bool)
					{
						hasBool = true;
					}
					else if (EnumConverter.IsError(item.Value))
					{
						hasEnumValue = true;
					}
					else if (item.Value is string)
					{
						hasString = true;
					}
					// With {1.0, "a"}, the second item sets hasNumber and hasString, so
					// numberMixed is true and the method returns true.
					bool numberMixed = hasNumber && (hasString || hasBool || hasEnumValue);
					bool dateMixed = hasDate && (hasNumber || hasString || hasBool || hasEnumValue);
					if (numberMixed || dateMixed)
					{
						return true;
					}
				}
			}
			return false;
		}

		private bool HasNonNumericItems(FilterField field)
		{
			if (field != null && field.items != null)
			{
				// An empty list counts as non-numeric, but a null field or null items gives false.
				if (field.items.Count == 0)
				{
					return true;
				}
				ArrayList items = field.items;
				CacheItem item = null;
				for (int i = 0; i < items.Count; i++)
				{
					item = (CacheItem)items[i];
					// Dates and numbers are not non-numeric here, and null values are.
					if (item.Value is string || item.Value == null || item.Value is bool || EnumConverter.IsError(item.Value))
					{
						return true;
					}
				}
			}
			return false;
		}
	}

}

using System.Collections;

namespace RangeModels
{
	/// <summary>
	/// One field of a pivot cache: its name and its distinct values (CacheItem) in order.
	/// </summary>
	internal class FilterField
	{
		internal string name;

		internal ArrayList items;
	

		/// <summary>
		/// The field's items were given mixed types on purpose; the field is made by grouping another
		/// (it has no items of its own); the field holds text longer than 255 characters.
		/// </summary>
		internal bool forceMixedTypes;

		internal bool isGroupField;

		internal bool hasLongText;

		internal Aspose.Cells.Pivot.SxRng rangeGrouping;

		/// <summary>
		/// The field's discrete groupings as range references (RangeReference).
		/// </summary>
		internal ArrayList discreteGroups;

		/// <summary>
		/// The formula tokens of a calculated field; null for a field read from the source.
		/// </summary>
		internal byte[] formulaTokens;

		/// <summary>
		/// True when no item has a value, so the field's type is unknown.
		/// </summary>
		internal bool HasNoValues()
		{
			if (this.items == null)
			{
				return true;
			}
			foreach (CacheItem item in this.items)
			{
				if (item.Value != null)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// True when the field has numbers and all are whole.
		/// </summary>
		internal bool HasOnlyWholeNumbers()
		{
			bool found = false;
			if (this.items != null)
			{
				foreach (CacheItem item in this.items)
				{
					if (item.Value is double || item.Value is int || item.Value is long)
					{
						double number = System.Convert.ToDouble(item.Value);
						if (number != System.Math.Floor(number))
						{
							return false;
						}
						found = true;
					}
				}
			}
			return found;
		}

		/// <summary>
		/// True when some item is blank.
		/// </summary>
		internal bool HasBlank()
		{
			if (this.items != null)
			{
				foreach (CacheItem item in this.items)
				{
					if (item.Value == null)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// True when some item is a number.
		/// </summary>
		internal bool HasNumber()
		{
			if (this.items != null)
			{
				foreach (CacheItem item in this.items)
				{
					if (item.Value is double || item.Value is int || item.Value is long)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// True when some item is a date.
		/// </summary>
		internal bool HasDate()
		{
			if (this.items != null)
			{
				foreach (CacheItem item in this.items)
				{
					if (item.Value is System.DateTime)
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}

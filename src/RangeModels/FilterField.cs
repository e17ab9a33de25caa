using System.Collections;

namespace RangeModels
{
	/// <summary>
	/// One field of a pivot cache: its name and its distinct values (CacheItem) in order.
	/// </summary>
	internal class FilterField
	{
		internal string string_0;

		internal ArrayList arrayList_0;
	}
}

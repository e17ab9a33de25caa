/*
 * Holds one cached value with its extended and hidden flags.
 */
namespace RangeModels
{
	internal class CacheItem
	{
		internal object Value;

		internal bool IsExtended;

		internal bool IsHidden;
	}
}

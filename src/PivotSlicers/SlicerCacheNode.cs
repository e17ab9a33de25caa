/*
 * Holds an index and selected and dirty flags, bound at construction to a CacheOwner.
 */
namespace PivotSlicers
{
	internal class SlicerCacheNode
	{
		private CacheOwner owner;

		internal int Index;

		internal bool IsSelected;

		internal bool IsDirty;

		internal SlicerCacheNode(CacheOwner cacheOwner)
		{
			owner = cacheOwner;
		}
	}
}

using System.Collections;

namespace RangeModels
{
	/// <summary>
	/// The source blocks (PivotSourceBlock) of a cache.
	/// </summary>
	internal class PivotSourceBlockCollection : CollectionBase
	{
		internal PivotSourceBlock this[int index]
		{
			get
			{
				return (PivotSourceBlock)this.InnerList[index];
			}
		}
	}
}

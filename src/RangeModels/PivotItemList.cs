using System.Collections;

namespace RangeModels
{
	/// <summary>
	/// The row areas (RangeArea) of a range reference.
	/// </summary>
	internal class PivotItemList : CollectionBase
	{
		internal RangeArea this[int index]
		{
			get
			{
				return (RangeArea)this.InnerList[index];
			}
		}

		internal int Add(RangeArea area)
		{
			return this.InnerList.Add(area);
		}
	}
}

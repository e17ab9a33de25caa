/*
 * Builds a blank cache value record with code 20. An extended or hidden item uses code 27 instead
 * and gets six extra bytes, whose first byte carries 2 for extended and 1 for hidden.
 */
using RangeModels;
namespace BiffRecords
{
	internal class BlankValueRecord : BinaryRecord
	{
		internal BlankValueRecord(CacheItem item)
		{
			if (!item.IsExtended && !item.IsHidden)
			{
				this.Code = 20;
			}
			else
			{
				this.Code = 27;
			}
			if (item.IsExtended || item.IsHidden)
			{
				this.ExtraBytes = new byte[6];
			}
			if (item.IsExtended)
			{
				this.ExtraBytes[0] = 2;
			}
			if (item.IsHidden)
			{
				this.ExtraBytes[0] |= 1;
			}
		}
	}
}

/*
 * Builds a boolean cache value record whose byte 0 is 1 for true and 0 for false. An extended or
 * hidden item switches the code from 22 to 29 and adds six bytes, with byte 1 carrying 2 and/or 1.
 */
using RangeModels;
namespace BiffRecords
{
	internal class BoolValueRecord : BinaryRecord
	{
		internal BoolValueRecord(CacheItem item)
		{
			if (!item.IsExtended && !item.IsHidden)
			{
				this.Code = 22;
			}
			else
			{
				this.Code = 29;
			}
			short num = 1;
			if (item.IsExtended || item.IsHidden)
			{
				num += 6;
			}
			this.ExtraBytes = new byte[(int)num];
			if ((bool)item.Value)
			{
				this.ExtraBytes[0] = 1;
			}
			if (item.IsExtended)
			{
				this.ExtraBytes[1] = 2;
			}
			if (item.IsHidden)
			{
				this.ExtraBytes[1] |= 1;
			}
		}
	}
}

/*
 * Builds a string cache value record sized at two bytes per character plus four, so "abc" gets 10
 * bytes. An extended or hidden item uses code 31 and gets six more bytes.
 */
using PivotTableWriting;
using RangeModels;
namespace BiffRecords
{
	internal class StringValueRecord : BinaryRecord
	{
		internal StringValueRecord(CacheItem item)
		{
			if (!item.IsExtended && !item.IsHidden)
			{
				this.Code = 24;
			}
			else
			{
				this.Code = 31;
			}
			int num = 0;
			num = 0 + (((string)item.Value).Length * 2 + 4);
			if (item.IsExtended || item.IsHidden)
			{
				num += 6;
			}
			this.ExtraBytes = new byte[num];
			num = 0;
			// The flag bits go into the byte at the offset that WriteString returns.
			num = RecordHelpers.WriteString(this.ExtraBytes, 0, (string)item.Value);
			if (item.IsExtended)
			{
				this.ExtraBytes[num] |= 2;
			}
			if (item.IsHidden)
			{
				this.ExtraBytes[num] |= 1;
			}
		}
	}
}

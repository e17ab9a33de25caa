/*
 * Builds an error cache value record from the item's text. Byte 0 gets the code matched from seven
 * error texts, such as 15 for "#VALUE!", and stays 0 for unmatched text. An extended or hidden
 * item switches the code from 23 to 30 and appends six bytes, with byte 1 carrying 2 for extended
 * and 1 for hidden.
 */
using RangeModels;
namespace BiffRecords
{
	internal class ObjectValueRecord : BinaryRecord
	{
		internal ObjectValueRecord(CacheItem item)
		{
			if (!item.IsExtended && !item.IsHidden)
			{
				this.Code = 23;
			}
			else
			{
				this.Code = 30;
			}
			short num = 1;
			if (item.IsExtended || item.IsHidden)
			{
				num += 6;
			}
			this.ExtraBytes = new byte[(int)num];
			if ((string)item.Value == "#NULL!")
			{
				this.ExtraBytes[0] = 0;
			}
			else
			{
				if ((string)item.Value == "#DIV/0!")
				{
					this.ExtraBytes[0] = 7;
				}
				else
				{
					if ((string)item.Value == "#VALUE!")
					{
						this.ExtraBytes[0] = 15;
					}
					else
					{
						if ((string)item.Value == "#REF!")
						{
							this.ExtraBytes[0] = 23;
						}
						else
						{
							if ((string)item.Value == "#NAME?")
							{
								this.ExtraBytes[0] = 29;
							}
							else
							{
								if ((string)item.Value == "#NUM!")
								{
									this.ExtraBytes[0] = 36;
								}
								else
								{
									if ((string)item.Value == "#N/A")
									{
										this.ExtraBytes[0] = 42;
									}
								}
							}
						}
					}
				}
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

namespace BiffRecords
{
	/// <summary>
	/// A border of the styles part (46): no line on any side, in the automatic colour.
	/// </summary>
	internal class BorderEntryRecord : BinaryRecord
	{
		internal BorderEntryRecord()
		{
			this.Code = 46;
			this.ExtraBytes = new byte[51];
			for (int side = 0; side < 5; side++)
			{
				this.ExtraBytes[1 + side * 10 + 3] = 64;
			}
		}
	}
}

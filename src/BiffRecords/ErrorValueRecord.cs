/*
 * Builds a code-23 one-byte error record by matching the value against seven error texts; for
 * example, "#DIV/0!" gives 7 and "#N/A" gives 42.
 */
namespace BiffRecords
{
	internal class ErrorValueRecord : BinaryRecord
	{
		internal ErrorValueRecord(object value)
		{
			this.Code = 23;
			this.ExtraBytes = new byte[1];
			if ((string)value == "#NULL!")
			{
				this.ExtraBytes[0] = 0;
			}
			else
			{
				if ((string)value == "#DIV/0!")
				{
					this.ExtraBytes[0] = 7;
				}
				else
				{
					if ((string)value == "#VALUE!")
					{
						this.ExtraBytes[0] = 15;
					}
					else
					{
						if ((string)value == "#REF!")
						{
							this.ExtraBytes[0] = 23;
						}
						else
						{
							if ((string)value == "#NAME?")
							{
								this.ExtraBytes[0] = 29;
							}
							else
							{
								if ((string)value == "#NUM!")
								{
									this.ExtraBytes[0] = 36;
								}
								else
								{
									// Any other text matches nothing and leaves the byte at 0, the
									// same as "#NULL!"; a non-string value fails the cast.
									if ((string)value == "#N/A")
									{
										this.ExtraBytes[0] = 42;
									}
								}
							}
						}
					}
				}
			}
		}
	}
}

namespace RangeModels
{
	/// <summary>
	/// The tag naming a pivot table or query table (QSISXTAG): the 14 bytes after the record id
	/// (future-record flags, the kind, flags, the versions that last updated it and that may
	/// update it), its name, and a closing word.
	/// </summary>
	internal class PivotNameData
	{
		internal string name;

		internal byte[] headerBytes = new byte[14];

		internal ushort closingWord;

		/// <summary>
		/// The tag of a pivot table (kind 1) last updated by version 3.
		/// </summary>
		internal PivotNameData(string name)
		{
			this.name = name;
			this.headerBytes[2] = 1;
			this.headerBytes[10] = 3;
		}
	}
}

namespace RangeModels
{
	/// <summary>
	/// A calculated item block of a cache: its formula data, its groups and its ranges.
	/// </summary>
	internal class PivotSourceBlock
	{
		internal byte[] formulaData;

		internal PivotGroupSet groupSet;

		internal RangeReferenceCollection rangeReferences;

		/// <summary>
		/// The index its formula record (PivotIndexRecord) writes.
		/// </summary>
		internal int formulaIndex;
	}
}

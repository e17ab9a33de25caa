using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// A linked workbook in the workbook part's list of externals (355): the id of the
	/// relationship to its external-link part.
	/// </summary>
	internal class SupBookSourceRecord : BinaryRecord
	{
		internal SupBookSourceRecord(string relationshipId)
		{
			this.Code = 355;
			this.ExtraBytes = new byte[4 + relationshipId.Length * 2];
			RecordHelpers.WriteString(this.ExtraBytes, 0, relationshipId);
		}
	}
}

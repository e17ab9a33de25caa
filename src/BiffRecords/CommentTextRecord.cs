using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// The text of a comment (637): a flags byte (plain text), then the text.
	/// </summary>
	internal class CommentTextRecord : BinaryRecord
	{
		internal CommentTextRecord(string text)
		{
			this.Code = 637;
			text = text ?? "";
			this.ExtraBytes = new byte[1 + 4 + text.Length * 2];
			RecordHelpers.WriteString(this.ExtraBytes, 1, text);
		}
	}
}

using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// An author of a sheet's comments (632).
	/// </summary>
	internal class CommentAuthorRecord : BinaryRecord
	{
		internal CommentAuthorRecord(string text)
		{
			this.Code = 632;
			text = text ?? "";
			this.ExtraBytes = new byte[4 + text.Length * 2];
			RecordHelpers.WriteString(this.ExtraBytes, 0, text);
		}
	}
}

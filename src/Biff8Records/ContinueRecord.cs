namespace Biff8Records
{
	/// <summary>
	/// CONTINUE (code 60): carries the part of a record's data past the 8224-byte limit.
	/// </summary>
	internal class ContinueRecord : RecordBase
	{
		internal ContinueRecord()
		{
			SetCode(60);
		}
	}
}

namespace App.Records
{
	/// <summary>
	/// Reads the body of the record whose type was just read: its size, then its bytes.
	/// </summary>
	internal class RecordDataReader
	{
		internal byte[] ReadData(RecordReader reader)
		{
			int length = reader.ReadRecordLength();
			return reader.ReadBytes(length);
		}
	}
}

using System.IO;
using Biff8Records;
using ns64;
using Xunit;

namespace Cells.Tests
{
	public class RecordTests
	{
		private static byte[] Write(RecordBase record)
		{
			MemoryStream stream = new MemoryStream();
			record.WriteTo(new RecordWriter(stream));
			return stream.ToArray();
		}

		[Fact]
		public void RecordIsCodeLengthThenLittleEndianData()
		{
			// 0x1026 with a 2-byte body; 65537 keeps its low 16 bits.
			Assert.Equal(new byte[] { 0x26, 0x10, 2, 0, 1, 0 }, Write(new UInt16Record(65537)));
		}

		[Fact]
		public void DataPastOneBlockGoesIntoContinueRecords()
		{
			byte[] payload = new byte[9000];
			for (int i = 0; i < payload.Length; i++)
			{
				payload[i] = (byte)i;
			}
			LargeDataRecord record = new LargeDataRecord();
			record.SetPayload(payload);
			byte[] bytes = Write(record);
			// 77, length 8224 (2 extra bytes + 8222 of payload), then CONTINUE (60) with the last 778.
			Assert.Equal(6 + 8222 + 4 + 778, bytes.Length);
			Assert.Equal(new byte[] { 77, 0, 0x20, 0x20 }, new[] { bytes[0], bytes[1], bytes[2], bytes[3] });
			int next = 6 + 8222;
			Assert.Equal(new byte[] { 60, 0, 0x0A, 0x03 }, new[] { bytes[next], bytes[next + 1], bytes[next + 2], bytes[next + 3] });
			Assert.Equal(payload[8222], bytes[next + 4]);
			Assert.Equal(payload[8999], bytes[bytes.Length - 1]);
		}

		[Fact]
		public void StringIsCompressedOnlyWhenEveryCharFitsOneByte()
		{
			// STRING (0x85): reserved int, index, count, flag, characters.
			byte[] narrow = Write(new StringRecord(3, "abc", default));
			Assert.Equal(new byte[] { 0x85, 0, 11, 0, 0, 0, 0, 0, 3, 0, 3, 0, (byte)'a', (byte)'b', (byte)'c' }, narrow);
			byte[] wide = Write(new StringRecord(3, "a\u00e9", default));
			Assert.Equal(new byte[] { 0x85, 0, 12, 0, 0, 0, 0, 0, 3, 0, 2, 1, (byte)'a', 0, 0xE9, 0 }, wide);
		}
	}
}

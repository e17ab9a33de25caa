/*
 * Feeds whole byte arrays into a ChecksumEngine and reads its current value back as a long.
 */
using App.Records;

namespace App.Helpers
{
	internal class HashWrapper
	{
		private ChecksumEngine checksum = new ChecksumEngine();

		public void Update(byte[] data)
		{
			checksum.method_6(data, 0, data.Length);
		}

		internal long GetHashValue()
		{
			return checksum.method_1();
		}
	}
}

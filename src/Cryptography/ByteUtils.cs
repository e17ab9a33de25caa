namespace Cryptography
{
	internal class ByteUtils
	{
		/// <summary>
		/// Needs at least one byte. An all-zero input keeps its last byte, so {0,0,0} gives {0} and
		/// {0,0,5,1} gives {5,1}.
		/// </summary>
		public static byte[] TrimLeadingZeros(byte[] bytes)
		{
			int num = 0;
			while (bytes[num++] == 0 && num < bytes.Length)
			{
			}
			num--;
			if (num > 0)
			{
				byte[] array = new byte[bytes.Length - num];
				System.Buffer.BlockCopy(bytes, num, array, 0, array.Length);
				return array;
			}
			return bytes;
		}

		/// <summary>
		/// The length must be at least bytes.Length. For example, {5,1} with length 4 gives
		/// {0,0,5,1}.
		/// </summary>
		public static byte[] PadLeft(byte[] bytes, int length)
		{
			byte[] array = new byte[length];
			System.Buffer.BlockCopy(bytes, 0, array, array.Length - bytes.Length, bytes.Length);
			return array;
		}

		public static byte[] Decrypt(Transformer transformer, byte[] data)
		{
			return transformer.Decrypt(data);
		}
	}
}

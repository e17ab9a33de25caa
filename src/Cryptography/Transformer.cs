namespace Cryptography
{
	internal class Transformer
	{
		internal CipherState FirstKey;

		internal CipherState SecondKey;

		public CipherState GetFirstKey()
		{
			return FirstKey;
		}

		public Transformer(byte[] firstKey, byte[] secondKey)
		{
			FirstKey = new CipherState(firstKey);
			SecondKey = new CipherState(secondKey);
		}

		/// <summary>
		/// The second key is passed first to method_4. The result bytes are read before either
		/// temporary state is cleared.
		/// </summary>
		public byte[] Decrypt(byte[] data)
		{
			CipherState input = new CipherState(data);
			CipherState output = input.method_4(SecondKey, FirstKey);
			byte[] result = output.method_2();
			input.Clear();
			output.Clear();
			return result;
		}
	}
}

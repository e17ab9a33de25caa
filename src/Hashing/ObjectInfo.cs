namespace Hashing;


/// <summary>
/// The RC4 CryptoAPI encryption header and verifier that FILEPASS carries.
/// </summary>
internal class ObjectInfo
{
	/// <summary>
	/// Provider type.
	/// </summary>
	internal uint uint_0;

	/// <summary>
	/// Key size in bits.
	/// </summary>
	internal uint uint_4;

	/// <summary>
	/// Cryptographic service provider name.
	/// </summary>
	internal string string_0;

	/// <summary>
	/// Salt.
	/// </summary>
	internal byte[] byte_2;

	/// <summary>
	/// Encrypted verifier, as long as the salt.
	/// </summary>
	internal byte[] byte_3;

	/// <summary>
	/// Encrypted verifier hash.
	/// </summary>
	internal byte[] byte_4;

	/// <summary>
	/// Would decipher a block of the library's own hidden resources with the given seed. No
	/// decoder for them is part of this library, so it refuses; plain resources are read through
	/// ResourceLoader.GetResourceStream.
	/// </summary>
	internal byte[] method_5(byte[] data, uint seed)
	{
		throw new System.NotSupportedException("Enciphered resources are not read.");
	}
}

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
}

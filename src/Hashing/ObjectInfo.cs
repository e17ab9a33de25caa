namespace Hashing;


/// <summary>
/// The RC4 CryptoAPI encryption header and verifier that FILEPASS carries.
/// </summary>
internal class ObjectInfo
{
	/// <summary>
	/// Provider type.
	/// </summary>
	internal uint providerType;

	/// <summary>
	/// Key size in bits.
	/// </summary>
	internal uint keySize;

	/// <summary>
	/// Cryptographic service provider name.
	/// </summary>
	internal string providerName;

	/// <summary>
	/// Salt.
	/// </summary>
	internal byte[] salt;

	/// <summary>
	/// Encrypted verifier, as long as the salt.
	/// </summary>
	internal byte[] encryptedVerifier;

	/// <summary>
	/// Encrypted verifier hash.
	/// </summary>
	internal byte[] encryptedVerifierHash;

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

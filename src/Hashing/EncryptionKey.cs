using System;
using System.Security.Cryptography;
using System.Text;

namespace Hashing;


/// <summary>
/// RC4 encryption key of a binary workbook, derived with MD5 from the password and a random
/// 16-byte salt. It holds the salt and the encrypted verifier and verifier hash that FILEPASS
/// carries.
/// </summary>
internal class EncryptionKey
{
	private byte[] salt;

	/// <summary>
	/// Encrypted verifier.
	/// </summary>
	internal byte[] encryptedVerifier;

	/// <summary>
	/// Encrypted MD5 of the verifier.
	/// </summary>
	internal byte[] encryptedVerifierHash;

	/// <summary>
	/// The first 5 bytes of MD5 over 16 copies of (the first 5 bytes of MD5(password), salt).
	/// </summary>
	private byte[] truncatedHash;

	internal EncryptionKey(string password)
	{
		RandomNumberGenerator random = RandomNumberGenerator.Create();
		salt = new byte[16];
		random.GetBytes(salt);
		byte[] passwordHash = Md5(Encoding.Unicode.GetBytes(password));
		byte[] buffer = new byte[16 * 21];
		for (int i = 0; i < 16; i++)
		{
			Array.Copy(passwordHash, 0, buffer, i * 21, 5);
			Array.Copy(salt, 0, buffer, i * 21 + 5, 16);
		}
		truncatedHash = new byte[5];
		Array.Copy(Md5(buffer), truncatedHash, 5);
		byte[] verifier = new byte[16];
		random.GetBytes(verifier);
		// The verifier and its hash are enciphered by one key stream, that of block 0.
		byte[] data = new byte[32];
		Array.Copy(verifier, data, 16);
		Array.Copy(Md5(verifier), 0, data, 16, 16);
		Transform(CreateState(0), data, 0, 32);
		encryptedVerifier = new byte[16];
		encryptedVerifierHash = new byte[16];
		Array.Copy(data, encryptedVerifier, 16);
		Array.Copy(data, 16, encryptedVerifierHash, 0, 16);
	}

	/// <summary>
	/// The salt.
	/// </summary>
	internal byte[] GetSalt()
	{
		return salt;
	}

	/// <summary>
	/// Enciphers count bytes of a stream from offset, in place. The key changes every 1024 bytes
	/// of the stream, and within a block the key stream runs on from the block's start, so bytes
	/// left clear before offset still use up their share of it.
	/// </summary>
	internal void Encrypt(byte[] stream, int offset, int count)
	{
		int end = offset + count;
		while (offset < end)
		{
			int block = offset / 1024;
			int blockEnd = Math.Min(end, (block + 1) * 1024);
			byte[] state = CreateState(block);
			Transform(state, new byte[offset % 1024], 0, offset % 1024);
			Transform(state, stream, offset, blockEnd - offset);
			offset = blockEnd;
		}
	}

	/// <summary>
	/// RC4 state for one 1024-byte block: the key is MD5(truncated hash, block number).
	/// </summary>
	private byte[] CreateState(int block)
	{
		byte[] keyData = new byte[9];
		Array.Copy(truncatedHash, keyData, 5);
		Array.Copy(BitConverter.GetBytes(block), 0, keyData, 5, 4);
		byte[] key = Md5(keyData);
		byte[] state = new byte[258];
		for (int i = 0; i < 256; i++)
		{
			state[i] = (byte)i;
		}
		int j = 0;
		for (int i = 0; i < 256; i++)
		{
			j = (j + state[i] + key[i % key.Length]) & 255;
			byte swap = state[i];
			state[i] = state[j];
			state[j] = swap;
		}
		return state;
	}

	/// <summary>
	/// XORs count bytes from offset with the key stream; the stream's two indices are kept at
	/// the state's end.
	/// </summary>
	private static void Transform(byte[] state, byte[] data, int offset, int count)
	{
		int i = state[256];
		int j = state[257];
		for (int k = 0; k < count; k++)
		{
			i = (i + 1) & 255;
			j = (j + state[i]) & 255;
			byte swap = state[i];
			state[i] = state[j];
			state[j] = swap;
			data[offset + k] ^= state[(state[i] + state[j]) & 255];
		}
		state[256] = (byte)i;
		state[257] = (byte)j;
	}

	/// <summary>
	/// MD5 through DigestEngine, which leaves the padding to its caller: 0x80, zeros to 56 bytes
	/// mod 64, then the bit count.
	/// </summary>
	private static byte[] Md5(byte[] data)
	{
		DigestContext context = DigestEngine.CreateContext(HashState.Md5);
		DigestEngine.UpdateDigest(context, data, 0u, (uint)data.Length);
		int rest = data.Length % 64;
		int padLength = (rest < 56 ? 56 : 120) - rest;
		byte[] padding = new byte[padLength + 8];
		padding[0] = 0x80;
		Array.Copy(BitConverter.GetBytes((long)data.Length * 8), 0, padding, padLength, 8);
		DigestEngine.UpdateDigest(context, padding, 0u, (uint)padding.Length);
		byte[] digest = new byte[16];
		DigestEngine.WriteDigest(context, digest, 16u);
		return digest;
	}
}

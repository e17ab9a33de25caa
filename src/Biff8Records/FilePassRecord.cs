using System;
using System.Diagnostics.CodeAnalysis;
using System.Web;
using System.Web.Caching;
using System.Web.Security;
using System.Text;
using System.Runtime.Remoting;
using System.Runtime.CompilerServices;
using System.Security;
using System.Windows.Forms;
using System.Web.SessionState;
using Microsoft.CSharp;
using Microsoft.VisualBasic;


namespace Biff8Records
{
	/// <summary>
	/// Each Write method reallocates recordData, so only the last one called shapes the record.
	/// </summary>
	internal class FilePassRecord : RecordBase
	{
		public FilePassRecord() => SetCode(47);
	
		internal void WriteEncryptionKey(Hashing.EncryptionKey key)
		{
			// 54 bytes are a 6-byte header plus three 16-byte blocks at offsets 6, 22 and 38. Each
			// source array needs at least 16 bytes, or Array.Copy throws.
			SetLength(54);
			recordData = new byte[54];
			recordData[0] = 1;
			recordData[2] = 1;
			recordData[4] = 1;
			// Copy the first array to second array.
			System.Array.Copy( key.GetSalt(), 0, recordData, 6, 16);
			// Copy the first array to second array.
			System.Array.Copy( key.encryptedVerifier, 0, recordData, 22, 16);
			// Copy the first array to second array.
			System.Array.Copy( key.encryptedVerifierHash, 0, recordData, 38, 16);
		}
	
		internal void WritePasswordHash(string password)
		{
			// Two values at offsets 2 and 4; only the first two bytes of each converted value are
			// kept.
			SetLength(6);
			recordData = new byte[Length];
			// Copy the first array to second array.
			System.Array.Copy( System.BitConverter.GetBytes(Hashing.PasswordHasher.GetXorKey(password)), 0, recordData, 2, 2);
			// Copy the first array to second array.
			System.Array.Copy( System.BitConverter.GetBytes(Hashing.PasswordHasher.GetPasswordVerifier(password)), 0, recordData, 4, 2);
		}
	
		[App.Helpers.EnabledAttribute(true)]
		internal void WriteObjectInfo(Hashing.ObjectInfo info)
		{
			// Example: salt of 16, encryptedVerifierHash of 20 and a 10-char providerName give 18+32+20=70, plus a
			// headerSize of 36+20+2=58, for 128 bytes in total.
			SetLength((short)(18 + info.salt.Length * 2 + info.encryptedVerifierHash.Length));
			int headerSize = 36 + info.providerName.Length * 2 + 2;
			SetLength((short)(Length + headerSize));
			recordData = new byte[Length];
			recordData[0] = 1;
			recordData[2] = 2;
			recordData[4] = 2;
			recordData[6] = 4;
			// Copy the first array to second array.
			System.Array.Copy( System.BitConverter.GetBytes(headerSize - 4), 0, recordData, 10, 4);
			recordData[14] = 4;
			// Copy the first array to second array.
			System.Array.Copy( System.BitConverter.GetBytes(26625), 0, recordData, 22, 4);
			// Copy the first array to second array.
			System.Array.Copy( System.BitConverter.GetBytes(32772), 0, recordData, 26, 4);
			// Copy the first array to second array.
			System.Array.Copy( System.BitConverter.GetBytes(info.keySize), 0, recordData, 30, 4);
			// Copy the first array to second array.
			System.Array.Copy( System.BitConverter.GetBytes(info.providerType), 0, recordData, 34, 4);
			// Convert the string to array of byte.
			byte[] bytes = System.Text.Encoding.Unicode.GetBytes(info.providerName);
			// Copy the first array to second array.
			System.Array.Copy( bytes, 0, recordData, 46, bytes.Length);
			// The extra 2 bytes leave a zero terminator after the name, because a new array is
			// zero-filled.
			int offset = 46 + (bytes.Length + 2);
			// Copy the first array to second array.
			System.Array.Copy( System.BitConverter.GetBytes(info.salt.Length), 0, recordData, offset, 4);
			offset += 4;
			// Copy the first array to second array.
			System.Array.Copy( info.salt, 0, recordData, offset, info.salt.Length);
			offset += info.salt.Length;
			// Copy the first array to second array.
			System.Array.Copy( info.encryptedVerifier, 0, recordData, offset, info.salt.Length);
			offset += info.salt.Length;
			// Copy the first array to second array.
			System.Array.Copy( System.BitConverter.GetBytes(info.encryptedVerifierHash.Length), 0, recordData, offset, 4);
			offset += 4;
			// Copy the first array to second array.
			System.Array.Copy( info.encryptedVerifierHash, 0, recordData, offset, info.encryptedVerifierHash.Length);
		}
	}
}

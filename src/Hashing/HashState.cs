namespace Hashing;


/// <summary>
/// The digest algorithms DigestEngine knows.
/// </summary>
internal enum HashState
{
	Md5
}

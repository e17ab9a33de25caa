namespace Hashing;


/// <summary>
/// Result of a DigestEngine call.
/// </summary>
internal enum HashStatus
{
	Success,
	InvalidArgument,
	UnsupportedAlgorithm,
	BufferTooSmall
}

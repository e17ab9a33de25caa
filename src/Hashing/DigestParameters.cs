/*
 * Records which hash a context computes and the output size WriteDigest demands.
 */
namespace Hashing;


internal class DigestParameters
{
	public HashState Algorithm;

	public uint DigestLength;
}

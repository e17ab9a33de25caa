/*
 * Running hash state: chaining words, a sixteen-word input block with its byte fill count, and a
 * split bit counter.
 */
namespace Hashing;


internal class DigestState
{
	public uint[] Block = new uint[16];

	public uint BufferLength;

	public uint WordA;

	public uint WordB;

	public uint WordC;

	public uint WordD;

	public uint BitCountLow;

	public uint BitCountHigh;
}

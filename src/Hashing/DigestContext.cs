/*
 * Pairs one digest's algorithm settings with its running state.
 */
namespace Hashing;


internal class DigestContext
{
	public DigestParameters Parameters = new DigestParameters();

	public DigestState State = new DigestState();
}

/*
 * Mutable flags returned by NodeResolver, which sets only IsTrue.
 */
namespace Markup
{
	internal class ResolveResult
	{
		public bool IsTrue;

		public bool IsResolved;

		public ResolveResult()
		{
		}
	}
}

/*
 * Holds two integer indexes and a text string, with no behavior.
 */
namespace Metadata;

internal class SpanDescriptor
{
	internal int firstIndex;

	internal int lastIndex;

	internal string text;
}

/*
 * Holds one StyleDefinition and one StyleReference together, with no behavior.
 */
namespace Metadata;

using ns2;
using ns65;

internal class StylePair
{
	internal StyleDefinition firstStyle;

	internal StyleReference secondStyle;
}

/*
 * Pairs a FontPropertyKey with an untyped tag object; holds data only.
 */
namespace App.Formatting.Tokens;


internal class Descriptor
{
	internal FontPropertyKey propertyKey;

	internal object tag;
}

/*
 * Holds two Hashtables, both created empty by the constructor.
 */
namespace Metadata;

using System.Collections;

internal class StyleRegistry
{
	internal StyleRegistry()
	{
		this.stylesByName = new Hashtable();
		this.lookup = new Hashtable();
	}

	internal Hashtable stylesByName;

	internal Hashtable lookup;
}

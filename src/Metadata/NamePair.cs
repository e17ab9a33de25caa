/*
 * Key/value string pair set once in the constructor and read back through accessor methods.
 */
namespace Metadata
{
	internal class NamePair
	{
		internal NamePair(string key, string value)
		{
			this.key = key;
			this.value = value;
		}

		internal string Key()
		{
			return this.key;
		}

		internal string Value()
		{
			return this.value;
		}

		private string key;

		private string value;
	}
}

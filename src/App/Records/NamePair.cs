/*
 * Pairs a key string with a value string, both held in writable fields.
 */
namespace App.Records
{
	internal class NamePair
	{
		internal string Key;

		internal string Value;

		internal NamePair(string key, string value)
		{
			Key = key;
			Value = value;
		}
	}
}

/*
 * Plain holder for one string key and its string value.
 */
namespace App.Records
{
	internal class NamePair2
	{
		internal string Key;

		internal string Value;
	}
}

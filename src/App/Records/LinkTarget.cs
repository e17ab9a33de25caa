/*
 * Plain holder for a link's address, location and a position defaulting to -1.
 */
namespace App.Records
{
	internal class LinkTarget
	{
		internal string Address;

		internal string Location;

		internal int Position = -1;
	}
}

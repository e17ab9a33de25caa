using System.Collections;

namespace App.Records
{
	/// <summary>
	/// The entries a worksheet's stored part holds (entries); a sheet with entries keeps its
	/// stored id.
	/// </summary>
	internal class StoredPartEntries
	{
		internal Hashtable entries = new Hashtable();
	}
}

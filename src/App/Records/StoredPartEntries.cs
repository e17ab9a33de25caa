using System.Collections;

namespace App.Records
{
	/// <summary>
	/// The entries a worksheet's stored part holds (hashtable_0); a sheet with entries keeps its
	/// stored id.
	/// </summary>
	internal class StoredPartEntries
	{
		internal Hashtable hashtable_0 = new Hashtable();
	}
}

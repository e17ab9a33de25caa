using System.Collections;

namespace App.Records
{
	/// <summary>
	/// Strings to be added behind the shared-string table's first int_2 entries while a package
	/// is written; uint_0 is the count of string cells then.
	/// </summary>
	internal class PendingSharedStrings
	{
		internal uint uint_0;

		internal int int_2;

		internal ArrayList arrayList_0 = new ArrayList();
	}
}

using System.Collections;

namespace App.Records
{
	/// <summary>
	/// Strings to be added behind the shared-string table's first tableCount entries while a package
	/// is written; stringCellCount is the count of string cells then.
	/// </summary>
	internal class PendingSharedStrings
	{
		internal uint stringCellCount;

		internal int tableCount;

		internal ArrayList strings = new ArrayList();
	}
}

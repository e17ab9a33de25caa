using System.Collections;

namespace App.Records
{
	/// <summary>
	/// The styles part of a package being written: for each style index of the workbook, the
	/// index of the cell format written for it.
	/// </summary>
	internal class Class1983
	{
		internal Hashtable hashtable_0 = new Hashtable();
	}
}

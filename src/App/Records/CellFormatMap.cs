using System.Collections;

namespace App.Records
{
	/// <summary>
	/// The styles part of a package being written: for each style index of the workbook, the
	/// index of the cell format written for it.
	/// </summary>
	internal class CellFormatMap
	{
		internal Hashtable cellFormatIndexes = new Hashtable();
	}
}

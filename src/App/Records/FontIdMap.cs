using System.Collections;

namespace App.Records
{
	/// <summary>
	/// The fonts of a styles part: fontIds maps a workbook font index to its fontId.
	/// </summary>
	internal class FontIdMap
	{
		internal Hashtable fontIds = new Hashtable();
	}
}

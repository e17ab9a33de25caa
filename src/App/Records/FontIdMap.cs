using System.Collections;

namespace App.Records
{
	/// <summary>
	/// The fonts of a styles part: hashtable_0 maps a workbook font index to its fontId.
	/// </summary>
	internal class FontIdMap
	{
		internal Hashtable hashtable_0 = new Hashtable();
	}
}

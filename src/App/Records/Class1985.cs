using System.Collections;
using Aspose.Cells;

namespace App.Records
{
	/// <summary>
	/// What the sheet part writer needs of one sheet besides the sheet: its hyperlinks
	/// (Class1981), relationships (Class2005), OLE objects, controls (NameSource) and table parts,
	/// and the relationship ids of its drawing, legacy drawings, background and printer settings.
	/// </summary>
	internal class Class1985
	{
		internal Worksheet worksheet_0;

		internal ArrayList arrayList_0 = new ArrayList();

		internal ArrayList arrayList_1 = new ArrayList();

		internal ArrayList arrayList_3 = new ArrayList();

		internal ArrayList arrayList_4 = new ArrayList();

		/// <summary>
		/// The relationship ids of the table parts, by table.
		/// </summary>
		internal Hashtable hashtable_2 = new Hashtable();

		internal Class1807 class1807_0 = new Class1807();

		internal Class765 class765_0 = new Class765();

		internal Class765 class765_1 = new Class765();

		internal string string_3;

		internal string string_4;

		internal Class1985(Worksheet worksheet)
		{
			this.worksheet_0 = worksheet;
		}
	}
}

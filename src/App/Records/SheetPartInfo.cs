using System.Collections;
using Aspose.Cells;

namespace App.Records
{
	/// <summary>
	/// What the sheet part writer needs of one sheet besides the sheet: its hyperlinks
	/// (SheetHyperlink), relationships (PartRelationship), OLE objects, controls (NameSource) and table parts,
	/// and the relationship ids of its drawing, legacy drawings, background and printer settings.
	/// </summary>
	internal class SheetPartInfo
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

		internal DrawingPart drawing = new DrawingPart();

		internal LegacyDrawingPart legacyDrawing = new LegacyDrawingPart();

		internal LegacyDrawingPart headerFooterLegacyDrawing = new LegacyDrawingPart();

		internal string string_3;

		internal string string_4;

		internal SheetPartInfo(Worksheet worksheet)
		{
			this.worksheet_0 = worksheet;
		}
	}
}

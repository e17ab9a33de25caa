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
		internal Worksheet worksheet;

		internal ArrayList hyperlinks = new ArrayList();

		internal ArrayList relationships = new ArrayList();

		internal ArrayList oleObjects = new ArrayList();

		internal ArrayList controls = new ArrayList();

		/// <summary>
		/// The relationship ids of the table parts, by table.
		/// </summary>
		internal Hashtable tablePartIds = new Hashtable();

		internal DrawingPart drawing = new DrawingPart();

		internal LegacyDrawingPart legacyDrawing = new LegacyDrawingPart();

		internal LegacyDrawingPart headerFooterLegacyDrawing = new LegacyDrawingPart();

		internal string backgroundId;

		internal string printerSettingsId;

		internal SheetPartInfo(Worksheet worksheet)
		{
			this.worksheet = worksheet;
		}
	}
}

using System;
using Aspose.Cells.Drawing;
using App.Records;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// An OLE object of the sheet (636): how it shows, how it updates, its shape, its program id
	/// and its part by relationship id (Tag).
	/// </summary>
	internal class OleObjectRecord : BinaryRecord
	{
		internal OleObjectRecord(OleObjectInfo info)
		{
			this.Code = 636;
			OleObject ole = info.EmbeddedObject;
			string progId = ole.ProgID ?? "";
			this.ExtraBytes = new byte[14 + 4 + progId.Length * 2 + 4 + ((info.Tag == null) ? 0 : info.Tag.Length * 2)];
			// Shown as an icon (4) or as its content (1); a linked object updates always (1).
			Array.Copy(BitConverter.GetBytes(ole.DisplayAsIcon ? 4 : 1), 0, this.ExtraBytes, 0, 4);
			Array.Copy(BitConverter.GetBytes(ole.IsLink ? 1 : 0), 0, this.ExtraBytes, 4, 4);
			// EncodedKey holds the id the drawing part gives the object's shape.
			int shapeId;
			int.TryParse(info.EncodedKey, out shapeId);
			Array.Copy(BitConverter.GetBytes(shapeId), 0, this.ExtraBytes, 8, 4);
			if (ole.IsLink)
			{
				this.ExtraBytes[12] = 1;
			}
			int offset = RecordHelpers.WriteString(this.ExtraBytes, 14, progId);
			RecordHelpers.WriteString(this.ExtraBytes, offset, info.Tag);
		}
	}
}

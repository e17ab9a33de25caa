using System.Collections.Generic;

namespace App.Formatting.Tokens
{
	/// <summary>
	/// The links of a workbook by book index (SUPBOOK order): entry 0 is the workbook itself,
	/// linked workbooks, DDE sources and OLE objects follow.
	/// </summary>
	internal class SheetLinkList : List<SheetData>
	{
		/// <summary>
		/// The index of the OLE link to the file at path, added with progId when there is none
		/// and add is true; -1 when there is none and add is false.
		/// </summary>
		internal int GetOleLinkIndex(string progId, string path, bool add)
		{
			for (int i = 0; i < this.Count; i++)
			{
				if (this[i].Type == LinkEntryType.const_4 && this[i].GetFileName() == path)
				{
					return i;
				}
			}
			if (!add)
			{
				return -1;
			}
			SheetData link = new SheetData();
			link.Type = LinkEntryType.const_4;
			link.SetReference(path);
			link.SetLink(progId, path);
			this.Add(link);
			return this.Count - 1;
		}
	}
}

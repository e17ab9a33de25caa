using System;
using System.Collections;

namespace App.Formatting.Tokens
{
	/// <summary>
	/// One link to another workbook (Item0), a DDE source (Item3) or an OLE object (const_4): the
	/// linked file, the names of its sheets, its defined names and the values cached from each
	/// of its sheets.
	/// </summary>
	internal class SheetData
	{
		private string[] sheetNames;

		private ArrayList names = new ArrayList();

		private Hashtable rowLists = new Hashtable();

		private string reference;

		private string linkName;

		private string linkTarget;

		internal LinkEntryType Type;

		/// <summary>
		/// True for the link of a workbook to itself.
		/// </summary>
		internal bool IsInternal()
		{
			return this.Type == LinkEntryType.Item1;
		}

		internal string[] GetSheetNames()
		{
			return this.sheetNames;
		}

		internal void SetSheetNames(string[] sheetNames)
		{
			this.sheetNames = sheetNames;
		}

		/// <summary>
		/// The defined names (FormulaExpression), never null.
		/// </summary>
		internal ArrayList GetNames()
		{
			return this.names;
		}

		/// <summary>
		/// The values cached from the named sheet; null when the sheet is unknown or has no cache.
		/// </summary>
		internal RowList GetRowList(string sheetName)
		{
			if (this.sheetNames == null)
			{
				return null;
			}
			int index = Array.IndexOf(this.sheetNames, sheetName);
			if (index < 0)
			{
				return null;
			}
			return (RowList)this.rowLists[index];
		}

		/// <summary>
		/// The values cached from the sheet at the index; null when it has no cache.
		/// </summary>
		internal RowList GetSheetRows(int sheetIndex)
		{
			return (RowList)this.rowLists[sheetIndex];
		}

		/// <summary>
		/// Starts an empty cache for the sheet at the index, replacing any earlier one.
		/// </summary>
		internal RowList CreateRowList(int sheetIndex)
		{
			RowList rowList = new RowList();
			this.rowLists[sheetIndex] = rowList;
			return rowList;
		}

		/// <summary>
		/// The linked workbook's file.
		/// </summary>
		internal string GetFileName()
		{
			return this.reference;
		}

		internal void SetReference(string reference)
		{
			this.reference = reference;
		}

		/// <summary>
		/// The file a relationship target names: the file scheme goes and escaped characters are
		/// decoded, so "file:///C:/My%20Books/Book2.xlsx" gives "C:/My Books/Book2.xlsx".
		/// </summary>
		internal static string ParseReference(string target, ReferenceStyle style)
		{
			if (target.StartsWith("file:///", StringComparison.OrdinalIgnoreCase))
			{
				target = target.Substring(8);
			}
			return Uri.UnescapeDataString(target);
		}

		/// <summary>
		/// A DDE link's topic and server, or an OLE link's item and target.
		/// </summary>
		internal void SetLink(string name, string target)
		{
			this.linkName = name;
			this.linkTarget = target;
		}

		internal void GetLinkParts(out string name, out string path)
		{
			name = this.linkName;
			path = this.linkTarget;
		}

		internal void GetExternalLink(out string name, out string target)
		{
			name = this.linkName;
			target = this.linkTarget;
		}
	}
}

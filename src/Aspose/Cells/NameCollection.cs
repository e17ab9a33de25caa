using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// The defined names of a workbook, workbook names and names local to a sheet alike. Name
	/// tokens in formulas number them from 1 in this order, so a name keeps its index.
	/// </summary>
	[ComVisible(true)]
	public class NameCollection
	{
		private WorksheetCollection worksheets;

		private ArrayList list = new ArrayList();

		internal NameCollection(WorksheetCollection worksheets)
		{
			this.worksheets = worksheets;
		}

		/// <summary>
		/// The number of names.
		/// </summary>
		public int Count
		{
			get
			{
				return this.list.Count;
			}
		}

		/// <summary>
		/// The name at index.
		/// </summary>
		public Name this[int index]
		{
			get
			{
				return (Name)this.list[index];
			}
		}

		/// <summary>
		/// The name of that text, compared without case: "Sheet1!Rate" is the name local to
		/// Sheet1, "Rate" the workbook name; null when there is none.
		/// </summary>
		public Name this[string text]
		{
			get
			{
				int sheetIndex;
				string name = this.Split(text, out sheetIndex);
				int index = name == null ? -1 : this.FindNameIndexes(sheetIndex, name, false, false)[sheetIndex < 0 ? 0 : 1];
				return index < 0 ? null : (Name)this.list[index];
			}
		}

		/// <summary>
		/// Adds a name and returns its index: "Sheet1!Rate" is local to Sheet1, "Rate" belongs to
		/// the workbook. A name already there (a formula may have met it first) keeps its index.
		/// </summary>
		public int Add(string text)
		{
			int sheetIndex;
			string name = this.Split(text, out sheetIndex);
			if (name == null || name == "")
			{
				throw new CellsException(ExceptionType.InvalidData, "Invalid name: " + text);
			}
			int index = this.FindNameIndexes(sheetIndex, name, false, false)[sheetIndex < 0 ? 0 : 1];
			if (index >= 0)
			{
				return index;
			}
			return this.list.Add(new Name(this.worksheets, name, sheetIndex < 0 ? null : this.worksheets[sheetIndex]));
		}

		/// <summary>
		/// The indexes of the names of that text: the workbook name and the name local to the
		/// sheet at sheetIndex, -1 where there is none. The flags are kept for the callers' form.
		/// </summary>
		internal int[] FindNameIndexes(int sheetIndex, string text, bool flag1, bool flag2)
		{
			int[] result = new int[] { -1, -1 };
			for (int i = 0; i < this.list.Count; i++)
			{
				Name name = (Name)this.list[i];
				if (string.Equals(name.Text, text, StringComparison.OrdinalIgnoreCase))
				{
					Worksheet sheet = name.GetWorksheet();
					if (sheet == null)
					{
						result[0] = i;
					}
					else if (sheetIndex >= 0 && sheet.Index == sheetIndex)
					{
						result[1] = i;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// The name part of "Sheet!Name" or "'My Sheet'!Name", with the sheet's index (-1 for a
		/// plain name); null when the sheet is unknown.
		/// </summary>
		private string Split(string text, out int sheetIndex)
		{
			sheetIndex = -1;
			int mark = text.LastIndexOf('!');
			if (mark < 0)
			{
				return text.Trim();
			}
			string sheetName = text.Substring(0, mark).Trim();
			if (sheetName.Length > 1 && sheetName[0] == '\'' && sheetName[sheetName.Length - 1] == '\'')
			{
				sheetName = sheetName.Substring(1, sheetName.Length - 2).Replace("''", "'");
			}
			Worksheet sheet = this.worksheets[sheetName];
			if (sheet == null)
			{
				return null;
			}
			sheetIndex = sheet.Index;
			return text.Substring(mark + 1).Trim();
		}
	}
}

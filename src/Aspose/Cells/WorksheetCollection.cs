using System;
using System.Collections;
using System.Runtime.InteropServices;
using Formulas;

namespace Aspose.Cells
{
	/// <summary>
	/// The worksheets of a workbook, in tab order.
	/// </summary>
	[ComVisible(true)]
	public class WorksheetCollection : CollectionBase
	{
		/// <summary>
		/// Class id of the root storage of an Excel 97-2003 workbook file.
		/// </summary>
		internal static readonly Guid guid_0 = new Guid("00020820-0000-0000-C000-000000000046");

		private Workbook workbook;

		private FormulaManager formula;

		internal WorksheetCollection(Workbook workbook)
		{
			this.workbook = workbook;
		}

		public Worksheet this[int index]
		{
			get
			{
				return (Worksheet)this.InnerList[index];
			}
		}

		/// <summary>
		/// The sheet of that name, compared without case; null when there is none.
		/// </summary>
		public Worksheet this[string sheetName]
		{
			get
			{
				foreach (Worksheet sheet in this.InnerList)
				{
					if (string.Equals(sheet.Name, sheetName, StringComparison.OrdinalIgnoreCase))
					{
						return sheet;
					}
				}
				return null;
			}
		}

		internal Workbook Workbook
		{
			get
			{
				return this.workbook;
			}
		}

		/// <summary>
		/// Screen resolution that pixel sizes are taken at.
		/// </summary>
		internal int GetVerticalDpi()
		{
			return 96;
		}

		/// <summary>
		/// Parses and writes the workbook's formulas and keeps the tables their tokens use.
		/// </summary>
		internal FormulaManager Formula
		{
			get
			{
				if (this.formula == null)
				{
					this.formula = new FormulaManager(this);
				}
				return this.formula;
			}
		}

		internal int IndexOf(Worksheet sheet)
		{
			return this.InnerList.IndexOf(sheet);
		}

		/// <summary>
		/// Adds a sheet named "Sheet" and the first free number, and returns its index.
		/// </summary>
		public int Add()
		{
			int number = this.Count + 1;
			while (this[("Sheet" + number)] != null)
			{
				number++;
			}
			return this.Add("Sheet" + number);
		}

		/// <summary>
		/// Adds a sheet of that name and returns its index; a name already in use is refused.
		/// </summary>
		public int Add(string sheetName)
		{
			if (this[sheetName] != null)
			{
				throw new CellsException(ExceptionType.InvalidData, "The same worksheet name already exists: " + sheetName);
			}
			Worksheet sheet = new Worksheet(this, sheetName);
			return this.InnerList.Add(sheet);
		}

		private Properties.BuiltInDocumentPropertyCollection builtInDocumentProperties;

		private Properties.CustomDocumentPropertyCollection customDocumentProperties;

		internal Properties.BuiltInDocumentPropertyCollection BuiltInDocumentProperties
		{
			get
			{
				if (this.builtInDocumentProperties == null)
				{
					this.builtInDocumentProperties = new Properties.BuiltInDocumentPropertyCollection();
				}
				return this.builtInDocumentProperties;
			}
		}

		internal Properties.CustomDocumentPropertyCollection CustomDocumentProperties
		{
			get
			{
				if (this.customDocumentProperties == null)
				{
					this.customDocumentProperties = new Properties.CustomDocumentPropertyCollection();
				}
				return this.customDocumentProperties;
			}
		}
	}
}

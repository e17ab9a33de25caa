using System;
using System.Collections;
using RangeModels;

namespace Aspose.Cells.Pivot
{
	/// <summary>
	/// A pivot table: a source range whose first row names its fields, the cell its report starts
	/// at, and the fields put in its row, column and data areas.
	/// </summary>
	public class PivotTable
	{
		private string name;

		private bool enableFieldList = true;

		private string pivotTableStyleName;

		private PivotFieldCollection baseFields = new PivotFieldCollection();

		private PivotFieldCollection rowFields = new PivotFieldCollection();

		private PivotFieldCollection columnFields = new PivotFieldCollection();

		private PivotFieldCollection dataFields = new PivotFieldCollection();

		/// <summary>
		/// The source sheet and range: first row, first column, last row, last column.
		/// </summary>
		internal Worksheet sourceSheet;

		internal int[] sourceRange;

		/// <summary>
		/// The report's top-left cell.
		/// </summary>
		internal int reportRow;

		internal int reportColumn;

		internal PivotTable(string name, Worksheet source, int[] area, int row, int column)
		{
			this.name = name;
			this.sourceSheet = source;
			this.sourceRange = area;
			this.reportRow = row;
			this.reportColumn = column;
			for (int i = area[1]; i <= area[3]; i++)
			{
				Cell cell = source.Cells.CheckCell(area[0], i);
				object value = (cell == null) ? null : cell.Value;
				this.baseFields.fields.Add(new PivotField((value == null) ? "" : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture), i - area[1]));
			}
		}

		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		/// <summary>
		/// Whether the field list shows for the table.
		/// </summary>
		public bool EnableFieldList
		{
			get
			{
				return this.enableFieldList;
			}
			set
			{
				this.enableFieldList = value;
			}
		}

		/// <summary>
		/// The name of the table style; null for none.
		/// </summary>
		public string PivotTableStyleName
		{
			get
			{
				return this.pivotTableStyleName;
			}
			set
			{
				this.pivotTableStyleName = value;
			}
		}

		/// <summary>
		/// The fields of the source range, one a column.
		/// </summary>
		public PivotFieldCollection BaseFields
		{
			get
			{
				return this.baseFields;
			}
		}

		public PivotFieldCollection RowFields
		{
			get
			{
				return this.rowFields;
			}
		}

		public PivotFieldCollection ColumnFields
		{
			get
			{
				return this.columnFields;
			}
		}

		public PivotFieldCollection DataFields
		{
			get
			{
				return this.dataFields;
			}
		}

		/// <summary>
		/// Puts the source field of that name into the row, column or data area and gives its
		/// position there. A field is in the row or the column area, not both; it may be in the
		/// data area as well.
		/// </summary>
		public int AddFieldToArea(PivotFieldType fieldType, string fieldName)
		{
			PivotField field = null;
			foreach (PivotField baseField in this.baseFields.fields)
			{
				if (string.Equals(baseField.Name, fieldName, StringComparison.OrdinalIgnoreCase))
				{
					field = baseField;
					break;
				}
			}
			if (field == null)
			{
				throw new CellsException(ExceptionType.InvalidData, "The source range has no field named " + fieldName + ".");
			}
			PivotFieldCollection area;
			switch (fieldType)
			{
			case PivotFieldType.Row:
				area = this.rowFields;
				break;
			case PivotFieldType.Column:
				area = this.columnFields;
				break;
			case PivotFieldType.Data:
				area = this.dataFields;
				break;
			default:
				throw new CellsException(ExceptionType.InvalidData, "A field goes in the row, column or data area.");
			}
			if (area.fields.Contains(field))
			{
				return area.fields.IndexOf(field);
			}
			if (fieldType == PivotFieldType.Data)
			{
				field.isDataField = true;
			}
			else
			{
				if (field.area != PivotFieldType.Undefined)
				{
					throw new CellsException(ExceptionType.InvalidData, "The field " + fieldName + " is in the " + field.area + " area already.");
				}
				field.area = fieldType;
			}
			return area.fields.Add(field);
		}

		/// <summary>
		/// Reads the source range into a new cache: each field's distinct values in the order met,
		/// and each data row as the item index of its value in every field; the cache reads the
		/// source range of its sheet. The fields of the row and column areas take the cache items as
		/// their items.
		/// </summary>
		internal PivotTableData BuildCacheData()
		{
			PivotTableData data = new PivotTableData();
			data.fields = new ArrayList();
			ArrayList indexes = new ArrayList();
			for (int i = 0; i < this.baseFields.Count; i++)
			{
				FilterField cacheField = new FilterField();
				cacheField.name = this.baseFields[i].Name;
				cacheField.items = new ArrayList();
				data.fields.Add(cacheField);
				indexes.Add(new Hashtable());
			}
			for (int row = this.sourceRange[0] + 1; row <= this.sourceRange[2]; row++)
			{
				int[] record = new int[this.baseFields.Count];
				for (int i = 0; i < record.Length; i++)
				{
					Cell cell = this.sourceSheet.Cells.CheckCell(row, this.sourceRange[1] + i);
					object value = (cell == null) ? null : cell.Value;
					object key = (value == null) ? DBNull.Value : value;
					Hashtable itemIndexes = (Hashtable)indexes[i];
					FilterField cacheField = (FilterField)data.fields[i];
					if (!itemIndexes.ContainsKey(key))
					{
						CacheItem item = new CacheItem();
						item.Value = value;
						itemIndexes[key] = cacheField.items.Count;
						cacheField.items.Add(item);
					}
					record[i] = (int)itemIndexes[key];
				}
				data.records.Add(record);
			}
			data.recordCount = data.records.Count;
			data.usedRecordCount = data.records.Count;
			data.sourceFieldCount = this.baseFields.Count;
			// The cache is refreshed as it is read from the sheet.
			data.refreshDate = DateTime.Now;
			WorksheetSource source = new WorksheetSource();
			source.sheetName = this.sourceSheet.Name;
			source.area = CellArea.CreateCellArea(this.sourceRange[0], this.sourceRange[1], this.sourceRange[2], this.sourceRange[3]);
			data.worksheetSources = new WorksheetSource[] { source };
			foreach (PivotField field in this.baseFields.fields)
			{
				field.items = (field.area == PivotFieldType.Undefined) ? null : ((FilterField)data.fields[field.BaseIndex]).items;
			}
			return data;
		}
	}
}

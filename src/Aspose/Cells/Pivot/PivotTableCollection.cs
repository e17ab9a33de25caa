using System;
using System.Collections;
using Formulas;
using RangeModels;

namespace Aspose.Cells.Pivot
{
	/// <summary>
	/// The pivot tables of a worksheet.
	/// </summary>
	public class PivotTableCollection
	{
		private Worksheet worksheet;

		internal ArrayList pivotTables = new ArrayList();

		internal PivotTableCollection(Worksheet worksheet)
		{
			this.worksheet = worksheet;
		}

		public int Count
		{
			get
			{
				return this.pivotTables.Count;
			}
		}

		public PivotTable this[int index]
		{
			get
			{
				return (PivotTable)this.pivotTables[index];
			}
		}

		/// <summary>
		/// Adds a pivot table over the source range ("A1:B4" on this sheet, or "Sheet2!A1:B4"),
		/// its first row naming the fields, with its report at the cell named; gives its index.
		/// </summary>
		public int Add(string sourceData, string destCellName, string tableName)
		{
			string text = sourceData.TrimStart('=');
			Worksheet source = this.worksheet;
			int bang = text.LastIndexOf('!');
			if (bang >= 0)
			{
				source = this.worksheet.Workbook.Worksheets[text.Substring(0, bang).Trim('\'')];
				if (source == null)
				{
					throw new CellsException(ExceptionType.InvalidData, "No sheet named " + text.Substring(0, bang) + ".");
				}
				text = text.Substring(bang + 1);
			}
			string[] corners = text.Replace("$", "").Split(':');
			int firstRow;
			int firstColumn;
			CellsHelper.CellNameToIndex(corners[0], out firstRow, out firstColumn);
			int lastRow = firstRow;
			int lastColumn = firstColumn;
			if (corners.Length > 1)
			{
				CellsHelper.CellNameToIndex(corners[1], out lastRow, out lastColumn);
			}
			if (lastRow <= firstRow)
			{
				throw new CellsException(ExceptionType.InvalidData, "The source range needs a header row and a data row.");
			}
			int row;
			int column;
			CellsHelper.CellNameToIndex(destCellName, out row, out column);
			int[] area = new int[] { firstRow, firstColumn, lastRow, lastColumn };
			return this.pivotTables.Add(new PivotTable(tableName, source, area, row, column));
		}

		/// <summary>
		/// GETPIVOTDATA: the sum of the data field named dataField ("Sales" or "Sum of Sales")
		/// over the source rows that hold, for each field and item pair of arguments from the
		/// third on, that item in that row or column field. The pivot table is the one whose
		/// report begins nearest above and left of the cell at row and column. #REF! when there
		/// is no such table, data field, field or item, or no source row matches.
		/// </summary>
		internal IExpression GetPivotData(int row, int column, string dataField, IExpression[] arguments, CalcContext2 context)
		{
			if (arguments.Length % 2 != 0)
			{
				return RefErrorValue.Instance;
			}
			string[] pairs = new string[arguments.Length - 2];
			ErrorResult error = FormulaOperations.CollectStrings(arguments, context, 2, pairs);
			if (error != null)
			{
				return error;
			}
			object sum = this.GetPivotDataValue(row, column, dataField, pairs);
			return sum is double ? (IExpression)new NumberValue((double)sum) : RefErrorValue.Instance;
		}

		/// <summary>
		/// GETPIVOTDATA for App.Formulas.FormulaEvaluator: pairs holds the field and item pairs
		/// (their text); the sum as a double, else ErrorType.Ref.
		/// </summary>
		internal object GetPivotDataValue(int row, int column, string dataField, object[] pairs)
		{
			PivotTable table = null;
			foreach (PivotTable candidate in this.pivotTables)
			{
				if (candidate.reportRow <= row && candidate.reportColumn <= column && (table == null || candidate.reportRow > table.reportRow || (candidate.reportRow == table.reportRow && candidate.reportColumn > table.reportColumn)))
				{
					table = candidate;
				}
			}
			PivotField data = null;
			if (table != null)
			{
				foreach (PivotField field in table.DataFields.fields)
				{
					if (string.Equals(field.Name, dataField, StringComparison.OrdinalIgnoreCase) || string.Equals(field.Function + " of " + field.Name, dataField, StringComparison.OrdinalIgnoreCase))
					{
						data = field;
					}
				}
			}
			if (data == null || pairs.Length % 2 != 0)
			{
				return ErrorType.Ref;
			}
			PivotTableData cache = table.BuildCacheData();
			int[] fields = new int[pairs.Length / 2];
			int[] items = new int[fields.Length];
			for (int i = 0; i < fields.Length; i++)
			{
				fields[i] = -1;
				items[i] = -1;
				foreach (PivotField field in table.BaseFields.fields)
				{
					if (field.area != PivotFieldType.Undefined && string.Equals(field.Name, Convert.ToString(pairs[2 * i], System.Globalization.CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase))
					{
						fields[i] = field.BaseIndex;
					}
				}
				if (fields[i] < 0)
				{
					return ErrorType.Ref;
				}
				ArrayList cacheItems = ((FilterField)cache.fields[fields[i]]).items;
				for (int j = 0; j < cacheItems.Count; j++)
				{
					object value = ((CacheItem)cacheItems[j]).Value;
					if (value != null && string.Equals(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture), Convert.ToString(pairs[2 * i + 1], System.Globalization.CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase))
					{
						items[i] = j;
					}
				}
				if (items[i] < 0)
				{
					return ErrorType.Ref;
				}
			}
			double sum = 0.0;
			bool found = false;
			ArrayList dataItems = ((FilterField)cache.fields[data.BaseIndex]).items;
			foreach (int[] record in cache.records)
			{
				bool match = true;
				for (int i = 0; i < fields.Length && match; i++)
				{
					match = record[fields[i]] == items[i];
				}
				if (match)
				{
					found = true;
					object value = ((CacheItem)dataItems[record[data.BaseIndex]]).Value;
					if (value is double || value is int)
					{
						sum += Convert.ToDouble(value);
					}
				}
			}
			if (!found)
			{
				return ErrorType.Ref;
			}
			return sum;
		}
	}
}

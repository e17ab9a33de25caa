using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// Rules that share the same cell areas; the first added comes first.
	/// </summary>
	[ComVisible(true)]
	public class FormatConditionCollection
	{
		internal ConditionalFormattingCollection conditionalFormattings;

		/// <summary>
		/// The CellArea items the rules apply to.
		/// </summary>
		internal ArrayList AreaList = new ArrayList();

		private ArrayList conditions = new ArrayList();

		internal FormatConditionCollection(ConditionalFormattingCollection collection)
		{
			this.conditionalFormattings = collection;
		}

		public int Count
		{
			get
			{
				return this.conditions.Count;
			}
		}

		public FormatCondition this[int index]
		{
			get
			{
				return (FormatCondition)this.conditions[index];
			}
		}

		public int AddArea(CellArea cellArea)
		{
			return this.AreaList.Add(cellArea);
		}

		/// <summary>
		/// Adds a rule comparing the cell value with formula1 (and formula2 for Between and
		/// NotBetween); returns its index.
		/// </summary>
		public int AddCondition(FormatConditionType type, OperatorType operatorType, string formula1, string formula2)
		{
			FormatCondition condition = new FormatCondition(this, type);
			condition.Operator = operatorType;
			condition.Formula1 = formula1;
			condition.Formula2 = formula2;
			return this.conditions.Add(condition);
		}

		/// <summary>
		/// Adds a rule of the given type with its default settings; returns its index.
		/// </summary>
		public int AddCondition(FormatConditionType type)
		{
			return this.conditions.Add(new FormatCondition(this, type));
		}

		internal bool Contains(int row, int column)
		{
			foreach (CellArea area in this.AreaList)
			{
				if (row >= area.StartRow && row <= area.EndRow && column >= area.StartColumn && column <= area.EndColumn)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The numbers held in the areas, in ascending order; text, booleans and blanks are left
		/// out, and dates count as their serial numbers.
		/// </summary>
		internal double[] GetNumbers()
		{
			List<double> numbers = new List<double>();
			Worksheet sheet = this.conditionalFormattings.worksheet;
			foreach (Cell cell in sheet.Cells.EnumerateCells())
			{
				double number;
				if (this.Contains(cell.Row, cell.Column) && FormatCondition.TryGetNumber(cell, out number))
				{
					numbers.Add(number);
				}
			}
			numbers.Sort();
			return numbers.ToArray();
		}
	

		/// <summary>
		/// True when the rules belong to a pivot table.
		/// </summary>
		internal bool isPivot;

		internal ArrayList cellAreas
		{
			get
			{
				return this.AreaList;
			}
		}
	

		/// <summary>
		/// True when some rule needs the extended (2010) form; data bars count too when bool_0, for
		/// their 2010 settings are written in that form (bool_0).
		/// </summary>
		internal bool HasExtensionConditions(bool bool_0)
		{
			return this.CountExtensionConditions(bool_0) > 0;
		}

		/// <summary>
		/// How many rules only the extended form holds: icon sets of the 2010 kinds or of icons chosen
		/// one by one, and with bool_0 the data bars.
		/// </summary>
		internal int CountExtensionConditions(bool bool_0)
		{
			int count = 0;
			for (int i = 0; i < this.Count; i++)
			{
				FormatCondition condition = this[i];
				if (condition.Type == FormatConditionType.IconSet)
				{
					IconSetType type = condition.IconSet.Type;
					if (condition.IconSet.IsCustom || type == IconSetType.Stars3 || type == IconSetType.Triangles3 || type == IconSetType.Boxes5)
					{
						count++;
					}
				}
				else if (bool_0 && condition.Type == FormatConditionType.DataBar)
				{
					count++;
				}
			}
			return count;
		}
	}
}

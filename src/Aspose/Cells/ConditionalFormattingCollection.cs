using System.Collections;
using System.Runtime.InteropServices;
using App.Formatting.Tokens;

namespace Aspose.Cells
{
	/// <summary>
	/// The conditional formats of a worksheet: each item is a set of rules over a set of areas.
	/// </summary>
	[ComVisible(true)]
	public class ConditionalFormattingCollection : CollectionBase
	{
		internal Worksheet worksheet;

		internal ConditionalFormattingCollection(Worksheet worksheet)
		{
			this.worksheet = worksheet;
		}

		public FormatConditionCollection this[int index]
		{
			get
			{
				return (FormatConditionCollection)this.InnerList[index];
			}
		}

		/// <summary>
		/// Adds an empty set of rules and returns its index.
		/// </summary>
		public int Add()
		{
			return this.InnerList.Add(new FormatConditionCollection(this));
		}

		/// <summary>
		/// What the rules over the cell give it, or null when none applies. The first cell-value
		/// or expression rule that holds gives the style; the first colour scale, data bar and icon set give the
		/// rest, for a cell holding a number.
		/// </summary>
		internal ConditionalFormattingResult GetResult(Cell cell)
		{
			ConditionalStyleData data = new ConditionalStyleData();
			double value;
			bool isNumber = FormatCondition.TryGetNumber(cell, out value);
			for (int i = 0; i < this.Count; i++)
			{
				FormatConditionCollection conditions = this[i];
				if (!conditions.Contains(cell.Row, cell.Column))
				{
					continue;
				}
				for (int j = 0; j < conditions.Count; j++)
				{
					FormatCondition condition = conditions[j];
					string key = null;
					switch (condition.Type)
					{
						case FormatConditionType.CellValue:
						case FormatConditionType.Expression:
							if (data.ruleStyle == null && condition.Matches(cell))
							{
								data.ruleStyle = condition.Style;
							}
							continue;
						case FormatConditionType.ColorScale:
							key = "ColorScaledStyle";
							break;
						case FormatConditionType.DataBar:
							key = "DataBarStyle";
							break;
						case FormatConditionType.IconSet:
							key = "IconSetStyle";
							break;
						default:
							continue;
					}
					if (!isNumber || (data.formatResults != null && data.formatResults.ContainsKey(key)))
					{
						continue;
					}
					if (data.formatResults == null)
					{
						data.formatResults = new Hashtable();
					}
					switch (condition.Type)
					{
						case FormatConditionType.ColorScale:
							data.formatResults[key] = new ColorScaleStyleData(condition.ColorScale, cell, value, conditions.GetNumbers());
							break;
						case FormatConditionType.DataBar:
							data.formatResults[key] = new DataBarStyleData(condition.DataBar);
							break;
						default:
							data.formatResults[key] = new IconSetStyleData(condition.IconSet, cell, value, conditions.GetNumbers());
							break;
					}
				}
			}
			if (data.ruleStyle == null && data.formatResults == null)
			{
				return null;
			}
			data.cellStyle = cell.GetStyle();
			if (data.ruleStyle != null && data.ruleStyle.Pattern != BackgroundType.None)
			{
				data.cellStyle.Pattern = data.ruleStyle.Pattern;
				data.cellStyle.ForegroundColor = data.ruleStyle.ForegroundColor;
				data.cellStyle.BackgroundColor = data.ruleStyle.BackgroundColor;
			}
			return new ConditionalFormattingResult(data);
		}
	

		/// <summary>
		/// Gives the rules distinct priorities in the order they stand when two share one, as the file
		/// requires.
		/// </summary>
		internal void RenumberSharedPriorities()
		{
			Hashtable seen = new Hashtable();
			bool shared = false;
			foreach (FormatConditionCollection conditions in this.InnerList)
			{
				for (int i = 0; i < conditions.Count; i++)
				{
					if (seen.ContainsKey(conditions[i].Priority))
					{
						shared = true;
					}
					seen[conditions[i].Priority] = true;
				}
			}
			if (!shared)
			{
				return;
			}
			int priority = 1;
			foreach (FormatConditionCollection conditions in this.InnerList)
			{
				for (int i = 0; i < conditions.Count; i++)
				{
					conditions[i].Priority = priority++;
				}
			}
		}

		/// <summary>
		/// True when some rule needs the extended (2010) form.
		/// </summary>
		internal bool HasExtensionConditions()
		{
			foreach (FormatConditionCollection conditions in this.InnerList)
			{
				if (conditions.HasExtensionConditions(true))
				{
					return true;
				}
			}
			return false;
		}
	}
}

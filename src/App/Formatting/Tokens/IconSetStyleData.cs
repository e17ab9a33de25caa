using Aspose.Cells;

namespace App.Formatting.Tokens
{
	/// <summary>
	/// The level an icon-set rule gives a cell's number: the highest threshold it reaches,
	/// counted from 0 for the lowest.
	/// </summary>
	internal class IconSetStyleData
	{
		internal IconSet iconSet;

		private int level;

		internal IconSetStyleData(IconSet iconSet, Cell cell, double value, double[] numbers)
		{
			this.iconSet = iconSet;
			this.level = 0;
			ConditionalFormattingValueCollection cfvos = iconSet.Cfvos;
			for (int i = 1; i < cfvos.Count; i++)
			{
				double threshold = cfvos[i].Resolve(numbers, cell);
				if (double.IsNaN(threshold))
				{
					this.level = -1;
					return;
				}
				if (cfvos[i].IsGTE ? value >= threshold : value > threshold)
				{
					this.level = i;
				}
			}
		}

		/// <summary>
		/// The icon's set: its own set for a custom icon set, else the rule's set.
		/// </summary>
		internal IconSetType GetIconSetType(int level)
		{
			if (this.iconSet.Type == IconSetType.CustomSet)
			{
				return this.iconSet.CfIcons[level].Type;
			}
			return this.iconSet.Type;
		}

		/// <summary>
		/// The level, or -1 when a threshold gives no number.
		/// </summary>
		internal int GetLevel()
		{
			return this.level;
		}
	}
}

using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// An icon-set rule: a cell takes the icon of the highest threshold it reaches. The first
	/// threshold is the floor every value reaches.
	/// </summary>
	[ComVisible(true)]
	public class IconSet
	{
		private FormatCondition condition;

		private IconSetType type;

		private ConditionalFormattingValueCollection cfvos;

		private ConditionalFormattingIconCollection cfIcons = new ConditionalFormattingIconCollection();

		private bool reverse;

		internal IconSet(FormatCondition condition)
		{
			this.condition = condition;
			this.cfvos = new ConditionalFormattingValueCollection(condition);
			this.cfvos.IsIconSet = true;
			this.Type = IconSetType.TrafficLights31;
		}

		/// <summary>
		/// Setting a set type other than CustomSet gives it evenly spread percent thresholds:
		/// 0, 33 and 67 for three icons.
		/// </summary>
		public IconSetType Type
		{
			get
			{
				return this.type;
			}
			set
			{
				this.type = value;
				int count = GetIconCount(value);
				if (count == 0)
				{
					return;
				}
				this.cfvos.Clear();
				for (int i = 0; i < count; i++)
				{
					this.cfvos.Add(FormatConditionValueType.Percent, ((100 * i + count / 2) / count).ToString());
				}
			}
		}

		public ConditionalFormattingValueCollection Cfvos
		{
			get
			{
				return this.cfvos;
			}
		}

		/// <summary>
		/// The icons of a CustomSet, one for each threshold, lowest first.
		/// </summary>
		public ConditionalFormattingIconCollection CfIcons
		{
			get
			{
				return this.cfIcons;
			}
		}

		/// <summary>
		/// Whether the icons go in reverse order, the lowest value taking the highest icon.
		/// </summary>
		public bool Reverse
		{
			get
			{
				return this.reverse;
			}
			set
			{
				this.reverse = value;
			}
		}

		/// <summary>
		/// The number of icons of a set type; 0 for CustomSet and None.
		/// </summary>
		internal static int GetIconCount(IconSetType type)
		{
			switch (type)
			{
				case IconSetType.CustomSet:
				case IconSetType.None:
					return 0;
				case IconSetType.Arrows4:
				case IconSetType.ArrowsGray4:
				case IconSetType.RedToBlack4:
				case IconSetType.Rating4:
				case IconSetType.TrafficLights4:
					return 4;
				case IconSetType.Arrows5:
				case IconSetType.ArrowsGray5:
				case IconSetType.Rating5:
				case IconSetType.Quarters5:
				case IconSetType.Boxes5:
					return 5;
				default:
					return 3;
			}
		}
	

		/// <summary>
		/// True when the icons were chosen one by one rather than by the set's type.
		/// </summary>
		public bool IsCustom
		{
			get
			{
				return this.cfIcons.Count > 0;
			}
		}
	}
}

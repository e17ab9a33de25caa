using System.Drawing;
using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// A colour-scale rule: a cell's colour is blended between the colours of the thresholds
	/// around its value. By default the lowest number is red, the 50th percentile yellow and the
	/// highest green.
	/// </summary>
	[ComVisible(true)]
	public class ColorScale
	{
		private FormatCondition condition;

		internal ConditionalFormattingValue minCfvo;

		internal ConditionalFormattingValue midCfvo;

		internal ConditionalFormattingValue maxCfvo;

		private Color minColor = Color.FromArgb(248, 105, 107);

		private Color midColor = Color.FromArgb(255, 235, 132);

		private Color maxColor = Color.FromArgb(99, 190, 123);

		private bool is3ColorScale = true;

		internal ColorScale(FormatCondition condition)
		{
			this.condition = condition;
			this.minCfvo = new ConditionalFormattingValue(condition, FormatConditionValueType.Min, null);
			this.midCfvo = new ConditionalFormattingValue(condition, FormatConditionValueType.Percentile, "50");
			this.maxCfvo = new ConditionalFormattingValue(condition, FormatConditionValueType.Max, null);
		}

		public ConditionalFormattingValue MinCfvo
		{
			get
			{
				return this.minCfvo;
			}
		}

		/// <summary>
		/// The middle threshold; used only by a 3-colour scale.
		/// </summary>
		public ConditionalFormattingValue MidCfvo
		{
			get
			{
				return this.midCfvo;
			}
		}

		public ConditionalFormattingValue MaxCfvo
		{
			get
			{
				return this.maxCfvo;
			}
		}

		public Color MinColor
		{
			get
			{
				return this.minColor;
			}
			set
			{
				this.minColor = value;
			}
		}

		public Color MidColor
		{
			get
			{
				return this.midColor;
			}
			set
			{
				this.midColor = value;
			}
		}

		public Color MaxColor
		{
			get
			{
				return this.maxColor;
			}
			set
			{
				this.maxColor = value;
			}
		}

		/// <summary>
		/// True for a 3-colour scale, false for a 2-colour scale from MinColor to MaxColor.
		/// </summary>
		public bool Is3ColorScale
		{
			get
			{
				return this.is3ColorScale;
			}
			set
			{
				this.is3ColorScale = value;
			}
		}

		internal bool IsThreeColorScale()
		{
			return this.is3ColorScale;
		}
	

		internal InternalColor GetMinInternalColor()
		{
			return DataBar.ToInternalColor(this.minColor);
		}

		internal InternalColor GetMidInternalColor()
		{
			return DataBar.ToInternalColor(this.midColor);
		}

		internal InternalColor GetMaxInternalColor()
		{
			return DataBar.ToInternalColor(this.maxColor);
		}
	}
}

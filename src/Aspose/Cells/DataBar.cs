using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using Aspose.Cells.Rendering;

namespace Aspose.Cells
{
	/// <summary>
	/// A data-bar rule: a cell shows a bar whose length grows with its value, from MinLength
	/// percent of the cell width at the lower threshold to MaxLength percent at the upper one.
	/// Every bar starts at the cell's left edge.
	/// </summary>
	[ComVisible(true)]
	public class DataBar
	{
		private FormatCondition condition;

		internal ConditionalFormattingValue minCfvo;

		internal ConditionalFormattingValue maxCfvo;

		private Color color = Color.FromArgb(99, 142, 198);

		private int minLength = 10;

		private int maxLength = 90;

		internal DataBar(FormatCondition condition)
		{
			this.condition = condition;
			this.minCfvo = new ConditionalFormattingValue(condition, FormatConditionValueType.AutomaticMin, null);
			this.maxCfvo = new ConditionalFormattingValue(condition, FormatConditionValueType.AutomaticMax, null);
		}

		/// <summary>
		/// The lower threshold; by default the lowest number of the areas, or 0 when that is
		/// higher.
		/// </summary>
		public ConditionalFormattingValue MinCfvo
		{
			get
			{
				return this.minCfvo;
			}
		}

		/// <summary>
		/// The upper threshold; by default the highest number of the areas, or 0 when that is
		/// lower.
		/// </summary>
		public ConditionalFormattingValue MaxCfvo
		{
			get
			{
				return this.maxCfvo;
			}
		}

		public Color Color
		{
			get
			{
				return this.color;
			}
			set
			{
				this.color = value;
			}
		}

		/// <summary>
		/// The length of the shortest bar, in percent of the cell width.
		/// </summary>
		public int MinLength
		{
			get
			{
				return this.minLength;
			}
			set
			{
				this.minLength = value;
			}
		}

		/// <summary>
		/// The length of the longest bar, in percent of the cell width.
		/// </summary>
		public int MaxLength
		{
			get
			{
				return this.maxLength;
			}
			set
			{
				this.maxLength = value;
			}
		}

		/// <summary>
		/// The cell's bar, drawn on a transparent image of the cell's size in pixels, in the
		/// options' image format.
		/// </summary>
		public byte[] ToImage(Cell cell, ImageOrPrintOptions imgOpts)
		{
			Cells cells = this.condition.GetWorksheet().Cells;
			int width = Math.Max(1, cells.GetColumnWidthPixel(cell.Column));
			int height = Math.Max(1, cells.GetRowHeightPixel(cell.Row));
			double length = this.GetLength(cell);
			using (Bitmap bitmap = new Bitmap(width, height))
			{
				using (Graphics graphics = Graphics.FromImage(bitmap))
				{
					int barWidth = double.IsNaN(length) ? 0 : (int)Math.Round(width * length);
					if (barWidth > 0 && height > 2)
					{
						using (SolidBrush brush = new SolidBrush(this.color))
						{
							graphics.FillRectangle(brush, 0, 1, barWidth, height - 2);
						}
					}
				}
				MemoryStream stream = new MemoryStream();
				bitmap.Save(stream, imgOpts == null ? System.Drawing.Imaging.ImageFormat.Png : imgOpts.ImageFormat);
				return stream.ToArray();
			}
		}

		/// <summary>
		/// The bar's length as a part of the cell width: MinLength / 100 at or below the lower
		/// threshold, MaxLength / 100 at or above the upper one, and in proportion between. So
		/// with thresholds 0 and 3, the value 2 gives 0.1 + 2 / 3 * 0.8. NaN when the cell holds
		/// no number or a threshold cannot be had.
		/// </summary>
		internal double GetLength(Cell cell)
		{
			double value;
			if (!FormatCondition.TryGetNumber(cell, out value))
			{
				return double.NaN;
			}
			double[] numbers = this.condition.formatConditions.GetNumbers();
			double low = this.minCfvo.Resolve(numbers, cell);
			double high = this.maxCfvo.Resolve(numbers, cell);
			if (double.IsNaN(low) || double.IsNaN(high))
			{
				return double.NaN;
			}
			double part = high > low ? (value - low) / (high - low) : 0;
			part = Math.Max(0, Math.Min(1, part));
			return (this.minLength + (this.maxLength - this.minLength) * part) / 100;
		}
	

		private DataBarBorder barBorder = new DataBarBorder();

		private NegativeBarFormat negativeBarFormat = new NegativeBarFormat();

		private DataBarAxisPosition axisPosition = DataBarAxisPosition.DataBarAxisAutomatic;

		private Color axisColor = Color.Black;

		public DataBarBorder BarBorder
		{
			get
			{
				return this.barBorder;
			}
		}

		public NegativeBarFormat NegativeBarFormat
		{
			get
			{
				return this.negativeBarFormat;
			}
		}

		public DataBarAxisPosition AxisPosition
		{
			get
			{
				return this.axisPosition;
			}
			set
			{
				this.axisPosition = value;
			}
		}

		public Color AxisColor
		{
			get
			{
				return this.axisColor;
			}
			set
			{
				this.axisColor = value;
			}
		}

		/// <summary>
		/// The axis colour as the file writes it.
		/// </summary>
		internal InternalColor GetAxisInternalColor()
		{
			return DataBar.ToInternalColor(this.axisColor);
		}

		/// <summary>
		/// The bar colour as the file writes it.
		/// </summary>
		internal InternalColor GetInternalColor()
		{
			return DataBar.ToInternalColor(this.color);
		}

		internal static InternalColor ToInternalColor(Color color)
		{
			InternalColor result = new InternalColor(false);
			result.SetColor(ColorType.RGB, color.ToArgb());
			return result;
		}
	}
}

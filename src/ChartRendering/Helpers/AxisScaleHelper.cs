using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
using App.Rendering;
using CellsHelper = Aspose.Cells.CellsHelper;
using ChartRendering.Model;

namespace ChartRendering.Helpers
{
	/// <summary>
	/// Date arithmetic of date (time-scale) axes, whose values are serial day numbers, and the
	/// spans of multi-level category labels.
	/// </summary>
	internal class AxisScaleHelper
	{
		private AxisScaleHelper()
		{
		}

		/// <summary>
		/// The number of whole base units from minDate to maxDate: days, calendar months or
		/// calendar years. 31 Jan to 1 Mar counts 2 months.
		/// </summary>
		internal static int CountBaseUnits(ScaleUnit unit, int maxDate, int minDate, bool date1904)
		{
			if (unit == ScaleUnit.Days)
			{
				return maxDate - minDate;
			}
			DateTime max = CellsHelper.GetDateTimeFromDouble((double)maxDate, date1904);
			DateTime min = CellsHelper.GetDateTimeFromDouble((double)minDate, date1904);
			if (unit == ScaleUnit.Months)
			{
				return (max.Year * 12 + max.Month) - (min.Year * 12 + min.Month);
			}
			return max.Year - min.Year;
		}

		/// <summary>
		/// The date one step of the major unit after date, brought back to the start of its base
		/// unit: 15 Jan plus 1 month on a month axis gives 1 Feb.
		/// </summary>
		internal static int NextMajorDate(ScaleUnit baseUnit, ScaleUnit majorUnitScale, int majorUnit, int date, bool date1904)
		{
			DateTime value = CellsHelper.GetDateTimeFromDouble((double)date, date1904);
			switch (majorUnitScale)
			{
				case ScaleUnit.Months:
					value = value.AddMonths(majorUnit);
					break;
				case ScaleUnit.Years:
					value = value.AddYears(majorUnit);
					break;
				default:
					value = value.AddDays((double)majorUnit);
					break;
			}
			return StartOfBaseUnit(baseUnit, (int)CellsHelper.GetDoubleFromDateTime(value, date1904), date1904);
		}

		/// <summary>
		/// The first day of the base unit a date falls in: the day itself, the 1st of its month
		/// or 1 January of its year.
		/// </summary>
		internal static int StartOfBaseUnit(ScaleUnit baseUnit, int date, bool date1904)
		{
			if (baseUnit == ScaleUnit.Days)
			{
				return date;
			}
			DateTime value = CellsHelper.GetDateTimeFromDouble((double)date, date1904);
			value = baseUnit == ScaleUnit.Months ? new DateTime(value.Year, value.Month, 1) : new DateTime(value.Year, 1, 1);
			return (int)CellsHelper.GetDoubleFromDateTime(value, date1904);
		}

		/// <summary>
		/// How many categories of the lowest level a multi-level label spans.
		/// </summary>
		internal static int CountLowestCategories(DataPoint point)
		{
			IDataPointList children = point.GetChildren();
			if (children == null || children.Count == 0)
			{
				return 1;
			}
			int span = 0;
			for (int i = 0; i < children.Count; i++)
			{
				DataPoint child = children[i] as DataPoint;
				span += child == null ? 1 : CountLowestCategories(child);
			}
			return span;
		}

		/// <summary>
		/// Draws a category label of a data table in its box, turned by rotation degrees about
		/// the box's centre; a quarter turn lays the text along the box's height.
		/// </summary>
		internal static void DrawCategoryLabel(IGraphicsContext graphics, Rectangle bounds, string text, int rotation, Font font, Color color, TextPlacement horizontalAlignment, TextPlacement verticalAlignment)
		{
			using (StringFormat format = new StringFormat())
			{
				format.Alignment = TextMetrics.ToStringAlignment(horizontalAlignment);
				format.LineAlignment = TextMetrics.ToStringAlignment(verticalAlignment);
				using (Brush brush = new SolidBrush(color))
				{
					if (rotation == 0)
					{
						graphics.DrawFormattedStringInt(text, font, brush, bounds, format);
						return;
					}
					GraphicsState state = graphics.Save();
					graphics.TranslateTransform((float)bounds.X + (float)bounds.Width / 2f, (float)bounds.Y + (float)bounds.Height / 2f);
					graphics.RotateTransform((float)(-rotation));
					RectangleF box = Math.Abs(rotation) == 90 ? new RectangleF((float)(-bounds.Height) / 2f, (float)(-bounds.Width) / 2f, (float)bounds.Height, (float)bounds.Width) : new RectangleF((float)(-bounds.Width) / 2f, (float)(-bounds.Height) / 2f, (float)bounds.Width, (float)bounds.Height);
					graphics.DrawFormattedString(text, font, brush, box, format);
					graphics.Restore(state);
				}
			}
		}

		/// <summary>
		/// Refreshes a value axis after its scale changed: its ticks become the values from the
		/// maximum down to the minimum in major units, each rounded to the unit's decimals. The
		/// series and flag the bubble layout passes do not change the ticks.
		/// </summary>
		internal static void RefreshValueAxis(IGraphicsContext graphics, ChartAxis axis, ChartSeries series, bool flag)
		{
			RebuildTicks(axis);
		}

		/// <summary>
		/// Refreshes the x axis of a bubble or scatter chart after its scale changed, as
		/// RefreshValueAxis does for the value axis.
		/// </summary>
		internal static void RefreshXAxis(IGraphicsContext graphics, ChartAxis axis, Rectangle plotArea, int pointCount, bool flag, ChartSeries series)
		{
			RebuildTicks(axis);
		}

		private static void RebuildTicks(ChartAxis axis)
		{
			if (!(axis.MajorUnit > 0.0) || axis.MaxValue < axis.MinValue)
			{
				return;
			}
			int digits = MathHelper.CountDecimals(axis.MajorUnit);
			axis.LabelValues.Clear();
			for (double tick = axis.MaxValue; tick >= axis.MinValue - axis.MajorUnit * 1E-09; tick = MathHelper.Subtract(tick, axis.MajorUnit))
			{
				axis.LabelValues.Add(MathHelper.RoundToDigits(tick, digits));
			}
		}
	}
}

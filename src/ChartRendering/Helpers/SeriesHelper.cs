using System;
using System.Collections;
using Aspose.Cells;
using Aspose.Cells.Render;
using ChartRendering.Model;

namespace ChartRendering.Helpers
{
	/// <summary>
	/// Chart type tests and the reading of category values as numbers or dates.
	/// </summary>
	internal class SeriesHelper
	{
		private SeriesHelper()
		{
		}

		/// <summary>
		/// True for the horizontal bar types, whose values run along the x axis.
		/// </summary>
		internal static bool IsBarType(ChartTypeChart type)
		{
			switch (type)
			{
				case ChartTypeChart.Bar:
				case ChartTypeChart.BarStacked:
				case ChartTypeChart.Bar100PercentStacked:
				case ChartTypeChart.Bar3DClustered:
				case ChartTypeChart.Bar3DStacked:
				case ChartTypeChart.Bar3D100PercentStacked:
				case ChartTypeChart.ConicalBar:
				case ChartTypeChart.ConicalBarStacked:
				case ChartTypeChart.ConicalBar100PercentStacked:
				case ChartTypeChart.CylindricalBar:
				case ChartTypeChart.CylindricalBarStacked:
				case ChartTypeChart.CylindricalBar100PercentStacked:
				case ChartTypeChart.PyramidBar:
				case ChartTypeChart.PyramidBarStacked:
				case ChartTypeChart.PyramidBar100PercentStacked:
					return true;
			}
			return false;
		}

		/// <summary>
		/// True when every category value of the axis can be read as a number or a date, so
		/// categories can be compared with the axis limits.
		/// </summary>
		internal static bool HasNumericCategories(ChartAxis axis)
		{
			foreach (object value in axis.LabelValues)
			{
				if (!IsNumeric(value))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// A category value as a number: dates as serial days, TRUE as 1, a text that holds a
		/// number as that number, anything else as 0.
		/// </summary>
		internal static double ToNumber(object value, bool date1904)
		{
			if (value is DateTime)
			{
				return CellsHelper.GetDoubleFromDateTime((DateTime)value, date1904);
			}
			if (value is bool)
			{
				return (bool)value ? 1.0 : 0.0;
			}
			if (value is string)
			{
				double parsed;
				return double.TryParse((string)value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out parsed) ? parsed : 0.0;
			}
			if (IsNumeric(value))
			{
				return Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
			}
			return 0.0;
		}

		/// <summary>
		/// The categories of a date axis as whole serial days, in category order.
		/// </summary>
		internal static ArrayList GetCategoryDates(ArrayList categories, bool date1904)
		{
			ArrayList dates = new ArrayList(categories.Count);
			foreach (object category in categories)
			{
				object value = category is IDataPoint ? ((IDataPoint)category).GetValue() : category;
				dates.Add((int)Math.Floor(ToNumber(value, date1904)));
			}
			return dates;
		}

		/// <summary>
		/// Where stacked 3-D bars stand: 1 on the axis minimum when the whole scale lies above
		/// zero, 2 on the maximum when it lies below zero, 0 on zero otherwise.
		/// </summary>
		internal static int GetStackedBarBase(IList seriesList, ChartAxis valueAxis)
		{
			if (valueAxis.MinValue > 0.0)
			{
				return 1;
			}
			if (valueAxis.MaxValue < 0.0)
			{
				return 2;
			}
			return 0;
		}

		private static bool IsNumeric(object value)
		{
			return value is double || value is int || value is float || value is long || value is short || value is byte || value is decimal || value is DateTime;
		}
	}
}

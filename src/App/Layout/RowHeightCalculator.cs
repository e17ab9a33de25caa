/*
 * Turns raw row heights from a row mapper into pixels, points and inches through an
 * IRowHeightUnits converter. UnitConverter divides by 20 for points and by 1440 for inches, so raw
 * heights are treated as twips. Pixel conversion multiplies by a scale factor that SetScale can
 * change later.
 */
namespace App.Layout
{
	internal class UnitConverter : IRowHeightUnits
	{
		private double scaleFactor;

		public void SetScale(double factor)
		{
			scaleFactor = factor;
		}

		public UnitConverter(double factor)
		{
			scaleFactor = factor;
		}

		public int ToTwips(int value)
		{
			return value;
		}

		public int ToUnits(int value)
		{
			// The result is truncated toward zero, so with a scale of 1.5, 31 becomes 20 and not
			// 20.67.
			return (int)((double)value / scaleFactor);
		}

		public double ToPoints(int value)
		{
			return (double)value / 20.0;
		}

		public double ToInches(int value)
		{
			return (double)value / 1440.0;
		}

		public int ToPixels(int value)
		{
			return (int)((double)value * scaleFactor);
		}
	}
	internal class RowHeightCalculator : IRowHeightProvider
	{
		private readonly IRowHeightUnits units;

		private readonly IRowMapper rowMapper;

		public int GetRowHeightPixel(int row)
		{
			return units.ToPixels(rowMapper.GetRowHeight(row));
		}

		public double GetRowHeightUnits(int row)
		{
			return units.ToPoints(rowMapper.GetRowHeight(row));
		}

		public double GetRowHeightInch(int row)
		{
			return units.ToInches(rowMapper.GetRowHeight(row));
		}

		public int GetRowHeightPixel(int row, int column)
		{
			return units.ToPixels(rowMapper.GetRowHeight(row, column));
		}

		public double GetRangeHeightUnits(int row, int column)
		{
			return units.ToPoints(rowMapper.GetRowHeight(row, column));
		}

		public void ApplyRowHeights(int[] bounds)
		{
			// Only entries 1 and 2 go to units for the mapper and come back as pixels. Because of
			// truncation the round trip can shrink them: at scale 1.5, 31 becomes 20 and then 30.
			bounds[1] = units.ToUnits(bounds[1]);
			bounds[2] = units.ToUnits(bounds[2]);
			rowMapper.AdjustRowBounds(bounds);
			bounds[1] = units.ToPixels(bounds[1]);
			bounds[2] = units.ToPixels(bounds[2]);
		}

		internal RowHeightCalculator(IRowHeightUnits unitConverter, IRowMapper mapper)
		{
			units = unitConverter;
			rowMapper = mapper;
		}
	}
}

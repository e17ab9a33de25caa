/*
 * Multiplies by the factor in decimal and truncates, so 8.43 with factor 100 gives exactly 843.
 */
namespace App.Layout
{
	internal class HundredthsUnitConverter : IUnitConverter
	{
		private readonly double factor;

		public HundredthsUnitConverter(double factor)
		{
			this.factor = factor;
		}

		public int ToRowIndex(double width)
		{
			return (int)((decimal)width * (decimal)factor);
		}
	}
}

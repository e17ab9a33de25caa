using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// An above or below average rule: whether equal values match and how many standard
	/// deviations away the bound lies.
	/// </summary>
	[ComVisible(true)]
	public class AboveAverage
	{
		private bool isAboveAverage = true;

		private bool isEqualAverage;

		private int stdDev;

		internal AboveAverage()
		{
		}

		public bool IsAboveAverage
		{
			get
			{
				return this.isAboveAverage;
			}
			set
			{
				this.isAboveAverage = value;
			}
		}

		public bool IsEqualAverage
		{
			get
			{
				return this.isEqualAverage;
			}
			set
			{
				this.isEqualAverage = value;
			}
		}

		public int StdDev
		{
			get
			{
				return this.stdDev;
			}
			set
			{
				this.stdDev = value;
			}
		}
	}
}

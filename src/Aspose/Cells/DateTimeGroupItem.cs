using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// A date a column keeps, matched down to its grouping type.
	/// </summary>
	[ComVisible(true)]
	public class DateTimeGroupItem
	{
		private DateTimeGroupingType type;

		private int year;

		private int month;

		private int day;

		private int hour;

		private int minute;

		private int second;

		internal DateTimeGroupItem(DateTimeGroupingType type, int year, int month, int day, int hour, int minute, int second)
		{
			this.type = type;
			this.year = year;
			this.month = month;
			this.day = day;
			this.hour = hour;
			this.minute = minute;
			this.second = second;
		}

		public DateTimeGroupingType DateTimeGroupingType
		{
			get
			{
				return this.type;
			}
		}

		public int Year
		{
			get
			{
				return this.year;
			}
		}

		public int Month
		{
			get
			{
				return this.month;
			}
		}

		public int Day
		{
			get
			{
				return this.day;
			}
		}

		public int Hour
		{
			get
			{
				return this.hour;
			}
		}

		public int Minute
		{
			get
			{
				return this.minute;
			}
		}

		public int Second
		{
			get
			{
				return this.second;
			}
		}
	}
}

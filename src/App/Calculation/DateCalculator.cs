/*
 * Converts worksheet serial numbers to DateTime through CellsHelper, honouring the 1904 flag, and
 * uses them to count days on a 360-day year or to average the lengths of calendar years; a
 * separate helper finds month-end dates from a DateTime.
 */
using System;
using Aspose.Cells;
namespace App.Calculation
{
	internal class DateCalculator
	{
		/// <summary>
		/// Starts from the first of the next month, moves by months and steps back one day, so
		/// mid-January with months = 1 gives the last day of February.
		/// </summary>
		public static DateTime GetEndOfMonth(DateTime date, int months)
		{
			DateTime firstOfNextMonth;
			if (date.Month != 12)
			{
				firstOfNextMonth = new DateTime(date.Year, date.Month + 1, 1);
			}
			else
			{
				firstOfNextMonth = new DateTime(date.Year + 1, 1, 1);
			}
			return firstOfNextMonth.AddMonths(months).AddDays(-1.0);
		}
		internal static double GetDays360(double startSerial, double endSerial, bool european, bool date1904)
		{
			double days = 0.0;
			// A start serial of exactly 60 is moved one serial forward, and one day is added to
			// the count to make up for the move.
			if (startSerial == 60.0)
			{
				startSerial += 1.0;
				days += 1.0;
			}
			DateTime startDate = CellsHelper.GetDateTimeFromDouble(startSerial, date1904);
			DateTime endDate = CellsHelper.GetDateTimeFromDouble(endSerial, date1904);
			bool endIsLeapDay = false;
			if (endDate.Day == 29 && endDate.Month == 2 && DateTime.IsLeapYear(endDate.Year))
			{
				endIsLeapDay = true;
			}
			int yearDifference = endDate.Year - startDate.Year;
			// Moving the end into the start year lets month and day be compared; AddYears turns 29
			// February into the 28th in a common year, and endIsLeapDay adds that day back.
			endDate = endDate.AddYears(startDate.Year - endDate.Year);
			if (endDate < startDate)
			{
				endDate = endDate.AddYears(1);
				days += 360 * (yearDifference - 1);
				if (endIsLeapDay)
				{
					days += 1.0;
				}
			}
			else
			{
				days += 360 * yearDifference;
				if (endIsLeapDay && !DateTime.IsLeapYear(endDate.Year))
				{
					days += 1.0;
				}
			}
			// US method: a start on the last day of February counts as the 30th.
			int startDay = !european && startDate.Month == 2 && startDate.AddDays(1).Month == 3 && startDate.Year != 1900 ? 30 : startDate.Day;
			if (endDate.Year > startDate.Year)
			{
				days += (endDate.Month - 1) * 30;
				days += endDate.Day;
				if (endDate.Day == 31)
				{
					if (!european)
					{
						if (startDay >= 30)
						{
							days -= 1.0;
						}
					}
					else
					{
						days -= 1.0;
					}
				}
				// Adds the days left in the start year: start 15 November and end 10 February of
				// the next year give 40 + (13 - 11) * 30 - 15 = 85.
				days += (13 - startDate.Month) * 30 - startDay;
				if (startDate.Day == 31)
				{
					days += 1.0;
				}
			}
			else
			{
				days += (endDate.Month - startDate.Month) * 30 + endDate.Day - startDay;
				if (startDate.Day == 31)
				{
					days += 1.0;
				}
				if (endDate.Day == 31)
				{
					if (!european)
					{
						if (startDay >= 30)
						{
							days -= 1.0;
						}
					}
					else
					{
						days -= 1.0;
					}
				}
			}
			return days;
		}
		/// <summary>
		/// One common year gives 365 / 1; a common year plus a leap year gives 731 / 2 = 365.5.
		/// </summary>
		internal static double GetAverageYearDays(double startSerial, double endSerial, bool date1904)
		{
			DateTime startDate = CellsHelper.GetDateTimeFromDouble(startSerial, date1904);
			DateTime endDate = CellsHelper.GetDateTimeFromDouble(endSerial, date1904);
			int startYear = startDate.Year;
			int endYear = endDate.Year;
			int yearCount = endYear - startYear + 1;
			startDate = new DateTime(startYear, 1, 1);
			endDate = new DateTime(endYear + 1, 1, 1);
			TimeSpan timeSpan = endDate - startDate;
			int totalDays = (int)timeSpan.TotalDays;
			return (double)totalDays / (double)yearCount;
		}
	}
}

using System;
using Aspose.Cells;

namespace App.Calculation
{
	/// <summary>
	/// The date worksheet functions: DATE, DATEDIF, DAYS, the parts of a date serial, WEEKDAY,
	/// WEEKNUM, WORKDAY and NETWORKDAYS (with their INTL weekends). Serials follow the workbook's
	/// 1900 or 1904 date system.
	/// </summary>
	internal class DateFunctions
	{
		/// <summary>
		/// DATE of year, month and day as a serial: years below 1900 count from 1900, months and
		/// days beyond their range roll over; #NUM! outside the date system.
		/// </summary>
		internal static object Date(object[] arguments, Workbook workbook)
		{
			double[] parts = new double[3];
			for (int i = 0; i < 3; i++)
			{
				object number = ValueConverter.ToNumber(arguments[i], workbook.Settings);
				if (number is ErrorType)
				{
					return number;
				}
				parts[i] = number == null ? 0.0 : Math.Floor((double)number);
			}
			double year = parts[0];
			if (year >= 0.0 && year < 1900.0)
			{
				year += 1900.0;
			}
			if (year < 1900.0 || year > 9999.0)
			{
				return ErrorType.Number;
			}
			bool date1904 = workbook.Settings.Date1904;
			DateTime date;
			try
			{
				date = new DateTime((int)year, 1, 1).AddMonths((int)parts[1] - 1).AddDays(parts[2] - 1.0);
			}
			catch (ArgumentOutOfRangeException)
			{
				return ErrorType.Number;
			}
			double serial = CellsHelper.GetDoubleFromDateTime(date, date1904);
			if (serial < 0.0 || date.Year > 9999)
			{
				return ErrorType.Number;
			}
			return serial;
		}

		/// <summary>
		/// DATE over arrays of years, months and days, entry by entry in the shape of the years;
		/// an entry the other arrays lack is #N/A.
		/// </summary>
		internal static object DateOfArrays(object[] arguments, Workbook workbook)
		{
			object[][] years = (object[][])arguments[0];
			object[][] months = (object[][])arguments[1];
			object[][] days = (object[][])arguments[2];
			object[][] result = new object[years.Length][];
			for (int i = 0; i < years.Length; i++)
			{
				result[i] = new object[years[i] == null ? 0 : years[i].Length];
				for (int j = 0; j < result[i].Length; j++)
				{
					if (i >= months.Length || i >= days.Length || months[i] == null || days[i] == null || j >= months[i].Length || j >= days[i].Length)
					{
						result[i][j] = ErrorType.NA;
						continue;
					}
					object value = Date(new object[] { years[i][j], months[i][j], days[i][j] }, workbook);
					result[i][j] = value;
				}
			}
			return result;
		}

		/// <summary>
		/// DATEDIF: whole years ("Y"), months ("M") or days ("D") between two serials, or days
		/// ignoring months and years ("MD"), months ignoring years ("YM"), days ignoring years
		/// ("YD"); #NUM! for a start after the end or an unknown unit.
		/// </summary>
		internal static object DateDif(double startSerial, double endSerial, string unit, bool date1904)
		{
			if (startSerial > endSerial || startSerial < 0.0)
			{
				return ErrorType.Number;
			}
			DateTime start = CellsHelper.GetDateTimeFromDouble(Math.Floor(startSerial), date1904);
			DateTime end = CellsHelper.GetDateTimeFromDouble(Math.Floor(endSerial), date1904);
			int months = (end.Year - start.Year) * 12 + end.Month - start.Month;
			if (end.Day < start.Day)
			{
				months--;
			}
			switch (unit.ToUpperInvariant())
			{
			case "Y":
				return (double)(months / 12);
			case "M":
				return (double)months;
			case "D":
				return Math.Floor(endSerial) - Math.Floor(startSerial);
			case "YM":
				return (double)(months % 12);
			case "MD":
			{
				if (end.Day >= start.Day)
				{
					return (double)(end.Day - start.Day);
				}
				DateTime previous = end.AddMonths(-1);
				return (double)(DateTime.DaysInMonth(previous.Year, previous.Month) - start.Day + end.Day);
			}
			case "YD":
			{
				DateTime shifted = AddYearsClamped(start, end.Year - start.Year);
				if (shifted > end)
				{
					shifted = AddYearsClamped(start, end.Year - start.Year - 1);
				}
				return (end - shifted).TotalDays;
			}
			}
			return ErrorType.Number;
		}

		/// <summary>
		/// DAYS: the whole days from the start serial to the end serial.
		/// </summary>
		internal static object Days(double endSerial, double startSerial)
		{
			return Math.Floor(endSerial) - Math.Floor(startSerial);
		}

		/// <summary>
		/// A part of a date serial: 0 day, 1 month, 2 year, 3 second, 4 minute, 5 hour. Text must
		/// read as a date; a negative serial gives #NUM!.
		/// </summary>
		internal static object GetDatePart(int unit, object value, WorkbookSettings settings)
		{
			object number = ValueConverter.ToDateSerial(value, settings);
			if (number is ErrorType)
			{
				return number;
			}
			double serial = (double)number;
			if (serial < 0.0)
			{
				return ErrorType.Number;
			}
			if (unit >= 3)
			{
				double seconds = Math.Round((serial - Math.Floor(serial)) * 86400.0);
				switch (unit)
				{
				case 3:
					return seconds % 60.0;
				case 4:
					return Math.Floor(seconds / 60.0) % 60.0;
				default:
					return Math.Floor(seconds / 3600.0) % 24.0;
				}
			}
			if (!settings.Date1904 && Math.Floor(serial) == 60.0)
			{
				return unit == 0 ? 29.0 : (unit == 1 ? 2.0 : 1900.0);
			}
			if (!settings.Date1904 && Math.Floor(serial) == 0.0)
			{
				return unit == 0 ? 0.0 : (unit == 1 ? 1.0 : 1900.0);
			}
			DateTime date = CellsHelper.GetDateTimeFromDouble(Math.Floor(serial), settings.Date1904);
			switch (unit)
			{
			case 0:
				return (double)date.Day;
			case 1:
				return (double)date.Month;
			default:
				return (double)date.Year;
			}
		}

		/// <summary>
		/// WEEKDAY: 1 numbers Sunday..Saturday 1..7, 2 Monday..Sunday 1..7, 3 Monday..Sunday 0..6,
		/// 11..17 start the week (1) on Monday..Sunday; any other type gives #NUM!.
		/// </summary>
		internal static object GetWeekday(int returnType, DateTime date)
		{
			int day = (int)date.DayOfWeek;
			switch (returnType)
			{
			case 1:
				return (double)(day + 1);
			case 2:
				return (double)((day + 6) % 7 + 1);
			case 3:
				return (double)((day + 6) % 7);
			}
			if (returnType >= 11 && returnType <= 17)
			{
				int first = (returnType - 10) % 7;
				return (double)((day - first + 7) % 7 + 1);
			}
			return ErrorType.Number;
		}

		/// <summary>
		/// WEEKNUM: the week of the year, weeks starting Sunday (1, 17), Monday (2, 11) or
		/// Tuesday..Saturday (12..16); 21 gives the ISO week. Other types give #NUM!.
		/// </summary>
		internal static object GetWeekNumber(DateTime date, int returnType)
		{
			if (returnType == 21)
			{
				DateTime thursday = date.AddDays(3 - ((int)date.DayOfWeek + 6) % 7);
				return (double)((thursday.DayOfYear - 1) / 7 + 1);
			}
			int first;
			if (returnType == 1 || returnType == 17)
			{
				first = 0;
			}
			else if (returnType == 2 || returnType == 11)
			{
				first = 1;
			}
			else if (returnType >= 12 && returnType <= 16)
			{
				first = returnType - 10;
			}
			else
			{
				return ErrorType.Number;
			}
			DateTime january = new DateTime(date.Year, 1, 1);
			int offset = ((int)january.DayOfWeek - first + 7) % 7;
			return (double)((date.DayOfYear - 1 + offset) / 7 + 1);
		}

		/// <summary>
		/// WORKDAY: the date that many working days (Monday..Friday, not a holiday) away.
		/// </summary>
		internal static object Workday(DateTime start, int days, DateTime[] holidays)
		{
			return WorkdayIntl(start, days, 1, holidays);
		}

		/// <summary>
		/// WORKDAY.INTL with a weekend code (1..7, 11..17) or a seven-character 0/1 mask from
		/// Monday.
		/// </summary>
		internal static object WorkdayIntl(DateTime start, int days, object weekend, DateTime[] holidays)
		{
			object mask = WeekendMask(weekend);
			if (mask is ErrorType)
			{
				return mask;
			}
			bool[] weekendDays = (bool[])mask;
			int step = days < 0 ? -1 : 1;
			DateTime date = start.Date;
			int remaining = Math.Abs(days);
			while (remaining > 0)
			{
				date = date.AddDays(step);
				if (IsWorkday(date, weekendDays, holidays))
				{
					remaining--;
				}
			}
			return date;
		}

		/// <summary>
		/// NETWORKDAYS: the working days from start to end, both counted; negative when the end
		/// comes first.
		/// </summary>
		internal static object NetworkDays(DateTime start, DateTime end, DateTime[] holidays, bool date1904)
		{
			return NetworkDaysIntl(start, end, 1, holidays, date1904);
		}

		internal static object NetworkDaysIntl(DateTime start, DateTime end, object weekend, DateTime[] holidays, bool date1904)
		{
			object mask = WeekendMask(weekend);
			if (mask is ErrorType)
			{
				return mask;
			}
			bool[] weekendDays = (bool[])mask;
			int sign = 1;
			DateTime from = start.Date;
			DateTime to = end.Date;
			if (from > to)
			{
				sign = -1;
				DateTime swap = from;
				from = to;
				to = swap;
			}
			double count = 0.0;
			for (DateTime date = from; date <= to; date = date.AddDays(1.0))
			{
				if (IsWorkday(date, weekendDays, holidays))
				{
					count++;
				}
			}
			return sign * count;
		}

		/// <summary>
		/// The weekend days indexed by DayOfWeek; #NUM! for an unknown code, #VALUE! for a bad
		/// mask.
		/// </summary>
		private static object WeekendMask(object weekend)
		{
			bool[] days = new bool[7];
			if (weekend is string)
			{
				string text = (string)weekend;
				if (text.Length != 7 || text == "1111111")
				{
					return ErrorType.Value;
				}
				for (int i = 0; i < 7; i++)
				{
					if (text[i] != '0' && text[i] != '1')
					{
						return ErrorType.Value;
					}
					days[(i + 1) % 7] = text[i] == '1';
				}
				return days;
			}
			int code = Convert.ToInt32(weekend);
			if (code >= 1 && code <= 7)
			{
				days[(code + 5) % 7] = true;
				days[(code + 6) % 7] = true;
				return days;
			}
			if (code >= 11 && code <= 17)
			{
				days[(code - 11) % 7] = true;
				return days;
			}
			return ErrorType.Number;
		}

		private static bool IsWorkday(DateTime date, bool[] weekendDays, DateTime[] holidays)
		{
			if (weekendDays[(int)date.DayOfWeek])
			{
				return false;
			}
			if (holidays != null)
			{
				foreach (DateTime holiday in holidays)
				{
					if (holiday.Date == date)
					{
						return false;
					}
				}
			}
			return true;
		}

		private static DateTime AddYearsClamped(DateTime date, int years)
		{
			int year = date.Year + years;
			int day = Math.Min(date.Day, DateTime.DaysInMonth(year, date.Month));
			return new DateTime(year, date.Month, day);
		}
	}
}

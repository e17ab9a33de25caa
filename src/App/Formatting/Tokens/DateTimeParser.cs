using System;
using System.Collections;
using System.Globalization;
using App.Formatting;

namespace App.Formatting.Tokens
{
	/// <summary>
	/// Reads a date, a time or both: ISO dates, the culture's day, month and year order with '/',
	/// '-' or its own separator, month names, and 24- or 12-hour times. A time alone becomes a
	/// time on day 0 of the date system.
	/// </summary>
	internal class DateTimeParser
	{
		private readonly CultureInfo culture;

		private readonly bool date1904;

		private readonly string[] datePatterns;

		private readonly string[] timePatterns = new string[]
		{
			"H:mm", "H:mm:ss", "h:mm tt", "h:mm:ss tt", "h tt", "H:mm:ss.FFF"
		};

		private ParsedNumber result;

		internal DateTimeParser(CultureFormatSettings settings, CultureInfo culture, bool date1904)
		{
			this.culture = culture;
			this.date1904 = date1904;
			string[] numeric;
			switch (settings.DateOrder())
			{
				case DateElementOrder.DayMonth:
				case DateElementOrder.DayYear:
					numeric = new string[] { "d/M/yyyy", "d/M/yy", "d/M" };
					break;
				case DateElementOrder.YearMonth:
				case DateElementOrder.YearDay:
					numeric = new string[] { "yyyy/M/d", "yy/M/d" };
					break;
				default:
					numeric = new string[] { "M/d/yyyy", "M/d/yy", "M/d" };
					break;
			}
			ArrayList dates = new ArrayList();
			string[] separators = new string[] { "/", "-", settings.DateSeparator().ToString() };
			foreach (string separator in separators)
			{
				foreach (string pattern in numeric)
				{
					// The pattern's '/' would stand for the culture's separator, so each one is
					// written as the literal separator being tried.
					dates.Add(pattern.Replace("/", "'" + separator + "'"));
				}
				dates.Add("yyyy'" + separator + "'M'" + separator + "'d");
			}
			dates.AddRange(new string[] { "d-MMM-yyyy", "d-MMM-yy", "d-MMM", "MMM-yy", "MMM-yyyy", "d MMM yyyy", "d MMMM yyyy", "MMM d, yyyy", "MMMM d, yyyy" });
			ArrayList all = new ArrayList(dates);
			foreach (string date in dates)
			{
				foreach (string time in this.timePatterns)
				{
					all.Add(date + " " + time);
				}
			}
			this.datePatterns = (string[])all.ToArray(typeof(string));
		}

		/// <summary>
		/// The date as a DateTime, or null when text is no date or time.
		/// </summary>
		internal object ParseObject(string text)
		{
			this.result = null;
			if (text == null)
			{
				return null;
			}
			string s = text.Trim();
			DateTime value;
			// A time implies "h:mm" (20) or "h:mm:ss" (21), a date the short date (14) and both
			// together 22.
			int formatIndex;
			if (DateTime.TryParseExact(s, this.timePatterns, this.culture, DateTimeStyles.None, out value))
			{
				formatIndex = value.Second == 0 ? 20 : 21;
				value = Aspose.Cells.CellsHelper.GetDateTimeFromDouble(value.TimeOfDay.TotalDays, this.date1904);
			}
			else if (DateTime.TryParseExact(s, this.datePatterns, this.culture, DateTimeStyles.AllowInnerWhite, out value))
			{
				formatIndex = value.TimeOfDay.Ticks == 0 ? 14 : 22;
			}
			else
			{
				return null;
			}
			this.result = new ParsedNumber(value, Aspose.Cells.CellValueType.IsDateTime, formatIndex);
			return value;
		}

		internal ParsedNumber GetResult()
		{
			return this.result;
		}
	}
}

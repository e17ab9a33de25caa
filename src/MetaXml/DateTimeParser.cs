using System;
using System.Globalization;
using System.Xml;

namespace MetaXml
{
	/// <summary>
	/// Parses the date and time values of OpenDocument files.
	/// </summary>
	internal class DateTimeParser
	{
		private static readonly string[] DateFormats = new string[]
		{
			"yyyy-MM-dd",
			"yyyy-MM-dd'T'HH:mm",
			"yyyy-MM-dd'T'HH:mm:ss",
			"yyyy-MM-dd'T'HH:mm:ss.FFFFFFF"
		};

		/// <summary>
		/// A date, or a date and time without zone, e.g. 2020-01-31T09:05:00; a trailing Z is
		/// ignored, and fractions of a second beyond seven digits (LibreOffice writes nine). Other
		/// text throws FormatException.
		/// </summary>
		internal static DateTime ParseDateTime(string text)
		{
			text = text.Trim();
			if (text.EndsWith("Z"))
			{
				text = text.Substring(0, text.Length - 1);
			}
			int dot = text.IndexOf('.');
			if (dot != -1 && text.Length > dot + 8)
			{
				text = text.Substring(0, dot + 8);
			}
			return DateTime.ParseExact(text, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None);
		}

		/// <summary>
		/// A duration such as PT12H30M00S, as a number of days: 0.5208333 for that one.
		/// </summary>
		internal static double ParseTime(string text)
		{
			return XmlConvert.ToTimeSpan(text.Trim()).TotalDays;
		}
	}
}

namespace App.Formatting
{
	/// <summary>
	/// Which two elements lead a culture's short date pattern, in that order.
	/// </summary>
	internal enum DateElementOrder
	{
		MonthDay,
		DayMonth,
		YearMonth,
		YearDay,
		MonthYear,
		DayYear
	}
}

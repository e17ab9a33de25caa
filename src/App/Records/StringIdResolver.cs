using System.Globalization;

namespace App.Records
{
	internal class StringIdResolver
	{
		/// <summary>
		/// A number written in invariant form, e.g. 3.5 or 1E-3.
		/// </summary>
		internal static double ParseDouble(string text)
		{
			return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
		}
	}
}

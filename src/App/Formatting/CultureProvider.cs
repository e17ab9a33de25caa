using System;
using System.Globalization;

namespace App.Formatting
{
	/// <summary>
	/// Cultures by locale id, for the "[$-xxx]" brackets of format codes.
	/// </summary>
	internal class CultureProvider
	{
		/// <summary>
		/// An id the system does not know gives the invariant culture.
		/// </summary>
		internal static CultureInfo GetCulture(int id)
		{
			try
			{
				return CultureInfo.GetCultureInfo(id);
			}
			catch (ArgumentException)
			{
				return CultureInfo.InvariantCulture;
			}
		}
	}
}

using System;

namespace App.Helpers
{
	/// <summary>
	/// Argument tests shared by the public collections.
	/// </summary>
	internal class ArgumentChecks
	{
		internal static bool IsNotNullOrEmpty(string value)
		{
			return !string.IsNullOrEmpty(value);
		}

		internal static void EnsureNotNull(object value, string name)
		{
			if (value == null)
			{
				throw new ArgumentNullException(name);
			}
		}
	}
}

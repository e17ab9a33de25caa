using System;

namespace App.Helpers
{
	/// <summary>
	/// Process-wide settings read from environment variables.
	/// </summary>
	internal class SystemSettings
	{
		/// <summary>
		/// The value of the named setting, or null when it is not set.
		/// </summary>
		internal static string GetProperty(string name)
		{
			return Environment.GetEnvironmentVariable(name);
		}
	}
}

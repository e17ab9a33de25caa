using System;

namespace App.Helpers
{
	/// <summary>
	/// Process-wide settings given from outside, read from the environment variable of the same
	/// name; null when it is not set.
	/// </summary>
	internal class SystemSettings
	{
		internal static string GetProperty(string name)
		{
			return Environment.GetEnvironmentVariable(name);
		}
	}
}

using System;
using System.Diagnostics;

namespace App.Helpers
{
	/// <summary>
	/// Reports what the calculation meets but goes on past (a circular reference taken as 0, an
	/// unknown token ...) to the trace listeners, when any listens.
	/// </summary>
	internal class ExceptionHelper
	{
		internal static bool IsLogEnabled()
		{
			return Trace.Listeners.Count > 0;
		}

		internal static void Log(string message)
		{
			if (IsLogEnabled())
			{
				Trace.WriteLine(message, "Cells");
			}
		}

		/// <summary>
		/// The exception's type and message, with those of its inner exceptions.
		/// </summary>
		internal static string Describe(Exception exception)
		{
			string text = exception.GetType().Name + ": " + exception.Message;
			if (exception.InnerException != null)
			{
				text += " <- " + Describe(exception.InnerException);
			}
			return text;
		}
	}
}

/*
 * Holds shared constants for cell formatting, plus two settings read once from system properties
 * when the type is initialized.
 */
using App.Helpers;
using System;

namespace App.Formatting.Tokens {
	internal class WorkbookDefaults {
		internal static readonly char[] MorningMarker = new char[]{
			'上',
			'午'
		};

		internal static readonly char[] AfternoonMarker = new char[]{
			'下',
			'午'
		};

		internal static object TrueValue = true;

		internal static object FalseValue = false;

		internal static object ZeroValue = 0;

		internal static object ZeroDoubleValue = 0.0;

		/// <summary>
		/// Matches the Office Open XML ratio of 914400 EMU per inch over 72 points per inch.
		/// </summary>
		internal static double EmuPerPoint = 12700.0;

		internal static int MillisecondsPerMinute = 60000;

		internal static int ScaleFactor = 100000;

		internal static readonly DateTime LotusLeapYearEpoch = new DateTime(1900, 3, 1);

		internal static readonly DateTime Date1904Epoch = new DateTime(1904, 1, 1);

		internal static readonly DateTime OleEpoch = new DateTime(1899, 12, 30);

		internal static readonly DateTime Date1900Epoch = new DateTime(1899, 12, 31);

		/// <summary>
		/// Only the exact, case-sensitive value MEMORY selects MemoryPreference; a missing property
		/// or any other text gives Normal.
		/// </summary>
		public static readonly Aspose.Cells.MemorySetting PerformanceMemoryMode = ("MEMORY".Equals(SystemSettings.GetProperty("Aspose.Cells.PerformanceType"))) ? Aspose.Cells.MemorySetting.MemoryPreference : Aspose.Cells.MemorySetting.Normal;

		public static readonly bool IsMultiThreadReading = ContainsOption(SystemSettings.GetProperty("Aspose.Cells.Options"), "MultiThreadReading");

		/// <summary>
		/// Commas wrap both strings so only whole items match: "A,MultiThreadReading" yields
		/// ",A,MultiThreadReading," and matches, while "A, MultiThreadReading" with a space does
		/// not; null options give false.
		/// </summary>
		private static bool ContainsOption(string options, string name) {
			if (options == null)
				return false;
			return ("," + options + ",").IndexOf("," + name + ",") > -1;
		}
	}
}

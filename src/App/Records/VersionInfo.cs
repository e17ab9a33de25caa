/*
 * Plain holder of version strings kept as text.
 */
namespace App.Records {
	internal class VersionInfo {
		internal string productCode;

		internal string majorVersion;

		internal string minorVersion;

		internal string buildVersion;

		internal string reserved;

		/// <summary>
		/// With useDefaults false every field stays null; with true it fills product, major, minor
		/// and build and leaves reserved null.
		/// </summary>
		internal VersionInfo(bool useDefaults) {
			if (useDefaults) {
				productCode = "xl";
				majorVersion = "5";
				minorVersion = "5";
				buildVersion = "9302";
			}
		}
	}
}

using Aspose.Cells;

using System;
using System.IO;
using System.Reflection;

namespace Aspose.Cells
{
	/// <summary>Contains method to load license.</summary>
	internal class License
	{
		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="T:Aspose.Cells.License" /> class.
		/// 
		/// </summary>
		public License()
		{
		}

		/// <summary>Add the license.</summary>
		/// <param name="licenseName">License name.</param>
		public void SetLicense(string licenseName)
		{
			if (licenseName == null)
			{
				throw new ArgumentNullException("licenseName");
			}
			App.Formatting.Tokens.LicenseLoader loader = new App.Formatting.Tokens.LicenseLoader();
			// GetCallingAssembly returns the assembly that called SetLicense.
			loader.method_0(licenseName, Assembly.GetCallingAssembly());
		}

		/// <summary>
		/// Add the license.
		/// 
		/// </summary>
		/// <param name="stream">License stream</param>
		public void SetLicense(Stream stream)
		{
			if (stream == null)
			{
				throw new ArgumentNullException("stream");
			}
			App.Formatting.Tokens.LicenseLoader loader = new App.Formatting.Tokens.LicenseLoader();
			loader.method_1(stream);
		}
	}
}

using System;
using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// Represents Excel file format information.
	/// </summary>
	[ComVisible(true)]
	public class FileFormatInfo
	{
		/// <summary>
		/// File Encryption indicator.
		/// </summary>
		internal bool encryptedFlag = false;

		/// <summary>
		/// Set apart from encryptedFlag, so a file can report RMS protection on its own.
		/// </summary>
		internal bool rmsProtectedFlag = false;

		internal Guid formatGuid;

		/// <summary>
		/// Stays Unknown until detection fills it in, and LoadFormat is derived from it on every
		/// read.
		/// </summary>
		internal FileFormatType detectedFormat = FileFormatType.Unknown;

		/// <summary>
		/// Checks if this file encrypted by RMS(Rights Management Services)
		/// </summary>
		public bool IsProtectedByRMS => rmsProtectedFlag;

		/// <summary>
		/// Checks if this file is encrypted.
		/// </summary>
		public bool IsEncrypted => encryptedFlag;

		/// <summary>
		/// Represents the file format type such as xls, html.
		/// </summary>
		public FileFormatType FileFormatType => detectedFormat;

		/// <summary>
		/// Indicates the load file format type.
		/// </summary>
		public LoadFormat LoadFormat => FileFormatUtil.GetLoadFormat(detectedFormat);
	}
}

using System.IO;

namespace App.Records
{
	/// <summary>
	/// Writes the parts of a binary workbook package.
	/// </summary>
	internal class PivotSerializer
	{
		/// <summary>
		/// Writes the whole buffer, whatever its position, as the part partName of the package.
		/// </summary>
		internal static void WritePart(string partName, MemoryStream buffer, BiffStream output)
		{
			using (Stream entry = output.archive.CreateEntry(partName).Open())
			{
				buffer.WriteTo(entry);
			}
		}
	}
}

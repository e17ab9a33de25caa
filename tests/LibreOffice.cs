using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using Xunit;

namespace Cells.Tests
{
	/// <summary>
	/// Has LibreOffice (headless, with a profile of its own in the folder) convert a saved file.
	/// </summary>
	internal static class LibreOffice
	{
		/// <summary>
		/// Converts the file at path into the format given (csv, ods) in the folder; returns the
		/// converted file's path.
		/// </summary>
		internal static string Convert(string path, string folder, string format)
		{
			ProcessStartInfo start = new ProcessStartInfo("libreoffice", "-env:UserInstallation=file://" + folder + "/profile --headless --convert-to " + format + " --outdir " + folder + " " + path);
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			start.RedirectStandardError = true;
			using (Process process = Process.Start(start))
			{
				process.StandardOutput.ReadToEnd();
				process.StandardError.ReadToEnd();
				Assert.True(process.WaitForExit(180000));
			}
			return Path.Combine(folder, Path.GetFileNameWithoutExtension(path) + "." + format);
		}

		/// <summary>
		/// Converts the file at path to xlsx in the folder and returns the text of each part named.
		/// </summary>
		internal static string[] ReadXlsxParts(string path, string folder, params string[] parts)
		{
			using (ZipArchive archive = ZipFile.OpenRead(Convert(path, folder, "xlsx")))
			{
				return Array.ConvertAll(parts, part => new StreamReader(archive.GetEntry(part).Open()).ReadToEnd());
			}
		}

		/// <summary>
		/// Runs the test in a folder of its own, deleted afterwards.
		/// </summary>
		internal static void InTempFolder(Action<string> test)
		{
			string folder = Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				test(folder);
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}
	}
}

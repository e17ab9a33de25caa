using System.IO;
using System.IO.Compression;

namespace App.Records
{
	/// <summary>
	/// The package a binary workbook is written to: a zip archive on the output stream, which
	/// stays open after Close.
	/// </summary>
	internal class BiffStream
	{
		internal ZipArchive archive;

		internal BiffStream(Stream output)
		{
			this.archive = new ZipArchive(output, ZipArchiveMode.Create, true);
		}

		internal void Close()
		{
			this.archive.Dispose();
		}
	}
}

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
			this.CloseEntry();
			this.archive.Dispose();
		}

		/// <summary>
		/// Begins the entry name, ending the one before; its time can be set until the first Write.
		/// </summary>
		internal IconArchiveEntry StartEntry(string name)
		{
			this.CloseEntry();
			this.current = new IconArchiveEntry(this.archive.CreateEntry(name));
			return this.current;
		}

		/// <summary>
		/// Ends the entry begun last.
		/// </summary>
		internal void CloseEntry()
		{
			if (this.currentStream != null)
			{
				this.currentStream.Dispose();
				this.currentStream = null;
			}
			this.current = null;
		}

		/// <summary>
		/// Writes to the entry begun last.
		/// </summary>
		internal void Write(byte[] buffer, int offset, int count)
		{
			if (this.currentStream == null)
			{
				this.currentStream = this.current.entry.Open();
			}
			this.currentStream.Write(buffer, offset, count);
		}

		internal void Flush()
		{
			if (this.currentStream != null)
			{
				this.currentStream.Flush();
			}
		}

		private IconArchiveEntry current;

		private Stream currentStream;
	}
}

using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// Base of the options for saving a workbook in one format.
	/// </summary>
	[ComVisible(true)]
	public abstract class SaveOptions
	{
		internal SaveFormat m_SaveFormat;

		private string cachedFileFolder;

		/// <summary>
		/// The format these options save in.
		/// </summary>
		public SaveFormat SaveFormat
		{
			get{return this.m_SaveFormat;}
		}

		/// <summary>
		/// Folder for temporary files while saving; null keeps everything in memory.
		/// </summary>
		public string CachedFileFolder
		{
			get{return this.cachedFileFolder;}
			set{this.cachedFileFolder = value;}
		}

		internal void SetSaveFormat(SaveFormat saveFormat)
		{
			this.m_SaveFormat = saveFormat;
		}

		/// <summary>
		/// Takes the settings shared by every format from source; the format itself is kept.
		/// </summary>
		internal void Copy(SaveOptions source)
		{
			if (source == null)
			{
				return;
			}
			this.cachedFileFolder = source.cachedFileFolder;
		}

		/// <summary>
		/// The most records of one kind the format can hold; the base sets no limit.
		/// </summary>
		internal virtual int GetRecordLimit()
		{
			return int.MaxValue;
		}
	}
}

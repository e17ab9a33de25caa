using System;

namespace Aspose.Cells
{
	/// <summary>
	/// An area a formula argument refers to: its sheet (or the file of an external link) and
	/// its rows and columns.
	/// </summary>
	public class ReferredArea
	{
		private bool isExternalLink;

		private string externalFileName;

		private string sheetName;

		private int startRow;

		private int startColumn;

		private int endRow;

		private int endColumn;

		internal ReferredArea(bool isExternalLink, string externalFileName, string sheetName, int startRow, int startColumn, int endRow, int endColumn)
		{
			this.isExternalLink = isExternalLink;
			this.externalFileName = externalFileName;
			this.sheetName = sheetName;
			this.startRow = startRow;
			this.startColumn = startColumn;
			this.endRow = endRow;
			this.endColumn = endColumn;
		}

		public bool IsExternalLink
		{
			get
			{
				return this.isExternalLink;
			}
		}

		public string ExternalFileName
		{
			get
			{
				return this.externalFileName;
			}
		}

		public string SheetName
		{
			get
			{
				return this.sheetName;
			}
		}

		public int StartRow
		{
			get
			{
				return this.startRow;
			}
		}

		public int StartColumn
		{
			get
			{
				return this.startColumn;
			}
		}

		public int EndRow
		{
			get
			{
				return this.endRow;
			}
		}

		public int EndColumn
		{
			get
			{
				return this.endColumn;
			}
		}

		/// <summary>
		/// Whether the other area lies inside this one on the same sheet of the same file.
		/// </summary>
		internal bool Contains(ReferredArea other)
		{
			return other != null && this.isExternalLink == other.isExternalLink && string.Equals(this.externalFileName, other.externalFileName) && string.Equals(this.sheetName, other.sheetName, StringComparison.OrdinalIgnoreCase) && other.startRow >= this.startRow && other.endRow <= this.endRow && other.startColumn >= this.startColumn && other.endColumn <= this.endColumn;
		}
	}
}

using System;
using System.ComponentModel;

namespace Aspose.Cells
{
	/// <summary>
	/// Holds the replace options that may be used.
	/// </summary>
	/// <example>
	/// <code>
	///		Workbook workbook = new Workbook(path);
	///	
	///		ReplaceOptions options = new ReplaceOptions(); 
	///		options.CaseSensitive = true;
	///		workbook.Replace("123.123", 74.74, options);
	/// </code>
	/// </example>
	[System.Runtime.InteropServices.ComVisible(true)]
	public class ReplaceOptions
	{
		/// <summary>
		/// Alias of CaseSensitive; both read and write the same field.
		/// </summary>
		[Obsolete("Use ReplaceOptions.CaseSensitive property instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool IsCaseSensitive
		{
			get{ return m_bIsSensitive; }
			set { m_bIsSensitive = value; }
		}

		/// <summary>
		/// Whether the search/replace is case sensitive.
		/// true if the search/replace is case sensitive; otherwise false.
		/// </summary>
		public bool CaseSensitive
		{
			get{ return m_bIsSensitive; }
			set { m_bIsSensitive = value; }
		}

		/// <summary>
		/// Whether the search/replace matches entire cell contents.
		/// true if the search/replace matches entire cell contents; otherwise false.
		/// </summary>
		public bool MatchEntireCellContents
		{
			get{ return m_bMatchWhole; }
			set { m_bMatchWhole = value; }
		}

		/// The search/replace is case sensitive by default.
		private bool m_bIsSensitive = true;

		/// The search/replace matches entire cell contents by default.
		private bool m_bMatchWhole = true;
	}
}

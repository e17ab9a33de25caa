using System;
using System.Runtime.InteropServices;

namespace Aspose.Cells.Properties
{
	/// <summary>
	/// A collection of built-in document properties. Each property is stored under its name (the
	/// creation time under "CreateTime") with its summary-information id, once it is first set.
	/// </summary>
	[ComVisible(true)]
	public class BuiltInDocumentPropertyCollection : DocumentPropertyCollection
	{
		internal BuiltInDocumentPropertyCollection()
		{
		}

		/// <summary>
		/// Gets or sets the title of the document.
		/// </summary>
		public string Title
		{
			get
			{
				return GetString("Title");
			}
			set
			{
				SetProperty(PropertyType.String, 2, "Title", value);
			}
		}

		/// <summary>
		/// Gets or sets the subject of the document.
		/// </summary>
		public string Subject
		{
			get
			{
				return GetString("Subject");
			}
			set
			{
				SetProperty(PropertyType.String, 3, "Subject", value);
			}
		}

		/// <summary>
		/// Gets or sets the name of the document's author.
		/// </summary>
		public string Author
		{
			get
			{
				return GetString("Author");
			}
			set
			{
				SetProperty(PropertyType.String, 4, "Author", value);
			}
		}

		/// <summary>
		/// Gets or sets the document keywords.
		/// </summary>
		public string Keywords
		{
			get
			{
				return GetString("Keywords");
			}
			set
			{
				SetProperty(PropertyType.String, 5, "Keywords", value);
			}
		}

		/// <summary>
		/// Gets or sets the document comments.
		/// </summary>
		public string Comments
		{
			get
			{
				return GetString("Comments");
			}
			set
			{
				SetProperty(PropertyType.String, 6, "Comments", value);
			}
		}

		/// <summary>
		/// Gets or sets the name of the last author.
		/// </summary>
		public string LastSavedBy
		{
			get
			{
				return GetString("LastSavedBy");
			}
			set
			{
				SetProperty(PropertyType.String, 8, "LastSavedBy", value);
			}
		}

		/// <summary>
		/// Gets or sets the time of the last print; DateTime.MinValue when not set.
		/// </summary>
		public DateTime LastPrinted
		{
			get
			{
				return GetDateTime("LastPrinted");
			}
			set
			{
				SetProperty(PropertyType.DateTime, 11, "LastPrinted", value);
			}
		}

		/// <summary>
		/// Gets or sets the time of creation; DateTime.MinValue when not set.
		/// </summary>
		public DateTime CreatedTime
		{
			get
			{
				return GetDateTime("CreateTime");
			}
			set
			{
				SetProperty(PropertyType.DateTime, 12, "CreateTime", value);
			}
		}

		/// <summary>
		/// Gets or sets the time of the last save; DateTime.MinValue when not set.
		/// </summary>
		public DateTime LastSavedTime
		{
			get
			{
				return GetDateTime("LastSavedTime");
			}
			set
			{
				SetProperty(PropertyType.DateTime, 13, "LastSavedTime", value);
			}
		}

		private string GetString(string name)
		{
			DocumentProperty documentProperty = this[name];
			return (documentProperty == null) ? null : ((string)documentProperty.Value);
		}

		private DateTime GetDateTime(string name)
		{
			DocumentProperty documentProperty = this[name];
			return (documentProperty == null) ? DateTime.MinValue : ((DateTime)documentProperty.Value);
		}

		/// <summary>
		/// Replaces the value of the property of that name, or adds the property.
		/// </summary>
		private void SetProperty(PropertyType type, int id, string name, object value)
		{
			DocumentProperty documentProperty = this[name];
			if (documentProperty == null)
			{
				Add(type, id, name, value, false);
			}
			else
			{
				documentProperty.SetValue(type, value);
			}
		}
	}
}

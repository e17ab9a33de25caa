using System;
using System.Runtime.InteropServices;
using App.Helpers;

namespace Aspose.Cells.Properties
{
	/// <summary>
	/// A collection of custom document properties. Each new property takes the next free id,
	/// starting at 2 as in a user-defined property set.
	/// </summary>
	[ComVisible(true)]
	public class CustomDocumentPropertyCollection : DocumentPropertyCollection
	{
		internal CustomDocumentPropertyCollection()
		{
		}

		/// <summary>
		/// Creates a new custom document property of the string data type.
		/// </summary>
		public DocumentProperty Add(string name, string value)
		{
			return AddProperty(PropertyType.String, name, value);
		}

		/// <summary>
		/// Creates a new custom document property of the double data type.
		/// </summary>
		public DocumentProperty Add(string name, double value)
		{
			return AddProperty(PropertyType.Double, name, value);
		}

		/// <summary>
		/// Creates a new custom document property of the DateTime data type.
		/// </summary>
		public DocumentProperty Add(string name, DateTime value)
		{
			return AddProperty(PropertyType.DateTime, name, value);
		}

		/// <summary>
		/// Creates a new custom document property of the boolean data type.
		/// </summary>
		public DocumentProperty Add(string name, bool value)
		{
			return AddProperty(PropertyType.Boolean, name, value);
		}

		private DocumentProperty AddProperty(PropertyType type, string name, object value)
		{
			ArgumentChecks.EnsureNotNull(name, "name");
			int id = 2;
			foreach (DocumentProperty documentProperty in this)
			{
				if (documentProperty.GetLinkSourceId() >= id)
				{
					id = documentProperty.GetLinkSourceId() + 1;
				}
			}
			return Add(type, id, name, value, false);
		}
	}
}

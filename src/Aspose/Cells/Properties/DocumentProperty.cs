using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Aspose.Cells.Properties
{
	/// <summary>
	/// A built-in or custom document property: a name, a typed value and an id within its
	/// collection.
	/// </summary>
	[ComVisible(true)]
	public class DocumentProperty
	{
		/// <summary>
		/// A link property's id is its source property's id with this bit set.
		/// </summary>
		private const int LinkBase = 0x1000000;

		private DocumentPropertyCollection parent;

		private PropertyType type;

		private int id;

		private string name;

		private object value;

		private bool isLink;

		internal DocumentProperty(DocumentPropertyCollection parent, PropertyType type, int id, string name, object value, bool isLink)
		{
			this.parent = parent;
			this.type = type;
			this.id = id;
			this.name = name;
			this.value = value;
			this.isLink = isLink;
		}

		/// <summary>
		/// Returns the name of the property.
		/// </summary>
		public string Name => name;

		/// <summary>
		/// Gets the value of the property.
		/// </summary>
		public object Value => value;

		/// <summary>
		/// Gets the data type of the property.
		/// </summary>
		public PropertyType Type => type;

		internal int Id => id;

		internal bool IsLink => isLink;

		internal int GetLinkSourceId()
		{
			return id & ~LinkBase;
		}

		internal void SetValue(PropertyType type, object value)
		{
			this.type = type;
			this.value = value;
		}

		/// <summary>
		/// Returns the value as text, numbers and dates in invariant form; an empty string for no
		/// value.
		/// </summary>
		public override string ToString()
		{
			return Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
		}
	}
}

using System.Collections;

namespace App.Formatting.Tokens
{
	/// <summary>
	/// Properties by key: those kept with the cached rows of an external sheet, such as a refresh
	/// error, or what a FONT record could not hold, such as a colour the palette has not.
	/// </summary>
	internal class RowMetadata
	{
		private Hashtable properties = new Hashtable();

		internal void Add(object key, object value)
		{
			this.properties[key] = value;
		}

		internal object GetProperty(object key)
		{
			return this.properties[key];
		}
	}
}

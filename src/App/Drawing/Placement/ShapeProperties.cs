using System;
using System.Collections;

namespace App.Drawing.Placement
{
	/// <summary>
	/// The drawing properties of a shape by id, each a TaggedValue, kept in ascending id order.
	/// </summary>
	internal class ShapeProperties
	{
		/// <summary>
		/// The property with the id, or null.
		/// </summary>
		internal TaggedValue this[ushort id]
		{
			get
			{
				int index = this.IndexOf(id);
				if (index < 0)
				{
					return null;
				}
				return (TaggedValue)this.values[index];
			}
		}

		/// <summary>
		/// Sets the property's kind and value, adding it in its place when it is missing.
		/// </summary>
		internal void SetProperty(ushort id, PropertyAccessMode kind, object value)
		{
			int index = this.IndexOf(id);
			if (index >= 0)
			{
				TaggedValue property = (TaggedValue)this.values[index];
				property.SetKind(kind);
				property.SetValue(value);
				return;
			}
			this.values.Insert(~index, new TaggedValue(id, kind, value));
		}

		/// <summary>
		/// The property's value as a number, or defaultValue when it is missing.
		/// </summary>
		internal int GetIntValue(ushort id, int defaultValue)
		{
			TaggedValue property = this[id];
			if (property == null || property.GetValue() == null)
			{
				return defaultValue;
			}
			return Convert.ToInt32(property.GetValue());
		}

		/// <summary>
		/// The property's value as text, or null when it is missing.
		/// </summary>
		internal string GetStringValue(ushort id)
		{
			TaggedValue property = this[id];
			if (property == null || property.GetValue() == null)
			{
				return null;
			}
			return property.GetValue().ToString();
		}

		internal void Remove(ushort id)
		{
			int index = this.IndexOf(id);
			if (index >= 0)
			{
				this.values.RemoveAt(index);
			}
		}

		/// <summary>
		/// The index of the id, or the complement of where it would be inserted.
		/// </summary>
		private int IndexOf(ushort id)
		{
			int low = 0;
			int high = this.values.Count - 1;
			while (low <= high)
			{
				int middle = (low + high) / 2;
				ushort current = ((TaggedValue)this.values[middle]).Id;
				if (current == id)
				{
					return middle;
				}
				if (current < id)
				{
					low = middle + 1;
				}
				else
				{
					high = middle - 1;
				}
			}
			return ~low;
		}

		private ArrayList values = new ArrayList();
	}
}

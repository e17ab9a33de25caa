/*
 * Holds an id, an access mode and a value; the mode and value can change after construction, but
 * the id cannot.
 */
namespace App.Drawing.Placement
{
	internal class TaggedValue
	{
		private ushort id;

		private PropertyAccessMode kind;

		private object value;

		internal ushort Id
		{
			get
			{
				return id;
			}
		}

		internal TaggedValue(ushort id, PropertyAccessMode kind, object value)
		{
			this.id = id;
			this.value = value;
			this.kind = kind;
		}

		/// <summary>
		/// Tests the top bit of the id, so 0x8005 gives true and 0x0005 gives false.
		/// </summary>
		internal bool IsFlagSet()
		{
			return (id & 0x8000) != 0;
		}

		internal PropertyAccessMode GetKind()
		{
			return kind;
		}

		internal void SetKind(PropertyAccessMode newKind)
		{
			kind = newKind;
		}

		internal object GetValue()
		{
			return value;
		}

		internal void SetValue(object newValue)
		{
			value = newValue;
		}
	}
}

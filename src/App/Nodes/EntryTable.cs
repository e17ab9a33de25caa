/*
 * Decodes a table record from a TableReader: an unsigned value, a 16-bit field that is read and
 * dropped, a 16-bit entry count, then four bytes per entry, each stored in a TableEntry. The table
 * reports its kind as const_10 through ITypedValue, and SetValue can replace the value read.
 */
using System;

namespace App.Nodes
{
	internal class EntryTable : ITypedValue
	{
		// Fields
		private TableEntry[] entries;
		private uint value;

		internal EntryTable()
		{
		}

		// Methods
		internal void ReadFrom(TableReader reader)
		{
			this.value = reader.ReadUInt32();
			reader.ReadInt16();
			// The count is a signed 16-bit number, so a negative count makes the array allocation
			// throw, and zero gives an empty table.
			int count = reader.ReadInt16();
			this.entries = new TableEntry[count];
			for (int index = 0; (index < count); index++)
			{
				// Each entry takes four bytes in order: three plain bytes, then one cast to
				// EntryKind with no range check.
				this.entries[index] = new TableEntry();
				this.entries[index].SetFirstValue(reader.ReadByte());
				this.entries[index].SetSecondValue(reader.ReadByte());
				this.entries[index].SetThirdValue(reader.ReadByte());
				this.entries[index].SetKind(((EntryKind) reader.ReadByte()));
			}
		}

		public uint GetValue()
		{
			return this.value;
		}

		public void SetValue(uint newValue)
		{
			this.value = newValue;
		}

		ValueKind ITypedValue.Type
		{
			get
			{
				return ValueKind.const_10;
			}
		}
    }

	internal class TableEntry
	{
		// Fields
		private byte firstValue;
		private byte secondValue;
		private byte thirdValue;
		private EntryKind kind;

		internal TableEntry()
		{
		}

		// Methods
		internal void SetFirstValue(byte value)
		{
			this.firstValue = value;
		}

		internal void SetSecondValue(byte value)
		{
			this.secondValue = value;
		}

		internal void SetThirdValue(byte value)
		{
			this.thirdValue = value;
		}

		internal void SetKind(EntryKind value)
		{
			this.kind = value;
		}
	}

}

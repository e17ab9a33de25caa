/*
 * Holds one row's format record: a row index, a packed flag byte, a second flag byte, a copy mask
 * and a height. The instance accessors read and write single bits of Flags, and the static Byte
 * helpers apply the same bit layout to a standalone byte, returning the new value instead of
 * changing a field. Copy(source, mask) copies selected field groups between records: 1 for both
 * flag bytes, 2 for RowIndex, 4 for Height and 8 for CopyMask. Two static predicates sort Aspose
 * border types by weight.
 */
using System;
using Aspose.Cells;
using System.Runtime.CompilerServices;

namespace App.Layout
{
	internal class CellFormat 
	{
		// Fields
		internal int RowIndex;
		/// <summary>
		/// Bit layout: bits 0–3 hold the outline level (0–15), 16 is hidden, 32 is collapsed, 64 is
		/// set when the height does not match the default, and 128 is emphasized.
		/// </summary>
		internal byte Flags;
		/// <summary>
		/// Only bits 16 and 32 are read here, by IsAutoHeight and IsWrapped; this class only ever
		/// copies or zeroes this byte.
		/// </summary>
		internal byte ExtraFlags;
		/// <summary>
		/// 15 is 1|2|4|8, which selects every field group that Copy(source, mask) knows.
		/// </summary>
		internal int CopyMask;
		internal short Height;
		
		
		// Constructor
		internal CellFormat()
		{
			this.CopyMask = 15;
		}

		internal CellFormat(CellFormat source)
		{
			this.Copy(source);
		}


        // Methods
		internal void LoadFromRow(int rowIndex, Cells cells)
		{
			this.RowIndex = rowIndex;
			this.Flags = 0;
			this.ExtraFlags = 0;
			this.CopyMask = 15;
			// The default row height is narrowed to short by the cast.
			this.Height = (short)cells.GetDefaultRowHeight();
			// This must come after Flags is zeroed, because it sets or clears bit 64 inside Flags.
			this.SetDefaultHeightMatched(cells.IsDefaultRowHeightMatched);
		}

		internal void Copy(CellFormat source)
		{
			this.RowIndex = source.RowIndex;
			this.Flags = source.Flags;
			this.ExtraFlags = source.ExtraFlags;
			this.CopyMask = source.CopyMask;
			this.Height = source.Height;
		}

		/// <summary>
		/// The switch handles common masks directly, and any other value falls through to the bit
		/// tests below. For example, 13 (1|4|8) copies everything except RowIndex, 6 copies
		/// RowIndex and Height, and 0 copies nothing.
		/// </summary>
		internal void Copy(CellFormat source, int mask)
		{
			switch (mask)
			{
				case 2:
					this.RowIndex = source.RowIndex;
					return;
				
				case 4:
					this.Height = source.Height;
					return;
				
				case 8:
					this.CopyMask = source.CopyMask;
					return;
				
				case 13:
					this.Flags = source.Flags;
					this.ExtraFlags = source.ExtraFlags;
					this.CopyMask = source.CopyMask;
					this.Height = source.Height;
					return;
				
				case 1:
					this.Flags = source.Flags;
					this.ExtraFlags = source.ExtraFlags;
					return;
				
				case 15:
					this.Copy(source);
					return;
			}
			// This is reached only for masks the switch does not list, such as 3, 5 or 6; each set
			// bit copies its group.
			if ((mask & 2) != 0)
			{
				this.RowIndex = source.RowIndex;
			}
			if ((mask & 1) != 0)
			{
				this.Flags = source.Flags;
				this.ExtraFlags = source.ExtraFlags;
			}
			if ((mask & 8) != 0)
			{
				this.CopyMask = source.CopyMask;
			}
			if ((mask & 4) != 0)
			{
				this.Height = source.Height;
			}
		}

        [SpecialName]
        internal bool IsHidden()
		{
			return ((this.Flags & 16) != 0);
		}

        [SpecialName]
        internal void SetHidden(bool enabled)
		{
			if (enabled)
			{
				this.Flags = (byte)(this.Flags | 16);
			}
			else
			{
				// 239 is the byte complement of 16, so only the hidden bit is cleared.
				this.Flags = (byte)(this.Flags & 239);
			}
		}

        [SpecialName]
        internal bool IsCollapsed()
		{
			return ((this.Flags & 32) != 0);
		}

        [SpecialName]
        internal void SetCollapsed(bool enabled)
		{
			if (enabled)
			{
				this.Flags = (byte)(this.Flags | 32);
			}
			else
			{
				this.Flags = (byte)(this.Flags & 223);
			}
		}

        [SpecialName]
        internal bool IsDefaultHeightMatched()
		{
			// The bit is inverted: a clear bit 64 means matched, so a freshly zeroed Flags reports
			// matched.
			return ((this.Flags & 64) == 0);
		}

        [SpecialName]
        internal void SetDefaultHeightMatched(bool enabled)
		{
			if (enabled)
			{
				this.Flags = (byte)(this.Flags & 191);
			}
			else
			{
				this.Flags = (byte)(this.Flags | 64);
			}
		}

        [SpecialName]
        internal bool IsEmphasized()
		{
			return ((this.Flags & 128) != 0);
		}

		[SpecialName]
        internal void SetEmphasized(bool enabled)
		{
			if (enabled)
			{
				this.Flags = (byte)(this.Flags | 128);
			}
			else
			{
				this.Flags = (byte)(this.Flags & 127);
			}
		}

		[SpecialName]
        internal byte OutlineLevel()
		{
			// This keeps the low four bits only, so the result is 0–15 whatever the higher flags
			// are.
			return (byte)(this.Flags & 15);
		}

		[SpecialName]
        internal void SetOutlineLevel(byte level)
		{
			// The low nibble is cleared before the level is ORed in, and level is expected to be
			// 0–15. For example, Flags 0x35 with level 3 becomes 0x30 and then 0x33, keeping the
			// hidden and collapsed bits.
			this.Flags = (byte)(this.Flags & 240);
			this.Flags = (byte)(this.Flags | level);
		}

		[SpecialName]
        internal bool IsAutoHeight()
		{
			return ((this.ExtraFlags & 16) != 0);
		}

		[SpecialName]
        internal bool IsWrapped()
		{
			return ((this.ExtraFlags & 32) != 0);
		}

		/// <summary>
		/// These static helpers repeat the instance bit rules on a passed byte, so flag bytes held
		/// outside a CellFormat use the same layout.
		/// </summary>
		internal static bool ByteIsHidden(byte value)
		{
			return ((value & 16) != 0);
		}

		internal static byte ByteWithHidden(byte value, bool enabled)
		{
			if (enabled)
			{
				value = (byte)(value | 16);
				return value;
			}
			value = (byte)(value & 239);
			return value;
		}

		internal static bool ByteIsCollapsed(byte value)
		{
			return ((value & 32) != 0);
		}

		internal static byte ByteWithCollapsed(byte value, bool enabled)
		{
			if (enabled)
			{
				value = (byte)(value | 32);
				return value;
			}
			value = (byte)(value & 223);
			return value;
		}

		internal static bool ByteIsDefaultHeightMatched(byte value)
		{
			// The bit is inverted as in the instance form: the value 0 reports matched.
			return ((value & 64) == 0);
		}

		internal static byte ByteWithDefaultHeightMatched(byte value, bool enabled)
		{
			if (enabled)
			{
				// 191 is the complement of 64; clearing the bit records "matched".
				value = (byte)(value & 191);
				return value;
			}
			value = (byte)(value | 64);
			return value;
		}

		internal static bool ByteIsEmphasized(byte value)
		{
			return ((value & 128) != 0);
		}

		internal static byte ByteWithEmphasized(byte value, bool enabled)
		{
			if (enabled)
			{
				value = (byte)(value | 128);
				return value;
			}
			value = (byte)(value & 127);
			return value;
		}

		internal static int ByteOutlineLevel(byte value)
		{
			return (value & 15);
		}

		internal static byte ByteWithOutlineLevel(byte value, int level)
		{
			// Example: value 0x9F with level 2 gives 0x90, then 0x92, keeping the emphasized bit
			// and bit 16.
			value = (byte)(value & 240);
			value = (byte)(value | (byte)level);
			return value;
		}

		internal static byte ByteClearHiddenAndCollapsed(byte value)
		{
			// 207 (0xCF) clears bits 16 and 32 together and keeps the outline level, bit 64 and
			// bit 128.
			return (byte)(value & 207);
		}

		internal static byte ByteWithHiddenBit(byte value, bool enabled)
		{
			if (enabled)
			{
				value = (byte)(value | 16);
				return value;
			}
			value = (byte)(value & 239);
			return value;
		}

		internal static bool ByteIsCollapsedBit(byte value)
		{
			return ((value & 32) != 0);
		}

		internal static byte ByteWithCollapsedBit(byte value, bool enabled)
		{
			if (enabled)
			{
				value = (byte)(value | 32);
				return value;
			}
			value = (byte)(value & 223);
			return value;
		}

		internal static bool IsThickOrDoubleBorder(CellBorderType borderType)
		{
			// This is true for only two styles, a subset of those accepted by IsHeavyBorder.
			return ((borderType == CellBorderType.Thick) || (borderType == CellBorderType.Double));
		}

		internal static bool IsHeavyBorder(CellBorderType borderType)
		{
			// Medium weights, the medium dashed variants and SlantedDashDot also count as heavy;
			// every other style, including thin and hair, returns false.
			switch (borderType)
			{
				case CellBorderType.Medium:
				case CellBorderType.Thick:
				case CellBorderType.Double:
				case CellBorderType.MediumDashed:
				case CellBorderType.MediumDashDot:
				case CellBorderType.MediumDashDotDot:
				case CellBorderType.SlantedDashDot:
					return true;
			}
			return false;
		}
	}
}

/*
 * Holds layout numbers, an object identifier, a version and a name, and packs many on/off and
 * small enumerated settings into the single int flags. Each setting owns a fixed bit or pair of
 * bits: its getter masks flags and tests or maps the result, and its setter sets or clears only
 * its own bits. Settings can therefore be changed in any order without disturbing each other.
 */
using System;
using System.Runtime.CompilerServices;

namespace App.Formatting.Tokens
{
	internal class FormatState
	{
		internal int Index;

		internal int Width = 240;

		internal int Height = 120;

		internal int Offset = 14940;

		internal int Extent = 9225;

		/// <summary>
		/// The default is non-zero, so a new instance already answers true for some of the getters
		/// below; changing this default changes their initial answers.
		/// </summary>
		internal int flags = 66359;

		internal int Depth = 600;

		internal Guid ObjectGuid;

		internal int Version;

		internal string Name;

		[SpecialName]
		internal bool IsLocked() => (this.flags & 1) != 0;

		[SpecialName]
		internal void SetLocked(bool value)
		{
			if (value)
			{
				flags |= 1;
			}

			else
			{
				// -2 is ~1 in two's complement, so this clears bit 1 alone; every clear below uses
				// -(mask+1) the same way, e.g. -3 is ~2.
				flags &= -2;
			}
		}

		[SpecialName]
		internal bool IsSelected() => (this.flags & 2) != 0;

		[SpecialName]
		internal void SetSelected(bool value)
		{
			if (value)
			{
				flags |= 2;
			}

			else
			{
				flags &= -3;
			}
		}

		[SpecialName]
		internal ZoomLevel GetAnchorMode()
		{
			// Bits 4 and 8 form a two-bit field: 8 gives Item0, 4 gives Item1 and 0 gives Item2;
			// 12 (both bits set) is never written by the setter and falls to Item0.
			switch (flags & 12)
			{
				case 8:
					return ZoomLevel.Item0;
				case 4:
					return ZoomLevel.Item1;
				case 0:
					return ZoomLevel.Item2;
				default:
					return ZoomLevel.Item0;
			}
		}

		[SpecialName]
		internal void SetAnchorMode(ZoomLevel level)
		{
			// Starts at 0, so a level outside the three cases clears the field, which then reads
			// back as Item2.
			byte bits = 0;
			switch (level)
			{
				case ZoomLevel.Item0:
					bits = 8;
					break;
				case ZoomLevel.Item1:
					bits = 4;
					break;
				case ZoomLevel.Item2:
					bits = 0;
					break;
			}
			// -13 is ~12, so both field bits are cleared before the new ones are ORed in; without
			// this, switching from 8 to 4 would leave 12.
			this.flags &= -13;
			this.flags |= bits;
		}

		[SpecialName]
		internal bool IsHeader() => (flags & 16) != 0;

		[SpecialName]
		internal void SetHeader(bool value)
		{
			if (value)
			{
				flags |= 16;
			}

			else
			{
				flags &= -17;
			}
		}

		[SpecialName]
		internal bool IsFixed() => (flags & 32) != 0;

		[SpecialName]
		internal void SetFixed(bool value)
		{
			if (value)
			{
				flags |= 32;
			}

			else
			{
				flags &= -33;
			}
		}

		[SpecialName]
		internal PaneState GetLayout()
		{
			// Bits 64 and 128 form the field: 0 gives Item0, 64 gives Item2, and both 128 and 192
			// give Item1.
			int mode = this.flags & 192;
			switch (mode)
			{
				case 64:
					return PaneState.Item2;
				case 0:
					return PaneState.Item0;
			}
			if (mode == 128)
			{
				return PaneState.Item1;
			}

			return PaneState.Item1;
		}

		[SpecialName]
		internal void SetLayout(PaneState state)
		{
			byte bits = 0;
			switch (state)
			{
				case PaneState.Item0:
					bits = 0;
					break;
				case PaneState.Item1:
					bits = 128;
					break;
				case PaneState.Item2:
					bits = 64;
					break;
			}
			// -193 is ~192, clearing both layout bits; Item1 writes 128 and Item2 writes 64, the
			// reverse of their numeric order.
			this.flags &= -193;
			this.flags |= bits;
		}

		[SpecialName]
		internal bool IsVisible() => (flags & 256) != 0;

		[SpecialName]
		internal void SetVisible(bool value)
		{
			if (value)
			{
				flags |= 256;
			}

			else
			{
				flags &= -257;
			}
		}

		[SpecialName]
		internal bool IsExpanded() => (flags & 512) != 0;

		[SpecialName]
		internal void SetExpanded(bool value)
		{
			if (value)
			{
				flags |= 512;
			}

			else
			{
				flags &= -513;
			}
		}

		[SpecialName]
		internal bool IsCollapsed() => (flags & 1024) != 0;

		[SpecialName]
		internal void SetCollapsed(bool value)
		{
			if (value)
			{
				flags |= 1024;
			}

			else
			{
				flags &= -1025;
			}
		}

		[SpecialName]
		internal bool IsReadOnly() => (flags & 2048) != 0;

		[SpecialName]
		internal void SetReadOnly(bool value)
		{
			if (value)
			{
				flags |= 2048;
			}

			else
			{
				flags &= -2049;
			}
		}

		[SpecialName]
		internal bool IsHidden() => (flags & 4096) != 0;

		[SpecialName]
		internal void SetHidden(bool value)
		{
			if (value)
			{
				flags |= 4096;
			}

			else
			{
				flags &= -4097;
			}
		}

		[SpecialName]
		internal bool IsPrinted() => (flags & 8192) != 0;

		[SpecialName]
		internal void SetPrinted(bool value)
		{
			if (value)
			{
				flags |= 8192;
			}

			else
			{
				flags &= -8193;
			}
		}

		[SpecialName]
		internal bool IsMarked() => (flags & 16384) != 0;

		[SpecialName]
		internal void SetMarked(bool value)
		{
			if (value)
			{
				flags |= 16384;
			}

			else
			{
				flags &= -16385;
			}
		}

		/// <summary>
		/// Bit 32768 is exposed as a property rather than a method pair, with the same set and
		/// clear logic.
		/// </summary>
		internal bool IsMinimized
		{
			get => (flags & 32768) != 0;

			set
			{
				if (value)
				{
					flags |= 32768;
				}

				else
				{
					flags &= -32769;
				}
			}
		}

		/// <summary>
		/// Pinned uses bit 131072 while Stored uses the lower bit 65536, so bit order does not
		/// follow declaration order.
		/// </summary>
		[SpecialName]
		internal bool IsPinned() => (flags & 131072) != 0;

		[SpecialName]
		internal void SetPinned(bool value)
		{
			if (value)
			{
				flags |= 131072;
			}

			else
			{
				flags &= -131073;
			}
		}

		[SpecialName]
		internal bool IsStored() => (flags & 65536) != 0;

		[SpecialName]
		internal void SetStored(bool value)
		{
			if (value)
			{
				flags |= 65536;
			}

			else
			{
				flags &= -65537;
			}
		}
	}
}

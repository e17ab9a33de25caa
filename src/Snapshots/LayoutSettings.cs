/*
 * Stores a layout's position, size, grid, alignment, spacing, order and level as plain fields.
 * Auto-size is on by default, and both size limits default to 100000. Copy and MatchesLayout act
 * on the same fourteen fields, so one can be synced to another and then checked.
 */
using System;

using Aspose.Cells.Drawing;


namespace Snapshots
{
	internal class LayoutSettings
	{
		public LayoutSettings()
		{
		}

		internal int Index;

		internal RectangleAlignmentType Alignment;

		internal double X;

		internal double Y;

		internal int Rows;

		internal int Columns;

		internal double Width;

		internal double Height;

		internal double Spacing;

		internal int Order;

		internal int Level;

		/// <summary>
		/// Starts true, so a new instance matches another only if that one also leaves auto-size
		/// on.
		/// </summary>
		internal bool isAutoSize = true;

		internal double MaxWidth = 100000.0;

		internal double MaxHeight = 100000.0;

		/// <summary>
		/// Overwrites all fourteen fields with other's values; a null other throws on the first
		/// read.
		/// </summary>
		internal void Copy(LayoutSettings other)
		{
			Index = other.Index;
			X = other.X;
			Y = other.Y;
			Rows = other.Rows;
			Columns = other.Columns;
			Width = other.Width;
			Height = other.Height;
			isAutoSize = other.isAutoSize;
			Alignment = other.Alignment;
			Order = other.Order;
			Level = other.Level;
			Spacing = other.Spacing;
			MaxWidth = other.MaxWidth;
			MaxHeight = other.MaxHeight;
		}

		/// <summary>
		/// Returns false at the first field that differs. Doubles are compared with exact ==, so
		/// 0.1 + 0.2 and 0.3 count as different.
		/// </summary>
		internal bool MatchesLayout(LayoutSettings other)
		{
			if (Index != other.Index)
			{
				return false;
			}
			if (X != other.X)
			{
				return false;
			}
			if (Y != other.Y)
			{
				return false;
			}
			if (Rows != other.Rows)
			{
				return false;
			}
			if (Columns != other.Columns)
			{
				return false;
			}
			if (Width != other.Width)
			{
				return false;
			}
			if (Height != other.Height)
			{
				return false;
			}
			if (isAutoSize != other.isAutoSize)
			{
				return false;
			}
			if (Alignment != other.Alignment)
			{
				return false;
			}
			if (Order != other.Order)
			{
				return false;
			}
			if (Level != other.Level)
			{
				return false;
			}
			if (Spacing != other.Spacing)
			{
				return false;
			}
			if (MaxWidth != other.MaxWidth)
			{
				return false;
			}
			if (MaxHeight != other.MaxHeight)
			{
				return false;
			}
			return true;
		}
	}
}

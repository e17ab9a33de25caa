/*
 * Holds a shape's anchor edges as exact doubles, kept apart from separately stored rounded
 * integers, plus z-order, placement type and a dirty flag. The int Left, Top, Right and Bottom
 * properties round the exact fields when read and write the exact fields when set. The rounded
 * fields change only through their own setters. An attached Layout snapshot is consulted only by
 * GetLayoutPlacement.
 */
using Aspose.Cells.Drawing;

namespace App.Drawing.Placement
{
	internal class ShapeAnchor
	{
		private ShapeContainer container;

		private int topRounded;

		private int bottomRounded;

		private int zOrder;

		private int leftRounded;

		private PlacementType placementType;

		private bool dirty;

		internal Snapshots.ShapeLayout Layout;

		public int Bottom
		{
			get
			{
				// Negative values are truncated toward zero instead of rounded half-up, so -2.7
				// gives -2 while 2.5 gives 3.
				if (GetBottomExact() < 0d)
					return (int)GetBottomExact();

				return (int)(GetBottomExact() + 0.5);
			}
			set
			{
				SetBottomExact(value);
			}
		}

		internal static double DefaultWidth = 1024d;

		internal static double DefaultHeight = 256d;

		internal double LeftExact;

		internal double TopExact;

		internal double BottomExact;

		internal double RightExact;

		public int Left
		{
			get
			{
				// Adds 0.5 for every sign before truncating, so -2.7 becomes -2.2 and yields -2,
				// and -0.4 yields 0.
				return (int)(GetLeftExact() + 0.5);
			}
			set
			{
				SetLeftExact(value);
			}
		}

		public int Length
		{
			get
			{
				// Returns 26, reduced to 24 when the owning shape sits in a group.
				int num = 26;
				if (HasInsetMargin())
				{
					num -= 2;
				}
				return num;
			}
		}

		public int Right
		{
			get
			{
				if (GetRightExact() < 0d)
					return (int)GetRightExact();

				return (int)(GetRightExact() + 0.5);
			}
			set
			{
				SetRightExact(value);
			}
		}

		public int Top
		{
			get
			{
				return (int)(GetTopExact() + 0.5);
			}
			set
			{
				SetTopExact(value);
			}
		}

		internal PlacementType GetLayoutPlacement()
		{
			// Without an attached layout snapshot this reports MoveAndSize, matching the
			// constructor's default.
			if (Layout == null) return PlacementType.MoveAndSize;
			return Layout.Placement;
		}

		internal ShapeAnchor(ShapeContainer owner)
		{
			container = owner;
			placementType = PlacementType.MoveAndSize;
		}

		/// <summary>
		/// Copies all anchor state except the owning container and Layout, which stay as they were
		/// on this instance.
		/// </summary>
		public void Copy(ShapeAnchor source)
		{
			placementType = source.placementType;
			dirty = source.dirty;
			LeftExact = source.LeftExact;
			TopExact = source.TopExact;
			RightExact = source.RightExact;
			BottomExact = source.BottomExact;
			topRounded = source.topRounded;
			bottomRounded = source.bottomRounded;
			zOrder = source.zOrder;
			leftRounded = source.leftRounded;
		}

		public bool GetDirty()
		{
			return dirty;
		}

		public void SetDirty(bool value)
		{
			dirty = value;
		}

		public bool HasInsetMargin()
		{
			// Reads through the owning container, so the result follows the shape's current
			// grouping rather than any stored flag.
			return container.GetShape().IsInGroup();
		}

		public PlacementType GetPlacementType()
		{
			return placementType;
		}

		public void SetPlacementType(PlacementType value)
		{
			if (placementType == value)
				return;
			placementType = value;
		}

		public int GetZOrder()
		{
			return zOrder;
		}

		public void SetZOrder(int value)
		{
			zOrder = value;
		}

		public double GetTopExact()
		{
			return TopExact;
		}

		public void SetTopExact(double value)
		{
			TopExact = value;
		}

		public int GetTopRounded()
		{
			return topRounded;
		}

		public void SetTopRounded(int value)
		{
			topRounded = value;
		}

		public double GetLeftExact()
		{
			return LeftExact;
		}

		public void SetLeftExact(double value)
		{
			LeftExact = value;
		}

		public int GetLeftRounded()
		{
			return leftRounded;
		}

		public void SetLeftRounded(int value)
		{
			leftRounded = value;
		}

		public double GetBottomExact()
		{
			return BottomExact;
		}

		public void SetBottomExact(double value)
		{
			BottomExact = value;
		}

		public int GetBottomRounded()
		{
			return bottomRounded;
		}

		public void SetBottomRounded(int value)
		{
			bottomRounded = value;
		}

		public double GetRightExact()
		{
			return RightExact;
		}

		public void SetRightExact(double value)
		{
			RightExact = value;
		}
	}
}

/*
 * Group shape holding an ordered list of member shapes, each told its group when added, plus a
 * state snapshot and a flags value. GetNestedLength totals record lengths through nested groups.
 * After ReleaseShapes the list is null: GetGroupedShapes then returns null, and Add needs
 * ResetShapes first.
 */
namespace Aspose.Cells.Drawing
{
	using System.Collections;
	using System.Runtime.InteropServices;

	[ComVisible(true)]
	public class GroupShape : Shape
	{
		private ArrayList shapes;
		private Snapshots.StateSnapshot groupState;
		private int flags;
		public Shape this[int index]
		{
			get
			{
				return (Shape)this.shapes[index];
			}
		}

		internal Snapshots.StateSnapshot GetGroupState()
		{
			return this.groupState;
		}

		internal void SetGroupState(Snapshots.StateSnapshot state)
		{
			this.groupState = state;
		}

		internal int GetFlags()
		{
			return this.flags;
		}

		internal void SetFlags(int value)
		{
			this.flags = value;
		}

		internal int GetNestedLength()
		{
			// Starts from the group's own Length minus 8. Each nested group adds its own total
			// plus 8, and each plain member adds its Length. For example, when IsGroup is true,
			// Length 20 with members of 30 and 40 gives 12 + 30 + 40 = 82.
			int length = this.Length - 8;
			if (!this.IsGroup)
			{
				return length;
			}
			if (this.shapes != null && this.shapes.Count != 0)
			{
				foreach (Shape shape in this.shapes)
				{
					if (shape.IsGroup)
					{
						length += ((GroupShape)shape).GetNestedLength() + 8;
					}
					else
					{
						length += shape.Length;
					}
				}
			}
			return length;
		}

		internal ArrayList GetShapeList()
		{
			return this.shapes;
		}

		internal GroupShape(Aspose.Cells.Drawing.ShapeCollection collection) : base(collection, Aspose.Cells.Drawing.MsoDrawingType.Group, collection)
		{
			this.shapes = new ArrayList();
            GetRecord().GetFlags().SetFlags(513);
			this.groupState = new Snapshots.StateSnapshot();
		}

		/// <summary>
		/// Returns a new array, so changing it does not change the group's membership.
		/// </summary>
		public Shape[] GetGroupedShapes()
		{
			if (this.shapes == null)
			{
				return null;
			}
			Shape[] array = new Shape[this.shapes.Count];
			for (int i = 0; i < this.shapes.Count; i++)
			{
				array[i] = (Shape)this.shapes[i];
			}
			return array;
		}

		internal void ReleaseShapes()
		{
			this.shapes = null;
		}

		internal void ResetShapes()
		{
			this.shapes = new ArrayList();
		}

		internal void Add(Shape shape)
		{
			shape.SetGroup(this);
			this.shapes.Add(shape);
		}

		internal void Copy(GroupShape source, CopyOptions copyOptions)
		{
			base.Copy(source, copyOptions);
			if (source.groupState != null)
			{
				// The source snapshot's contents go into a fresh snapshot; when the source has
				// none, this group keeps its own.
				this.groupState = new Snapshots.StateSnapshot();
				this.groupState.Copy(source.groupState);
			}
		}
	}
}

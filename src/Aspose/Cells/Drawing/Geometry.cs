using System.Collections;
using System.Runtime.InteropServices;
using Snapshots;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// The geometry of a shape: a preset's adjust guides, or the paths of a custom shape.
	/// </summary>
	[ComVisible(true)]
	public abstract class Geometry
	{
		/// <summary>
		/// The adjust guides as GeometryItem, each a formula such as "val 50000"; null when none.
		/// </summary>
		internal ArrayList adjustGuides;

		internal abstract bool IsCustom { get; }

		internal virtual void Copy(Geometry source)
		{
			this.adjustGuides = source.adjustGuides == null ? null : new ArrayList(source.adjustGuides);
		}
	}
}

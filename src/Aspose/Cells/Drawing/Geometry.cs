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
		internal ArrayList class616_0;

		internal abstract bool IsCustom { get; }

		internal virtual void Copy(Geometry source)
		{
			this.class616_0 = source.class616_0 == null ? null : new ArrayList(source.class616_0);
		}
	}
}

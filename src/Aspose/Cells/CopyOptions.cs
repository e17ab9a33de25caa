using System.Collections;
using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// Options passed along when objects are copied; the sheet map is read by copied formulas.
	/// </summary>
	[ComVisible(true)]
	public class CopyOptions
	{
		/// <summary>
		/// Sheet index for sheet index: where copied formulas' 3-D references point; null to
		/// leave them.
		/// </summary>
		internal Hashtable ReferenceMap;

		/// <summary>
		/// Whether a copied OLE object keeps the name of its source file.
		/// </summary>
		internal bool bool_0;
	}
}

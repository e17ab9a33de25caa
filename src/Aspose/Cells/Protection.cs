using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// A worksheet's protection: the password hash and what users may still do.
	/// </summary>
	[ComVisible(true)]
	public class Protection
	{
		internal bool bool_0;

		internal ushort ushort_0;

		/// <summary>
		/// What stays allowed, in the order of the file's flags: edit objects, edit scenarios,
		/// format cells, format columns, format rows, insert columns, insert rows, insert
		/// hyperlinks, delete columns, delete rows, select locked cells, sort, filter, use pivot
		/// tables, select unlocked cells.
		/// </summary>
		internal bool[] allowedActions = new bool[] { false, false, false, false, false, false, false, false, false, false, true, false, false, false, true };

		internal Protection()
		{
		}

		/// <summary>
		/// The password hash.
		/// </summary>
		internal ushort GetPlainValue()
		{
			return this.ushort_0;
		}

		/// <summary>
		/// Contents may be edited while the sheet is not protected.
		/// </summary>
		internal bool AllowEditingContent
		{
			get
			{
				return !this.bool_0;
			}
		}

		internal bool AllowEditingObject
		{
			get
			{
				return this.allowedActions[0];
			}
		}
	}
}

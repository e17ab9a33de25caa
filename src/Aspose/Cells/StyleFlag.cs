using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// Which settings of a style to apply; All applies every one.
	/// </summary>
	[ComVisible(true)]
	public class StyleFlag
	{
		private bool all;

		public bool All
		{
			get
			{
				return this.all;
			}
			set
			{
				this.all = value;
			}
		}
	}
}

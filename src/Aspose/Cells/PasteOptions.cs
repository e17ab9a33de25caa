/*
 * Plain container for four settable paste settings, with no logic or validation of its own.
 */
using System.Runtime.InteropServices;
namespace Aspose.Cells
{
	[ComVisible(true)]
	public class PasteOptions
	{
		public PasteType PasteType { get; set; }
		public bool SkipBlanks { get; set; }
		public bool OnlyVisibleCells { get; set; }
		public bool Transpose { get; set; }
	}
}

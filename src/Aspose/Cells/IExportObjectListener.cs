namespace Aspose.Cells
{
	using System.Runtime.InteropServices;

	/// <summary>
	/// Defines the listener that is called when an object is exported.
	/// </summary>
	[ComVisible(true)]
	public interface IExportObjectListener
	{
		/// <summary>
		/// When an object is exported, call this method to inform the listener.
		/// </summary>
		/// <param name="e">The object that contains the event data.</param>
		object ExportObject(ExportObjectEvent e);
		
	}
}

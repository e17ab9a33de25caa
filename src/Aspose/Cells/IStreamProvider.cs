using System.Runtime.InteropServices;
using App.Helpers;

namespace Aspose.Cells
{
	/// <summary>
	/// Provides a Stream to be used when exporting to any existing or non-existing files, and close a Stream used before. 
	/// </summary>
	[ComVisible(true)]
	public interface IStreamProvider
	{
		/// <summary>
		/// Initializes a Stream to be used when exporting to files. 
		/// </summary>
		/// <param name="options">Defines all parameters of data which a Stream is being requested for.</param>
		[EnabledAttribute(true)]
		void InitStream(StreamProviderOptions options);
		/// <summary>
		/// Closes a Stream exported to. 
		/// </summary>
		/// <param name="options">Defines all parameters of data which a Stream is being requested for.</param>
		[EnabledAttribute(true)]
		void CloseStream(StreamProviderOptions options);

	}
}

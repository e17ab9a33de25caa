using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// Options for saving as SVG.
	/// </summary>
	[ComVisible(true)]
	public class SvgSaveOptions: SaveOptions
	{
		/// <summary>
		/// Options for saving in the given format.
		/// </summary>
		public SvgSaveOptions(SaveFormat saveFormat)
		{
			this.m_SaveFormat = saveFormat;
		}

		/// <summary>
		/// The options themselves when they are already SVG options, else new SVG options with
		/// their shared settings.
		/// </summary>
		internal static SvgSaveOptions FromSaveOptions(SaveOptions saveOptions)
		{
			SvgSaveOptions result = saveOptions as SvgSaveOptions;
			if (result == null)
			{
				result = new SvgSaveOptions(SaveFormat.SVG);
				result.Copy(saveOptions);
			}
			return result;
		}
	}
}

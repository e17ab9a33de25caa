using Aspose.Cells;

namespace App.Helpers
{
	/// <summary>
	/// Names of enum members as resources and files use them.
	/// </summary>
	internal static class EnumNameHelper
	{
		/// <summary>
		/// The name of an icon set's strip in the icon archive, without ".png".
		/// </summary>
		internal static string ToString(IconSetType type)
		{
			return type.ToString();
		}
	}
}

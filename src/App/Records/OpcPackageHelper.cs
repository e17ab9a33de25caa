using Markup;

namespace App.Records
{
	/// <summary>
	/// Reads parts of a zip package.
	/// </summary>
	internal class OpcPackageHelper
	{
		/// <summary>
		/// A MarkupReader over the part with that name, or null when the package has no such part.
		/// </summary>
		internal static MarkupReader OpenReader(ZipPackage package, string name, bool ignoreCase)
		{
			int index = package.FindEntry(name, ignoreCase);
			if (index == -1)
			{
				return null;
			}
			return new MarkupReader(package.OpenEntry(package.GetEntry(index)));
		}
	}
}

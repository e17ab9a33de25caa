/*
 * Describes one document entry: key, label, two texts, category and kind. HasAnyText is true when
 * either text is non-empty.
 */
using ns55;

namespace Metadata
{
	internal class DocumentInfo
	{
		internal string Key;

		internal string Label;

		internal string PrimaryText;

		internal DocumentCategory Category;

		internal DocumentKind Kind;

		internal string SecondaryText;

		[System.Runtime.CompilerServices.SpecialName]
		internal bool HasAnyText()
		{
			if (this.SecondaryText != null && this.SecondaryText != "")
			{
				return true;
			}
			return this.PrimaryText != null && this.PrimaryText != "";
		}
	}
}

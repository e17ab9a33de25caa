/*
 * Copies stored header and footer texts onto an Aspose.Cells PageSetup. First it applies a named
 * page style, looked up in the context's style registry. Then it writes the odd/default sections
 * and, when enabled, the even-page sections.
 */
namespace Metadata;

using OpenDocument;

internal class HeaderFooterSettings
{
	internal void ApplyTo(Aspose.Cells.PageSetup pageSetup, LayoutContext context)
	{
		// A missing style name falls back to "Default" and is also stored back on the object.
		if (this.styleName == null)
		{
			this.styleName = "Default";
		}
		// The Hashtable indexer gives null for an unknown name, so the name must be registered as
		// a PageStyle.
		PageStyle style = (PageStyle)context.styleRegistry.stylesByName[this.styleName];
		// The style is applied first, so the header and footer texts written below take effect
		// after it.
		style.ApplyTo(pageSetup);
		if (this.headers != null)
		{
			// The array index is passed as the section index. Null or empty entries are skipped
			// and leave that section untouched.
			for (int i = 0; i < this.headers.Length; i++)
			{
				if (this.headers[i] != null && this.headers[i].Length != 0)
				{
					pageSetup.SetHeader(i, this.headers[i]);
				}
			}
		}
		if (this.footers != null)
		{
			for (int i = 0; i < this.footers.Length; i++)
			{
				if (this.footers[i] != null && this.footers[i].Length != 0)
				{
					pageSetup.SetFooter(i, this.footers[i]);
				}
			}
		}
		// Even-page texts are applied only when both flags are set. If either flag is false,
		// IsHFDiffOddEven is not changed.
		if (this.useEvenOddHeaders && this.useEvenOddFooters)
		{
			pageSetup.IsHFDiffOddEven = true;
			if (this.evenHeaders != null)
			{
				for (int i = 0; i < this.evenHeaders.Length; i++)
				{
					if (this.evenHeaders[i] != null && this.evenHeaders[i].Length != 0)
					{
						pageSetup.SetEvenHeader(i, this.evenHeaders[i]);
					}
				}
			}
			if (this.evenFooters != null)
			{
				for (int i = 0; i < this.evenFooters.Length; i++)
				{
					if (this.evenFooters[i] != null && this.evenFooters[i].Length != 0)
					{
						pageSetup.SetEvenFooter(i, this.evenFooters[i]);
					}
				}
			}
		}
	}

	internal string label;

	internal string styleName;

	internal bool useEvenOddHeaders;

	internal bool useEvenOddFooters;

	internal string[] headers;

	internal string[] footers;

	internal string[] evenHeaders;

	internal string[] evenFooters;
}

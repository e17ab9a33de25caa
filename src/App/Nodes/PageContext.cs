/*
 * Wraps a DocumentModel and passes through its options, pages, links, metrics, layout info and
 * encryption handler. It also owns a counter and a Navigator that is built with this context.
 */
using PdfExport;

namespace App.Nodes
{
	internal class PageContext
	{
		private int sequence;

		private DocumentModel document;

		private Navigator navigator;

		internal int NextSequence()
		{
			// Increments before returning, so the first call returns 1.
			sequence++;
			return sequence;
		}

		internal PdfSaveOptions GetLayout()
		{
			return document.GetOptions();
		}

		internal OptionSet GetOptions()
		{
			return document.GetOptionSet();
		}

		internal PageCollection Pages
		{
			get
			{
				return document.Pages;
			}
		}

		internal LinkRegistry GetRenderer()
		{
			return document.GetLinks();
		}

		internal MetricSet GetMetrics()
		{
			return document.GetMetrics();
		}

		internal LayoutInfo GetLayoutInfo()
		{
			return document.GetLayoutInfo();
		}

		internal Navigator GetNavigator()
		{
			return navigator;
		}

		internal PdfEncryptionHandler GetSettings()
		{
			return document.GetEncryption();
		}

		public PageContext(DocumentModel document)
		{
			this.document = document;
			// The navigator is created after the document is assigned, so the context it receives
			// already has its document set.
			navigator = new Navigator(this);
		}
	}
}

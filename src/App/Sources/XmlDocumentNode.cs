/*
 * Root of an imported tree that emits the XML declaration followed by its children's markup, using
 * the default declaration when the source gave none.
 */
using System;
using System.Windows.Forms;
using App.Records;

namespace App.Sources
{
	internal class XmlDocumentNode : XmlNodeBase
	{
		internal string Declaration = @"<?xml version=""1.0"" encoding=""UTF-8""?>";
		internal XmlDocumentNode(string declaration)
		{
			Declaration = declaration;
		}
		internal XmlDocumentNode()
		{

		}

		internal override void Write(XmlOutputWriter writer)
		{
			// Assignment, not append, so any earlier buffer content is dropped and the declaration
			// starts the output.
			writer.Buffer = this.Declaration;
			foreach(XmlNodeBase elm in this.Children)
				elm.Write(writer);
		}

		internal override void Render(ref string text)
		{
			text += Declaration;
			foreach(XmlNodeBase elm in this.Children)
				elm.Render(ref text);
		}
	}
}

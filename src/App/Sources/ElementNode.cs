using System;
using System.Collections;
using System.Windows.Forms;
using App.Records;

namespace App.Sources
{
	internal class ElementNode : XmlNodeBase
	{
		public string InnerText = "";
		internal System.Collections.ArrayList Attributes  = new System.Collections.ArrayList();
		internal ElementNode(string name,string innerText)
		{
			Name 	= name;
			// Null or empty input becomes "", so the closing concatenation never meets null.
			// Imported elements pass the escaped text of a text-only element, else
			// XmlElement.Value, which is null.
			if(innerText!=null && innerText.Length>0)
			{
				InnerText = innerText;
			}
			else
				InnerText = "";

		}
		internal override void Render(ref string text)
		{
			text += "<" + this.Name;

			foreach(XmlAttributeEntry attr in this.Attributes)
				text += " " + attr.Name + "=\"" + System.Security.SecurityElement.Escape(attr.Value) + "\"";

			text += ">";
			foreach(XmlNodeBase elm in this.Children)
				elm.Render(ref text);

			// Inner text follows all children, just before the closing tag, e.g. <a><b/>x</a>.
			text += InnerText + "</" + this.Name + ">";
		}

		/// <summary>
		/// Same layout as Render, but appended to the writer's buffer.
		/// </summary>
		internal override void Write(XmlOutputWriter writer)
		{
			writer.Buffer += "<" + this.Name;

			foreach(XmlAttributeEntry attr in this.Attributes)
				writer.Buffer += " " + attr.Name + "=\"" + System.Security.SecurityElement.Escape(attr.Value) + "\"";

			writer.Buffer += ">";
			foreach(XmlNodeBase elm in this.Children)
				elm.Write(writer);

			writer.Buffer += InnerText + "</" + this.Name + ">";
		}
	}
}

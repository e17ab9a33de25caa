/*
 * Models an element with no content, written as a self-closing tag with its attributes; Render
 * appends to a string and Write to the writer's buffer, both giving markup such as <a x="1"/>.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using App.Records;

namespace App.Sources
{
	internal class EmptyElementNode : XmlNodeBase
	{
		internal System.Collections.ArrayList Attributes  = new System.Collections.ArrayList();
		internal EmptyElementNode(string name)
		{
			Name 	= name;
		}
		internal override void Render(ref string text)
		{
			text += "<" + this.Name;

			// Values are escaped here because imported attribute values are stored unescaped.
			foreach(XmlAttributeEntry attr in this.Attributes)
				text += " " + attr.Name + "=\"" + System.Security.SecurityElement.Escape(attr.Value) + "\"";

			text += "/>";
		}

		internal override void Write(XmlOutputWriter writer)
		{
			writer.Buffer += "<" + this.Name;

			foreach(XmlAttributeEntry attr in this.Attributes)
				writer.Buffer += " " + attr.Name + "=\"" + System.Security.SecurityElement.Escape(attr.Value) + "\"";

			writer.Buffer += "/>";
		}
	}
}

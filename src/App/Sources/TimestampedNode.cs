/*
 * Creates an empty archive entry named after the node and stamped with the current time, then lets
 * its children append to the writer's buffer; Render produces nothing.
 */
using System;
using System.Windows.Forms;
using App.Records;

namespace App.Sources
{
	internal class TimestampedNode : XmlNodeBase
	{
		internal TimestampedNode(string name)
		{
			Name 	= name;
		}
		internal override void Render(ref string text)
		{
			
		}

		internal override void Write(XmlOutputWriter writer)
		{
			IconArchiveEntry comment = writer.Output.StartEntry(this.Name);
			comment.SetLastWriteTime(System.DateTime.Now);
			writer.Output.CloseEntry();

			foreach(XmlNodeBase elm in this.Children)
				elm.Write(writer);
		}
	}
}

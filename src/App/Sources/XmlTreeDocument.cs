/*
 * Loads an XML entry from a package into a tree of nodes, lets callers insert nodes by
 * slash-separated element path, and writes the tree out as a new archive entry. LoadDocument puts
 * an XmlDocumentNode at Children[0] and ImportXmlNodes fills it recursively; both insert methods
 * depend on that first child. Write has every node append its markup to the writer's buffer, then
 * sends the whole buffer at once.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using App.Records;

namespace App.Sources
{
	internal class XmlTreeDocument : XmlNodeBase
	{
		internal XmlTreeDocument(string name)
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
			writer.Buffer = "";
			foreach(XmlNodeBase elm in this.Children)
				elm.Write(writer);

			// The whole tree is encoded and written in one call, only after every child has
			// appended to Buffer.
			writer.WriteText(writer.Buffer);
		}

		internal void LoadDocument(ZipPackage package,string entryName)
		{
			XmlDocument xmlDocument = new XmlDocument();
			// A null resolver means loading fetches no external resources such as DTDs.
			xmlDocument.XmlResolver = null;

			IconArchiveEntry entry = package.GetEntry(entryName);
			// A missing entry leaves Children empty, and AddNodeAt or AddNodeWithId then fails on
			// Children[0].
			if(entry==null)
				return;
			XmlDocumentNode declaration = new XmlDocumentNode();
			System.IO.Stream stream =package.OpenEntry(entry);
			xmlDocument.Load(stream);

			this.Add(declaration);
			this.ImportXmlNodes(xmlDocument,declaration);
			stream.Close();
		}

		/// <summary>
		/// Descends one level per segment, reading from the end of the reversed list and removing
		/// each matched segment, so the caller's list is consumed. Only the first child with a
		/// matching name is followed; if that branch fails, null comes back without trying later
		/// siblings.
		/// </summary>
		internal XmlNodeBase FindNode(XmlNodeBase parent, ArrayList path)
		{
			foreach(XmlNodeBase cl in parent.Children)
			{
				if(cl.Name==(string)path[path.Count-1])
				{
					if(path.Count==1)
						return cl;
					if(path.Count>=2)
					{
						path.RemoveAt(path.Count-1);
						return FindNode(cl,path);
					}						
				}
			}
			return null;
		}

		internal void AddNodeAt(string path, XmlNodeBase node)
		{
			// add アイテム
			string[] strArr = path.Split(new char[]{'/'}, StringSplitOptions.RemoveEmptyEntries);
			System.Collections.ArrayList list = new ArrayList();
			// Reversal puts the first segment at the end, where FindNode reads it: "a/b/c" becomes
			// [c, b, a], so "a" is matched against the declaration's children first.
			Array.Reverse(strArr);
			foreach(string str in strArr)
				list.Add(str);
			XmlDocumentNode declaration = (XmlDocumentNode)this.Children[0];
			XmlNodeBase target = this.FindNode(declaration,list);
			if(target!=null)
				target.Add(node);


		}

		internal void ImportXmlNodes(System.Xml.XmlNode xmlNode,XmlNodeBase parent)
		{
			foreach(System.Xml.XmlNode childXmlNode in xmlNode.ChildNodes)
			{
				switch(childXmlNode.NodeType)
				{
					case System.Xml.XmlNodeType.Element:
						XmlNodeBase child = null;
						// Uses the serialized form to tell <x/> from <x></x>; the latter becomes
						// an ElementNode with empty text.
						if(childXmlNode.OuterXml.EndsWith("/>"))
						{
							child = new EmptyElementNode(childXmlNode.Name);
							foreach(System.Xml.XmlAttribute xmlAttr in childXmlNode.Attributes)
							{
								((EmptyElementNode)child).Attributes.Add(new XmlAttributeEntry(xmlAttr.Name,xmlAttr.Value));
							}
						}
						else
						{
							child = new ElementNode(childXmlNode.Name,(childXmlNode.HasChildNodes && childXmlNode.SelectSingleNode("*")==null) ? System.Security.SecurityElement.Escape(childXmlNode.InnerText) : childXmlNode.Value);
							foreach(System.Xml.XmlAttribute xmlAttr in childXmlNode.Attributes)
							{
								((ElementNode)child).Attributes.Add(new XmlAttributeEntry(xmlAttr.Name,xmlAttr.Value));
							}

						}
						parent.Add(child);
						ImportXmlNodes(childXmlNode,child);
						break;
					case System.Xml.XmlNodeType.XmlDeclaration:
					case System.Xml.XmlNodeType.Document:
						XmlDocumentNode declaration = (XmlDocumentNode)parent;
						// Replaces the default declaration with the source's own, so attributes
						// such as standalone are kept.
						declaration.Declaration = childXmlNode.OuterXml;
						ImportXmlNodes(childXmlNode,declaration);
						break;
					// Text, comments, whitespace and other node kinds are not imported as nodes; a text-only
					// element keeps its text, escaped, as InnerText.
					default:
						break;

				}
			}
		}
		internal void AddNodeWithId(string path, XmlNodeBase node)
		{
			string[] strArr = path.Split(new char[]{'/'}, StringSplitOptions.RemoveEmptyEntries);
			System.Collections.ArrayList list = new ArrayList();
			Array.Reverse(strArr);
			foreach(string str in strArr)
				list.Add(str);
			XmlDocumentNode declaration = (XmlDocumentNode)this.Children[0];
			XmlNodeBase target = this.FindNode(declaration,list);
			if(target!=null)
			{
				if(node is EmptyElementNode)
				{
					EmptyElementNode eL = (EmptyElementNode)node;
					foreach(XmlAttributeEntry attr in eL.Attributes)
						if(attr.Name == "Id")
							attr.Value += (target.Children.Count+1).ToString();
				}
				else if(node is ElementNode)
				{
					ElementNode eL = (ElementNode)node;
					foreach(XmlAttributeEntry attr in eL.Attributes)
						if(attr.Name == "Id")
							attr.Value += (target.Children.Count+1).ToString();
				}

				target.Add(node);
			}


		}

	}
}

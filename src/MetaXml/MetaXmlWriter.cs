/*
 * Writes an OpenDocument meta.xml part from the workbook's document properties. Write opens the
 * office:document-meta root, declares its namespaces and stores the writer for the helper methods.
 * WriteMeta then emits built-in properties as fixed elements and custom properties as user-defined
 * elements. Dates are formatted as local date and time with no zone.
 */
using Aspose.Cells.Properties;
using App.Helpers;
using Markup;
using Metadata;
using OpenDocument;
using System;

namespace MetaXml
{
	internal class MetaXmlWriter
	{
		private ExportContext context;

		private Aspose.Cells.Workbook workbook;

		private XmlWriter writer;

		internal MetaXmlWriter(ExportContext context)
		{
			this.context = context;
			this.workbook = context.workbook;
		}

		/// <summary>
		/// Must be called before the private helpers, since they use the writer stored here; the
		/// output is flushed at the end.
		/// </summary>
		internal void Write(XmlWriter writer)
		{
			this.writer = writer;
			writer.WriteDeclaration(false);
			writer.StartElement("office:document-meta");
			writer.WriteQualifiedAttribute("xmlns", "office", null, "urn:oasis:names:tc:opendocument:xmlns:office:1.0");
			writer.WriteQualifiedAttribute("xmlns", "xlink", null, "http://www.w3.org/1999/xlink");
			writer.WriteQualifiedAttribute("xmlns", "dc", null, "http://purl.org/dc/elements/1.1/");
			writer.WriteQualifiedAttribute("xmlns", "meta", null, "urn:oasis:names:tc:opendocument:xmlns:meta:1.0");
			writer.WriteQualifiedAttribute("xmlns", "ooo", null, "http://openoffice.org/2004/office");
			this.WriteMeta();
			writer.EndElementAuto();
			writer.Flush();
		}

		private void WriteMeta()
		{
			this.writer.StartElement("office:meta");
			BuiltInDocumentPropertyCollection builtInDocumentProperties = this.workbook.BuiltInDocumentProperties;
			// Text properties are written only when non-empty. LastSavedBy goes out as
			// meta:generator and Author as meta:initial-creator.
			if (!StringHelper.IsNullOrEmpty(builtInDocumentProperties.LastSavedBy))
			{
				this.writer.WriteElementString("meta:generator", builtInDocumentProperties.LastSavedBy);
			}
			if (!StringHelper.IsNullOrEmpty(builtInDocumentProperties.Author))
			{
				this.writer.WriteElementString("meta:initial-creator", builtInDocumentProperties.Author);
			}
			if (!StringHelper.IsNullOrEmpty(builtInDocumentProperties.Subject))
			{
				this.writer.WriteElementString("dc:subject", builtInDocumentProperties.Subject);
			}
			if (!StringHelper.IsNullOrEmpty(builtInDocumentProperties.Keywords))
			{
				this.writer.WriteElementString("meta:keyword", builtInDocumentProperties.Keywords);
			}
			if (!StringHelper.IsNullOrEmpty(builtInDocumentProperties.Title))
			{
				this.writer.WriteElementString("dc:title", builtInDocumentProperties.Title);
			}
			if (!StringHelper.IsNullOrEmpty(builtInDocumentProperties.Comments))
			{
				this.writer.WriteElementString("dc:description", builtInDocumentProperties.Comments);
			}
			// Dates are written only when the collection reports the property as present.
			if (builtInDocumentProperties.Contains("CreateTime"))
			{
				this.writer.WriteElementString("meta:creation-date", builtInDocumentProperties.CreatedTime.ToString("yyyy-MM-dd'T'HH:mm:ss"));
			}
			if (builtInDocumentProperties.Contains("LastSavedTime"))
			{
				this.writer.WriteElementString("dc:date", builtInDocumentProperties.LastSavedTime.ToString("yyyy-MM-dd'T'HH:mm:ss"));
			}
			if (builtInDocumentProperties.Contains("LastPrinted"))
			{
				this.writer.WriteElementString("meta:print-date", builtInDocumentProperties.LastPrinted.ToString("yyyy-MM-dd'T'HH:mm:ss"));
			}
			CustomDocumentPropertyCollection customDocumentProperties = this.workbook.CustomDocumentProperties;
			for (int i = 0; i < customDocumentProperties.Count; i++)
			{
				DocumentProperty documentProperty = customDocumentProperties[i];
				string name;
				// Custom properties with these three names are written as plain elements named
				// after the property; all other custom properties become meta:user-defined.
				if ((name = documentProperty.Name) != null && (name == "meta:editing-duration" || name == "meta:editing-cycles" || name == "meta:generator"))
				{
					this.writer.WriteElementString(documentProperty.Name, documentProperty.ToString());
				}
				else
				{
					this.WriteUserDefined(documentProperty);
				}
			}
			this.writer.EndElementAuto();
		}

		/// <summary>
		/// Emits one meta:user-defined element whose name attribute is the property name. The value
		/// type comes from the property type: Boolean as lowercase true or false, DateTime as a
		/// date, and Double or Number as float. Any other type is written as text with no
		/// meta:value-type attribute.
		/// </summary>
		private void WriteUserDefined(DocumentProperty documentProperty)
		{
			this.writer.StartElement("meta:user-defined");
			this.writer.WriteAttributeString("meta:name", documentProperty.Name);
			string valueType = null;
			string value = null;
			switch (documentProperty.Type)
			{
			case PropertyType.Boolean:
				valueType = "boolean";
				value = (((bool)documentProperty.Value) ? "true" : "false");
				break;
			default:
				value = documentProperty.ToString();
				break;
			case PropertyType.DateTime:
				valueType = "date";
				value = ((DateTime)documentProperty.Value).ToString("yyyy-MM-dd'T'HH:mm:ss");
				break;
			case PropertyType.Double:
			case PropertyType.Number:
				valueType = "float";
				value = documentProperty.ToString();
				break;
			}
			if (valueType != null)
			{
				this.writer.WriteAttributeString("meta:value-type", valueType);
			}
			this.writer.WriteString(value);
			this.writer.EndElementAuto();
		}
	}
}

/*
 * Reads a document's metadata block from a markup stream into the workbook's built-in and custom
 * document properties. The constructor takes both property collections from the workbook's
 * worksheets once, so every later read writes into the same collections. Read walks the children
 * of the outer element and passes each child named meta to ReadMeta. ReadMeta maps known elements
 * to built-in properties and sends user-defined values and a few statistic elements to the custom
 * collection. Any other element is skipped.
 */
using System;
using App.Records;
using Markup;

namespace MetaXml
{
	internal class MetadataReader
	{
		private Metadata.LayoutContext layoutContext;

		private Aspose.Cells.WorksheetCollection worksheets;

		private MarkupReader markupReader;

		private Aspose.Cells.Properties.CustomDocumentPropertyCollection customProperties;

		private Aspose.Cells.Properties.BuiltInDocumentPropertyCollection builtInProperties;

		internal MetadataReader(Metadata.LayoutContext context)
		{
			layoutContext = context;
			worksheets = context.workbook.Worksheets;
			customProperties = worksheets.CustomDocumentProperties;
			builtInProperties = worksheets.BuiltInDocumentProperties;
		}

		internal void Read(MarkupReader reader)
		{
			markupReader = reader;
			string text;
			// An empty element has no children, so it is skipped in one step and nothing is read.
			if (reader.IsEmptyElement())
			{
				reader.SkipElement();
				return;
			}
			reader.MoveToContent();
			reader.Read();
			while (DocumentHelpers.TryReadValue(reader))
			{
				text = reader.LocalName().ToLower();
				// The local name is lowered first, so Meta or META match as well; other children
				// are never passed to ReadMeta.
				if (text == null || !(text == "meta"))
				{
					continue;
				}
				ReadMeta(reader);
			}
		}

		internal void ReadMeta(MarkupReader reader)
		{
			if (reader.IsEmptyElement())
			{
				reader.SkipElement();
				return;
			}
			reader.Read();
			while (DocumentHelpers.TryReadValue(reader))
			{
				string name = reader.Name;
				string text = reader.LocalName();
				switch (text.ToLower())
				{
				case "user-defined":
				{
					string propertyName = reader.GetAttributeByName("name");
					string valueType = reader.GetAttributeByName("value-type");
					string valueText = reader.ReadElementText();
					// With no value-type attribute the raw text is stored as a string property.
					if (valueType == null)
					{
						customProperties.Add(propertyName, valueText);
						break;
					}
					if (valueType == "float")
					{
						double value = StringIdResolver.ParseDouble(valueText);
						customProperties.Add(propertyName, value);
						break;
					}
					if (valueType == "date")
					{
						DateTime dateValue = DateTimeParser.ParseDateTime(valueText);
						customProperties.Add(propertyName, dateValue);
						break;
					}
					if (valueType == "time")
					{
						// The parsed time number becomes a DateTime under the workbook's 1900 or
						// 1904 date system; if parsing fails, no property is added.
						try
						{
							double num = DateTimeParser.ParseTime(valueText);
							DateTime timeValue = Aspose.Cells.CellsHelper.GetDateTimeFromDouble(num, layoutContext.workbook.Settings.Date1904);
							customProperties.Add(propertyName, timeValue);
						}
						catch
						{
						}
						break;
					}
					if (valueType == "boolean")
					{
						// Only the exact lowercase text "true" gives true, so "True" or "1" store
						// false.
						customProperties.Add(propertyName, "true" == valueText);
					}
					else
					{
						customProperties.Add(propertyName, valueText);
					}
					break;
				}
				case "creator":
					builtInProperties.LastSavedBy = reader.ReadElementText();
					break;
				case "initial-creator":
					builtInProperties.Author = reader.ReadElementText();
					break;
				case "subject":
					builtInProperties.Subject = reader.ReadElementText();
					break;
				case "keyword":
					// Each keyword stands in an element of its own.
					string keyword = reader.ReadElementText();
					// Keywords from several elements are joined, so "a" then "b" give "a, b".
					builtInProperties.Keywords = (builtInProperties.Keywords == null) ? keyword : builtInProperties.Keywords + ", " + keyword;
					break;
				case "title":
					builtInProperties.Title = reader.ReadElementText();
					break;
				case "description":
					builtInProperties.Comments = reader.ReadElementText();
					break;
				case "creation-date":
					builtInProperties.CreatedTime = DateTimeParser.ParseDateTime(reader.ReadElementText());
					break;
				case "date":
				{
					string dateText = reader.ReadElementText();
					// A date that fails to parse leaves LastSavedTime unchanged, while
					// creation-date and print-date have no catch, so their parse errors reach the
					// caller.
					try
					{
						builtInProperties.LastSavedTime = DateTimeParser.ParseDateTime(dateText);
					}
					catch
					{
					}
					break;
				}
				case "print-date":
					builtInProperties.LastPrinted = DateTimeParser.ParseDateTime(reader.ReadElementText());
					break;
				case "editing-duration":
				case "editing-cycles":
				case "generator":
					// These take reader.Name as the custom property name rather than the lowered
					// local name.
					customProperties.Add(name, reader.ReadElementText());
					break;
				default:
					reader.SkipElement();
					break;
				}
			}
		}
	}
}

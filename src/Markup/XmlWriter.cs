/*
 * Streams XML text to a TextWriter without building a tree, for a StreamWriter, a StringBuilder or
 * a caller's StreamWriter. A start tag is left open after its name so that attribute calls can
 * append to it, and the next content, indent or end call closes it with '>'. Open element names
 * sit in a stack indexed by depth, and the end methods pop that stack. Text, attribute values and
 * names are escaped one character at a time against a 65536-entry property table shared by all
 * instances. Calls must therefore come in document order: start, attributes, content, end.
 */
using System;
using System.Text;
using System.IO;
using System.Threading;
using Markup;
using App.Helpers;
namespace Markup
{
	internal class XmlWriter
	{
		/// <summary>
		/// True while the current start tag still lacks its closing '&gt;', so attributes may still
		/// be written into it.
		/// </summary>
		private bool startTagOpen;
		/// <summary>
		/// One flag per open level, set when a child element or other indented output was written
		/// inside it, so its end tag goes on a new indented line. Plain text does not set it, so
		/// "&lt;a&gt;x&lt;/a&gt;" stays on one line.
		/// </summary>
		private bool[] hasContent;
		private bool[] flags;
		/// <summary>
		/// Stack of open qualified names, up to 256 levels; depth is the count of open elements.
		/// </summary>
		private string[] elementNames;
		private int depth;
		private TextWriter writer;
		private IndentStyle formatting;
		private char[] indentChars;
		/// <summary>
		/// When set, characters that need escaping are written as _xHHHH_ instead of numeric
		/// character references, and literal "_xHHHH_" sequences are protected.
		/// </summary>
		private bool escapeNames;
		private char[] buffer;
		private int bufferSize;
		/// <summary>
		/// One byte per UTF-16 code unit; a set 128 bit means the character is copied without
		/// escaping.
		/// </summary>
		private static byte[] charProperties;
		private static readonly object charPropertiesLock = new object();
		private static char[] selfClosingTagEnd = new char[] {
			' ',
			'/',
			'>'
		};
		private static char[] endTagStart = new char[] {
			'<',
			'/'
		};
		/// <summary>
		/// Every constructor must call Initialize, which sets up the stacks and the shared table
		/// used by the escaping methods.
		/// </summary>
		public XmlWriter(Stream stream, Encoding encoding)
		{
			writer = new StreamWriter(stream, encoding);
			Initialize();
		}
		public XmlWriter(StringBuilder builder)
		{
			writer = new StringWriter(builder);
			Initialize();
		}
		public XmlWriter(StreamWriter streamWriter)
		{
			writer = streamWriter;
			Initialize();
		}
		/// <summary>
		/// Writes the attribute straight into the output, so it must be called while the start tag
		/// is still open. With a null value this writes name="".
		/// </summary>
		public void WriteAttributeString(string name, string value)
		{
			writer.Write(' ');
			writer.Write(name);
			writer.Write('=');
			writer.Write('"');
			if (value != null)
			{
				WriteEscaped(value, true);
			}
			writer.Write('"');
		}
		public void WriteNamespacedAttributeString(string name, string ns, string value)
		{
			writer.Write(' ');
			writer.Write(name);
			writer.Write('=');
			writer.Write('"');
			if (value != null)
			{
				WriteEscaped(value, true);
			}
			writer.Write('"');
		}
		public void WriteQualifiedAttribute(string prefix, string localName, string ns, string value)
		{
			writer.Write(' ');
			if (prefix == null)
			{
				writer.Write(localName);
			}
			else
			{
				if (localName == null)
				{
					writer.Write(prefix);
				}
				else
				{
					writer.Write(prefix);
					writer.Write(':');
					writer.Write(localName);
				}
			}
			writer.Write('=');
			writer.Write('"');
			if (value != null)
			{
				WriteEscaped(value, true);
			}
			writer.Write('"');
		}
		/// <summary>
		/// With escape false the value is written as given, so the caller must supply text that is
		/// already valid inside double quotes.
		/// </summary>
		public void WriteQualifiedAttributeEscaped(string prefix, string localName, string ns, string value, bool escape)
		{
			writer.Write(' ');
			if (prefix == null)
			{
				writer.Write(localName);
			}
			else
			{
				if (localName == null)
				{
					writer.Write(prefix);
				}
				else
				{
					writer.Write(prefix);
					writer.Write(':');
					writer.Write(localName);
				}
			}
			writer.Write('=');
			writer.Write('"');
			if (value != null)
			{
				if (escape)
				{
					WriteEscaped(value, true);
				}
				else
				{
					writer.Write(value);
				}
			}
			writer.Write('"');
		}
		/// <summary>
		/// When indented, each level adds one indent character after a new line, so depth 2 writes
		/// "\n" plus two characters. Depth 0 gets no new line, which keeps the root element right
		/// after the declaration.
		/// </summary>
		private void WriteIndent(bool newElement)
		{
			if (startTagOpen)
			{
				writer.Write('>');
				startTagOpen = false;
			}
			if (formatting == IndentStyle.Indented && depth > 0)
			{
				writer.WriteLine();
				writer.Write(indentChars, 0, depth);
			}
		}
		/// <summary>
		/// Unlike WriteIndent, this starts a new line even at depth 0, so the root's end tag goes
		/// on its own line.
		/// </summary>
		private void WriteEndIndent(bool newElement)
		{
			if (startTagOpen)
			{
				writer.Write('>');
				startTagOpen = false;
			}
			if (formatting == IndentStyle.Indented)
			{
				writer.WriteLine();
				if (depth > 0)
				{
					writer.Write(indentChars, 0, depth);
				}
			}
		}
		/// <summary>
		/// Null or empty text returns before the pending start tag is closed, so an element can
		/// still close as self-closing afterwards.
		/// </summary>
		public void WriteString(string text)
		{
			if (text == null || text.Length == 0)
			{
				return;
			}
			if (startTagOpen)
			{
				writer.Write('>');
				startTagOpen = false;
			}
			WriteEscaped(text, false);
		}
		public void WriteText(string text, bool escape)
		{
			if (startTagOpen)
			{
				writer.Write('>');
				startTagOpen = false;
			}
			if (escape)
			{
				WriteEscaped(text, false);
			}
			else
			{
				writer.Write(text);
			}
		}
		public void WriteElementString(string name, string value)
		{
			WriteFullElement(null, name, null, value, true);
		}
		public void WriteNamespacedElementString(string name, string ns, string value)
		{
			WriteFullElement(null, name, ns, value, true);
		}
		/// <summary>
		/// Writes the whole element in one call without pushing it on the stack. A null or empty
		/// value gives "&lt;name /&gt;". Otherwise "a&lt;b" as value gives
		/// "&lt;name&gt;a&amp;lt;b&lt;/name&gt;".
		/// </summary>
		public void WriteFullElement(string prefix, string localName, string ns, string value, bool escape)
		{
			WriteIndent(true);
			// Marks the parent as having child content, so its end tag will be indented.
			if (depth > 0)
			{
				hasContent[depth - 1] = true;
			}
			string text = localName;
			if (prefix != null)
			{
				text = prefix + ":" + localName;
			}
			writer.Write('<');
			writer.Write(text);
			if (value != null && !(value == ""))
			{
				writer.Write('>');
				if (escape)
				{
					WriteEscaped(value, false);
				}
				else
				{
					writer.Write(value);
				}
				writer.Write(XmlWriter.endTagStart, 0, 2);
				writer.Write(text);
				writer.Write('>');
			}
			else
			{
				writer.Write(XmlWriter.selfClosingTagEnd, 0, XmlWriter.selfClosingTagEnd.Length);
			}
		}
		public void WriteQualifiedElement(string prefix, string localName, string ns, string value)
		{
			WriteFullElement(prefix, localName, ns, value, true);
		}
		public void StartElement(string name)
		{
			StartQualifiedElement(null, name, null);
		}
		public void StartPrefixedElement(string name, string ns)
		{
			StartQualifiedElement(null, name, ns);
		}
		/// <summary>
		/// Pushes the name after writing it, so the later end call repeats exactly the same
		/// prefixed text.
		/// </summary>
		public void StartQualifiedElement(string prefix, string localName, string ns)
		{
			WriteIndent(true);
			writer.Write('<');
			string text = localName;
			if (prefix != null)
			{
				text = prefix + ":" + localName;
			}
			writer.Write(text);
			if (depth > 0)
			{
				hasContent[depth - 1] = true;
			}
			this.elementNames[depth++] = text;
			startTagOpen = true;
		}
		public void StartQualifiedElementChecked(string prefix, string localName, bool encodeName)
		{
			WriteIndent(true);
			writer.Write('<');
			string text = localName;
			if (prefix != null)
			{
				text = prefix + ":" + localName;
			}
			if (encodeName)
			{
				WriteEncodedName(text);
			}
			else
			{
				writer.Write(text);
			}
			if (depth > 0)
			{
				hasContent[depth - 1] = true;
			}
			this.elementNames[depth++] = text;
			startTagOpen = true;
		}
		/// <summary>
		/// Always writes a full end tag, so an element with no content becomes
		/// "&lt;a&gt;&lt;/a&gt;" rather than "&lt;a /&gt;".
		/// </summary>
		public void EndElement()
		{
			depth--;
			if (startTagOpen)
			{
				writer.Write('>');
				startTagOpen = false;
			}
			else
			{
				// Indents the end tag only when child elements were written, then clears the flag
				// for the next element reusing this level.
				if (hasContent[depth])
				{
					WriteEndIndent(true);
					hasContent[depth] = false;
				}
			}
			string text = elementNames[depth];
			writer.Write(XmlWriter.endTagStart, 0, 2);
			writer.Write(text);
			writer.Write('>');
		}
		public void WriteComment(string text)
		{
			WriteIndent(true);
			writer.Write("<!--");
			writer.Write(text);
			writer.Write("-->");
		}
		/// <summary>
		/// An element whose start tag is still open closes as "&lt;a /&gt;", and its name is simply
		/// dropped from the stack.
		/// </summary>
		public void EndElementAuto()
		{
			depth--;
			if (startTagOpen)
			{
				writer.Write(XmlWriter.selfClosingTagEnd, 0, XmlWriter.selfClosingTagEnd.Length);
				startTagOpen = false;
				return;
			}
			if (hasContent[depth])
			{
				WriteEndIndent(true);
				hasContent[depth] = false;
			}
			string text = elementNames[depth];
			writer.Write(XmlWriter.endTagStart, 0, 2);
			writer.Write(text);
			writer.Write('>');
		}
		public void EndQualifiedElement(bool encodeName)
		{
			depth--;
			if (startTagOpen)
			{
				writer.Write(XmlWriter.selfClosingTagEnd, 0, XmlWriter.selfClosingTagEnd.Length);
				startTagOpen = false;
				return;
			}
			if (hasContent[depth])
			{
				WriteEndIndent(true);
				hasContent[depth] = false;
			}
			string text = elementNames[depth];
			writer.Write(XmlWriter.endTagStart, 0, 2);
			if (encodeName)
			{
				WriteEncodedName(text);
			}
			else
			{
				writer.Write(text);
			}
			writer.Write('>');
		}
		public void WriteXmlDeclaration()
		{
			writer.Write("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
		}
		public void WriteDeclaration(bool standalone)
		{
			if (standalone)
			{
				writer.Write("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>");
			}
			else
			{
				writer.Write("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
			}
			if (formatting == IndentStyle.Indented)
			{
				writer.WriteLine();
			}
		}
		public void WriteNewLineIfIndented()
		{
			if (formatting == IndentStyle.Indented)
			{
				writer.WriteLine();
			}
		}
		/// <summary>
		/// Markup is written unescaped after the pending start tag is closed and the indent is
		/// written.
		/// </summary>
		public void WriteRawMarkup(string markup)
		{
			WriteIndent(markup != null && !(markup == "") && markup[0] == '<');
			writer.Write(markup);
		}
		public void Flush()
		{
			writer.Flush();
		}
		public void Close()
		{
			writer.Close();
		}
		/// <summary>
		/// Encodes a name: listed punctuation and spaces become _xHHHH_ with the code unit in hex.
		/// Other characters without the 128 bit become _xHHHH_ when escapeNames is set, and
		/// &amp;#xHHHH; when it is not. Unchanged runs are written in slices from num up to i.
		/// </summary>
		private void WriteEncodedName(string name)
		{
			if (name == null)
			{
				return;
			}
			char[] array = name.ToCharArray();
			int num = 0;
			char c = '\0';
			for (int i = 0; i < array.Length; i++)
			{
				c = array[i];
				bool encode;
				if (c <= ')')
				{
					encode = c == '\n' || c == '\r' || c == ' ' || c == '"' || c == '&' || c == '\'' || c == '(' || c == ')';
				}
				else if (c <= '?')
				{
					// A colon is kept as a prefix separator and is encoded only as the final
					// character, for example "a:" becomes "a_x003A_".
					if (c == ':')
					{
						if (i == array.Length - 1)
						{
							if (i - num > 0)
							{
								writer.Write(array, num, i - num);
							}
							writer.Write("_x");
							writer.Write(NumberFormatter.IntToHex4Digits(c));
							writer.Write('_');
							num = i + 1;
						}
						continue;
					}
					encode = c == '.' || c == '/' || c == '<' || c == '>' || c == '?';
				}
				else if (c == '\\')
				{
					encode = true;
				}
				else if (c == '_')
				{
					// Under escapeNames, a '_' that starts "_x" + four hex digits + "_" is written
					// as "_x005F_", and the remaining "x0041_" of, say, "_x0041_" follows, so
					// decoding gives back the literal text.
					if (escapeNames && i + 6 < array.Length && array[i + 1] == 'x' && array[i + 6] == '_')
					{
						bool flag = true;
						for (int j = i + 2; j < i + 6; j++)
						{
							if (!XmlCharClass.IsHexDigit(array[j]))
							{
								flag = false;
								break;
							}
						}
						if (flag)
						{
							if (i - num > 0)
							{
								writer.Write(array, num, i - num);
							}
							writer.Write("_x005F_");
							num = i + 1;
						}
					}
					continue;
				}
				else
				{
					encode = false;
				}
				if (!encode && (XmlWriter.charProperties[(int)c] & 128) != 0)
				{
					continue;
				}
				if (i - num > 0)
				{
					writer.Write(array, num, i - num);
				}
				if (encode || escapeNames)
				{
					writer.Write("_x");
					writer.Write(NumberFormatter.IntToHex4Digits(c));
					writer.Write('_');
				}
				else if (c >= '\ud800' && c <= '\udbff')
				{
					if (i + 1 >= array.Length)
					{
						throw new XmlWriterException("Xml_SurrogatePairSplit");
					}
					writer.Write(c);
					i++;
					writer.Write(array[i]);
				}
				else
				{
					writer.Write("&#x");
					writer.Write(NumberFormatter.IntToHex4Digits(c));
					writer.Write(';');
				}
				num = i + 1;
			}
			if (num >= array.Length)
			{
				return;
			}
			writer.Write(array, num, array.Length - num);
		}
		/// <summary>
		/// Escapes text or an attribute value, copying runs of unchanged characters in one write
		/// and writing a replacement only where one is needed. Apostrophes are never escaped,
		/// because values are always wrapped in double quotes.
		/// </summary>
		private void WriteEscaped(string text, bool inAttribute)
		{
			if (text == null)
			{
				return;
			}
			char[] array = text.ToCharArray();
			int num = 0;
			char c = '\0';
			for (int i = 0; i < array.Length; i++)
			{
				c = array[i];
				if ((XmlWriter.charProperties[(int)c] & 128) != 0)
				{
					continue;
				}
				string replacement = null;
				switch (c)
				{
					case '"':
						if (!inAttribute)
						{
							continue;
						}
						replacement = "&quot;";
						break;
					case '\r':
						// In element text a CR followed by LF stays as it is, while a lone CR or
						// any CR in an attribute is escaped. In attributes LF is escaped too, so
						// the line breaks are not normalised away when the document is read back.
						if (!inAttribute && i + 1 < array.Length && array[i + 1] == '\n')
						{
							continue;
						}
						replacement = escapeNames ? "_x000d_" : "&#x000d;";
						break;
					case '\n':
						if (!inAttribute)
						{
							continue;
						}
						replacement = escapeNames ? "_x000a_" : "&#x000a;";
						break;
					case '\'':
						continue;
					case '<':
						replacement = "&lt;";
						break;
					case '>':
						replacement = "&gt;";
						break;
					case '&':
						replacement = "&amp;";
						break;
					case '_':
						if (!escapeNames || i + 6 >= array.Length || array[i + 1] != 'x' || array[i + 6] != '_')
						{
							continue;
						}
						bool flag = true;
						for (int j = i + 2; j < i + 6; j++)
						{
							if (!XmlCharClass.IsHexDigit(array[j]))
							{
								flag = false;
								break;
							}
						}
						if (!flag)
						{
							continue;
						}
						replacement = "_x005F_";
						break;
				}
				// Flushes the pending unchanged run before the replacement, then num moves past
				// the handled character, or past both halves of a surrogate pair.
				if (i - num > 0)
				{
					writer.Write(array, num, i - num);
				}
				if (replacement != null)
				{
					writer.Write(replacement);
				}
				else if (c >= '\ud800' && c <= '\udbff')
				{
					if (i + 1 >= array.Length)
					{
						throw new XmlWriterException("Xml_SurrogatePairSplit");
					}
					writer.Write(c);
					i++;
					writer.Write(array[i]);
				}
				else if (escapeNames)
				{
					writer.Write("_x");
					writer.Write(NumberFormatter.IntToHex4Digits(c));
					writer.Write('_');
				}
				else
				{
					writer.Write("&#x");
					writer.Write(NumberFormatter.IntToHex4Digits(c));
					writer.Write(';');
				}
				num = i + 1;
			}
			if (num >= array.Length)
			{
				return;
			}
			writer.Write(array, num, array.Length - num);
		}
		private void Initialize()
		{
			indentChars = new string(' ', 256).ToCharArray();
			startTagOpen = false;
			hasContent = new bool[256];
			elementNames = new string[256];
			formatting = IndentStyle.None;
			flags = new bool[1];
			bufferSize = 4096;
			buffer = new char[bufferSize];
			// Double-checked lazy setup: the second check inside the lock keeps two threads from
			// both building the table.
			if (XmlWriter.charProperties == null)
			{
				Monitor.Enter(XmlWriter.charPropertiesLock);
				try
				{
					if (XmlWriter.charProperties == null)
					{
						// The 65536 size means any char used as an index is in range. Entries past
						// the copied table stay zero, so those characters are escaped.
						byte[] array = new byte[65536];
						byte[] properties = CharTypeTables.GetCharProperties();
						Array.Copy(properties, 0, array, 0, properties.Length);
						// Makes the filled array visible to other threads before the reference is
						// published, since readers outside the lock test the reference alone.
						Thread.MemoryBarrier();
						XmlWriter.charProperties = array;
					}
				}
				finally
				{
					Monitor.Exit(XmlWriter.charPropertiesLock);
				}
			}
		}
		public IndentStyle Formatting
		{
			get
			{
				return formatting;
			}
			set
			{
				formatting = value;
			}
		}
		public void SetIndentChar(char indentChar)
		{
			// Builds 256 copies, one per possible depth, because indenting writes depth characters
			// from this array.
			indentChars = new string(indentChar, 256).ToCharArray();
		}
		public bool IsNameEscapeEnabled()
		{
			return escapeNames;
		}
		public void SetNameEscapeEnabled(bool enabled)
		{
			escapeNames = enabled;
		}
		public void SetIndentation(int indentation)
		{
		}
		public void SetNewLineOnAttributes(bool newLineOnAttributes)
		{
		}
	}
}

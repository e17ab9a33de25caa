/*
 * Reads XML-like markup one node at a time from a char buffer loaded from a stream, a file or a
 * string, and can also skip a subtree, return an element's text or raw inner markup, or build a
 * linked node tree. Read is the entry point: it skips whitespace unless raw text mode is on, then
 * hands a '<' to ReadTag and any other char to ReadText. Both leave their result in slot 0 of
 * Nodes, with attributes in slots 1 through AttributeCount. All scanning shares charIndex, the
 * last char examined, and tokenStart, the first char of the token being collected; entity and
 * escape decoding rewrite the buffer in place and move both indexes. A '\0' at index BufferLength
 * marks the end of loaded chars, and the refill methods differ in what they keep of the current
 * token: RefillOrThrow and TryRefill keep nothing, RefillBuffer keeps it in the buffer, and
 * FillBufferKeepingText moves it into TextBuilder.
 */
using System;
using System.Text;
using System.IO;
using App.Helpers;

namespace Markup
{
	internal class MarkupReader
	{
		/// <summary>
		/// Named references for code points 161 (&amp;iexcl;) through 255 (&amp;yuml;), listed in
		/// code-point order, so that ResolveEntity can take an entry's index plus 161 as its code.
		/// </summary>
		private static readonly string[] Latin1Entities = new string[]
		{
			"&iexcl;", "&cent;", "&pound;", "&curren;", "&yen;", "&brvbar;", "&sect;", "&uml;",
			"&copy;", "&ordf;", "&laquo;", "&not;", "&shy;", "&reg;", "&macr;", "&deg;",
			"&plusmn;", "&sup2;", "&sup3;", "&acute;", "&micro;", "&para;", "&middot;", "&cedil;",
			"&sup1;", "&ordm;", "&raquo;", "&frac14;", "&frac12;", "&frac34;", "&iquest;", "&Agrave;",
			"&Aacute;", "&Acirc;", "&Atilde;", "&Auml;", "&Aring;", "&AElig;", "&Ccedil;", "&Egrave;",
			"&Eacute;", "&Ecirc;", "&Euml;", "&Igrave;", "&Iacute;", "&Icirc;", "&Iuml;", "&ETH;",
			"&Ntilde;", "&Ograve;", "&Oacute;", "&Ocirc;", "&Otilde;", "&Ouml;", "&times;", "&Oslash;",
			"&Ugrave;", "&Uacute;", "&Ucirc;", "&Uuml;", "&Yacute;", "&THORN;", "&szlig;", "&agrave;",
			"&aacute;", "&acirc;", "&atilde;", "&auml;", "&aring;", "&aelig;", "&ccedil;", "&egrave;",
			"&eacute;", "&ecirc;", "&euml;", "&igrave;", "&iacute;", "&icirc;", "&iuml;", "&eth;",
			"&ntilde;", "&ograve;", "&oacute;", "&ocirc;", "&otilde;", "&ouml;", "&divide;", "&oslash;",
			"&ugrave;", "&uacute;", "&ucirc;", "&uuml;", "&yacute;", "&thorn;", "&yuml;"
		};

		/// <summary>
		/// Interns names; the attribute lookups compare names by reference against strings added to
		/// this table.
		/// </summary>
		public AtomTable NameTable;
		/// <summary>
		/// Raw text mode saved per open element depth during BuildTree; it is allocated with 256
		/// entries on first use and doubled when the depth reaches its length.
		/// </summary>
		public bool[] WhitespaceStack;
		/// <summary>
		/// When true, ReadText decodes "_xHHHH_" escapes in text content.
		/// </summary>
		internal bool ResolveCharRefs;
		/// <summary>
		/// The same switch for attribute values; SetResolveCharRefs sets both flags together.
		/// </summary>
		internal bool ResolveCharRefsDefault;
		/// <summary>
		/// When true, Read does not skip whitespace before a node and ReadText keeps leading
		/// whitespace, so text comes back as written.
		/// </summary>
		public bool RawTextMode;
		/// <summary>
		/// Loaded chars; the array is one slot longer than the largest read, so the '\0' end mark
		/// at BufferLength always fits, and the scan loops treat that '\0' as a request to load
		/// more.
		/// </summary>
		public char[] CharBuffer;
		public int BufferLength;
		/// <summary>
		/// Index of the first char of the token being collected; RefillBuffer and the two decoders
		/// move it when they shift chars.
		/// </summary>
		public int tokenStart;
		/// <summary>
		/// Slot 0 is the current element, text or other node; slots 1 through AttributeCount hold
		/// the attributes of the current start tag. Slots are reused from tag to tag, and the array
		/// doubles when an attribute needs a slot past its end.
		/// </summary>
		public NodeInfo[] Nodes;
		/// <summary>
		/// Node reported by the accessors: slot 0 after each Read, or an attribute slot after
		/// MoveToNextAttribute.
		/// </summary>
		public NodeInfo CurrentNode;
		public int AttributeCount;
		private StreamReader reader;
		/// <summary>
		/// When false, end tags are skipped to their '&gt;' without reading their name; when true,
		/// their prefix and local name are stored.
		/// </summary>
		public bool StrictNames;
		/// <summary>
		/// How many chars a single read may put into CharBuffer; the array itself is one longer,
		/// for the end mark.
		/// </summary>
		private int bufferSize = 4096;
		/// <summary>
		/// Reused as the parent of the tree built by BuildTree; its LastChild and NextSibling are
		/// cleared at the start of each build.
		/// </summary>
		public Node Root = new DefaultTreeNode();
		/// <summary>
		/// Holds the part of a token already read when the buffer is refilled in the middle of
		/// text, a CData section or inner markup; it is emptied when that token is finished.
		/// </summary>
		public StringBuilder TextBuilder = new StringBuilder(16);
		/// <summary>
		/// Starts at -1 so that the first increment lands on index 0.
		/// </summary>
		public int charIndex = -1;
		/// <summary>
		/// Position used by MoveToNextAttribute; -1 stands for the element itself.
		/// </summary>
		public int attrIndex = -1;

		public static MarkupReader Create(string source, bool fromFile)
		{
			return new MarkupReader(source, fromFile);
		}

		public MarkupReader(Stream stream)
		{
			this.reader = new StreamReader(stream, Encoding.UTF8);
			this.Initialize();
		}

		public MarkupReader(Stream stream, Encoding encoding)
		{
			this.reader = new StreamReader(stream, ((encoding == null) ? Encoding.UTF8 : encoding));
			this.Initialize();
		}

		/// <summary>
		/// For a file, chars come through a UTF-8 StreamReader; for a string, the text is copied
		/// into an array one slot longer whose last slot stays '\0' as the end mark, and no reader
		/// is kept, so every later refill finds end of input.
		/// </summary>
		public MarkupReader(string source, bool fromFile)
		{
			if (fromFile)
			{
				FileStream fileStream = File.OpenRead(source);
				this.reader = new StreamReader(fileStream, Encoding.UTF8);
			}
			else
			{
				this.CharBuffer = new char[source.Length + 1];
				source.CopyTo(0, this.CharBuffer, 0, source.Length);
				this.BufferLength = source.Length;
				this.charIndex = -1;
			}
			this.Initialize();
		}

		/// <summary>
		/// Only a stream or file source has a reader to close; closing a StreamReader also closes
		/// the stream under it.
		/// </summary>
		public void Close()
		{
			if (this.reader != null)
			{
				this.reader.Close();
			}
		}

		/// <summary>
		/// Picks the first buffer size from the stream length when the stream can seek: a 100-byte
		/// stream gives 101, one more than its length; a length over 65535 gives 8192; any other
		/// length, or a stream that cannot seek, gives 4096.
		/// </summary>
		public static int GetBufferSize(Stream stream)
		{
			int size = 4096;
			if (stream.CanSeek)
			{
				long length = stream.Length + 1L;
				if (length < (long)size)
				{
					return (int)length;
				}
				if (length > 65536L)
				{
					size = 8192;
				}
			}
			return size;
		}

		/// <summary>
		/// Resets the node slots and the name table, and with a reader loads the first block of
		/// chars.
		/// </summary>
		private void Initialize()
		{
			this.Nodes = new NodeInfo[8];
			this.Nodes[0] = new NodeInfo();
			this.CurrentNode = this.Nodes[0];
			this.attrIndex = -1;
			this.AttributeCount = 0;
			this.NameTable = new AtomTable();
			if (this.reader != null)
			{
				this.bufferSize = MarkupReader.GetBufferSize(this.reader.BaseStream);
				this.CharBuffer = new char[this.bufferSize];
				// bufferSize becomes one less than the array length, so after a full read the last
				// slot keeps the '\0' it got on allocation.
				this.bufferSize--;
				this.BufferLength = this.reader.Read(this.CharBuffer, 0, this.bufferSize);
				this.charIndex = -1;
			}
		}

		/// <summary>
		/// Advances to the next node. Returns false only at end of input, leaving slot 0 with kind
		/// TrimLeadingWhitespace; charIndex is then stepped back so later calls hit the same end again.
		/// </summary>
		public bool Read()
		{
			// In raw text mode every char, whitespace included, belongs to the next node, so only
			// a single step is taken.
			if (this.RawTextMode)
			{
				this.charIndex++;
				if (this.charIndex >= this.BufferLength && !this.TryRefill())
				{
					this.CurrentNode = this.Nodes[0];
					this.CurrentNode.Kind = XmlNodeKind.None;
					this.charIndex--;
					return false;
				}
			}
			else
			{
				// Skips whitespace, plus the two control chars listed below, before the node.
				bool skipping = true;
				while (skipping)
				{
					this.charIndex++;
					char c = this.CharBuffer[this.charIndex];
					switch (c)
					{
					case '\t':
					case '\n':
					case '\r':
					case '\u0010':
					case '\u0013':
					case ' ':
						break;
					// A '\0' before BufferLength is skipped like whitespace; at BufferLength it
					// triggers a refill, after which charIndex goes back to -1 so the next
					// increment reads index 0.
					case '\0':
						if (this.charIndex >= this.BufferLength)
						{
							if (!this.TryRefill())
							{
								this.CurrentNode = this.Nodes[0];
								this.CurrentNode.Kind = XmlNodeKind.None;
								this.charIndex--;
								return false;
							}
							this.charIndex--;
						}
						break;
					default:
						skipping = false;
						break;
					}
				}
			}
			// charIndex now sits on the node's first char.
			if (this.CharBuffer[this.charIndex] == '<')
			{
				this.ReadTag();
				return true;
			}
			// Text runs from here to the next '<', and ReadText leaves charIndex on that '<'.
			this.tokenStart = this.charIndex;
			string text = this.ReadText();
			this.CurrentNode = this.Nodes[0];
			this.CurrentNode.LocalName = (this.CurrentNode.Prefix = null);
			this.CurrentNode.CachedName = null;
			this.attrIndex = -1;
			this.AttributeCount = 0;
			this.CurrentNode.Value = text;
			this.CurrentNode.Kind = XmlNodeKind.Text;
			// Steps back off the '<' so the next Read increments onto it and parses the tag.
			this.charIndex--;
			return true;
		}

		/// <summary>
		/// Parses the tag whose '&lt;' is at charIndex into slot 0 and the attribute slots, leaving
		/// charIndex on the tag's final '&gt;' so the next Read starts after it. PreserveSpace in
		/// slot 0 serves as the empty-element flag: it is set for "&lt;a/&gt;" and "&lt;a
		/// b='c'/&gt;" and read by IsEmptyElement, ReadElementText, SkipElement and ReadInnerXml.
		/// "&lt;!" and "&lt;?" constructs are handed off and only set Kind.
		/// </summary>
		private void ReadTag()
		{
			this.CurrentNode = this.Nodes[0];
			this.CurrentNode.Prefix = null;
			this.CurrentNode.LocalName = (this.CurrentNode.Value = null);
			this.CurrentNode.CachedName = null;
			this.CurrentNode.PreserveSpace = false;
			this.attrIndex = -1;
			this.AttributeCount = 0;
			this.charIndex++;
			if (this.charIndex >= this.BufferLength)
			{
				this.RefillOrThrow();
			}
			char c = this.CharBuffer[this.charIndex];
			switch (c)
			{
			case '!':
				this.ReadBangConstruct();
				return;
			case '?':
				this.CurrentNode.Kind = XmlNodeKind.ProcessingInstruction;
				this.SkipProcessingInstruction();
				return;
			// With StrictNames off only the closing '>' is searched for, so Prefix and LocalName
			// stay null.
			case '/':
			{
				this.CurrentNode.Kind = XmlNodeKind.EndElement;
				if (!this.StrictNames)
				{
					do
					{
						this.charIndex++;
						if (this.charIndex >= this.BufferLength)
						{
							this.RefillOrThrow();
						}
					}
					while (this.CharBuffer[this.charIndex] != '>');
					return;
				}
				// The name starts after '/', a ':' splits off the prefix, and trailing whitespace
				// is trimmed below; "</p:item >" gives prefix "p" and local name "item".
				this.tokenStart = this.charIndex + 1;
				bool inEndTag = true;
				while (inEndTag)
				{
					this.charIndex++;
					c = this.CharBuffer[this.charIndex];
					switch (c)
					{
					case '&':
						this.ResolveEntity();
						break;
					// RefillBuffer keeps the chars from tokenStart, and the step back lets the
					// next increment land on the first newly loaded char.
					case '\0':
						this.RefillBuffer();
						this.charIndex--;
						break;
					case '>':
						inEndTag = false;
						break;
					case ':':
						this.CurrentNode.Prefix = this.NameTable.Add(this.CharBuffer, this.tokenStart, this.charIndex - this.tokenStart);
						this.tokenStart = this.charIndex + 1;
						break;
					}
				}
				int end = this.charIndex - 1;
				while (end >= this.tokenStart)
				{
					char endChar = this.CharBuffer[end];
					if (endChar != '\t' && endChar != '\n' && endChar != '\r' && endChar != ' ')
					{
						break;
					}
					end--;
				}
				// A name made only of whitespace leaves LocalName null.
				if (end >= this.tokenStart)
				{
					this.CurrentNode.LocalName = this.NameTable.Add(this.CharBuffer, this.tokenStart, end - this.tokenStart + 1);
				}
				return;
			}
			// A name starting with '&' or an "_xHHHH_" escape is decoded first; tokenStart is then
			// set at charIndex, which is on the decoded char, or on the unchanged '&' or '_' when
			// nothing was decoded.
			case '&':
				this.ResolveEntity();
				break;
			case '_':
				this.DecodeEscapedChar();
				break;
			}
			this.CurrentNode.Kind = XmlNodeKind.Element;
			bool inName = true;
			bool tagClosed = false;
			this.tokenStart = this.charIndex;
			// The name ends at whitespace, '/' or '>'; a ':' moves tokenStart past the prefix, so
			// "<x:root>" gives prefix "x" and local name "root".
			while (inName)
			{
				this.charIndex++;
				c = this.CharBuffer[this.charIndex];
				switch (c)
				{
				case '\t':
				case '\n':
				case '\r':
				case ' ':
					inName = false;
					break;
				case '\0':
					this.RefillBuffer();
					this.charIndex--;
					break;
				case '&':
					this.ResolveEntity();
					break;
				case ':':
					this.CurrentNode.Prefix = this.NameTable.Add(this.CharBuffer, this.tokenStart, this.charIndex - this.tokenStart);
					this.tokenStart = this.charIndex + 1;
					break;
				// '/' ends the name of an empty element such as "<br/>".
				case '/':
					inName = false;
					tagClosed = true;
					this.CurrentNode.PreserveSpace = true;
					break;
				case '_':
					this.DecodeEscapedChar();
					break;
				case '>':
					inName = false;
					tagClosed = true;
					break;
				}
			}
			// LocalName runs from tokenStart up to, not including, the char that ended the name.
			this.CurrentNode.LocalName = this.NameTable.Add(this.CharBuffer, this.tokenStart, this.charIndex - this.tokenStart);
			if (tagClosed)
			{
				// For "<br/>" charIndex is on '/', and one step puts it on the '>' taken to
				// follow.
				if (this.CurrentNode.PreserveSpace)
				{
					this.charIndex++;
					if (this.charIndex >= this.BufferLength)
					{
						this.RefillOrThrow();
					}
				}
				return;
			}
			// Leading whitespace moves tokenStart forward, so each attribute name starts at its
			// first non-space char.
			this.tokenStart = this.charIndex + 1;
			bool inAttributes = true;
			NodeInfo attribute = null;
			while (inAttributes)
			{
				this.charIndex++;
				c = this.CharBuffer[this.charIndex];
				switch (c)
				{
				case '\t':
				case '\n':
				case '\r':
				case ' ':
					if (this.charIndex == this.tokenStart)
					{
						this.tokenStart++;
					}
					break;
				case '\0':
					this.RefillBuffer();
					this.charIndex--;
					break;
				// A ':' before '=' takes the next slot for a new attribute and records its prefix;
				// the '=' case then finds attribute already set and only adds the local name.
				case ':':
					this.AttributeCount++;
					if (this.AttributeCount >= this.Nodes.Length)
					{
						NodeInfo[] grown = new NodeInfo[this.Nodes.Length << 1];
						Array.Copy(this.Nodes, grown, this.Nodes.Length);
						this.Nodes = grown;
					}
					// A slot left from an earlier tag is reused; its cached name and old value are
					// reset here before the new fields are stored.
					if (this.Nodes[this.AttributeCount] == null)
					{
						attribute = new NodeInfo();
						attribute.Kind = XmlNodeKind.Attribute;
						this.Nodes[this.AttributeCount] = attribute;
					}
					else
					{
						attribute = this.Nodes[this.AttributeCount];
						attribute.CachedName = null;
						attribute.Value = null;
					}
					attribute.Prefix = this.NameTable.Add(this.CharBuffer, this.tokenStart, this.charIndex - this.tokenStart);
					this.tokenStart = this.charIndex + 1;
					break;
				case '=':
					// attribute is null unless a ':' already opened this attribute's slot.
					if (attribute == null)
					{
						this.AttributeCount++;
						// AttributeCount + 1 > Length is the same growth test as the ':' case's
						// AttributeCount >= Length.
						if (this.AttributeCount + 1 > this.Nodes.Length)
						{
							NodeInfo[] grown = new NodeInfo[this.Nodes.Length << 1];
							Array.Copy(this.Nodes, grown, this.Nodes.Length);
							this.Nodes = grown;
						}
						if (this.Nodes[this.AttributeCount] == null)
						{
							attribute = new NodeInfo();
							attribute.Kind = XmlNodeKind.Attribute;
							this.Nodes[this.AttributeCount] = attribute;
						}
						else
						{
							attribute = this.Nodes[this.AttributeCount];
							attribute.Prefix = null;
							attribute.CachedName = null;
						}
					}
					// Walks back from the char before '=' over whitespace, so "a = 'v'" gives
					// local name "a"; if only whitespace lies before '=', LocalName is left as it
					// was.
					for (int k = this.charIndex - 1; k >= this.tokenStart; k--)
					{
						char nameChar = this.CharBuffer[k];
						if (nameChar != '\t' && nameChar != '\n' && nameChar != '\r' && nameChar != ' ')
						{
							attribute.LocalName = this.NameTable.Add(this.CharBuffer, this.tokenStart, k - this.tokenStart + 1);
							break;
						}
					}
					bool seekingValue = true;
					// Stays true when the value starts without a quote; such a value ends at
					// whitespace, "/>" or '>'.
					bool unquoted = true;
					// Skips whitespace after '='; a quote char starts a quoted value just after
					// it, and any other char starts an unquoted value at itself.
					while (seekingValue)
					{
						this.charIndex++;
						c = this.CharBuffer[this.charIndex];
						switch (c)
						{
						case '\t':
						case '\n':
						case '\r':
						case ' ':
							break;
						case '\0':
							this.RefillOrThrow();
							this.charIndex--;
							break;
						case '"':
						case '\'':
							unquoted = false;
							seekingValue = false;
							this.tokenStart = this.charIndex + 1;
							break;
						default:
							seekingValue = false;
							this.tokenStart = this.charIndex;
							break;
						}
					}
					// For an unquoted value this holds its first char, but the unquoted flag keeps
					// it from ever closing the value.
					char quote = this.CharBuffer[this.charIndex];
					bool inValue = true;
					while (inValue)
					{
						// A quoted value ends only at its own quote char, so in a='x"y' the value
						// is x"y.
						this.charIndex++;
						c = this.CharBuffer[this.charIndex];
						switch (c)
						{
						case '"':
						case '\'':
							if (quote == c && !unquoted)
							{
								inValue = false;
							}
							break;
						case '\t':
						case '\n':
						case '\r':
						case ' ':
							if (unquoted)
							{
								inValue = false;
							}
							break;
						// RefillBuffer keeps the partial value from tokenStart, unlike the
						// RefillOrThrow used while seeking the value, when nothing had been
						// collected yet.
						case '\0':
							this.RefillBuffer();
							this.charIndex--;
							break;
						// An unquoted value ended by "/>" marks the element as empty, as in <a
						// b=c/>; any other '/' stays in the value, as in <a href=x/y>.
						case '/':
							// Peeks at the char after '/', loading more input first when it lies
							// past the loaded chars.
							if (this.charIndex + 1 >= this.BufferLength)
							{
								this.EnsureBufferCapacity(1);
							}
							if (unquoted && this.CharBuffer[this.charIndex + 1] == '>')
							{
								inValue = false;
								inAttributes = false;
								this.CurrentNode.PreserveSpace = true;
							}
							break;
						case '&':
							this.ResolveEntity();
							break;
						case '_':
							if (this.ResolveCharRefsDefault)
							{
								this.DecodeEscapedChar();
							}
							break;
						case '>':
							if (unquoted)
							{
								inValue = false;
								inAttributes = false;
							}
							break;
						}
					}
					// The value runs from tokenStart up to the terminator, so surrounding quotes
					// are left out; entities and escapes inside were already decoded in the
					// buffer.
					attribute.Value = new string(this.CharBuffer, this.tokenStart, this.charIndex - this.tokenStart);
					this.tokenStart = this.charIndex + 1;
					// Clearing attribute makes the next ':' or '=' take a fresh slot.
					attribute = null;
					break;
				case '>':
					inAttributes = false;
					break;
				// A '/' outside a value marks the element empty and ends the scan; the char after
				// it is stepped over below as the closing '>'.
				case '/':
					inAttributes = false;
					this.CurrentNode.PreserveSpace = true;
					break;
				case '&':
					this.ResolveEntity();
					break;
				}
			}
			// For an empty element charIndex is on the '/' here, so one step moves it onto the
			// '>'.
			if (this.CurrentNode.PreserveSpace)
			{
				this.charIndex++;
				if (this.charIndex >= this.BufferLength)
				{
					this.RefillOrThrow();
				}
			}
		}

		/// <summary>
		/// Moves charIndex onto the '&gt;' of the next "?&gt;", discarding everything before it;
		/// refills go through RefillOrThrow, so input that ends first throws ParseException.
		/// </summary>
		public void SkipProcessingInstruction()
		{
			while (true)
			{
				this.charIndex++;
				if (this.charIndex >= this.BufferLength)
				{
					this.RefillOrThrow();
				}
				if (this.CharBuffer[this.charIndex] != '?')
				{
					continue;
				}
				this.charIndex++;
				if (this.charIndex >= this.BufferLength)
				{
					this.RefillOrThrow();
				}
				if (this.CharBuffer[this.charIndex] == '>')
				{
					return;
				}
			}
		}

		/// <summary>
		/// Skips a "&lt;!" construct nested in other content and reports its kind without storing
		/// any text: CData for "[...]]&gt;", Comment for a comment, Declaration otherwise.
		/// </summary>
		public XmlNodeKind ReadDeclaration()
		{
			XmlNodeKind result = XmlNodeKind.Comment;
			this.charIndex++;
			if (this.charIndex >= this.BufferLength)
			{
				this.RefillOrThrow();
			}
			char c = this.CharBuffer[this.charIndex];
			// After "<![" the section runs to the first '>' directly after two or more ']', so a
			// lone "]>" inside does not end it.
			if (c == '[')
			{
				result = XmlNodeKind.CData;
				bool inSection = true;
				while (inSection)
				{
					this.charIndex++;
					if (this.charIndex >= this.BufferLength)
					{
						this.RefillOrThrow();
					}
					if (this.CharBuffer[this.charIndex] == ']')
					{
						int brackets = 0;
						do
						{
							brackets++;
							this.charIndex++;
							if (this.charIndex >= this.BufferLength)
							{
								this.RefillOrThrow();
							}
						}
						while (this.CharBuffer[this.charIndex] == ']');
						if (brackets >= 2)
						{
							inSection = (this.CharBuffer[this.charIndex] != '>');
						}
					}
				}
				return result;
			}
			// A comment must open with "<!--", or ParseException is thrown; it ends at a '>'
			// directly after two or more '-'.
			if (c == '-')
			{
				bool inComment = true;
				result = XmlNodeKind.Comment;
				this.charIndex++;
				if (this.charIndex >= this.BufferLength)
				{
					this.RefillOrThrow();
				}
				if (this.CharBuffer[this.charIndex] != '-')
				{
					throw new ParseException("Invalid xml comment");
				}
				while (inComment)
				{
					this.charIndex++;
					if (this.charIndex >= this.BufferLength)
					{
						this.RefillOrThrow();
					}
					if (this.CharBuffer[this.charIndex] == '-')
					{
						int dashes = 0;
						do
						{
							dashes++;
							this.charIndex++;
							if (this.charIndex >= this.BufferLength)
							{
								this.RefillOrThrow();
							}
						}
						while (this.CharBuffer[this.charIndex] == '-');
						if (dashes >= 2)
						{
							inComment = (this.CharBuffer[this.charIndex] != '>');
						}
					}
				}
				return result;
			}
			// Any other "<!" construct, such as a DOCTYPE, ends at a '>' outside quotes; quoted
			// strings are skipped whole so a '>' inside them does not end it.
			result = XmlNodeKind.Declaration;
			bool inDeclaration = true;
			while (inDeclaration)
			{
				this.charIndex++;
				c = this.CharBuffer[this.charIndex];
				switch (c)
				{
				case '\0':
					this.RefillOrThrow();
					this.charIndex--;
					break;
				case '>':
					inDeclaration = false;
					break;
				case '"':
				case '\'':
				{
					char quote = c;
					do
					{
						this.charIndex++;
						if (this.charIndex >= this.BufferLength)
						{
							this.RefillOrThrow();
						}
					}
					while (this.CharBuffer[this.charIndex] != quote);
					break;
				}
				// An internal subset in brackets may hold nested declarations and processing
				// instructions, skipped by recursion, and must close with "]>" or ParseException
				// is thrown.
				case '[':
				{
					bool inSubset = true;
					while (inSubset)
					{
						this.charIndex++;
						c = this.CharBuffer[this.charIndex];
						switch (c)
						{
						case '\0':
							this.RefillOrThrow();
							this.charIndex--;
							break;
						case ']':
							this.charIndex++;
							if (this.charIndex >= this.BufferLength)
							{
								this.RefillOrThrow();
							}
							if (this.CharBuffer[this.charIndex] != '>')
							{
								throw new ParseException("missing \">\" of DTD in");
							}
							inSubset = false;
							inDeclaration = false;
							break;
						case '<':
							this.charIndex++;
							if (this.charIndex >= this.BufferLength)
							{
								this.RefillOrThrow();
							}
							if (this.CharBuffer[this.charIndex] == '?')
							{
								this.SkipProcessingInstruction();
							}
							else if (this.CharBuffer[this.charIndex] == '!')
							{
								this.ReadDeclaration();
							}
							break;
						case '"':
						case '\'':
						{
							char subsetQuote = c;
							do
							{
								this.charIndex++;
								if (this.charIndex >= this.BufferLength)
								{
									this.RefillOrThrow();
								}
							}
							while (this.CharBuffer[this.charIndex] != subsetQuote);
							break;
						}
						}
					}
					break;
				}
				}
			}
			return result;
		}

		/// <summary>
		/// Reads a "&lt;!" construct for ReadTag into slot 0: a CData section keeps its content as
		/// Value, while comments and declarations are skipped with only Kind set, using the same
		/// scans as ReadDeclaration.
		/// </summary>
		public void ReadBangConstruct()
		{
			this.charIndex++;
			if (this.charIndex >= this.BufferLength)
			{
				this.RefillOrThrow();
			}
			char c = this.CharBuffer[this.charIndex];
			if (c == '[')
			{
				this.CurrentNode.Kind = XmlNodeKind.CData;
				// Skips to the second '[', as in "<![CDATA[", so the content starts just after it.
				do
				{
					this.charIndex++;
					if (this.charIndex >= this.BufferLength)
					{
						this.RefillOrThrow();
					}
				}
				while (this.CharBuffer[this.charIndex] != '[');
				this.tokenStart = this.charIndex + 1;
				// The content scan uses FillBufferKeepingText, so a section longer than the buffer
				// is gathered in TextBuilder across refills.
				while (true)
				{
					this.charIndex++;
					if (this.charIndex >= this.BufferLength)
					{
						this.FillBufferKeepingText();
					}
					if (this.CharBuffer[this.charIndex] != ']')
					{
						continue;
					}
					int brackets = 0;
					do
					{
						brackets++;
						this.charIndex++;
						if (this.charIndex >= this.BufferLength)
						{
							this.FillBufferKeepingText();
						}
					}
					while (this.CharBuffer[this.charIndex] == ']');
					if (brackets >= 2 && this.CharBuffer[this.charIndex] == '>')
					{
						break;
					}
				}
				// Value drops the two ']' before '>': "<![CDATA[ab]]>" gives "ab", and
				// "<![CDATA[a]]]>" gives "a]". With pieces already in TextBuilder, the rest up to
				// '>' is appended and its last two chars cut instead.
				if (this.TextBuilder.Length != 0)
				{
					this.TextBuilder.Append(this.CharBuffer, this.tokenStart, this.charIndex - this.tokenStart);
					this.CurrentNode.Value = this.TextBuilder.ToString(0, this.TextBuilder.Length - 2);
					this.TextBuilder.Remove(0, this.TextBuilder.Length);
					return;
				}
				this.CurrentNode.Value = new string(this.CharBuffer, this.tokenStart, this.charIndex - this.tokenStart - 2);
				return;
			}
			if (c == '-')
			{
				this.CurrentNode.Kind = XmlNodeKind.Comment;
				bool inComment = true;
				this.charIndex++;
				if (this.charIndex >= this.BufferLength)
				{
					this.RefillOrThrow();
				}
				if (this.CharBuffer[this.charIndex] != '-')
				{
					throw new ParseException("Invalid xml comment");
				}
				while (inComment)
				{
					this.charIndex++;
					if (this.charIndex >= this.BufferLength)
					{
						this.RefillOrThrow();
					}
					if (this.CharBuffer[this.charIndex] == '-')
					{
						int dashes = 0;
						do
						{
							dashes++;
							this.charIndex++;
							if (this.charIndex >= this.BufferLength)
							{
								this.RefillOrThrow();
							}
						}
						while (this.CharBuffer[this.charIndex] == '-');
						if (dashes >= 2)
						{
							inComment = (this.CharBuffer[this.charIndex] != '>');
						}
					}
				}
				return;
			}
			this.CurrentNode.Kind = XmlNodeKind.Declaration;
			bool inDeclaration = true;
			while (inDeclaration)
			{
				this.charIndex++;
				c = this.CharBuffer[this.charIndex];
				switch (c)
				{
				case '\0':
					this.RefillOrThrow();
					this.charIndex--;
					break;
				case '>':
					inDeclaration = false;
					break;
				case '"':
				case '\'':
				{
					char quote = c;
					do
					{
						this.charIndex++;
						if (this.charIndex >= this.BufferLength)
						{
							this.RefillOrThrow();
						}
					}
					while (this.CharBuffer[this.charIndex] != quote);
					break;
				}
				case '[':
				{
					bool inSubset = true;
					while (inSubset)
					{
						this.charIndex++;
						c = this.CharBuffer[this.charIndex];
						switch (c)
						{
						case '\0':
							this.RefillOrThrow();
							this.charIndex--;
							break;
						case ']':
							this.charIndex++;
							if (this.charIndex >= this.BufferLength)
							{
								this.RefillOrThrow();
							}
							if (this.CharBuffer[this.charIndex] != '>')
							{
								throw new ParseException("missing \">\" of DTD in");
							}
							inSubset = false;
							inDeclaration = false;
							break;
						case '<':
							this.charIndex++;
							if (this.charIndex >= this.BufferLength)
							{
								this.RefillOrThrow();
							}
							if (this.CharBuffer[this.charIndex] == '?')
							{
								this.SkipProcessingInstruction();
							}
							else if (this.CharBuffer[this.charIndex] == '!')
							{
								this.ReadDeclaration();
							}
							break;
						case '"':
						case '\'':
						{
							char subsetQuote = c;
							do
							{
								this.charIndex++;
								if (this.charIndex >= this.BufferLength)
								{
									this.RefillOrThrow();
								}
							}
							while (this.CharBuffer[this.charIndex] != subsetQuote);
							break;
						}
						}
					}
					break;
				}
				}
			}
		}

		/// <summary>
		/// Moves past the whole current element and then calls Read, so the reader ends on the node
		/// after the element's end tag. Only a non-empty start tag is scanned through; for any
		/// other node, empty elements included, just the Read happens. Inner chars are discarded,
		/// as refills go through RefillOrThrow.
		/// </summary>
		public virtual void SkipElement()
		{
			if (this.Nodes[0].Kind == XmlNodeKind.Element && !this.Nodes[0].PreserveSpace)
			{
				// depth counts open elements: each start tag adds one, each end tag or "/>" takes
				// one away, and the scan stops when it reaches zero; "<a><b/></a>" goes 1, 2, 1,
				// 0.
				int depth = 1;
				while (depth > 0)
				{
					this.charIndex++;
					char c = this.CharBuffer[this.charIndex];
					if (c == '<')
					{
						this.charIndex++;
						if (this.charIndex >= this.BufferLength)
						{
							this.RefillOrThrow();
						}
						char next = this.CharBuffer[this.charIndex];
						// Processing instructions and "<!" constructs are skipped without changing
						// the depth.
						if (next == '?')
						{
							this.SkipProcessingInstruction();
						}
						else if (next == '/')
						{
							depth--;
							do
							{
								this.charIndex++;
								if (this.charIndex >= this.BufferLength)
								{
									this.RefillOrThrow();
								}
							}
							while (this.CharBuffer[this.charIndex] != '>');
						}
						else if (next == '!')
						{
							this.ReadDeclaration();
						}
						else
						{
							depth++;
							bool inTag = true;
							while (inTag)
							{
								this.charIndex++;
								c = this.CharBuffer[this.charIndex];
								switch (c)
								{
								case '\0':
									this.RefillOrThrow();
									this.charIndex--;
									break;
								case '>':
									inTag = false;
									break;
								// A '/' right before the '>' of a start tag is taken as a
								// self-closing mark and undoes the depth step just made.
								case '/':
									this.charIndex++;
									if (this.charIndex >= this.BufferLength)
									{
										this.RefillOrThrow();
									}
									if (this.CharBuffer[this.charIndex] == '>')
									{
										depth--;
									}
									// Steps back so the loop itself sees the '>' and ends the tag.
									this.charIndex--;
									break;
								// Quoted attribute values are skipped whole, so a '>' or "/>"
								// inside them does not change the depth.
								case '"':
								case '\'':
								{
									char quote = c;
									do
									{
										this.charIndex++;
										if (this.charIndex >= this.BufferLength)
										{
											this.RefillOrThrow();
										}
									}
									while (this.CharBuffer[this.charIndex] != quote);
									break;
								}
								}
							}
						}
					}
					else if (c == '\0')
					{
						this.RefillOrThrow();
						this.charIndex--;
					}
				}
			}
			this.Read();
		}

		public void Advance()
		{
			this.Read();
		}

		/// <summary>
		/// Collects text from charIndex up to, not including, the next '&lt;', where charIndex is
		/// left. Leading whitespace is dropped by moving tokenStart, unless raw text mode is on or
		/// a piece already sits in TextBuilder; trailing whitespace is kept. Entities are always
		/// decoded, "_xHHHH_" escapes only with ResolveCharRefs set. Reaching the end of input
		/// before a '&lt;' throws ParseException from FillBufferKeepingText.
		/// </summary>
		private string ReadText()
		{
			while (true)
			{
				char c = this.CharBuffer[this.charIndex];
				switch (c)
				{
				case '\t':
				case '\n':
				case '\r':
				case ' ':
					if (!this.RawTextMode && this.charIndex == this.tokenStart && this.TextBuilder.Length == 0)
					{
						this.tokenStart++;
					}
					break;
				// After the refill charIndex is 0; the step back and the increment below bring it
				// back to index 0.
				case '\0':
					this.FillBufferKeepingText();
					this.charIndex--;
					break;
				case '_':
					if (this.ResolveCharRefs)
					{
						this.DecodeEscapedChar();
					}
					break;
				case '&':
					this.ResolveEntity();
					break;
				// Text split by refills is joined here: TextBuilder holds the earlier pieces and
				// the rest comes from tokenStart.
				case '<':
					if (this.TextBuilder.Length != 0)
					{
						this.TextBuilder.Append(this.CharBuffer, this.tokenStart, this.charIndex - this.tokenStart);
						string result = this.TextBuilder.ToString();
						this.TextBuilder.Remove(0, this.TextBuilder.Length);
						return result;
					}
					return new string(this.CharBuffer, this.tokenStart, this.charIndex - this.tokenStart);
				}
				this.charIndex++;
			}
		}

		/// <summary>
		/// Applies the given raw text mode only while ReadElementText runs and puts the earlier
		/// mode back afterwards; with rawText true, whitespace at the start of the text is kept.
		/// </summary>
		public string ReadStringContent(bool rawText)
		{
			bool previous = this.RawTextMode;
			this.SetRawTextMode(rawText);
			string result = this.ReadElementText();
			this.SetRawTextMode(previous);
			return result;
		}

		/// <summary>
		/// Returns the text content of the current start tag and moves past its end tag. An empty
		/// element gives "". Child elements throw; comments and declarations between text parts are
		/// skipped, and CData sections are appended. Input that ends after one of them, before the
		/// end tag, gives the text read so far.
		/// </summary>
		public string ReadElementText()
		{
			if (this.Nodes[0].PreserveSpace)
			{
				this.Read();
				return "";
			}
			// charIndex is on the start tag's '>', which ReadText examines first; starting the
			// token after it keeps it out of the text.
			this.tokenStart = this.charIndex + 1;
			string text = this.ReadText();
			// charIndex is on the '<' that ended the text, where ReadTag expects it.
			this.ReadTag();
			while (this.CurrentNode.Kind != XmlNodeKind.EndElement && this.CurrentNode.Kind != XmlNodeKind.None)
			{
				XmlNodeKind kind = this.CurrentNode.Kind;
				if (kind == XmlNodeKind.Element)
				{
					throw new ParseException("ReadElementString only could be called when the content is simple or empty.");
				}
				if (kind == XmlNodeKind.Text || kind == XmlNodeKind.CData)
				{
					text += this.CurrentNode.Value;
				}
				this.Read();
			}
			// Read moves past the end tag's '>' to the following node.
			this.Read();
			return text;
		}

		/// <summary>
		/// Skips nodes of kinds TrimLeadingWhitespace and Declaration..CData until another kind is current; at end
		/// of input it returns the current kind.
		/// </summary>
		public XmlNodeKind MoveToContent()
		{
			bool searching = true;
			while (searching)
			{
				switch (this.Nodes[0].Kind)
				{
				case XmlNodeKind.None:
				case XmlNodeKind.Declaration:
				case XmlNodeKind.ProcessingInstruction:
				case XmlNodeKind.Comment:
				case XmlNodeKind.CData:
					if (!this.Read())
					{
						return this.Nodes[0].Kind;
					}
					break;
				default:
					searching = false;
					break;
				}
			}
			return this.Nodes[0].Kind;
		}

		/// <summary>
		/// Goes back to the element itself, not to an attribute, and always returns true; the next
		/// MoveToNextAttribute then reaches the first attribute.
		/// </summary>
		public bool MoveToFirstAttribute()
		{
			this.attrIndex = -1;
			this.CurrentNode = this.Nodes[0];
			return true;
		}

		/// <summary>
		/// attrIndex counts from 0 for slot 1: with two attributes, the calls after
		/// MoveToFirstAttribute reach slots 1 and 2, and the third returns false, leaving
		/// CurrentNode on slot 2.
		/// </summary>
		public bool MoveToNextAttribute()
		{
			this.attrIndex++;
			if (this.attrIndex >= this.AttributeCount)
			{
				return false;
			}
			this.CurrentNode = this.Nodes[this.attrIndex + 1];
			return true;
		}

		public bool HasAttributes()
		{
			return this.AttributeCount > 0;
		}

		/// <summary>
		/// ReadTag sets this flag of slot 0 for a tag closed with "/&gt;".
		/// </summary>
		public bool IsEmptyElement()
		{
			return this.Nodes[0].PreserveSpace;
		}

		/// <summary>
		/// Interns localName so it can be matched by reference against the interned local names of
		/// the current tag's attributes; prefixes are not compared, the first match's value is
		/// returned, and null when none matches.
		/// </summary>
		public string GetAttributeByNamespace(string localName, string namespaceUri)
		{
			localName = this.NameTable.Add(localName);
			for (int i = 1; i <= this.AttributeCount; i++)
			{
				if (StringHelper.IsSameReference(this.Nodes[i].LocalName, localName))
				{
					return this.Nodes[i].Value;
				}
			}
			return null;
		}

		/// <summary>
		/// Any prefix in name is dropped, so "x:id" looks for local name "id" and matches an
		/// attribute "id" with any prefix or none.
		/// </summary>
		public string GetAttributeByName(string name)
		{
			int colon = name.IndexOf(':');
			if (colon != -1)
			{
				name = this.NameTable.Add(name.ToCharArray(), colon + 1, name.Length - colon - 1);
			}
			else
			{
				name = this.NameTable.Add(name);
			}
			for (int i = 1; i <= this.AttributeCount; i++)
			{
				if (StringHelper.IsSameReference(this.Nodes[i].LocalName, name))
				{
					return this.Nodes[i].Value;
				}
			}
			return null;
		}

		public string Name
		{
			get
			{
				return this.CurrentNode.Name;
			}
		}

		public string LocalName()
		{
			return this.CurrentNode.LocalName;
		}

		public string Prefix()
		{
			return this.CurrentNode.Prefix;
		}

		public XmlNodeKind NodeType()
		{
			return this.CurrentNode.Kind;
		}

		public string Value
		{
			get
			{
				return this.CurrentNode.Value;
			}
		}

		public int Depth()
		{
			return 0;
		}

		/// <summary>
		/// Rebuilds the current element as markup: the start tag and its attributes from the slots,
		/// then the raw inner markup, then EndElementAuto. The slots are written first because
		/// ReadInnerXml ends with Read, which overwrites slot 0 and AttributeCount. Attribute
		/// values come out decoded, while the inner markup stays as written.
		/// </summary>
		public string ReadOuterXml()
		{
			StringBuilder stringBuilder = new StringBuilder();
			XmlWriter writer = new XmlWriter(stringBuilder);
			writer.StartQualifiedElement(this.Nodes[0].Prefix, this.Nodes[0].LocalName, null);
			if (this.AttributeCount > 0)
			{
				for (int i = 1; i <= this.AttributeCount; i++)
				{
					writer.WriteQualifiedAttribute(this.Nodes[i].Prefix, this.Nodes[i].LocalName, null, this.Nodes[i].Value);
				}
			}
			string text = this.ReadInnerXml();
			writer.WriteRawMarkup(text);
			writer.EndElementAuto();
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Returns the markup between the current start tag and its matching end tag as written,
		/// then moves past the end tag with Read. The listed kinds, and empty elements, give ""
		/// after one Read. Nested elements are kept with their tags, while processing instructions
		/// and every "&lt;!" construct, CData sections included, are cut out; entity references are
		/// left undecoded.
		/// </summary>
		public virtual string ReadInnerXml()
		{
			switch (this.CurrentNode.Kind)
			{
			case XmlNodeKind.Text:
			case XmlNodeKind.EndElement:
			case XmlNodeKind.Declaration:
			case XmlNodeKind.ProcessingInstruction:
			case XmlNodeKind.Comment:
			case XmlNodeKind.CData:
				this.Read();
				return "";
			}
			if (this.Nodes[0].PreserveSpace)
			{
				this.Read();
				return "";
			}
			this.CurrentNode = this.Nodes[0];
			this.CurrentNode.Kind = XmlNodeKind.EndElement;
			// Text is collected from just after the start tag's '>'; refills go through
			// FillBufferKeepingText, so pieces build up in TextBuilder.
			this.tokenStart = this.charIndex + 1;
			int depth = 1;
			string result = null;
			while (depth > 0)
			{
				this.charIndex++;
				char c = this.CharBuffer[this.charIndex];
				if (c == '<')
				{
					this.charIndex++;
					if (this.charIndex >= this.BufferLength)
					{
						this.FillBufferKeepingText();
					}
					char next = this.CharBuffer[this.charIndex];
					if (next == '?')
					{
						// Text before the '<' is saved before the construct is skipped. If the '<'
						// was the last char before a refill, TextBuilder already ends with it and
						// charIndex is 0, so that char is removed instead; otherwise the slice
						// stops one short to leave the '<' out.
						if (this.charIndex == 0)
						{
							this.TextBuilder.Remove(this.TextBuilder.Length - 1, 1);
						}
						else
						{
							this.TextBuilder.Append(this.CharBuffer, this.tokenStart, this.charIndex - this.tokenStart - 1);
						}
						this.SkipProcessingInstruction();
						// Collection resumes after the skipped construct's '>'.
						this.tokenStart = this.charIndex + 1;
					}
					else if (next == '/')
					{
						depth--;
						// At depth zero the result is everything collected before this end tag's
						// "</"; in the refill case the '<' at the end of TextBuilder is cut by
						// taking one char less.
						if (depth == 0)
						{
							if (this.charIndex == 0)
							{
								if (this.TextBuilder.Length != 0)
								{
									result = this.TextBuilder.ToString(0, this.TextBuilder.Length - 1);
									this.TextBuilder.Remove(0, this.TextBuilder.Length);
								}
							}
							else if (this.TextBuilder.Length != 0)
							{
								this.TextBuilder.Append(this.CharBuffer, this.tokenStart, this.charIndex - this.tokenStart - 1);
								result = this.TextBuilder.ToString();
								this.TextBuilder.Remove(0, this.TextBuilder.Length);
							}
							else
							{
								result = new string(this.CharBuffer, this.tokenStart, this.charIndex - this.tokenStart - 1);
							}
						}
						do
						{
							this.charIndex++;
							if (this.charIndex >= this.BufferLength)
							{
								// Once the result is taken the rest of the end tag is not needed,
								// so the buffer may be discarded; before that, nested end tags
								// belong to the text and must be kept.
								if (result != null)
								{
									this.RefillOrThrow();
								}
								else
								{
									this.FillBufferKeepingText();
								}
							}
						}
						while (this.CharBuffer[this.charIndex] != '>');
					}
					else if (next == '!')
					{
						if (this.charIndex == 0)
						{
							this.TextBuilder.Remove(this.TextBuilder.Length - 1, 1);
						}
						else
						{
							this.TextBuilder.Append(this.CharBuffer, this.tokenStart, this.charIndex - this.tokenStart - 1);
						}
						this.ReadDeclaration();
						this.tokenStart = this.charIndex + 1;
					}
					else
					{
						// A nested start tag stays in the text; as in SkipElement, "/>" undoes the
						// depth step and quoted values are skipped whole.
						depth++;
						bool inTag = true;
						while (inTag)
						{
							this.charIndex++;
							c = this.CharBuffer[this.charIndex];
							switch (c)
							{
							case '\0':
								this.FillBufferKeepingText();
								this.charIndex--;
								break;
							case '>':
								inTag = false;
								break;
							case '/':
								this.charIndex++;
								if (this.charIndex >= this.BufferLength)
								{
									this.FillBufferKeepingText();
								}
								if (this.CharBuffer[this.charIndex] == '>')
								{
									depth--;
								}
								this.charIndex--;
								break;
							case '"':
							case '\'':
							{
								char quote = c;
								do
								{
									this.charIndex++;
									if (this.charIndex >= this.BufferLength)
									{
										this.FillBufferKeepingText();
									}
								}
								while (this.CharBuffer[this.charIndex] != quote);
								break;
							}
							}
						}
					}
				}
				else if (c == '\0')
				{
					this.FillBufferKeepingText();
					this.charIndex--;
				}
			}
			this.Read();
			return result;
		}

		/// <summary>
		/// Builds a node tree from the current position after MoveToContent: each start tag becomes
		/// a ContainerNode holding copies of its attributes, each text node a ValueNode, and other
		/// kinds are passed over. Reading stops when the depth returns to zero, so one element
		/// subtree or a single top-level node is read, and the final Read moves past it. With a
		/// filter, its answer for each non-empty element sets raw text mode for that element's
		/// content.
		/// </summary>
		public virtual Node BuildTree(INodeResolver filter, bool includeRoot)
		{
			if (this.WhitespaceStack == null)
			{
				this.WhitespaceStack = new bool[256];
			}
			this.MoveToContent();
			// Root is shared between calls, so links from a previous build are cleared.
			this.Root.NextSibling = (this.Root.LastChild = null);
			bool savedRawTextMode = this.RawTextMode;
			int depth = 0;
			Node parent = this.Root;
			do
			{
				switch (this.CurrentNode.Kind)
				{
				case XmlNodeKind.Element:
				{
					ContainerNode element = new ContainerNode(parent);
					element.Copy(this.Nodes[0]);
					if (this.AttributeCount > 0)
					{
						element.Context = new NodeContext(element, this.AttributeCount);
						for (int i = 1; i <= this.AttributeCount; i++)
						{
							Attribute2 attribute = new Attribute2(element);
							attribute.Copy(this.Nodes[i]);
							element.Context.Add(attribute);
						}
					}
					// Children form a ring: LastChild is the newest child and its NextSibling is
					// the first. Adding A then B gives A.NextSibling = B and B.NextSibling = A,
					// with LastChild B.
					if (parent.LastChild != null)
					{
						Node first = parent.LastChild.NextSibling;
						element.NextSibling = first;
						parent.LastChild.NextSibling = element;
						parent.LastChild = element;
					}
					else
					{
						element.NextSibling = element;
						parent.LastChild = element;
					}
					// An empty element such as "<br/>" gets no children, so parent and depth stay
					// as they are.
					if (!this.IsEmptyElement())
					{
						parent = element;
						if (filter != null)
						{
							ResolveResult decision = filter.Resolve(element);
							this.RawTextMode = decision.IsTrue;
						}
						if (depth >= this.WhitespaceStack.Length)
						{
							Array.Resize(ref this.WhitespaceStack, this.WhitespaceStack.Length << 1);
						}
						// The mode for this element's content is stored at its depth so that later
						// end tags can restore the modes of enclosing elements.
						this.WhitespaceStack[depth++] = this.RawTextMode;
					}
					break;
				}
				case XmlNodeKind.Text:
				{
					Node text = new ValueNode(parent);
					text.Value = this.Nodes[0].Value;
					if (parent.LastChild != null)
					{
						Node first = parent.LastChild.NextSibling;
						text.NextSibling = first;
						parent.LastChild.NextSibling = text;
						parent.LastChild = text;
					}
					else
					{
						text.NextSibling = text;
						parent.LastChild = text;
					}
					break;
				}
				case XmlNodeKind.EndElement:
					parent = parent.Parent;
					depth--;
					// Takes back the mode saved for the parent of the element being closed, the
					// one below the new depth; at depth 0 the mode from before the tree.
					this.RawTextMode = (depth > 0) ? this.WhitespaceStack[depth - 1] : savedRawTextMode;
					break;
				}
			}
			while (depth != 0 && this.Read());
			// The mode from before the build is restored before the Read that moves past the last
			// node.
			this.RawTextMode = savedRawTextMode;
			this.Read();
			if (includeRoot)
			{
				return this.Root;
			}
			// Without the root, the result is its last child, the one linked through LastChild.
			return this.Root.LastChild;
		}

		/// <summary>
		/// Replaces an escape "_xHHHH_" at charIndex, with four hex digits, by the single char with
		/// that code, rewriting the buffer in place. Any other text, or a non-hex digit, leaves
		/// buffer and charIndex unchanged. On success charIndex ends on the decoded char, so the
		/// caller's scan continues after it.
		/// </summary>
		private void DecodeEscapedChar()
		{
			if (this.charIndex + 7 >= this.BufferLength)
			{
				this.EnsureBufferCapacity(7);
			}
			// Returns unless the seven chars after the '_' are loaded, as when input ends first.
			if (this.charIndex + 7 >= this.BufferLength)
			{
				return;
			}
			int code = -1;
			int start = this.charIndex;
			if (this.CharBuffer[start + 1] == 'x' && this.CharBuffer[start + 6] == '_')
			{
				code = 0;
				for (int i = 2; i < 6; i++)
				{
					int digit = HexDigits.GetDigitValue(this.CharBuffer[start + i]);
					if (digit < 0)
					{
						return;
					}
					code = (code << 4) + digit;
				}
			}
			if (code != -1)
			{
				int removed = 6;
				this.charIndex += 6;
				this.CharBuffer[this.charIndex] = (char)code;
				// The six freed chars are removed by moving whichever side is shorter: the token
				// part before the escape moves right, or the rest of the buffer moves left. In a
				// buffer holding "ab_x0041_cde" with tokenStart on 'a', "ab" is copied to just
				// before the decoded 'A' and tokenStart moves up six, so the token reads "abA".
				if (start - this.tokenStart < this.BufferLength - this.charIndex)
				{
					Array.Copy(this.CharBuffer, this.tokenStart, this.CharBuffer, this.tokenStart + removed, start - this.tokenStart);
					this.tokenStart += removed;
					return;
				}
				// The tail copy includes the end mark; BufferLength shrinks by six and a new '\0'
				// is written at the new end.
				Array.Copy(this.CharBuffer, this.charIndex, this.CharBuffer, start, this.BufferLength - this.charIndex + 1);
				this.BufferLength -= removed;
				this.charIndex = start;
				this.CharBuffer[this.BufferLength] = '\0';
			}
		}

		/// <summary>
		/// Replaces a character or entity reference starting at the '&amp;' at charIndex by its
		/// char, in place: "&amp;#65;" and "&amp;#x41;" both give 'A', and names come from the
		/// switch or the Latin-1 table. The ';' must fall within eight chars counting the '&amp;';
		/// otherwise, or for an unknown name or a bad digit, charIndex goes back to the '&amp;' and
		/// the text stays as written. On success charIndex ends on the decoded char.
		/// </summary>
		public void ResolveEntity()
		{
			// Makes sure the seven chars after the '&' are loaded where input allows.
			if (this.charIndex + 8 > this.BufferLength)
			{
				this.EnsureBufferCapacity(8);
			}
			int start = this.charIndex;
			int length = 1;
			bool terminated = false;
			for (; length < 8; length++)
			{
				this.charIndex++;
				char c = this.CharBuffer[this.charIndex];
				if (c == ';')
				{
					terminated = true;
					break;
				}
				// These chars show the '&' is not an entity; charIndex goes back to the '&' so the
				// caller's scan reads the chars after it itself.
				if (c == '/' || c == '<' || c == '>')
				{
					this.charIndex = start;
					return;
				}
			}
			if (!terminated)
			{
				this.charIndex = start;
				return;
			}
			// length now counts '&' through ';'; e.g. "&lt;" gives 4, and "&;" gives 2, which is
			// ignored.
			length++;
			int code = 0;
			if (length == 2)
			{
				return;
			}
			if (this.CharBuffer[start + 1] == '#')
			{
				// OR-ing with ' ' makes 'x' and 'X' both match for hex references such as
				// "&#X41;".
				if ((this.CharBuffer[start + 2] | ' ') == 'x')
				{
					// Hex digits run from after "&#x" to before ';': "&#x41;" gives 4 * 16 + 1 =
					// 65.
					for (int i = 3; i < length - 1; i++)
					{
						int digit = HexDigits.GetDigitValue(this.CharBuffer[start + i]);
						if (digit < 0)
						{
							this.charIndex = start;
							return;
						}
						code = (code << 4) + digit;
					}
				}
				else
				{
					// Decimal digits run from after "&#" to before ';': "&#169;" gives 169.
					for (int i = 2; i < length - 1; i++)
					{
						if (!char.IsDigit(this.CharBuffer[start + i]))
						{
							this.charIndex = start;
							return;
						}
						code = code * 10 + (int)(this.CharBuffer[start + i] - '0');
					}
				}
			}
			else
			{
				// Names are compared with the whole text from '&' to ';', so case matters and
				// "&LT;" is not matched.
				string entity = new string(this.CharBuffer, start, length);
				switch (entity)
				{
				case "&quot;":
					code = 34;
					break;
				case "&apos;":
					code = 39;
					break;
				case "&amp;":
					code = 38;
					break;
				case "&lt;":
					code = 60;
					break;
				case "&gt;":
					code = 62;
					break;
				case "&nbsp;":
					// "&nbsp;" maps to a plain space, 32.
					code = 32;
					break;
				default:
					int index = Array.IndexOf(MarkupReader.Latin1Entities, entity);
					// Position in the Latin-1 table plus 161; e.g. "&cent;" is at index 1, giving
					// 162.
					code = ((index < 0) ? -1 : (161 + index));
					break;
				}
			}
			if (code != -1)
			{
				// The char goes where the ';' was, and length becomes the number of chars to
				// remove, 3 for "&lt;"; the compaction below works as in DecodeEscapedChar.
				this.CharBuffer[this.charIndex] = (char)code;
				length--;
				if (start - this.tokenStart < this.BufferLength - this.charIndex)
				{
					Array.Copy(this.CharBuffer, this.tokenStart, this.CharBuffer, this.tokenStart + length, start - this.tokenStart);
					this.tokenStart += length;
					return;
				}
				Array.Copy(this.CharBuffer, this.charIndex, this.CharBuffer, start, this.BufferLength - this.charIndex + 1);
				this.BufferLength -= length;
				this.charIndex = start;
				this.CharBuffer[this.BufferLength] = '\0';
			}
			else
			{
				this.charIndex = start;
			}
		}

		public void SetResolveCharRefs(bool value)
		{
			this.ResolveCharRefs = (this.ResolveCharRefsDefault = value);
		}

		/// <summary>
		/// Only TrimLeadingWhitespace turns raw text mode off; every other state turns it on.
		/// </summary>
		public void SetReadState(ReaderState state)
		{
			this.RawTextMode = (state != ReaderState.TrimLeadingWhitespace);
		}

		public void SetRawTextMode(bool value)
		{
			this.RawTextMode = value;
		}

		/// <summary>
		/// Saves the token so far, from tokenStart to just before charIndex, in TextBuilder, then
		/// loads a new block at index 0 and sets both indexes to 0. Used where a token may be
		/// longer than the buffer; end of input, or a string source, throws ParseException.
		/// </summary>
		public void FillBufferKeepingText()
		{
			if (this.reader == null)
			{
				throw new ParseException("Unexcepted eof.");
			}
			this.TextBuilder.Append(this.CharBuffer, this.tokenStart, this.charIndex - this.tokenStart);
			this.charIndex = 0;
			this.tokenStart = 0;
			this.BufferLength = this.reader.Read(this.CharBuffer, 0, this.bufferSize);
			if (this.BufferLength <= 0)
			{
				throw new ParseException("Unexcepted eof.");
			}
			// A full read stops before the array's last slot, which already holds '\0'; only a
			// short read needs a new end mark.
			if (this.BufferLength < this.bufferSize)
			{
				this.CharBuffer[this.BufferLength] = '\0';
			}
		}

		/// <summary>
		/// Loads more input while keeping the token from tokenStart contiguous in the buffer, for
		/// names and attribute values. If the token has ended, a fresh block replaces the buffer;
		/// otherwise the token moves to the front, or, when it already starts at 0, the buffer
		/// doubles. End of input, or a string source, throws ParseException.
		/// </summary>
		public void RefillBuffer()
		{
			if (this.reader == null)
			{
				throw new ParseException("Unexcepted eof.");
			}
			if (this.tokenStart >= this.BufferLength)
			{
				this.BufferLength = this.reader.Read(this.CharBuffer, 0, this.bufferSize);
				if (this.BufferLength <= 0)
				{
					throw new ParseException("Unexcepted eof.");
				}
				this.charIndex = 0;
				this.tokenStart = 0;
				this.CharBuffer[this.BufferLength] = '\0';
				return;
			}
			else if (this.tokenStart != 0)
			{
				// With bufferSize 4096, BufferLength 4096, tokenStart 4000 and charIndex on the
				// end mark at 4096, the 96 kept chars move to 0..95, up to 4000 new ones follow,
				// and charIndex becomes 96, where the caller's step back and next increment land
				// on the first new char.
				int kept = this.BufferLength - this.tokenStart;
				Array.Copy(this.CharBuffer, this.tokenStart, this.CharBuffer, 0, kept);
				int read = this.reader.Read(this.CharBuffer, kept, this.bufferSize - kept);
				if (read <= 0)
				{
					throw new ParseException("Unexcepted eof.");
				}
				this.BufferLength = kept + read;
				this.charIndex -= this.tokenStart;
				this.tokenStart = 0;
				this.CharBuffer[this.BufferLength] = '\0';
				return;
			}
			else
			{
				// The array is one longer than the doubled size to hold the end mark; charIndex
				// and tokenStart stay valid because nothing moves.
				this.bufferSize <<= 1;
				char[] destinationArray = new char[this.bufferSize + 1];
				Array.Copy(this.CharBuffer, 0, destinationArray, 0, this.charIndex);
				this.CharBuffer = destinationArray;
				int read = this.reader.Read(this.CharBuffer, this.charIndex, this.bufferSize - this.charIndex);
				if (read <= 0)
				{
					throw new ParseException("Unexcepted eof.");
				}
				this.BufferLength = this.charIndex + read;
				this.CharBuffer[this.BufferLength] = '\0';
				return;
			}
		}

		/// <summary>
		/// Tries to get at least requiredSpace free slots, then appends whatever the reader gives,
		/// for the look-ahead of the decoders and the "/&gt;" check. Unlike the other refills it
		/// raises no ParseException: with no reader, or at end of input, the loaded chars stay as
		/// they are.
		/// </summary>
		public void EnsureBufferCapacity(int requiredSpace)
		{
			if (this.reader == null)
			{
				return;
			}
			// No token chars need keeping, so a fresh block replaces the buffer.
			if (this.tokenStart >= this.BufferLength)
			{
				this.BufferLength = this.reader.Read(this.CharBuffer, 0, this.bufferSize);
				if (this.BufferLength <= 0)
				{
					return;
				}
				this.charIndex = 0;
				this.tokenStart = 0;
				this.CharBuffer[this.BufferLength] = '\0';
				return;
			}
			else
			{
				int free = this.bufferSize - this.BufferLength;
				// With requiredSpace 8, bufferSize 4096, BufferLength 4094 and tokenStart 4090,
				// the 4 token chars move to 0..3 and 4092 slots are free; only if that is still
				// too few does the buffer double.
				if (free < requiredSpace && this.tokenStart != 0)
				{
					int kept = this.BufferLength - this.tokenStart;
					Array.Copy(this.CharBuffer, this.tokenStart, this.CharBuffer, 0, kept);
					this.charIndex -= this.tokenStart;
					this.tokenStart = 0;
					this.BufferLength = kept;
					this.CharBuffer[this.BufferLength] = '\0';
				}
				if (this.bufferSize - this.BufferLength < requiredSpace)
				{
					this.bufferSize <<= 1;
					char[] destinationArray = new char[this.bufferSize + 1];
					Array.Copy(this.CharBuffer, 0, destinationArray, 0, this.BufferLength);
					this.CharBuffer = destinationArray;
				}
				int read = this.reader.Read(this.CharBuffer, this.BufferLength, this.bufferSize - this.BufferLength);
				if (read <= 0)
				{
					read = 0;
				}
				this.BufferLength += read;
				this.CharBuffer[this.BufferLength] = '\0';
				return;
			}
		}

		/// <summary>
		/// Loads a new block over the old one at index 0 and sets charIndex to 0, leaving
		/// tokenStart as it was; used while skipping, where no earlier chars are needed. No reader
		/// or no more input throws ParseException.
		/// </summary>
		public void RefillOrThrow()
		{
			if (this.reader == null)
			{
				throw new ParseException("Unexcepted eof.");
			}
			this.BufferLength = this.reader.Read(this.CharBuffer, 0, this.bufferSize);
			if (this.BufferLength <= 0)
			{
				throw new ParseException("Unexcepted eof.");
			}
			this.charIndex = 0;
			if (this.BufferLength < this.bufferSize)
			{
				this.CharBuffer[this.BufferLength] = '\0';
			}
		}

		/// <summary>
		/// Works like RefillOrThrow but reports end of input, or a string source, by returning
		/// false, which Read turns into its end result.
		/// </summary>
		private bool TryRefill()
		{
			if (this.reader == null)
			{
				return false;
			}
			this.BufferLength = this.reader.Read(this.CharBuffer, 0, this.bufferSize);
			if (this.BufferLength <= 0)
			{
				return false;
			}
			this.charIndex = 0;
			if (this.BufferLength < this.bufferSize)
			{
				this.CharBuffer[this.BufferLength] = '\0';
			}
			return true;
		}
	}
}

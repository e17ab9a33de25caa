/*
 * Interprets the code at the start of header/footer text, where the second character selects what
 * to insert. Most codes append to the shared pendingText (a literal ampersand, sheet name, date,
 * file name, page count, page number, time or folder), consume two characters and return to the
 * line-break handler. Space and '=' are consumed without output. G and unknown codes leave the
 * text whole and pass it to the picture or section handler. P also consumes a page offset that
 * follows it.
 */
using System;
using System.Globalization;
using System.IO;
using Aspose.Cells;

namespace ArabicShaping
{
	internal class SpecialCodeToken : HeaderFooterCode
	{
		public SpecialCodeToken(HeaderFooterState state)
		{
			this.State = state;
		}

		public override ParseResult Parse(ref string text)
		{
			// Empty text or a lone character is dropped, and currentToken is left unchanged.
			if (text.Length < 2)
			{
				text = "";
				return ParseResult.Continue;
			}
			switch (text[1])
			{
			case '&':
				this.State.pendingText += "&";
				this.State.currentToken = this.State.lineBreakToken;
				break;
			case ' ':
			case '=':
				this.State.currentToken = this.State.lineBreakToken;
				break;
			case 'A':
				this.State.pendingText += this.State.worksheet.Name;
				this.State.currentToken = this.State.lineBreakToken;
				break;
			case 'D':
			{
				DateTime now = DateTime.Now;
				// The date is formatted through the workbook's culture settings.
				this.State.pendingText += this.State.worksheet.Workbook.Settings.GetCulture().Format(14, now).StringValue;
				this.State.currentToken = this.State.lineBreakToken;
				break;
			}
			case 'F':
				// A failure while getting the file name is swallowed, so the code inserts nothing.
				try
				{
					this.State.pendingText += Path.GetFileName(this.State.worksheet.Workbook.FileName);
				}
				catch
				{
				}
				this.State.currentToken = this.State.lineBreakToken;
				break;
			// Text is left whole so the handler in pictureToken sees the full code.
			case 'G':
				this.State.currentToken = this.State.pictureToken;
				return ParseResult.Continue;
			case 'N':
				this.State.pendingText += this.State.pageCount.ToString();
				this.State.currentToken = this.State.lineBreakToken;
				break;
			case 'P':
			{
				int offset = 0;
				int pageNumber = this.State.pageNumber;
				int index = 2;
				// A doubled sign such as "&P++" appends the page number followed by one sign
				// character and consumes four characters.
				if (text.Length > 3 && ((text[index] == '+' && text[index + 1] == '+') || (text[index] == '-' && text[index + 1] == '-')))
				{
					this.State.pendingText += (pageNumber + offset).ToString();
					this.State.pendingText += text[index].ToString();
					this.State.currentToken = this.State.lineBreakToken;
					text = text.Substring(index + 2);
					return ParseResult.Continue;
				}
				// E.g. pageNumber = 3 and "&P+2x" appends "5" and leaves "x". A sign with no digits is
				// consumed and ignored. A digit run too large for int makes int.Parse throw.
				if (text.Length > 2 && (text[index] == '+' || text[index] == '-'))
				{
					index++;
					if (text.Length > 3)
					{
						while (index < text.Length && char.IsDigit(text[index]))
						{
							index++;
						}
						if (index > 3)
						{
							// The substring includes the sign, so '-' yields a negative offset;
							// e.g. page 3 with "&P-1" appends "2".
							string number = text.Substring(2, index - 2);
							offset = int.Parse(number, NumberStyles.Integer);
						}
					}
				}
				this.State.pendingText += (pageNumber + offset).ToString();
				this.State.currentToken = this.State.lineBreakToken;
				// Only the code plus any sign and digits that were scanned are removed.
				text = text.Substring(index);
				return ParseResult.Continue;
			}
			case 'T':
			{
				DateTime now = DateTime.Now;
				// The time uses the current culture's short time pattern, not the workbook
				// culture.
				this.State.pendingText += now.ToShortTimeString();
				this.State.currentToken = this.State.lineBreakToken;
				break;
			}
			case 'Z':
				try
				{
					this.State.pendingText += Path.GetDirectoryName(this.State.worksheet.Workbook.FileName);
				}
				catch
				{
				}
				this.State.currentToken = this.State.lineBreakToken;
				break;
			// Unknown codes are left unconsumed for the handler in sectionCodeToken.
			default:
				this.State.currentToken = this.State.sectionCodeToken;
				return ParseResult.Continue;
			}
			// Shared exit for codes that consume exactly two characters.
			text = text.Substring(2);
			return ParseResult.Continue;
		}
	}
}

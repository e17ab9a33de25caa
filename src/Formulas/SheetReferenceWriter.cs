/*
 * Writes the sheet part of formula references into a StringBuilder and decides whether names need
 * quoting. AppendReference reads a composite key as book (Major), first sheet (Minor) and last
 * sheet (Revision). When the book is not the context's own, it hands off to
 * AppendExternalReference, which takes sheet names from the external link. Otherwise it takes
 * names from the worksheet collection. NeedsQuoting, IsPlainReference and IsNumericText test names
 * by their characters, and two of them also test whether a name parses as an A1 or R1C1 cell
 * reference.
 */
using App.Helpers;
using System;
using System.Text;
using Aspose.Cells;
namespace Formulas {
	/// <summary>Summary description for SheetReferenceWriter.</summary>
	internal class SheetReferenceWriter 
	{
		#region Constructors

		#endregion

		#region Methods

		/// <summary>
		/// Writes the key's sheet indexes, not names; Minor 2 with Revision 4 gives
		/// ExternalSheet2:4, and equal values give only ExternalSheet2.
		/// </summary>
		public static void AppendExternalSheetName(App.Formatting.Tokens.CompositeKey key, StringBuilder builder)
		{
			builder.Append("ExternalSheet");
			builder.Append(key.Minor);
			if (key.Revision != key.Minor)
			{
				builder.Append(":");
				builder.Append(key.Revision);
			}
		}

		public static void AppendReference(Formulas.CalcContext2 context, App.Formatting.Tokens.CompositeKey key, System.Text.StringBuilder builder)
		{
			Aspose.Cells.WorksheetCollection workSheets = context.Worksheets;
			int bookIndex = key.Major;
			if (bookIndex != context.GetBookIndex())
			{
				Formulas.SheetReferenceWriter.AppendExternalReference(context, bookIndex, key.Minor, key.Revision, builder);
				return;
			}
			int sheetIndex = key.Minor;
			// Index 65535 writes #REF with no name, and 65534 uses the workbook's file name in
			// place of a sheet name.
			if (sheetIndex == 65535)
			{
				builder.Append("#REF");
				return;
			}
			string name = null;
			if (sheetIndex != 65534)
			{
				if (sheetIndex >= workSheets.Count)
				{
					builder.Append("#REF");
					return;
				}
				name = workSheets[sheetIndex].Name;
				// A last sheet past the collection end is dropped, so only the first name is
				// written.
				if (sheetIndex != key.Revision && key.Revision < workSheets.Count)
				{
					name += ":" + workSheets[key.Revision].Name;
				}
			}
			else
			{
				name = context.Workbook.FileName;
				if (name == null)
				{
					name = "Workbook.xls";
				}
			}
			// Only ODS output in the Writing state gets a leading '$' before the sheet name.
			if (context.SaveFormat == Aspose.Cells.SaveFormat.ODS && context.State == ContextState.Writing)
			{
				builder.Append('$');
			}
			builder.Append(context.FormatSheetName(name));
		}

		public static void AppendExternalReference(Formulas.CalcContext2 context, int bookIndex, int firstSheet, int lastSheet, System.Text.StringBuilder builder)
		{
			Aspose.Cells.WorksheetCollection workSheets = context.Worksheets;
			App.Formatting.Tokens.SheetData externalBook = workSheets.GetExternalLinks()[bookIndex];
			if (firstSheet == 65535)
			{
				builder.Append("#REF");
				return;
			}
			string text = null;
			// A first sheet index outside the external book's name list writes #REF, and so does a
			// missing name list.
			if (firstSheet != 65534)
			{
				if (externalBook.GetSheetNames() == null || firstSheet >= externalBook.GetSheetNames().Length)
				{
					builder.Append("#REF");
					return;
				}
				text = externalBook.GetSheetNames()[firstSheet];
			}
			builder.Append('\'');
			// With external indexes, the book is written as [n] instead of as its file path.
			if (!context.UsesExternalIndexes())
			{
				string fileName = externalBook.GetFileName();
				fileName = fileName.Replace('/', '\\');
				// Forward slashes become backslashes before the split, so C:/dir/Book.xls with
				// sheet Data is written as 'C:\dir\[Book.xls]Data'.
				int num = fileName.LastIndexOf('\\');
				if (num < 0 && fileName.Length > 2 && fileName[1] == ':')
				{
					num = 2;
				}
				if (num < 0)
				{
					// Brackets surround the file name only when a sheet name follows it.
					if (text != null)
					{
						builder.Append('[');
						builder.Append(fileName);
						builder.Append(']');
					}
					else
					{
						builder.Append(fileName);
					}
				}
				else
				{
					num++;
					builder.Append(fileName.Substring(0, num));
					if (text != null)
					{
						builder.Append('[');
						builder.Append(fileName.Substring(num));
						builder.Append(']');
					}
					else
					{
						builder.Append(fileName.Substring(num));
					}
				}
			}
			else
			{
				builder.Append('[');
				builder.Append(context.GetExternalIndex(bookIndex));
				builder.Append(']');
			}
			if (text != null)
			{
				// Single quotes in sheet names are doubled, because the whole reference is wrapped
				// in single quotes.
				if (text.IndexOf('\'') != -1)
				{
					text = text.Replace("'", "''");
				}
				builder.Append(text);
				// The last sheet is appended as :Name only when it differs from the first and lies
				// inside the name list.
				if (firstSheet != lastSheet && lastSheet > -1 && lastSheet < externalBook.GetSheetNames().Length)
				{
					builder.Append(':');
					text = externalBook.GetSheetNames()[lastSheet];
					if (text.IndexOf('\'') != -1)
					{
						text = text.Replace("'", "''");
					}
					builder.Append(text);
				}
			}
			builder.Append('\'');
		}

		/// <summary>
		/// Null or empty names never need quoting. A leading digit or any listed punctuation does.
		/// Otherwise a name needs quoting only if it would parse as a cell reference, such as A1.
		/// </summary>
		public static bool NeedsQuoting(string name, Formulas.CalcContext2 context)
		{
			if (name != null && !name.Equals(""))
			{
				char[] array = name.ToCharArray();
				if (array[0] >= '0' && array[0] <= '9')
				{
					return true;
				}
				for (int i = 0; i < array.Length; i++)
				{
					switch (array[i])
					{
						case ' ':
						case '!':
						case '#':
						case '$':
						case '%':
						case '&':
						case '\'':
						case '(':
						case ')':
						case '+':
						case ',':
						case '-':
						case '/':
						case '<':
						case '=':
						case '>':
						case '\\':
						case '{':
						case '|':
						case '}':
						case '~':
							return true;
						default:
							break;
					}
				}
				return Formulas.SheetReferenceWriter.IsCellOrRangeReference(context, array, 0, array.Length);
			}
			return false;
		}

		public static bool IsCellOrRangeReference(Formulas.CalcContext2 context, char[] chars,int start, int length)
		{
			// A1 syntax is tried before R1C1, and a parse counts only if it yields a non-negative
			// start row and start column.
			AreaToken area = RangeParser.ParseA1Reference(context, chars, 0, chars.Length);
			if (area != null && area.StartRow > -1 && area.StartColumn > -1)
			{
				return true;
			}
			area = RangeParser.ParseR1C1Reference(context, chars, 0, chars.Length);
			if (area != null && area.StartRow > -1 && area.StartColumn > -1)
			{
				return true;
			}
			return false;
		}

		public static bool ContainsSpace(string text)
		{
			return text.IndexOf(' ') > -1;
		}

		public static bool IsPlainReference(string text, Formulas.CalcContext2 context)
		{
			// Any square bracket alone makes the result true, with no parse.
			if (text.IndexOf('[') > -1 || text.IndexOf(']') > -1)
			{
				return true;
			}
			char[] array = text.ToCharArray();
			return Formulas.SheetReferenceWriter.IsCellOrRangeReference(context, array, 0, array.Length);
		}

		/// <summary>
		/// Returns true at the first listed punctuation character. Otherwise it is true only if
		/// every character is a digit. "12a" gives false, "a b" gives true, and an empty string
		/// gives true because 0 digits equals length 0.
		/// </summary>
		public static bool IsNumericText(string text)
		{
			int num = 0;
			for (int i = 0; i < text.Length; i++)
			{
				switch (text[i])
				{
					case ' ':
					case '!':
					case '#':
					case '$':
					case '%':
					case '&':
					case '\'':
					case '(':
					case ')':
					case '+':
					case ',':
					case '-':
					case '<':
					case '=':
					case '>':
					case '@':
					case '\\':
					case '{':
					case '|':
					case '}':
					case '~':
						return true;
					case '0':
					case '1':
					case '2':
					case '3':
					case '4':
					case '5':
					case '6':
					case '7':
					case '8':
					case '9':
						num++;
						break;
					default:
						break;
				}
			}
			return num == text.Length;
		}
		/// <summary>
		/// Doubles each single quote, so it's becomes it''s.
		/// </summary>
		public static string EscapeQuotes(string text)
		{return text.Replace("'","''");}
		#endregion
	}
}

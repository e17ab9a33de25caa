    /*
     * Splits a rich text string into runs of text, each paired with a font. Split reads the
     * format-run bytes as 4-byte records holding two 16-bit values, a start character index and a
     * font index. Each record's start closes the run before it, and AddIndexedRun cuts out that
     * substring and looks up the font index in the workbook's font list. Text before the first
     * record's start gets the default font through AddRun.
     */
    using App.Formatting.Tokens;
    using System.Collections;
    using Aspose.Cells;
    namespace App.Records
    {
        internal class TextRun
        {
            internal string Text;
            internal Font Font;
            internal int Position;
            /// <summary>
            /// Split sets neither Position nor Flags, so runs it makes keep position 0 and
            /// RunFlags.Normal.
            /// </summary>
            internal RunFlags Flags = RunFlags.Normal;
    
            internal static ArrayList Split(RichTextString richText, Font defaultFont, Workbook workbook)
            {
                string text = richText.Text;
                byte[] formatRuns = richText.GetFormatRuns();
                ArrayList arrayList = new ArrayList();
                int start = -1;
                int fontIndex = -1;
                // Trace for "Hello World" with records (0,3) and (6,7). The first record only sets
                // start 0 and font 3. The second adds "Hello " with font index 3 and moves start
                // to 6. After the loop, "World" is added with font index 7.
                for (int i = 0; i < formatRuns.Length; i += 4)
                {
                    int num = StringIdResolver.ReadUInt16(formatRuns, i);
                    int num2 = StringIdResolver.ReadUInt16(formatRuns, i + 2);
                    // Only the first record can create a default-font run, covering the text
                    // before its start. A start past the end of the text instead creates one
                    // indexed run from index 0 and returns at once.
                    if (i == 0 && num != 0)
                    {
                        if (num > text.Length)
                        {
                            TextRun.AddIndexedRun(arrayList, text, 0, text.Length - 1, num2, workbook);
                            return arrayList;
                        }
                        TextRun.AddRun(arrayList, text, 0, num, defaultFont, workbook);
                    }
                    if (start != -1)
                    {
                        TextRun.AddIndexedRun(arrayList, text, start, num, fontIndex, workbook);
                    }
                    start = num;
                    fontIndex = num2;
                }
                // An empty formatRuns array leaves start at -1, so no run is returned at all, even
                // for non-empty text.
                if (start != -1 && start < text.Length)
                {
                    TextRun.AddIndexedRun(arrayList, text, start, text.Length, fontIndex, workbook);
                }
                return arrayList;
            }
    
            /// <summary>
            /// end is exclusive; an end before start adds nothing.
            /// </summary>
            private static void AddRun(ArrayList runs, string text, int start, int end, Font font, Workbook workbook)
            {
                if (end < start)
                {
                    return;
                }
                TextRun run = new TextRun();
                run.Text = text.Substring(start, end - start);
                run.Font = font;
                runs.Add(run);
            }
    
            /// <summary>
            /// An empty or out-of-range start adds nothing, and an end past the text is clamped to
            /// its length.
            /// </summary>
            private static void AddIndexedRun(ArrayList runs, string text, int start, int end, int fontIndex, Workbook workbook)
            {
                if (start > end)
                {
                    return;
                }
                if (start >= text.Length)
                {
                    return;
                }
                if (end > text.Length)
                {
                    end = text.Length;
                }
                TextRun run = new TextRun();
                run.Text = text.Substring(start, end - start);
                if (fontIndex < 0)
                {
                    run.Font = null;
                }
                else
                {
                    // Indexes above 4 are shifted down by one, so 4 and 5 both pick list entry 4
                    // and 7 picks entry 6. An index past the end of the list falls back to entry
                    // 0.
                    if (fontIndex > 4)
                    {
                        fontIndex--;
                    }
                    if (fontIndex >= workbook.Worksheets.GetFonts().Count)
                    {
                        run.Font = (Font)workbook.Worksheets.GetFonts()[0];
                    }
                    else
                    {
                        run.Font = (Font)workbook.Worksheets.GetFonts()[fontIndex];
                    }
                }
                runs.Add(run);
            }
        }
    }

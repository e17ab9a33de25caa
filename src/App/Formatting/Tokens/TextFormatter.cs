    /*
     * Returns text reshaped for Arabic display when ArabicShaper finds that its first strong
     * character is Arabic, and returns the input unchanged otherwise. The text is put into a
     * single TextRun with no font and passed to RichTextWriter.ShapeRuns, and the first run's text
     * is read back as the result.
     */
    using App.Records;
    using ArabicShaping;
    using System.Collections;
    namespace App.Formatting.Tokens
    {
        internal class TextFormatter
        {
            public static string Format(string text)
            {
                bool isArabic;
                if ((isArabic = ArabicShaper.IsFirstStrongArabic(text)) == false)
                {
                    return text;
                }
                try
                {
                    ArrayList arrayList = new ArrayList();
                    TextRun run = new TextRun();
                    run.Text = text;
                    run.Font = null;
                    arrayList.Add(run);
                    new RichTextWriter().ShapeRuns(arrayList, isArabic);
                    return ((TextRun)arrayList[0]).Text;
                }
                catch
                {
                    // Any exception thrown while shaping falls back to the unshaped input instead
                    // of reaching the caller.
                    return text;
                }
            }
        }
    }

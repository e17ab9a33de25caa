/*
 * Assigns numbers to characters of a fallback font for the resolver that `Save` calls. Unless the
 * font's `method_63` check passes or every character is requested, numbers are made on demand:
 * each glyph kind met gets the next free number and characters are cached against it. Otherwise
 * the constructor walks the font's ranges and records each character's glyph kind directly. `Save`
 * then passes both tables to `FontFallbackResolver`.
 */
using FontData;
using System;
using System.IO;
namespace App.Nodes
{
    internal class CharacterMap
    {
        public CharacterMap(FallbackFontInfo fontInfo, bool mapAllCharacters)
        {
            this.charSet = fontInfo;
            if (!fontInfo.method_63() && !mapAllCharacters)
            {
                // Runs before any other lookup, so if this character has a glyph its kind takes
                // number 0.
                this.GetIndex('\uFFFF');
                return;
            }
            this.FillAllRanges();
        }

        /// <summary>
        /// Lookup that also assigns numbers. If the first glyph kind seen is 7 it gets 0, a later
        /// character of kind 7 reuses 0, and kind 9 then gets 1; -1 means no glyph.
        /// </summary>
        public int GetIndex(char character)
        {
            object obj = this.charToIndex[(int)character];
            int num;
            if (obj != null)
            {
                num = (int)obj;
            }
            else
            {
                GlyphEntry glyph = this.charSet.method_7().method_1(character);
                if (glyph.Offset() == 0)
                {
                    // Not cached, so the same character is resolved again on every call.
                    num = -1;
                }
                else
                {
                    obj = this.kindToIndex[(int)glyph.Kind()];
                    if (obj != null)
                    {
                        num = (int)obj;
                        this.charToIndex.Add(character, num);
                    }
                    else
                    {
                        // The count before adding is the next free number, so numbers stay dense
                        // from 0.
                        num = this.kindToIndex.Count;
                        this.kindToIndex.Add((int)glyph.Kind(), num);
                        this.charToIndex.Add(character, num);
                    }
                }
            }
            return num;
        }

        /// <summary>
        /// On any exception, writes again with the second option forced to true; an exception from
        /// that retry is not caught.
        /// </summary>
        public void Save(Stream stream, bool firstOption, bool secondOption)
        {
            FontFallbackResolver resolver = new FontFallbackResolver(false);
            try
            {
                resolver.method_1(this.charSet, this.charToIndex, this.kindToIndex, stream, firstOption, secondOption);
            }
            catch (Exception)
            {
                resolver.method_1(this.charSet, this.charToIndex, this.kindToIndex, stream, firstOption, true);
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        public FallbackFontInfo GetCharSet()
        {
            return this.charSet;
        }

        private void FillAllRanges()
        {
            // Loop count is half of `int_3`; each range starts at `int_8[i]` and ends, inclusive,
            // at `int_7[i]`.
            int num = this.charSet.method_27().int_3 / 2;
            for (int i = 0; i < num; i++)
            {
                int num2 = (int)this.charSet.method_27().int_8[i];
                int num3 = (int)this.charSet.method_27().int_7[i];
                for (int j = num2; j <= num3; j++)
                {
                    char c = (char)j;
                    GlyphEntry glyph = this.charSet.method_7().method_1(c);
                    // Here the stored value is the raw glyph kind, and `kindToIndex` stays empty.
                    this.charToIndex.Add(c, glyph.Kind());
                }
            }
        }

        private readonly FallbackFontInfo charSet;

        private readonly CharIndexTable charToIndex = new CharIndexTable();

        private readonly CharIndexTable kindToIndex = new CharIndexTable();
    }
}

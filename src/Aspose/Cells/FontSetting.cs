/*
 * Represents a run of characters, given by a start index and a length, with its own font and
 * optional extra content settings. Both the font and the extra settings are created only on first
 * access through the Font property and GetExtendedSettings. GetCachedFont and PeekExtendedSettings
 * return the fields as they are, possibly null, so callers can check for a setting without
 * creating one. Copy takes on another instance's range and settings.
 */
namespace Aspose.Cells
{
    using System.Runtime.InteropServices;
    using ShapeContent;

    [ComVisible(true)]
    public class FontSetting
    {
        private int startIndex;
        private int length;
        private Font font;
        internal WorksheetCollection Worksheets;
        private bool isLocked;
        private ContentItem extendedSettings;

        internal FontSetting(int startIndex, int length, WorksheetCollection worksheets, bool isLocked)
        {
            this.startIndex = startIndex;
            this.length = length;
            this.Worksheets = worksheets;
            this.isLocked = isLocked;
        }

        internal bool GetLocked()
        {
            return this.isLocked;
        }

        public int StartIndex
        {
            get
            {
                return this.startIndex;
            }
        }

        public int Length
        {
            get
            {
                return this.length;
            }
        }

        internal void SetLength(int length)
        {
            this.length = length;
        }

        public Font Font
        {
            get
            {
                if (this.font == null)
                {
                    // Built once and then reused, carrying this run's worksheets and locked flag.
                    this.font = new Font(this.Worksheets, null, this.isLocked);
                }
                return this.font;
            }
        }

        internal Font GetCachedFont()
        {
            return this.font;
        }

        internal void SetCachedFont(Font font)
        {
            this.font = font;
        }

        internal ContentItem GetExtendedSettings()
        {
            if (this.extendedSettings == null)
            {
                this.extendedSettings = new ContentItem();
            }
            return this.extendedSettings;
        }

        internal ContentItem PeekExtendedSettings()
        {
            return this.extendedSettings;
        }

        /// <summary>
        /// A source without a font leaves this font null, so the getter builds a fresh one later.
        /// Extended settings here are left unchanged when the source has none.
        /// </summary>
        internal void Copy(FontSetting source)
        {
            if (source.font != null)
            {
                this.Font.Copy(source.Font);
            }
            else
            {
                this.font = null;
            }
            this.length = source.Length;
            this.startIndex = source.startIndex;
            if (source.extendedSettings != null)
            {
                this.GetExtendedSettings().Copy(source.extendedSettings);
            }
        }
    }
}

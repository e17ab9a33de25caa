/*
 * Holds per-instance settings for PDF output: stream compression, JPEG quality, document metadata,
 * bookmarks, compliance, encryption and security, outline level, creation date and a signature
 * flag. Most of them are read and written through paired Get/Set methods. Two static tables, built
 * once in the static constructor, turn the chosen compression core or compression mode into a
 * CompressionFilterKind for GetFilterForCore and GetFilterForMode. The lock flag, the default
 * language and the filter tables are static, so every instance shares them. Setting a non-null
 * SecurityOptions resets Compliance to None, so the order of those two assignments matters.
 */
using System;
using System.Collections;

using Aspose.Cells.Rendering;
using Aspose.Cells.Rendering.PdfSecurity;
using PdfExport;

namespace App.Nodes
{
    internal class PdfSaveOptions
    {
        private PdfBookmarkEntry bookmark;
        /// <summary>
        /// Static, so one value is shared by all instances; the static constructor sets it to
        /// false.
        /// </summary>
        private static bool isLocked;
        /// <summary>
        /// Both compression settings start as Flate, so before any setter runs each table lookup
        /// returns CompressionFilterKind.Flate.
        /// </summary>
        private PdfCompressionCore compressionCore = PdfCompressionCore.Flate;
        private PdfCompressionMode compressionMode = PdfCompressionMode.Flate;
        /// <summary>
        /// Defaults to 50 (0x32), inside the 0 to 100 range that SetJpegQuality enforces.
        /// </summary>
        private int jpegQuality = 0x32;
        private bool compressImages = true;
        private string title;
        private string author;
        private string keywords;
        private string subject;
        private bool isLinearized;
        /// <summary>
        /// Keyed by PdfCompressionCore and filled only in the static constructor, so its contents
        /// are the same for every instance.
        /// </summary>
        private static readonly Hashtable coreFilters;
        /// <summary>
        /// Keyed by PdfCompressionMode; unlike coreFilters it also has the JPEG modes, which map to
        /// Dct or Jpx.
        /// </summary>
        private static readonly Hashtable modeFilters;
        private PdfCompliance compliance;
        private PdfEncryptionHandler encryptionHandler;
        private PdfSecurityOptions securityOptions;
        private static string defaultLanguage;
        /// <summary>
        /// Starts at -1 until SetOutlineLevel assigns a value; the setter does no range check.
        /// </summary>
        private int outlineLevel = -1;
        /// <summary>
        /// Holds default(DateTime) until SetCreationDate is called.
        /// </summary>
        private DateTime creationDate;
        private bool hasSignature;

        public static bool IsLocked()
        {
            return isLocked;
        }

        internal PdfCompressionCore GetCompressionCore()
        {
            return compressionCore;
        }

        internal void SetCompressionCore(PdfCompressionCore value)
        {
            compressionCore = value;
        }

        internal PdfCompressionMode GetCompressionMode()
        {
            return compressionMode;
        }

        internal void SetCompressionMode(PdfCompressionMode value)
        {
            compressionMode = value;
        }

        internal int GetJpegQuality()
        {
            return jpegQuality;
        }

        internal void SetJpegQuality(int value)
        {
            // Both ends are inclusive: 0 and 100 are accepted, while -1 or 101 throws and leaves
            // the previous quality in place.
            if ((value < 0) || (value > 100))
            {
                throw new ArgumentException("value");
            }
            jpegQuality = value;
        }

        internal bool GetCompressImages()
        {
            return compressImages;
        }

        internal void SetCompressImages(bool value)
        {
            compressImages = value;
        }

        internal bool IsLossyCompression()
        {
            // Only the three JPEG modes count as lossy; they are the modes whose modeFilters
            // entries are Dct or Jpx.
            switch (compressionMode)
            {
                case PdfCompressionMode.Jpeg:
                case PdfCompressionMode.Jpeg2000:
                case PdfCompressionMode.Jpeg2000High:
                    return true;
            }
            return false;
        }

        internal CompressionFilterKind GetFilterForCore()
        {
            // The Hashtable indexer returns null for a key not added in the static constructor,
            // and unboxing null to the enum type throws NullReferenceException.
            return (CompressionFilterKind)coreFilters[compressionCore];
        }

        internal CompressionFilterKind GetFilterForMode()
        {
            // Jpeg2000 and Jpeg2000High both give Jpx, so the filter alone cannot tell those two
            // modes apart.
            return (CompressionFilterKind)modeFilters[compressionMode];
        }

        internal bool IsLinearized()
        {
            return isLinearized;
        }

        internal PdfBookmarkEntry Bookmark
        {
            get
            {
                return bookmark;
            }
            set
            {
                bookmark = value;
            }
        }

        internal string GetTitle()
        {
            return title;
        }

        internal void SetTitle(string value)
        {
            title = value;
        }

        internal string GetAuthor()
        {
            return author;
        }

        internal void SetAuthor(string value)
        {
            author = value;
        }

        internal string GetSubject()
        {
            return subject;
        }

        internal void SetSubject(string value)
        {
            subject = value;
        }

        internal string GetKeywords()
        {
            return keywords;
        }

        internal void SetKeywords(string value)
        {
            keywords = value;
        }

        internal PdfCompliance Compliance
        {
            get
            {
                return compliance;
            }
            set
            {
                compliance = value;
            }
        }

        internal PdfEncryptionHandler GetEncryptionHandler()
        {
            return encryptionHandler;
        }

        internal void SetEncryptionHandler(PdfEncryptionHandler value)
        {
            encryptionHandler = value;
        }

        internal PdfSecurityOptions SecurityOptions
        {
            get
            {
                return securityOptions;
            }
            set
            {
                securityOptions = value;
                // A null value clears the security options but leaves Compliance as it was.
                if (value != null)
                {
                    // This goes through the Compliance property, so assigning Compliance after
                    // SecurityOptions overrides this reset.
                    Compliance = PdfCompliance.None;
                }
            }
        }

        /// <summary>
        /// Static, so a value set here applies to every instance, not only the one being
        /// configured.
        /// </summary>
        internal static void SetDefaultLanguage(string value)
        {
            defaultLanguage = value;
        }

        internal void SetOutlineLevel(int value)
        {
            outlineLevel = value;
        }

        internal int GetOutlineLevel()
        {
            return outlineLevel;
        }

        internal void SetCreationDate(DateTime value)
        {
            creationDate = value;
        }

        internal DateTime GetCreationDate()
        {
            return creationDate;
        }

        internal void SetHasSignature(bool value)
        {
            hasSignature = value;
        }

        internal bool GetHasSignature()
        {
            return hasSignature;
        }

        static PdfSaveOptions()
        {
            isLocked = false;
            coreFilters = new Hashtable();
            modeFilters = new Hashtable();
            // Hashtable.Add throws on a duplicate key, so each enum value can be added once per
            // table.
            coreFilters.Add(PdfCompressionCore.None, CompressionFilterKind.None);
            coreFilters.Add(PdfCompressionCore.Rle, CompressionFilterKind.RunLength);
            coreFilters.Add(PdfCompressionCore.Lzw, CompressionFilterKind.Lzw);
            coreFilters.Add(PdfCompressionCore.Flate, CompressionFilterKind.Flate);
            modeFilters.Add(PdfCompressionMode.None, CompressionFilterKind.None);
            modeFilters.Add(PdfCompressionMode.Rle, CompressionFilterKind.RunLength);
            modeFilters.Add(PdfCompressionMode.Lzw, CompressionFilterKind.Lzw);
            modeFilters.Add(PdfCompressionMode.Flate, CompressionFilterKind.Flate);
            // Jpeg uses Dct, while both JPEG 2000 modes below use Jpx.
            modeFilters.Add(PdfCompressionMode.Jpeg, CompressionFilterKind.Dct);
            modeFilters.Add(PdfCompressionMode.Jpeg2000, CompressionFilterKind.Jpx);
            modeFilters.Add(PdfCompressionMode.Jpeg2000High, CompressionFilterKind.Jpx);
        }
    }
}

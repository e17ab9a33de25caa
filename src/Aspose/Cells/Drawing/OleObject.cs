/*
 * Models an embedded or linked OLE object shape: its raw payload, identity (ProgID, class id,
 * detected file format) and its link to an external workbook entry. Format, class id and ProgID
 * are resolved lazily by EnsureFormatResolved, and their setters record in resolvedFlags which
 * ones are already known. On save, BuildStorageBytes wraps the payload in a compound file (an
 * Ole10Native package or a CONTENTS stream); on load, ParseStorageBytes reverses this. Link state
 * moves between a text reference (GetLinkReference/ParseLinkReference) or a 15-byte record
 * (BuildLinkRecord/ReadLinkRecord) and the workbook's external link list plus its link storage.
 */
using System;
using System.ComponentModel;
using System.IO;
using App.Formatting.Tokens;
using App.Drawing.Placement;
using App.Helpers;
using GradientSerialization;
using CompoundFiles;

namespace Aspose.Cells.Drawing
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public class OleObject : Shape
    {
        /// <summary>
        /// Set by ParseLinkReference and cleared once storage bytes are parsed or a workbook source
        /// is linked; while set, a linked object with flags 3 only counts as simple display when
        /// its ProgID is "Equation".
        /// </summary>
        bool linkRefreshPending;

        /// <summary>
        /// Payload bytes: after parsing this is the unwrapped content (CONTENTS stream or
        /// Ole10Native body), not the compound file itself, unless the format was recognised.
        /// </summary>
        byte[] objectData;

        /// <summary>
        /// When true, BuildStorageBytes writes an Ole10Native package stream around objectData
        /// instead of the raw bytes.
        /// </summary>
        bool nativeStorage;

        string progId;

        bool linkPreserved;

        /// <summary>
        /// Path of the source file; in native storage its file-name part and full text are both
        /// written into the package header.
        /// </summary>
        string sourceFullName;

        /// <summary>
        /// Number of this object within the workbook; it keys the matching external-link name
        /// entries and the "LNK" streams in link storage.
        /// </summary>
        int oleIndex;

        /// <summary>
        /// Guid.Empty until set or derived; EnsureFormatResolved fills it from detection or from
        /// the format when it is still empty.
        /// </summary>
        Guid classId;

        /// <summary>
        /// Bit 1 marks the file format, bit 2 the class id and bit 4 the ProgID as known; 7 means
        /// all three are resolved and EnsureFormatResolved returns at once.
        /// </summary>
        byte resolvedFlags;

        internal bool IsLinkRefreshPending()
        {
            return this.linkRefreshPending;
        }

        internal void SetLinkRefreshPending(bool value)
        {
            this.linkRefreshPending = value;
        }

        /// <summary>
        /// Bit 1 is auto size, bit 2 link and bit 8 display-as-icon; the default of 1 makes new
        /// objects auto-sized.
        /// </summary>
        byte optionFlags = 1;

        /// <summary>
        /// Read raw by FileType and ObjectSourceFullName without triggering resolution; the
        /// FileFormatType property resolves first.
        /// </summary>
        FileFormatType fileFormatType = FileFormatType.Unknown;

        internal byte GetOptionFlags()
        {
            return this.optionFlags;
        }

        internal void SetOptionFlags(byte value)
        {
            this.optionFlags = value;
        }

        public bool IsAutoSize
        {
            get
            {
                // Bit 1 of optionFlags.
                return (this.optionFlags & 1) != 0;
            }
            set
            {
                if (value)
                {
                    this.optionFlags = (byte)(this.optionFlags | 1);
                }
                else
                {
                    // Clearing uses the complement mask 254 so the link and icon bits are kept.
                    this.optionFlags = unchecked((byte)(this.optionFlags & 254));
                }
            }
        }

        public bool IsLink
        {
            get
            {
                // Bit 2 of optionFlags; ParseLinkReference sets flags to 3, so parsed links are
                // also auto-sized.
                return (this.optionFlags & 2) == 2;
            }
            set
            {
                if (value)
                {
                    this.optionFlags = (byte)(this.optionFlags | 2);
                }
                else
                {
                    this.optionFlags = unchecked((byte)(this.optionFlags & 253));
                }
            }
        }

        internal bool HasLinkedSource()
        {
            // Reads the cached linkIndex field directly, so this stays false until a link index
            // has been assigned or looked up through GetLinkIndex.
            if (!this.IsLink)
            {
                return false;
            }
            return this.linkIndex != -1;
        }

        public bool DisplayAsIcon
        {
            get
            {
                // Bit 8 of optionFlags; the .wav path in ObjectSourceFullName sets flags to 9,
                // giving auto size plus icon.
                return (this.optionFlags & 8) != 0;
            }
            set
            {
                if (value)
                {
                    this.optionFlags = (byte)(this.optionFlags | 8);
                }
                else
                {
                    this.optionFlags = unchecked((byte)(this.optionFlags & 247));
                }
            }
        }

        /// <summary>
        /// -1 means no link index is known yet; GetLinkIndex looks it up lazily and caches a found
        /// value.
        /// </summary>
        int linkIndex = -1;

        internal OleImageEntry GetImageEntry()
        {
            // The stored image index is one-based with 0 meaning no picture, e.g. index 3 selects
            // entry 2 of the picture store.
            int imageIndex = this.GetImageIndex();
            if (imageIndex > 0)
            {
                return this.GetWorksheets().GetPictureStore().GetImages()[imageIndex - 1];
            }
            return null;
        }

        internal int GetImageIndex()
        {
            // The image index lives in the shape record's property table under id 16644,
            // defaulting to 0 when absent.
            return this.GetRecord().GetProperties().GetIntValue(16644, 0);
        }

        internal void SetImageIndex(int value)
        {
            this.GetRecord().GetProperties().SetProperty(16644, PropertyAccessMode.Simple, value);
        }

        public byte[] ImageData
        {
            get
            {
                // Null when the shape has no picture in the store.
                OleImageEntry imageEntry = this.GetImageEntry();
                if (imageEntry == null)
                {
                    return null;
                }
                return imageEntry.ImageData;
            }
        }

        public byte[] ObjectData
        {
            get
            {
                return this.objectData;
            }
            set
            {
                this.objectData = value;
            }
        }

        public string ImageSourceFullName
        {
            get
            {
                // Source flags with either bit 2 or bit 8 set (mask 10) mean the image is
                // referenced by name; otherwise the name property is ignored and null is returned.
                if ((this.GetSourceFlags() & 10) != 0)
                {
                    return this.GetRecord().GetProperties().GetStringValue(49413);
                }
                return null;
            }
            set
            {
                // Storing a name switches the image to the by-name form (flags 14), so any
                // embedded picture is dropped.
                this.GetRecord().GetProperties().SetProperty(49413, PropertyAccessMode.Complex, value);
                this.SetSourceFlags(14);
                if (this.GetRecord().GetProperties()[16644] != null)
                {
                    // The picture entry must be released before the index property is removed,
                    // because GetImageEntry finds the entry through that property.
                    this.GetImageEntry().Release();
                    this.GetRecord().GetProperties().Remove(16644);
                }
            }
        }

        internal int GetSourceFlags()
        {
            // Source flags are kept in property 262 of the shape record, 0 when absent.
            return this.GetRecord().GetProperties().GetIntValue(262, 0);
        }

        internal void SetSourceFlags(int value)
        {
            this.GetRecord().GetProperties().SetProperty(262, PropertyAccessMode.Simple, value);
        }

        internal bool HasStandardFileFormat()
        {
            // Resolution runs first so a format derived from the source name or payload is
            // available to the Open XML test.
            this.EnsureFormatResolved();
            return FileFormatUtil.IsOpenXmlFormat(this.fileFormatType);
        }

        internal byte[] BuildStorageBytes()
        {
            // EnsureNativeStorage may switch the object to a synthesized package name, so it must
            // run before the other branches.
            if (this.EnsureNativeStorage())
            {
                CompoundFileReader nativeReader = new CompoundFileReader(this.classId);
                // The stream holds the length-prefixed package header from BuildNativeHeaderBytes,
                // stored under the class id chosen for this object.
                MemoryStream nativeStream = new MemoryStream(this.BuildNativeHeaderBytes());
                nativeReader.GetRootStorage().Add("\x0001Ole10Native", nativeStream);
                MemoryStream nativeOutput = new MemoryStream();
                nativeReader.Save(nativeOutput);
                return nativeOutput.ToArray();
            }
            // Recognised Open XML payloads and payloads that are already compound files are
            // written as they are.
            if (this.HasStandardFileFormat())
            {
                return this.objectData;
            }
            if (NumberParser.IsCompoundFile(this.objectData))
            {
                return this.objectData;
            }
            // Any other payload is wrapped as the single CONTENTS stream of a new compound file
            // carrying this object's class id.
            CompoundFileReader contentsReader = new CompoundFileReader(this.classId);
            MemoryStream memoryStream = new MemoryStream(this.objectData);
            contentsReader.GetRootStorage().Add("CONTENTS", memoryStream);
            MemoryStream contentsOutput = new MemoryStream();
            contentsReader.Save(contentsOutput);
            return contentsOutput.ToArray();
        }

        internal void ParseStorageBytes(byte[] data)
        {
            // Non-compound input is kept verbatim; compound input is examined and objectData may
            // be replaced by an inner stream below.
            this.objectData = data;
            if (!NumberParser.IsCompoundFile(data))
            {
                return;
            }
            MemoryStream memoryStream = new MemoryStream(data);
            CompoundFileReader reader = new CompoundFileReader(memoryStream);
            // Format detection works on the root storage only, not on a file name or stream.
            FileFormatInfo fileFormatInfo = FileFormatUtil.DetectFormatCore(null, null, reader.GetRootStorage());
            CompoundStorage storage = reader.GetRootStorage();
            // Class id and format go through their setters so resolvedFlags marks them as known
            // and later resolution keeps them.
            this.SetClassId(storage.GetClassId());
            this.FileFormatType = fileFormatInfo.FileFormatType;
            this.linkRefreshPending = false;
            FileFormatType detectedType = fileFormatInfo.FileFormatType;
            if (detectedType == FileFormatType.Unknown)
            {
                // For an unrecognised compound file, objectData becomes the CONTENTS stream if
                // there is one; otherwise the whole compound bytes remain.
                memoryStream = storage.GetStream("CONTENTS");
                if (memoryStream == null)
                {
                    return;
                }
                this.objectData = memoryStream.ToArray();
                return;
            }
            else
            {
                if (detectedType == FileFormatType.Ole10Native)
                {
                    // A native package is decoded into sourceFullName and objectData, and
                    // nativeStorage is set so saving rebuilds the same wrapper.
                    memoryStream = storage.GetStream("\x0001Ole10Native");
                    this.nativeStorage = true;
                    this.ReadNativeStream(memoryStream);
                    return;
                }
                if (detectedType != FileFormatType.Doc)
                {
                    return;
                }
                storage.Remove("\x0001Ole");
                return;
            }
        }

        internal bool IsSimpleDisplay()
        {
            // Accepted combinations: 0, 1 (auto size), 5 (auto size plus bit 4), 8 (icon) and 9
            // (auto size plus icon); other values fall through to false.
            byte flags = this.optionFlags;
            switch (flags)
            {
                case 0:
                case 1:
                case 5:
                case 8:
                case 9:
                    {
                        return true;
                    }
                // 3 is auto size plus link: simple unless a link refresh is pending, then only for
                // an "Equation" ProgID.
                case 3:
                    {
                        if (this.linkRefreshPending)
                        {
                            if (this.progId != null)
                            {
                                return this.progId == "Equation";
                            }
                            return false;
                        }
                        return true;
                    }
            }
            return false;
        }

        internal byte[] BuildNativeHeaderBytes()
        {
            // With a source name the header carries the file name and full path; without one only
            // the payload is length-prefixed.
            if (this.sourceFullName != null && this.sourceFullName != "")
            {
                string path = this.sourceFullName;
                // Only the part after the last backslash is used as the file name; with no
                // backslash LastIndexOf gives -1 and the whole path is taken.
                int separator = path.LastIndexOf('\\');
                string fileName = path.Substring(separator + 1);
                byte[] nameBytes = System.Text.Encoding.Default.GetBytes(fileName);
                byte[] pathBytes = System.Text.Encoding.Default.GetBytes(this.sourceFullName);
                // Example: name "a.txt" (5 bytes), a 10-byte path and 100 bytes of data give 20 +
                // 5 + 19 + 100 = 144, stored in the first 4 bytes of a 148-byte array.
                int totalLength = pathBytes.Length * 2 + nameBytes.Length + 19 + this.objectData.Length;
                byte[] result = new byte[totalLength + 4];
                Array.Copy(BitConverter.GetBytes(totalLength), 0, result, 0, 4);
                int offset = 4;
                // Marker 2 at offset 4 is what ReadNativeStream checks to tell the full header
                // from the plain form.
                result[offset] = 2;
                offset = 6;
                Array.Copy(nameBytes, 0, result, 6, nameBytes.Length);
                // Each string is followed by one zero byte, left from the zero-filled array, so
                // offsets skip length + 1.
                offset = 6 + (nameBytes.Length + 1);
                Array.Copy(pathBytes, 0, result, offset, pathBytes.Length);
                offset += pathBytes.Length + 1;
                // A 4-byte field whose third byte is 3, then the path length including its
                // terminator, then the path again.
                result[offset + 2] = 3;
                offset += 4;
                Array.Copy(BitConverter.GetBytes(pathBytes.Length + 1), 0, result, offset, 4);
                offset += 4;
                Array.Copy(pathBytes, 0, result, offset, pathBytes.Length);
                offset += pathBytes.Length + 1;
                Array.Copy(BitConverter.GetBytes(this.objectData.Length), 0, result, offset, 4);
                offset += 4;
                Array.Copy(this.objectData, 0, result, offset, this.objectData.Length);
                return result;
            }
            if (this.objectData != null && this.objectData.Length != 0)
            {
                // Plain form: a 4-byte length followed by the data, e.g. 10 bytes of data give a
                // 14-byte array.
                int dataLength = this.objectData.Length;
                byte[] plainResult = new byte[dataLength + 4];
                Array.Copy(BitConverter.GetBytes(dataLength), 0, plainResult, 0, 4);
                Array.Copy(this.objectData, 0, plainResult, 4, this.objectData.Length);
                return plainResult;
            }
            // Neither a source name nor data yields an empty array.
            return new byte[0];
        }

        internal void ReadNativeStream(MemoryStream stream)
        {
            byte[] array = stream.ToArray();
            // An empty stream leaves objectData unchanged.
            if (array.Length == 0)
            {
                return;
            }
            int totalLength = BitConverter.ToInt32(array, 0);
            // The 16-bit value after the length tells the full header (2) from the plain
            // length-prefixed form.
            int marker = (int)BitConverter.ToInt16(array, 4);
            if (marker != 2)
            {
                // The declared length is clamped to the bytes present after the prefix, so a short
                // or negative length cannot overrun the array.
                int dataLength = Math.Max(0, Math.Min(totalLength, array.Length - 4));
                byte[] plainData = new byte[dataLength];
                Array.Copy(array, 4, plainData, 0, dataLength);
                this.objectData = plainData;
                return;
            }
            int offset = 6;
            // Mirrors BuildNativeHeaderBytes: the file name is read and discarded, the full path
            // becomes sourceFullName.
            OleObject.ReadAnsiString(array, ref offset);
            this.sourceFullName = OleObject.ReadAnsiString(array, ref offset);
            // Skips the 4-byte field holding 3 and the 4-byte path length, then the repeated path
            // string.
            offset += 8;
            OleObject.SkipString(array, ref offset);
            int contentLength = BitConverter.ToInt32(array, offset);
            offset += 4;
            // Clamped like the plain form so a corrupt length copies only what is present.
            contentLength = Math.Max(0, Math.Min(contentLength, array.Length - offset));
            byte[] content = new byte[contentLength];
            Array.Copy(array, offset, content, 0, contentLength);
            this.objectData = content;
        }

        internal static string ReadAnsiString(byte[] data, ref int offset)
        {
            // Scans to the zero terminator, leaving offset just past it; a string with no
            // terminator in the array makes the indexing throw.
            int start = offset;
            bool hasExtendedChars = false;
            do
            {
                if (data[offset] > 127)
                {
                    hasExtendedChars = true;
                }
            }
            while (data[offset++] != 0);
            // Any byte above 127 switches decoding from ASCII to the system default ANSI code
            // page; the terminator is excluded from the text.
            if (hasExtendedChars)
            {
                return System.Text.Encoding.Default.GetString(data, start, offset - start - 1);
            }
            return System.Text.Encoding.ASCII.GetString(data, start, offset - start - 1);
        }

        internal static void SkipString(byte[] data, ref int offset)
        {
            int current;
            // Advances offset past the next zero byte without decoding anything.
            do
            {
                current = offset;
                offset = current + 1;
            }
            while (data[current] != 0);
        }

        internal bool IsNativeStorage()
        {
            return this.nativeStorage;
        }

        internal void SetNativeStorage(bool value)
        {
            this.nativeStorage = true;
        }

        internal bool EnsureNativeStorage()
        {
            // Returns whether the payload will be written as an Ole10Native package, switching to
            // it when the format only has a plain file extension.
            if (this.nativeStorage)
            {
                return true;
            }
            // Linked objects are never packaged.
            if (this.IsLink)
            {
                return false;
            }
            if (this.sourceFullName == null || this.sourceFullName == "")
            {
                // Reading FileFormatType runs lazy resolution; the listed formats keep their own
                // storage and leave nativeStorage as it is.
                FileFormatType currentType = this.FileFormatType;
                switch (currentType)
                {
                    case FileFormatType.Default:
                    case FileFormatType.Xlsx:
                    case FileFormatType.Xlsm:
                    case FileFormatType.Xltx:
                    case FileFormatType.Xltm:
                    case FileFormatType.Pdf:
                    case FileFormatType.Xlsb:
                    case FileFormatType.Excel95:
                    case FileFormatType.Excel4:
                    case FileFormatType.Excel3:
                    case FileFormatType.Excel2:
                    case FileFormatType.Pptx:
                    case FileFormatType.Docx:
                    case FileFormatType.Doc:
                    case FileFormatType.Ppt:
                    case FileFormatType.Docm:
                    case FileFormatType.Dotx:
                    case FileFormatType.Dotm:
                    case FileFormatType.Pptm:
                    case FileFormatType.Potx:
                    case FileFormatType.Potm:
                    case FileFormatType.Ppsx:
                    case FileFormatType.Ppsm:
                    case FileFormatType.Unknown:
                        {
                            return this.nativeStorage;
                        }
                }
                // ".bin" is passed as the fallback, so getting it back means the format has no
                // extension and nothing changes.
                string text = FileFormatUtil.GetFileExtension(this.FileFormatType, ".bin");
                if (text != ".bin")
                {
                    // The synthesized name joins the object number and extension, e.g. oleIndex 3
                    // with ".txt" gives "oleObject3.txt".
                    this.sourceFullName = "oleObject" + this.oleIndex + text;
                    this.nativeStorage = true;
                    this.ProgID = "Package";
                    this.SetClassId(new Guid("0003000c-0000-0000-c000-000000000046"));
                }
            }
            return this.nativeStorage;
        }

        public void SetNativeSourceFullName(string sourceFullName)
        {
            // Forces package storage regardless of the current format, then infers the format from
            // the extension, or Unknown.
            this.sourceFullName = sourceFullName;
            this.nativeStorage = true;
            this.SetClassId(new Guid("0003000c-0000-0000-c000-000000000046"));
            this.ProgID = "Package";
            this.FileFormatType = FileFormatUtil.ExtensionToFileFormatType(System.IO.Path.GetExtension(sourceFullName), FileFormatType.Unknown);
        }

        public string ProgID
        {
            get
            {
                // Reading resolves format, class id and ProgID first, so an unset ProgID is
                // derived from the format.
                this.EnsureFormatResolved();
                return this.progId;
            }
            set
            {
                this.progId = value;
                // Setting bit 4 stops EnsureFormatResolved from overwriting an explicitly chosen
                // ProgID.
                this.resolvedFlags = (byte)(this.resolvedFlags | 4);
            }
        }

        public FileFormatType FileFormatType
        {
            get
            {
                this.EnsureFormatResolved();
                return this.fileFormatType;
            }
            set
            {
                this.fileFormatType = value;
                // Setting bit 1 marks the format as resolved, so lazy detection will not replace
                // it.
                this.resolvedFlags = (byte)(this.resolvedFlags | 1);
            }
        }

        [Obsolete("Use OleObject.FileFormatType property instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public OleFileType FileType
        {
            get
            {
                // Reads the raw field without resolution, so an unresolved object reports Unknown.
                FileFormatType currentType = this.fileFormatType;
                switch (currentType)
                {
                    case FileFormatType.Pdf:
                        {
                            return OleFileType.Pdf;
                        }
                    case FileFormatType.Default:
                        {
                            return OleFileType.Xls;
                        }
                    case FileFormatType.Xlsx:
                        {
                            return OleFileType.Xlsx;
                        }
                    case FileFormatType.Doc:
                        {
                            return OleFileType.Doc;
                        }
                    case FileFormatType.Ppt:
                        {
                            return OleFileType.Ppt;
                        }
                    case FileFormatType.MapiMessage:
                        {
                            return OleFileType.MapiMessage;
                        }
                    case FileFormatType.MSEquation:
                        {
                            return OleFileType.MSEquation;
                        }
                    case FileFormatType.Docx:
                    case FileFormatType.Docm:
                    case FileFormatType.Dotx:
                    case FileFormatType.Dotm:
                        {
                            return OleFileType.Docx;
                        }
                    case FileFormatType.Pptx:
                    case FileFormatType.Pptm:
                    case FileFormatType.Potx:
                    case FileFormatType.Potm:
                    case FileFormatType.Ppsx:
                    case FileFormatType.Ppsm:
                        {
                            return OleFileType.Pptx;
                        }
                    case FileFormatType.Xlsb:
                        {
                            return OleFileType.Xlsb;
                        }
                }
                return OleFileType.Unknown;
            }
            set
            {
                switch (value)
                {
                    // Values not listed leave the format unchanged.
                    case OleFileType.Xls:
                        {
                            this.FileFormatType = FileFormatType.Default;
                            return;
                        }
                    case OleFileType.Doc:
                        {
                            this.FileFormatType = FileFormatType.Doc;
                            return;
                        }
                    case OleFileType.Ppt:
                        {
                            this.FileFormatType = FileFormatType.Ppt;
                            return;
                        }
                    case OleFileType.Pdf:
                        {
                            this.FileFormatType = FileFormatType.Pdf;
                            return;
                        }
                    case OleFileType.MSEquation:
                        {
                            this.FileFormatType = FileFormatType.MSEquation;
                            return;
                        }
                    case OleFileType.MapiMessage:
                        {
                            this.FileFormatType = FileFormatType.MapiMessage;
                            return;
                        }
                    case OleFileType.Xlsx:
                        {
                            this.FileFormatType = FileFormatType.Xlsx;
                            return;
                        }
                    case OleFileType.Xlsb:
                        {
                            this.FileFormatType = FileFormatType.Xlsb;
                            return;
                        }
                    case OleFileType.Docx:
                        {
                            this.FileFormatType = FileFormatType.Docx;
                            return;
                        }
                    case OleFileType.Pptx:
                        {
                            this.FileFormatType = FileFormatType.Pptx;
                            return;
                        }
                }
            }
        }

        internal int GetLinkIndex()
        {
            // Looked up only for links whose index is not yet cached; if nothing matches,
            // linkIndex stays -1 and the next call scans again.
            if (this.IsLink && this.linkIndex == -1)
            {
                WorksheetCollection worksheetCollection = this.Shapes.GetWorksheets();
                SheetLinkList sheetLinks = worksheetCollection.GetExternalLinks();
                for (int i = 0; i < sheetLinks.Count; i++)
                {
                    SheetData sheetData = sheetLinks[i];
                    // Only external entries of this link type carry name entries keyed by OLE
                    // object number.
                    if (sheetData.Type == LinkEntryType.const_4)
                    {
                        System.Collections.ArrayList arrayList = sheetData.GetNames();
                        if (arrayList != null)
                        {
                            if (arrayList.Count >= 1)
                            {
                                for (int j = 0; j < arrayList.Count; j++)
                                {
                                    FormulaExpression expression = (FormulaExpression)arrayList[j];
                                    int entryIndex = expression.GetSheetIndex();
                                    // The loop does not stop at a match, so the last matching
                                    // entry across all books decides linkIndex.
                                    if (entryIndex == this.oleIndex)
                                    {
                                        this.linkIndex = this.GetWorksheets().GetFormulaManager().method_11(i, 65534, 65534, true);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return this.linkIndex;
        }

        internal void SetLinkIndex(int value)
        {
            this.linkIndex = value;
        }

        internal int FindEntryIndex()
        {
            // Requires a valid linkIndex: it is mapped to an external book, and that book's names
            // are searched for the entry tagged with oleIndex.
            int sheetIndex = this.GetWorksheets().GetFormulaManager().GetExternSheetBook(this.linkIndex);
            SheetData sheetData = this.GetWorksheets().GetExternalLinks()[sheetIndex];
            int i;
            for (i = 0; i < sheetData.GetNames().Count; i++)
            {
                FormulaExpression expression = (FormulaExpression)sheetData.GetNames()[i];
                if (expression.GetSheetIndex() == this.oleIndex)
                {
                    break;
                }
            }
            // Returns -1 when no entry matches; BuildLinkRecord adds one and so writes 0 in that
            // case.
            if (i >= sheetData.GetNames().Count)
            {
                return -1;
            }
            return i;
        }

        internal void SelectLinkEntry(int entryIndex)
        {
            int sheetIndex = this.GetWorksheets().GetFormulaManager().GetExternSheetBook(this.linkIndex);
            SheetData sheetData = this.GetWorksheets().GetExternalLinks()[sheetIndex];
            FormulaExpression expression = (FormulaExpression)sheetData.GetNames()[entryIndex];
            // Adopts the chosen entry's object number, then takes ProgID and source name from the
            // link's own parts.
            this.oleIndex = expression.GetSheetIndex();
            string progID = null;
            string sourceFullName = null;
            sheetData.GetLinkParts(out progID, out sourceFullName);
            this.ProgID = progID;
            this.sourceFullName = sourceFullName;
        }

        internal void LinkToWorksheetSource(string sourcePath)
        {
            WorksheetCollection worksheetCollection = this.Shapes.GetWorksheets();
            // Finds or adds an external link for this ProgID and path; the formula manager's
            // result for that book becomes linkIndex.
            int sheetIndex = worksheetCollection.GetExternalLinks().GetOleLinkIndex(this.progId, sourcePath, true);
            SheetData sheetData = worksheetCollection.GetExternalLinks()[sheetIndex];
            int num = worksheetCollection.GetFormulaManager().method_11(sheetIndex, 65534, 65534, true);
            this.linkIndex = num;
            this.sourceFullName = sheetData.GetFileName();
            if (sheetData.Type == LinkEntryType.const_4)
            {
                // Link storage is created on first use with the root storage class id of the
                // workbook collection.
                if (worksheetCollection.GetLinkStorage() == null)
                {
                    worksheetCollection.SetLinkStorage(new CompoundFileReader(WorksheetCollection.rootStorageClassId));
                }
                // A book with no entries gets a placeholder named "'" tagged with this object's
                // number and flags 86, plus an empty stream named "LNK" followed by the
                // eight-digit form of oleIndex.
                if (sheetData.GetNames().Count == 0)
                {
                    FormulaExpression expression = new FormulaExpression(sheetData);
                    expression.Name = "'";
                    sheetData.GetNames().Add(expression);
                    expression.SetSheetIndex(this.oleIndex);
                    expression.SetFlags(86);
                    string text = "LNK" + NumberFormatter.IntToHex8Digits(this.oleIndex);
                    MemoryStream memoryStream = new MemoryStream();
                    worksheetCollection.GetLinkStorage().GetRootStorage().Add(text, memoryStream);
                    return;
                }
                FormulaExpression firstExpression = (FormulaExpression)sheetData.GetNames()[0];
                // An existing book instead gives its first entry's number to this object and sets
                // flag bit 16 on that entry.
                this.oleIndex = firstExpression.GetSheetIndex();
                firstExpression.SetFlags((ushort)(firstExpression.GetFlags() | 16));
            }
        }

        public string ObjectSourceFullName
        {
            get
            {
                return this.sourceFullName;
            }
            set
            {
                // The name is always stored; when the format is already known, nothing else is
                // inferred.
                this.sourceFullName = value;
                if (this.fileFormatType != FileFormatType.Unknown)
                {
                    return;
                }
                // The format is inferred from the extension through the setter, so it counts as
                // resolved afterwards.
                this.FileFormatType = FileFormatUtil.ExtensionToFileFormatType(System.IO.Path.GetExtension(value), FileFormatType.Unknown);
                FileFormatType detectedType = this.FileFormatType;
                switch (detectedType)
                {
                    case FileFormatType.CSV:
                    case FileFormatType.TabDelimited:
                    case FileFormatType.Html:
                    case FileFormatType.ODS:
                    case FileFormatType.Excel2003XML:
                    case FileFormatType.MHtml:
                    case FileFormatType.XPS:
                    case FileFormatType.TIFF:
                    case FileFormatType.SVG:
                    case FileFormatType.Dif:
                    case FileFormatType.MapiMessage:
                    case FileFormatType.MSEquation:
                    case FileFormatType.Ole10Native:
                    case FileFormatType.VSDX:
                    case FileFormatType.Unknown:
                        {
                            break;
                        }
                    // A default-format source gets a fixed ProgID; a link with no payload is
                    // registered as an external workbook link.
                    case FileFormatType.Default:
                        {
                            this.sourceFullName = value;
                            this.ProgID = "Excel.Sheet.8";
                            if (this.IsLink && this.ObjectData == null)
                            {
                                if (this.linkRefreshPending)
                                {
                                    // A pending refresh clears the shape's adjust values before
                                    // relinking.
                                    this.GetAdjustValues().Values = null;
                                }
                                this.LinkToWorksheetSource(value);
                            }
                            this.linkRefreshPending = false;
                            return;
                        }
                    case FileFormatType.Pdf:
                        {
                            if (this.IsLink && this.ObjectData == null)
                            {
                                if (this.linkRefreshPending)
                                {
                                    this.GetAdjustValues().Values = null;
                                }
                                this.LinkToWorksheetSource(value);
                                this.linkRefreshPending = false;
                                return;
                            }
                            // A PDF that is embedded rather than linked by name loses its source
                            // name.
                            this.sourceFullName = null;
                            return;
                        }
                    // Any other recognised format keeps the name and stops here.
                    default:
                        {
                            return;
                        }
                }
                // Formats that break out of the switch, including Unknown, are stored as packages,
                // with .wav files handled separately.
                string a = System.IO.Path.GetExtension(value).ToLower();
                if (a != null && a == ".wav")
                {
                    this.nativeStorage = true;
                    this.ProgID = "Sound Recorder Document";
                    // 9 sets auto size and display-as-icon and clears the link bit.
                    this.optionFlags = 9;
                    this.SetClassId(new Guid("0003000d-0000-0000-c000-000000000046"));
                    return;
                }
                this.sourceFullName = value;
                this.nativeStorage = true;
                this.ProgID = "Package";
                this.SetClassId(new Guid("0003000c-0000-0000-c000-000000000046"));
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        [Obsolete("Use OleObject.ObjectSourceFullName property instead.")]
        public string SourceFullName
        {
            get
            {
                return this.sourceFullName;
            }
            set
            {
                // Delegates to the current property so the same format inference runs.
                this.ObjectSourceFullName = value;
            }
        }

        internal void SetSourcePath(string sourcePath)
        {
            // Sets the name without the inference or storage changes that ObjectSourceFullName
            // performs.
            this.sourceFullName = sourcePath;
        }

        internal int GetSheetIndex()
        {
            // Maps the link index to its external book index, or -1 when the object has no link.
            int num = this.GetLinkIndex();
            if (num == -1)
            {
                return -1;
            }
            return this.GetWorksheets().GetFormulaManager().GetExternSheetBook(num);
        }

        internal string GetLinkReference()
        {
            if (!this.IsLink)
            {
                return null;
            }
            int num = this.GetSheetIndex();
            if (num == -1)
            {
                return null;
            }
            WorksheetCollection worksheetCollection = this.Shapes.GetWorksheets();
            SheetLinkList sheetLinks = worksheetCollection.GetExternalLinks();
            // Book numbers at or above the workbook's own entry are shifted up by one, e.g. book 2
            // with the own entry at 5 gives "[3]!''''".
            num += ((worksheetCollection.GetSelfBookIndex() > num) ? 1 : 0);
            return string.Concat(new object[]
            {
                "[",
                num,
                "]!''''"
            });
        }

        internal void ParseLinkReference(string reference)
        {
            // Marks a pending refresh even when the reference turns out to be a plain path.
            this.linkRefreshPending = true;
            int num = reference.IndexOf("]");
            if (num == -1)
            {
                this.sourceFullName = reference;
                return;
            }
            // Takes the text between the first character and the first "]", e.g. "[4]!''''" gives
            // "4"; a non-numeric value keeps the whole reference as the source name.
            string text = reference.Substring(1, num - 1);
            if (!NumberParser.IsWholeNumber(text))
            {
                this.sourceFullName = reference;
                return;
            }
            // 3 sets auto size and link, replacing any other option bits.
            this.optionFlags = 3;
            int sheetIndex = int.Parse(text);
            WorksheetCollection worksheetCollection = this.Shapes.GetWorksheets();
            // The parsed number is used directly as the position in the external link list.
            SheetData sheetData = worksheetCollection.GetExternalLinks()[sheetIndex];
            this.sourceFullName = sheetData.GetFileName();
            this.linkIndex = this.GetWorksheets().GetFormulaManager().method_11(sheetIndex, 65534, 65534, true);
            if (sheetData.Type == LinkEntryType.const_4)
            {
                if (worksheetCollection.GetLinkStorage() == null)
                {
                    worksheetCollection.SetLinkStorage(new CompoundFileReader(WorksheetCollection.rootStorageClassId));
                }
                // Unlike LinkToWorksheetSource, the "LNK" stream is added here whether or not the
                // book already has entries.
                MemoryStream memoryStream = new MemoryStream();
                string text2 = "LNK" + NumberFormatter.IntToHex8Digits(this.oleIndex);
                worksheetCollection.GetLinkStorage().GetRootStorage().Add(text2, memoryStream);
                if (sheetData.GetNames().Count == 0)
                {
                    FormulaExpression expression = new FormulaExpression(sheetData);
                    expression.Name = "'";
                    sheetData.GetNames().Add(expression);
                    expression.SetSheetIndex(this.oleIndex);
                    expression.SetFlags(86);
                    return;
                }
                FormulaExpression firstExpression = (FormulaExpression)sheetData.GetNames()[0];
                // An existing first entry is retagged with this object's number and gets flag bit
                // 16.
                firstExpression.SetSheetIndex(this.oleIndex);
                firstExpression.SetFlags((ushort)(firstExpression.GetFlags() | 16));
            }
        }

        internal byte[] BuildLinkRecord()
        {
            // 15 zero bytes with 7 at offset 0 and 89 at offset 4; ReadLinkRecord reads the same
            // offsets.
            byte[] array = new byte[15];
            array[0] = 7;
            array[4] = 89;
            int num = this.linkIndex;
            int num2 = this.FindEntryIndex();
            // Only the low 16 bits of the link index are written at offset 5.
            Array.Copy(BitConverter.GetBytes(num), 0, array, 5, 2);
            // The entry index is stored one-based at offset 7, so -1 from FindEntryIndex becomes
            // 0.
            Array.Copy(BitConverter.GetBytes(num2 + 1), 0, array, 7, 2);
            return array;
        }

        internal void ReadLinkRecord(byte[] record)
        {
            WorksheetCollection worksheetCollection = this.GetWorksheets();
            byte[] array = record;
            // Reads the 16-bit link index at offset 5 and maps it to an external book.
            int num = (int)BitConverter.ToUInt16(array, 5);
            this.linkIndex = num;
            int sheetIndex = this.GetWorksheets().GetFormulaManager().GetExternSheetBook(num);
            SheetData sheetData = this.GetWorksheets().GetExternalLinks()[sheetIndex];
            int num2 = (int)BitConverter.ToUInt16(array, 7);
            // The record's entry index is one-based; a 0 here makes the index -1 and the lookup
            // fails.
            FormulaExpression expression = (FormulaExpression)sheetData.GetNames()[num2 - 1];
            if (sheetData.Type == LinkEntryType.const_4)
            {
                if (worksheetCollection.GetLinkStorage() == null)
                {
                    worksheetCollection.SetLinkStorage(new CompoundFileReader(WorksheetCollection.rootStorageClassId));
                }
                MemoryStream memoryStream = new MemoryStream();
                string text = "LNK" + NumberFormatter.IntToHex8Digits(this.oleIndex);
                worksheetCollection.GetLinkStorage().GetRootStorage().Add(text, memoryStream);
                // For the link entry type, link storage gets an "LNK" stream and the entry is
                // tagged with this object's number and flag bit 16.
                expression.SetSheetIndex(this.oleIndex);
                expression.SetFlags((ushort)(expression.GetFlags() | 16));
            }
        }

        internal bool IsLinkPreserved()
        {
            return this.linkPreserved;
        }

        internal void SetLinkPreserved(bool value)
        {
            this.linkPreserved = value;
        }

        internal int GetOleIndex()
        {
            return this.oleIndex;
        }

        internal void SetOleIndex(int value)
        {
            this.oleIndex = value;
        }

        internal Guid GetClassId()
        {
            // Reading runs resolution, so an unset class id is derived from the detected format.
            this.EnsureFormatResolved();
            return this.classId;
        }

        internal void SetClassId(Guid value)
        {
            this.classId = value;
            // Bit 2 marks the class id as set so resolution keeps it.
            this.resolvedFlags = (byte)(this.resolvedFlags | 2);
        }

        internal void EnsureFormatResolved()
        {
            // Each pass only fills the parts whose bits are still clear; the setters it calls set
            // those bits, which is what stops the nested GetClassId call from recursing again.
            if (this.resolvedFlags == 7)
            {
                return;
            }
            FileFormatInfo fileFormatInfo = null;
            if ((this.resolvedFlags & 1) == 0)
            {
                // Format comes from the source file's extension first, then from sniffing the
                // payload, else Unknown.
                if (this.sourceFullName != null && this.sourceFullName != "")
                {
                    this.FileFormatType = FileFormatUtil.ExtensionToFileFormatType(System.IO.Path.GetExtension(this.sourceFullName), FileFormatType.Unknown);
                }
                else
                {
                    if (this.objectData != null)
                    {
                        using (MemoryStream memoryStream = new MemoryStream(this.objectData))
                        {
                            fileFormatInfo = FileFormatUtil.DetectFileFormat(memoryStream);
                            this.FileFormatType = fileFormatInfo.FileFormatType;
                        }
                    }
                    else
                    {
                        this.FileFormatType = FileFormatType.Unknown;
                    }
                }
                if (this.fileFormatType == FileFormatType.Unknown)
                {
                    // An unknown format can still be recovered from a class id set earlier that
                    // equals the PDF format guid, or from an "Acrobat Document" ProgID.
                    if ((this.resolvedFlags & 2) != 0 && this.GetClassId().Equals(FileFormatUtil.GetFormatGuid(FileFormatType.Pdf)))
                    {
                        this.FileFormatType = FileFormatType.Pdf;
                    }
                    if (this.fileFormatType == FileFormatType.Unknown && this.progId != null && this.progId != "")
                    {
                        string a = this.progId;
                        if (a != null)
                        {
                            if (a == "Acrobat Document")
                            {
                                this.FileFormatType = FileFormatType.Pdf;
                            }
                        }
                    }
                }
            }
            if ((this.resolvedFlags & 2) == 0)
            {
                // A guid found while sniffing the payload wins; otherwise the default guid for the
                // format is used only when the class id is still empty.
                if (fileFormatInfo != null)
                {
                    this.SetClassId(fileFormatInfo.formatGuid);
                }
                if (this.classId == Guid.Empty)
                {
                    this.SetClassId(FileFormatUtil.GetFormatGuid(this.fileFormatType));
                }
            }
            if ((this.resolvedFlags & 4) == 0)
            {
                // The ProgID falls back to the format's category name.
                this.ProgID = FileFormatUtil.GetFormatCategory(this.fileFormatType);
            }
        }

        internal OleObject(ShapeCollection shapes) : base(shapes, MsoDrawingType.OleObject, shapes)
        {
            this.linkRefreshPending = false;
            // Starts empty so EnsureFormatResolved derives a class id on first use.
            this.classId = Guid.Empty;
            // Writes 1 under property id 267 of the shape record.
            this.GetRecord().GetProperties().SetProperty(267, PropertyAccessMode.Simple, 1);
        }

        internal void Copy(OleObject source, CopyOptions options)
        {
            base.Copy(source, options);
            // The picture copy below needs to know whether source and target share one picture
            // store.
            bool sameWorkbook = source.GetWorksheets() == this.GetWorksheets();
            this.optionFlags = source.optionFlags;
            this.classId = source.classId;
            this.linkRefreshPending = source.linkRefreshPending;
            this.progId = source.progId;
            this.resolvedFlags = source.resolvedFlags;
            WorksheetCollection worksheetCollection = this.GetWorksheets();
            // Each copy takes a new object number: the workbook counter is bumped first, e.g.
            // count 4 becomes 5 and this object gets 5.
            worksheetCollection.SetOleObjectCount(worksheetCollection.GetOleObjectCount() + 1);
            this.oleIndex = this.GetWorksheets().GetOleObjectCount();
            this.linkPreserved = source.linkPreserved;
            // The source name is carried over when the copy option flag is set, or for links,
            // objects without a payload and packaged objects.
            if (options.bool_0 || source.IsLink || source.objectData == null || source.IsNativeStorage())
            {
                this.sourceFullName = source.sourceFullName;
            }
            this.nativeStorage = source.nativeStorage;
            this.fileFormatType = source.fileFormatType;
            // The picture is copied into this workbook's store and the returned index is stored in
            // the shape record.
            this.SetImageIndex(this.GetWorksheets().GetPictureStore().GetImages().Copy(source.GetImageEntry(), source.GetImageIndex(), sameWorkbook));
            if (source.objectData != null)
            {
                // The payload is deep-copied so edits to one object's bytes do not affect the
                // other.
                this.objectData = new byte[source.objectData.Length];
                Array.Copy(source.objectData, 0, this.objectData, 0, this.objectData.Length);
            }
        }

        public System.Drawing.Imaging.ImageFormat ImageFormat
        {
            get
            {
                OleImageEntry imageEntry = this.GetImageEntry();
                if (imageEntry != null && imageEntry.ImageData != null)
                {
                    return imageEntry.ImageFormat;
                }
                // Bmp is reported when there is no picture or it has no bytes.
                return System.Drawing.Imaging.ImageFormat.Bmp;
            }
        }
    }
}

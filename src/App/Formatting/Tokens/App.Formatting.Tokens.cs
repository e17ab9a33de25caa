/*
 * Declares the value sets and contracts that the formatting code shares. These are enums for area
 * relations, borders, fills, fonts, alignment, value formats, formula nodes, error codes and style
 * bits, plus interfaces for pulling rows and cells and for scanning character arrays, and two
 * plain structs for a search hit and a sheet region. None of it holds state or runs logic, so
 * behaviour lives in whoever implements or consumes these types. Most enums count up from 0 in
 * declaration order, so reordering their members changes the stored numbers. A few set explicit or
 * repeated values that callers may compare directly.
 */
namespace App.Formatting.Tokens {
    /// <summary>
    /// Members count up from None at 0 to Equal at 4, so a field that was never set reads None.
    /// </summary>
    internal enum AreaRelation {
        None, Intersect, Contains, Inside, Equal
    }
    internal enum BorderStyle {
        Item0, Item1
    }
    internal enum FillPattern {
        Item0, Item1
    }
    internal enum FontWeight {
        Item0, Item1, Item2, Item3
    }
    internal enum AlignmentMode {
        Item0, Item1, Item2, Item3
    }
    internal enum ValueFormat {
        Item0, Item1, Item2, Item3
    }
    internal enum CellFlags {
        Item0, Item1, Item2, Item3, Item4, Item5
    }
    internal enum FormulaNodeType {
        Item0, Item1, Item2, Item3, Item4, Item5, Item6,
        // The evaluators name the kinds of FormulaNode: a token, an operator, a function of the
        // library, and a function called through a name (number 255).
        Operand = Item1, const_1 = Item1,
        /// <summary>
        /// Operator and const_2 are aliases of Item2 and compare equal to it, so a switch can carry
        /// only one label for the value 2.
        /// </summary>
        Operator = Item2, const_2 = Item2,
        /// <summary>
        /// Function and const_3 share the value 3 with Item3, and Enum.ToString on such a value
        /// returns one of the sharing names with no rule for which.
        /// </summary>
        Function = Item3, const_3 = Item3,
        /// <summary>
        /// const_5 holds 5, the same value as Item5.
        /// </summary>
        const_5 = Item5
    }
    internal enum DataState {
        Item0, Item1, Item2
    }
    internal enum ErrorCode {
        /// <summary>
        /// Numbering starts at 1, so Item1 is 2 and Item187 is 188. The value 0, which
        /// default(ErrorCode) holds, matches no member and prints as "0".
        /// </summary>
        Item0 = 1,
        Item1,
        Item2,
        Item3,
        Item4,
        Item5,
        Item6,
        Item7,
        Item8,
        Item9,
        Item10,
        Item11,
        Item12,
        Item13,
        Item14,
        Item15,
        Item16,
        Item17,
        Item18,
        Item19,
        Item20,
        Item21,
        Item22,
        Item23,
        Item24,
        Item25,
        Item26,
        Item27,
        Item28,
        Item29,
        Item30,
        Item31,
        Item32,
        Item33,
        Item34,
        Item35,
        Item36,
        Item37,
        Item38,
        Item39,
        Item40,
        Item41,
        Item42,
        Item43,
        Item44,
        Item45,
        Item46,
        Item47,
        Item48,
        Item49,
        Item50,
        Item51,
        Item52,
        Item53,
        Item54,
        Item55,
        Item56,
        Item57,
        Item58,
        Item59,
        Item60,
        Item61,
        Item62,
        Item63,
        Item64,
        Item65,
        Item66,
        Item67,
        Item68,
        Item69,
        Item70,
        Item71,
        Item72,
        Item73,
        Item74,
        Item75,
        Item76,
        Item77,
        Item78,
        Item79,
        Item80,
        Item81,
        Item82,
        Item83,
        Item84,
        Item85,
        Item86,
        Item87,
        Item88,
        Item89,
        Item90,
        Item91,
        Item92,
        Item93,
        Item94,
        Item95,
        Item96,
        Item97,
        Item98,
        Item99,
        Item100,
        Item101,
        Item102,
        Item103,
        Item104,
        Item105,
        Item106,
        Item107,
        Item108,
        Item109,
        Item110,
        Item111,
        Item112,
        Item113,
        Item114,
        Item115,
        Item116,
        Item117,
        Item118,
        Item119,
        Item120,
        Item121,
        Item122,
        Item123,
        Item124,
        Item125,
        Item126,
        Item127,
        Item128,
        Item129,
        Item130,
        Item131,
        Item132,
        Item133,
        Item134,
        Item135,
        Item136,
        Item137,
        Item138,
        Item139,
        Item140,
        Item141,
        Item142,
        Item143,
        Item144,
        Item145,
        Item146,
        Item147,
        Item148,
        Item149,
        Item150,
        Item151,
        Item152,
        Item153,
        Item154,
        Item155,
        Item156,
        Item157,
        Item158,
        Item159,
        Item160,
        Item161,
        Item162,
        Item163,
        Item164,
        Item165,
        Item166,
        Item167,
        Item168,
        Item169,
        Item170,
        Item171,
        Item172,
        Item173,
        Item174,
        Item175,
        Item176,
        Item177,
        Item178,
        Item179,
        Item180,
        Item181,
        Item182,
        Item183,
        Item184,
        Item185,
        Item186,
        Item187,
    }
    internal enum VisibilityMode {
        Item0, Item1
    }
    internal enum ScanState {
        Item0, Item1, Item2
    }
    internal enum LinkEntryType {
        /// <summary>
        /// const_4 is an alias of Item4, and both hold 4.
        /// </summary>
        Item0, Item1, Item2, Item3, Item4, Item5, const_4 = Item4
    }
    internal enum StyleFlags {
        /// <summary>
        /// Item2 to Item6 are the single bits 1, 2, 4, 8 and 16. Item7 to Item10 are unions of
        /// them: 17 is 16|1, 18 is 16|2, 20 is 16|4 and 21 is 16|4|1. Item1 at 255 sets all eight
        /// low bits. Without a Flags attribute, an unnamed mix such as 3 prints as the bare number.
        /// </summary>
        Item0, Item1 = 255, Item2 = 1, Item3 = 2, Item4 = 4, Item5 = 8, Item6 = 16, Item7 = 17, Item8 = 18, Item9 = 20, Item10 = 21
    }
    internal enum HeaderFooterSection {
        Item0, Even, First
    }
    internal enum FileKind {
        Item0, Item1, Item2, Item3
    }
    internal enum ZoomLevel {
        Item0, Item1, Item2
    }
    internal enum PaneState {
        Item0, Item1, Item2
    }
    internal enum ColorIndex {
        Item0, Item1, Item2, Item3
    }
    internal enum FormatOption {
        /// <summary>
        /// Excel is 0 and so is the default value; Html is 1.
        /// </summary>
        Excel, Html, Item2
    }
    internal enum Rotation {
        Item0, Item1, Item2, Item3, Item4
    }
    /// <summary>
    /// Pulls data one call at a time, returning a RowData per NextRow and a CellValue per NextCell;
    /// how the end is signalled is up to each implementer.
    /// </summary>
    internal interface ICellReader {
        // Methods
        App.Layout.RowData NextRow();
        App.Layout.CellValue NextCell();
    }
    /// <summary>
    /// Every method takes a char array and a start index and returns an int. ScanSpan and
    /// ScanSpanReverse also take a bool, and the two ScanToBuilder methods also take a
    /// StringBuilder.
    /// </summary>
    internal interface ITextScanner {
        // Methods
        int ScanLetters(char[] chars, int index);
        int ScanDigits(char[] chars, int index);
        int ScanSpan(char[] chars, int index, bool flag);
        int ScanSpanReverse(char[] chars, int index, bool flag);
        int ScanUpper(char[] chars, int index);
        int ScanLower(char[] chars, int index);
        int ScanSymbols(char[] chars, int index);
        int ScanSpaces(char[] chars, int index);
        int ScanQuoted(char[] chars, int index);
        int ScanEscaped(char[] chars, int index);
        int ScanNumber(char[] chars, int index);
        int ScanDate(char[] chars, int index);
        int ScanTime(char[] chars, int index);
        int ScanBoolean(char[] chars, int index);
        int ScanFraction(char[] chars, int index);
        int ScanExponent(char[] chars, int index);
        int ScanSign(char[] chars, int index);
        int ScanSeparator(char[] chars, int index);
        int ScanToBuilder(char[] chars, int index, System.Text.StringBuilder builder);
        int ScanToBuilderReverse(char[] chars, int index, System.Text.StringBuilder builder);
        int ScanTail(char[] chars, int index);
    }
    /// <summary>
    /// As a value type, default(SearchResult) has Position 0 and a null Text, and assignment copies
    /// both fields.
    /// </summary>
    internal struct SearchResult {
        // Fields
        public int Position;
        public string Text;
    }
    /// <summary>
    /// bookIndex and worksheet have no property. sheetIndex and cellArea are also read through
    /// SheetIndex and Area, which only return the fields, so writes still go straight to the public
    /// fields.
    /// </summary>
    internal struct SheetArea {
        // Fields
        public int bookIndex;
        public int sheetIndex;
        public Aspose.Cells.Worksheet worksheet;
        public Aspose.Cells.CellArea cellArea;
        internal int SheetIndex { get { return sheetIndex; } }
        internal Aspose.Cells.CellArea Area { get { return cellArea; } }
    }
}

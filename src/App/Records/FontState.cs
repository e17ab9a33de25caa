/*
 * Holds one set of font properties, and each setter raises a flag in changeTracker so later steps
 * can tell which properties were given explicitly. MergeFrom fills in only the properties another
 * state flagged and this one did not, and it scales the twip size as it copies. ApplyTo and
 * ApplyDirect then write the flagged properties onto an Aspose.Cells Font. ApplyTo leaves alone
 * any aspect the font already reports as modified, while ApplyDirect overwrites it. Values
 * inherited through MergeFrom reach a font only if the merge runs before the state is applied.
 */
using System;
using System.Runtime.CompilerServices;
using Aspose.Cells;

namespace App.Records {
	internal class FontState {
		/// <summary>
		/// Records which properties went through their setters; MergeFrom, ApplyTo and ApplyDirect
		/// read only these flags, so writing a backing field without its setter leaves that
		/// property invisible to them.
		/// </summary>
		internal OptionFlags changeTracker = new OptionFlags();

		/// <summary>
		/// -1 means no family code, and both apply methods then skip it.
		/// </summary>
		private int familyCode = -1;

		private InternalColor color = new InternalColor(false);

		private int fontIndex = -1;

		private int rawIndex = 1;

		/// <summary>
		/// Size in twips, 20 per point; -1 marks it unset and makes Size return -1.0.
		/// </summary>
		private int sizeTwips = -1;

		internal bool hasChanges;

		private string fallbackName;

		private bool isItalic;

		private bool isBold;

		private FontUnderlineType underlineType;

		private string asciiName;

		private int scriptOffset = 0;

		private string eastAsiaName;

		private string name;

		private bool isStrikeout;

		private bool isDoubleStrike;

		private bool isSubscript;

		private bool isSuperscript;

		private bool normalizeHeights;

		private bool isSmallCaps;

		private bool isAllCaps;

		[SpecialName]
		internal string GetFallbackName() {
			return fallbackName;
		}

		[SpecialName]
		internal void SetFallbackName(string value) {
			fallbackName = value;
			changeTracker.SetFlag(ArchiveAttributes.Item13);
		}

		internal bool IsItalic {
			get { return isItalic; }
			set {
				isItalic = value;
				changeTracker.SetFlag(ArchiveAttributes.Item1);
			}
		}

		internal bool IsBold {
			get { return isBold; }
			set {
				isBold = value;
				changeTracker.SetFlag(ArchiveAttributes.Item2);
			}
		}

		[SpecialName]
		internal FontUnderlineType GetUnderlineType() {
			return underlineType;
		}

		[SpecialName]
		internal void SetUnderlineType(FontUnderlineType value) {
			underlineType = value;
			changeTracker.SetFlag(ArchiveAttributes.Item3);
		}

		[SpecialName]
		internal string GetAsciiName() {
			return asciiName;
		}

		/// <summary>
		/// Like SetEastAsiaName, SetFontIndex and SetRawIndex, this setter raises no flag, and none
		/// of these values is carried by MergeFrom or written to a font.
		/// </summary>
		[SpecialName]
		internal void SetAsciiName(string value) {
			asciiName = value;
		}

		[SpecialName]
		internal int GetScriptOffset() {
			return scriptOffset;
		}

		[SpecialName]
		internal void SetScriptOffset(int value) {
			scriptOffset = value;
			changeTracker.SetFlag(ArchiveAttributes.Item14);
		}

		[SpecialName]
		internal string GetEastAsiaName() {
			return eastAsiaName;
		}

		[SpecialName]
		internal void SetEastAsiaName(string value) {
			eastAsiaName = value;
		}

		/// <summary>
		/// Converts between points and twips: setting 11 stores 220, and setting 10.49 gives 209.8,
		/// truncated to 209, which reads back as about 10.45.
		/// </summary>
		internal double Size {
			get {
				if (sizeTwips == -1) {
					return -1.0;
				}
				return (sizeTwips / 20f);
			}
			set {
				// SetSizeTwips already raises Item4 and Item12, so a Size write marks both the
				// point and the twip size as set.
				SetSizeTwips((int)(value*20.0));
				changeTracker.SetFlag(ArchiveAttributes.Item4);
			}
		}

		[SpecialName]
		internal int GetFamilyCode() {
			return familyCode;
		}

		[SpecialName]
		internal void SetFamilyCode(int value) {
			familyCode = value;
			changeTracker.SetFlag(ArchiveAttributes.Item5);
		}

		internal string Name {
			get { return name; }
			set {
				string text = value;
				string text2 = text;
				// A value equal to this one literal is ignored, and the old name and the Item6
				// flag stay as they were; null is accepted and clears the name.
				if (text != null && text2 == "(使用中文字体)") {
					return;
				}
				name = value;
				changeTracker.SetFlag(ArchiveAttributes.Item6);
			}
		}

		[SpecialName]
		internal InternalColor GetColor() {
			return color;
		}

		[SpecialName]
		internal void SetColor(InternalColor value) {
			color = value;
			changeTracker.SetFlag(ArchiveAttributes.Item7);
		}

		[SpecialName]
		internal int GetFontIndex() {
			return fontIndex;
		}

		[SpecialName]
		internal void SetFontIndex(int value) {
			fontIndex = value;
		}

		[SpecialName]
		internal void SetRawIndex(int value) {
			rawIndex = value;
		}

		internal bool IsStrikeout {
			get { return isStrikeout; }
			set {
				isStrikeout = value;
				// Strikeout and double strike share flag Item9 and exclude each other. Turning one
				// on turns the other off, while turning one off leaves the other unchanged.
				if (isStrikeout) {
					isDoubleStrike = false;
				}
				changeTracker.SetFlag(ArchiveAttributes.Item9);
			}
		}

		[SpecialName]
		internal bool GetDoubleStrike() {
			return isDoubleStrike;
		}

		[SpecialName]
		internal void SetDoubleStrike(bool value) {
			isDoubleStrike = value;
			if(isDoubleStrike){
				isStrikeout = false;
			}
			changeTracker.SetFlag(ArchiveAttributes.Item9);
		}

		internal bool IsSubscript {
			get { return isSubscript; }
			set {
				isSubscript = value;
				// Subscript and superscript exclude each other the same way, but each has its own
				// flag, Item10 and Item11.
				if (isSubscript) {
					isSuperscript = false;
				}
				changeTracker.SetFlag(ArchiveAttributes.Item10);
			}
		}

		internal bool IsSuperscript {
			get { return isSuperscript; }
			set {
				isSuperscript = value;
				if (isSuperscript) {
					isSubscript = false;
				}
				changeTracker.SetFlag(ArchiveAttributes.Item11);
			}
		}

		[SpecialName]
		public bool GetNormalizeHeights() {
			return normalizeHeights;
		}

		[SpecialName]
		public void SetNormalizeHeights(bool value) {
			normalizeHeights = value;
			changeTracker.SetFlag(ArchiveAttributes.Item15);
		}

		[SpecialName]
		internal bool GetSmallCaps() {
			return isSmallCaps;
		}

		[SpecialName]
		internal void SetSmallCaps(bool value) {
			isSmallCaps = value;
			// Small caps and all caps exclude each other and share Item16.
			if (isSmallCaps) {
				isAllCaps = false;
			}
			changeTracker.SetFlag(ArchiveAttributes.Item16);
		}

		[SpecialName]
		internal bool GetAllCaps() {
			return isAllCaps;
		}

		[SpecialName]
		internal void SetAllCaps(bool value) {
			isAllCaps = value;
			if (isAllCaps) {
				isSmallCaps = false;
			}
			changeTracker.SetFlag(ArchiveAttributes.Item16);
		}

		[SpecialName]
		internal int GetSizeTwips() {
			return sizeTwips;
		}

		[SpecialName]
		internal void SetSizeTwips(int value) {
			// Raising Item4 as well means both apply methods also write DoubleSize from this value
			// after method_17.
			sizeTwips = value;
			changeTracker.SetFlag(ArchiveAttributes.Item4);
			changeTracker.SetFlag(ArchiveAttributes.Item12);
		}

		/// <summary>
		/// Copies each property that other has flagged and this state has not, so values already
		/// set here win and other only fills gaps. Every copy goes through a setter and is flagged
		/// here too. A null other does nothing.
		/// </summary>
		internal void MergeFrom(FontState other, double scale) {
			if (other == null) {
				return;
			}
			if (other.changeTracker.HasFlag(ArchiveAttributes.Item14) && !changeTracker.HasFlag(ArchiveAttributes.Item14)) {
				SetScriptOffset(other.GetScriptOffset());
			}
			if (other.changeTracker.HasFlag(ArchiveAttributes.Item7) && !changeTracker.HasFlag(ArchiveAttributes.Item7)) {
				// Passes other's color to method_21 on this state's own color object instead of
				// calling SetColor, so Item7 is not raised here.
				GetColor().method_21(other.GetColor());
			}
			if (other.changeTracker.HasFlag(ArchiveAttributes.Item5) && !changeTracker.HasFlag(ArchiveAttributes.Item5)) {
				SetFamilyCode(other.GetFamilyCode());
			}
			if (other.changeTracker.HasFlag(ArchiveAttributes.Item2) && !changeTracker.HasFlag(ArchiveAttributes.Item2)) {
				IsBold = other.IsBold;
			}
			if (other.changeTracker.HasFlag(ArchiveAttributes.Item1) && !changeTracker.HasFlag(ArchiveAttributes.Item1)) {
				IsItalic = other.IsItalic;
			}
			if (other.changeTracker.HasFlag(ArchiveAttributes.Item3) && !changeTracker.HasFlag(ArchiveAttributes.Item3)) {
				SetUnderlineType(other.GetUnderlineType());
			}
			// IsStrikeout is copied before SetDoubleStrike so that a double strike from other
			// clears the single strike again; for example, other with double=true ends with
			// strikeout false and double true.
			if (other.changeTracker.HasFlag(ArchiveAttributes.Item9) && !changeTracker.HasFlag(ArchiveAttributes.Item9)) {
				IsStrikeout = other.IsStrikeout;
				SetDoubleStrike(other.GetDoubleStrike());
			}
			if (other.changeTracker.HasFlag(ArchiveAttributes.Item9) && !changeTracker.HasFlag(ArchiveAttributes.Item9)) {
				IsStrikeout = other.IsStrikeout;
			}
			if (other.changeTracker.HasFlag(ArchiveAttributes.Item10) && !changeTracker.HasFlag(ArchiveAttributes.Item10)) {
				IsSubscript = other.IsSubscript;
			}
			if (other.changeTracker.HasFlag(ArchiveAttributes.Item11) && !changeTracker.HasFlag(ArchiveAttributes.Item11)) {
				IsSuperscript = other.IsSuperscript;
			}
			// Item15 and Item16 are copied whenever other has them, and they overwrite values
			// already set here.
			if (other.changeTracker.HasFlag(ArchiveAttributes.Item15)) {
				SetNormalizeHeights(other.GetNormalizeHeights());
			}
			if (other.changeTracker.HasFlag(ArchiveAttributes.Item16)) {
				// SetAllCaps runs last: if other has all caps, small caps ends false; if other has
				// small caps only, allCaps=false leaves small caps on.
				SetSmallCaps(other.GetSmallCaps());
				SetAllCaps(other.GetAllCaps());
			}
			if (other.changeTracker.HasFlag(ArchiveAttributes.Item6) && !changeTracker.HasFlag(ArchiveAttributes.Item6)) {
				Name = other.Name;
			}
			if (other.changeTracker.HasFlag(ArchiveAttributes.Item12) && !changeTracker.HasFlag(ArchiveAttributes.Item12)) {
				// The copied twip size is scaled and then truncated; for example, 220 twips with a
				// scale of 0.5 becomes 110.
				SetSizeTwips((int)(other.GetSizeTwips()*scale));
			}
			if (other.changeTracker.HasFlag(ArchiveAttributes.Item13) && !changeTracker.HasFlag(ArchiveAttributes.Item13)) {
				SetFallbackName(other.GetFallbackName());
			}
		}

		/// <summary>
		/// Returns without change when the style has no font.
		/// </summary>
		internal void ApplyStyle(Style style) {
			Font font = style.Font;
			if (font == null) {
				return;
			}
			ApplyTo(font);
		}

		/// <summary>
		/// Writes each flagged property onto font unless font.IsModified reports that aspect as
		/// already changed, so the font's own settings take precedence over this state.
		/// </summary>
		internal void ApplyTo(Font font) {
			if (font == null) {
				return;
			}
			if (changeTracker.HasFlag(ArchiveAttributes.Item7) && !font.IsModified(StyleModifyFlag.FontColor)) {
				font.InternalColor.method_21(GetColor());
				font.method_29(StyleModifyFlag.FontColor);
			}
			// Convert.ToByte throws OverflowException for a family code outside 0 to 255 other
			// than the -1 sentinel.
			if (GetFamilyCode() != -1 && changeTracker.HasFlag(ArchiveAttributes.Item5) && !font.IsModified(StyleModifyFlag.FontFamily)) {
				font.method_10(Convert.ToByte(GetFamilyCode()));
			}
			if (changeTracker.HasFlag(ArchiveAttributes.Item2) && !font.IsModified(StyleModifyFlag.FontWeight)) {
				font.IsBold = IsBold;
			}
			if (changeTracker.HasFlag(ArchiveAttributes.Item1) && !font.IsModified(StyleModifyFlag.FontItalic)) {
				font.IsItalic = IsItalic;
			}
			if (changeTracker.HasFlag(ArchiveAttributes.Item3) && !font.IsModified(StyleModifyFlag.FontUnderline)) {
				font.Underline = GetUnderlineType();
			}
			if (changeTracker.HasFlag(ArchiveAttributes.Item9) && !font.IsModified(StyleModifyFlag.FontStrike)) {
				// Double strike wins over single strike, and with both off the strike type is
				// reset to None.
				if (GetDoubleStrike()) {
					font.StrikeType = TextStrikeType.Double;
				} else if (IsStrikeout) {
					font.IsStrikeout = IsStrikeout;
				} else {
					font.StrikeType = TextStrikeType.None;
				}
			}
			if (changeTracker.HasFlag(ArchiveAttributes.Item10) && !font.IsModified(StyleModifyFlag.FontScript)) {
				font.IsSubscript = IsSubscript;
			}
			if (changeTracker.HasFlag(ArchiveAttributes.Item11) && !font.IsModified(StyleModifyFlag.FontScript)) {
				font.IsSuperscript = IsSuperscript;
			}
			if (Name != null && changeTracker.HasFlag(ArchiveAttributes.Item6) && !font.IsModified(StyleModifyFlag.FontName)) {
				// Names containing "+mn-" are not written to the font.
				if (-1 == Name.IndexOf("+mn-")) {
					font.method_11(Name);
				}
				string text;
				if ((text = Name) != null) {
					// Two listed names force bold and two others force italic, regardless of the
					// Item1 and Item2 flags or the FontWeight and FontItalic modification state.
					if (text == "Berlin Sans FB Demi" || text == "Aharoni") {
						font.IsBold = true;
					} else if (text == "Brush Script MT" || text == "Monotype Corsiva") {
						font.IsItalic = true;
					}
				}
			}
			// Size is written twice: first as twips through method_17, then as points through
			// DoubleSize when Item4 is set.
			if (GetSizeTwips() != -1 && changeTracker.HasFlag(ArchiveAttributes.Item12) && !font.IsModified(StyleModifyFlag.FontSize)) {
				font.method_17(GetSizeTwips());
			}
			if (Size != -1.0 && changeTracker.HasFlag(ArchiveAttributes.Item4) && !font.IsModified(StyleModifyFlag.FontSize)) {
				font.DoubleSize = Size;
			}
			// The fallback name is applied whenever it is non-null, with no flag or IsModified
			// check.
			if (GetFallbackName() != null) {
				font.method_1(GetFallbackName());
			}
			// Here the script offset depends on a known twip size, whereas ApplyDirect depends on
			// the offset being nonzero.
			if (GetSizeTwips() != -1 && changeTracker.HasFlag(ArchiveAttributes.Item14) && !font.IsModified(StyleModifyFlag.FontScript)) {
				font.method_8(GetScriptOffset());
			}
			if (changeTracker.HasFlag(ArchiveAttributes.Item15)) {
				font.IsNormalizeHeights = GetNormalizeHeights();
			}
			if (changeTracker.HasFlag(ArchiveAttributes.Item16)) {
				// All caps is checked first, even though the setters already keep the two
				// exclusive.
				if (GetAllCaps()) {
					font.CapsType = TextCapsType.All;
				}
				else if (GetSmallCaps()) {
					font.CapsType = TextCapsType.Small;
				}
				else {
					font.CapsType = TextCapsType.None;
				}
			}
			GetAsciiName();
		}

		/// <summary>
		/// Uses the same mapping as ApplyTo but without IsModified checks, so every flagged
		/// property overwrites what the font already has.
		/// </summary>
		internal void ApplyDirect(Font font) {
			if (font == null) {
				return;
			}
			if (changeTracker.HasFlag(ArchiveAttributes.Item7)) {
				font.InternalColor.method_21(GetColor());
				font.method_29(StyleModifyFlag.FontColor);
			}
			if (GetFamilyCode() != -1 && changeTracker.HasFlag(ArchiveAttributes.Item5)) {
				font.method_10(Convert.ToByte(GetFamilyCode()));
			}
			if (changeTracker.HasFlag(ArchiveAttributes.Item2)) {
				font.IsBold = IsBold;
			}
			if (changeTracker.HasFlag(ArchiveAttributes.Item1)) {
				font.IsItalic = IsItalic;
			}
			if (changeTracker.HasFlag(ArchiveAttributes.Item3)) {
				font.Underline = GetUnderlineType();
			}
			// IsStrikeout is written first and then upgraded to Double when double strike is on;
			// with both off, only IsStrikeout=false is written.
			if (changeTracker.HasFlag(ArchiveAttributes.Item9)) {
				font.IsStrikeout = IsStrikeout;
			}
			if (changeTracker.HasFlag(ArchiveAttributes.Item9) && GetDoubleStrike()) {
				font.StrikeType = TextStrikeType.Double;
			}
			if (changeTracker.HasFlag(ArchiveAttributes.Item10)) {
				font.IsSubscript = IsSubscript;
			}
			if (changeTracker.HasFlag(ArchiveAttributes.Item11)) {
				font.IsSuperscript = IsSuperscript;
			}
			if (Name != null && changeTracker.HasFlag(ArchiveAttributes.Item6)) {
				// Unlike ApplyTo, this writes the name even when it contains "+mn-".
				font.method_11(Name);
				string text;
				if ((text = Name) != null) {
					if (text == "Berlin Sans FB Demi" || text == "Aharoni") {
						font.IsBold = true;
					} else if (text == "Brush Script MT" || text == "Monotype Corsiva") {
						font.IsItalic = true;
					}
				}
			}
			if (GetSizeTwips() != -1 && changeTracker.HasFlag(ArchiveAttributes.Item12)) {
				font.method_17(GetSizeTwips());
			}
			if (Size != -1.0 && changeTracker.HasFlag(ArchiveAttributes.Item4)) {
				font.DoubleSize = Size;
			}
			if (GetFallbackName() != null) {
				font.method_1(GetFallbackName());
			}
			// The offset is applied only when it is nonzero and flagged.
			if (GetScriptOffset() != 0 && changeTracker.HasFlag(ArchiveAttributes.Item14)) {
				font.method_8(GetScriptOffset());
			}
			if (changeTracker.HasFlag(ArchiveAttributes.Item15)) {
				font.IsNormalizeHeights = GetNormalizeHeights();
			}
			if (changeTracker.HasFlag(ArchiveAttributes.Item16)) {
				if (GetAllCaps()) {
					font.CapsType = TextCapsType.All;
				}
				else if (GetSmallCaps()) {
					font.CapsType = TextCapsType.Small;
				}
				else {
					font.CapsType = TextCapsType.None;
				}
			}
		}

		/// <summary>
		/// Returns true when Item0 is not set; no setter in this class raises Item0, so the result
		/// depends on callers setting it on changeTracker.
		/// </summary>
		internal bool IsEmpty() {
			return !changeTracker.HasFlag(ArchiveAttributes.Item0);
		}
	}
}

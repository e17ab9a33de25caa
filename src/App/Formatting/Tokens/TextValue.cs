/*
 * Holds text with an offset and an index; its virtual flags return fixed values that subclasses
 * can override.
 */
using App.Formatting.Tokens;

namespace App.Formatting.Tokens {
	internal class TextValue {
		internal string Text;

		internal int Offset;

		/// <summary>
		/// Neither constructor sets this; ArrayRowTable reads it as the id of a string cell.
		/// </summary>
		internal int Index;

		[System.Runtime.CompilerServices.SpecialName]
		internal virtual bool IsDefault() {
			return true;
		}

		internal TextValue() {
		}

		internal TextValue(string text, int offset) {
			Text = text;
			Offset = offset;
		}

		internal virtual bool IsRichText {
			get {
				return false;
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal virtual bool IsAnchored() {
			return false;
		}
	}
}

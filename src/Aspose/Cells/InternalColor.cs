/*
 * Holds one color as packed bits and resolves it against a workbook. The low four bits of flags
 * give the kind (0 automatic, 1 RGB, 2 theme, 3 indexed, 4 automatic-index), bit 16 marks a shape
 * color, and the low 24 bits of colorValue hold the RGB value, theme index or palette index. An
 * optional TintTransforms list adds tint and alpha changes. ToDrawingColor turns the stored value
 * into a System.Drawing color; GetRgbValue, GetBgrValue and the palette lookups build on it. The
 * comparison methods come in pairs: one pair compares the stored values, and the other resolves
 * RGB and indexed colors so that colors from different workbooks can be compared.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using App.Formatting.Tokens;
using Colors;

namespace Aspose.Cells
{
	internal class InternalColor
	{
		/// <summary>
		/// Flags start at zero, so a new instance has kind Automatic; only the shape bit is set
		/// here.
		/// </summary>
		internal InternalColor(bool isShapeColor)
		{
			this.IsShapeColor = isShapeColor;
		}

		/// <summary>
		/// Automatic kinds return defaultIndex and indexed kinds return their stored index without
		/// checking the palette. For other kinds it looks for an exact BGR match, searching slots 8
		/// to 63 before slots 0 to 7. A color found in both slot 2 and slot 10 therefore gives 10.
		/// </summary>
		internal int GetPaletteIndex(WorksheetCollection sheets, int defaultIndex, out bool found)
		{
			found = true;
			int result;
			switch (this.ColorType)
			{
			case ColorType.Automatic:
				result = defaultIndex;
				break;
			case ColorType.AutomaticIndex:
				result = this.GetColorValue();
				break;
			case ColorType.IndexedColor:
				result = this.GetColorValue();
				break;
			default:
			{
				int bgr = this.GetBgrValue(sheets.Workbook);
				Palette palette = sheets.GetPalette();
				for (int i = 8; i <= 63; i++)
				{
					int entry = (int)palette.GetColors()[i];
					if (bgr == entry)
					{
						return i;
					}
				}
				for (int j = 0; j < 8; j++)
				{
					int entry = (int)palette.GetColors()[j];
					if (bgr == entry)
					{
						return j;
					}
				}
				// Reaching here means no palette slot matched exactly, so the caller gets
				// defaultIndex with found set to false.
				found = false;
				result = defaultIndex;
				break;
			}
			}
			return result;
		}

		/// <summary>
		/// Does the same search as GetPaletteIndex, but when nothing matches exactly it falls back
		/// to the palette's nearest entry instead of defaultIndex.
		/// </summary>
		internal int GetNearestPaletteIndex(WorksheetCollection sheets, int defaultIndex, out bool found)
		{
			found = true;
			int result;
			switch (this.ColorType)
			{
			case ColorType.Automatic:
				result = defaultIndex;
				break;
			case ColorType.AutomaticIndex:
				result = this.GetColorValue();
				break;
			case ColorType.IndexedColor:
				result = this.GetColorValue();
				break;
			default:
			{
				int bgr = this.GetBgrValue(sheets.Workbook);
				int entry = 0;
				Palette palette = sheets.GetPalette();
				for (int i = 8; i <= 63; i++)
				{
					entry = (int)palette.GetColors()[i];
					if (bgr == entry)
					{
						return i;
					}
				}
				for (int j = 0; j < 8; j++)
				{
					entry = (int)palette.GetColors()[j];
					if (bgr == entry)
					{
						return j;
					}
				}
				// Here found is false even though result is a real palette index, so callers can
				// tell an approximate match from an exact one.
				found = false;
				result = palette.GetNearestIndex(bgr);
				break;
			}
			}
			return result;
		}

		[SpecialName]
		internal bool IsAutomatic()
		{
			return this.ColorType == ColorType.Automatic || this.ColorType == ColorType.AutomaticIndex;
		}

		[SpecialName]
		internal void SetAutomatic(bool isAutomatic)
		{
			// The mask 240 clears only the kind nibble and keeps the shape bit. Passing false sets
			// the kind to RGB but leaves colorValue as it is.
			this.flags = (byte)((int)this.flags & 240);
			if (!isAutomatic)
			{
				this.flags |= 1;
			}
		}

		internal ColorType ColorType
		{
			get
			{
				ColorType result;
				// Kind codes 5 to 15 are not assigned and read back as Automatic.
				switch ((int)this.flags & 15)
				{
				case 0:
					result = ColorType.Automatic;
					break;
				case 1:
					result = ColorType.RGB;
					break;
				case 2:
					result = ColorType.Theme;
					break;
				case 3:
					result = ColorType.IndexedColor;
					break;
				case 4:
					result = ColorType.AutomaticIndex;
					break;
				default:
					result = ColorType.Automatic;
					break;
				}
				return result;
			}
		}

		internal bool IsShapeColor
		{
			get
			{
				return ((int)this.flags & 16) != 0;
			}
			set
			{
				// -17 clears only bit 16 and leaves the kind nibble alone.
				this.flags = (byte)((int)this.flags & -17);
				if (value)
				{
					this.flags |= 16;
				}
			}
		}

		[SpecialName]
		internal int GetColorValue()
		{
			return (int)this.colorValue & 16777215;
		}

		/// <summary>
		/// Returns -1 for both automatic kinds. Otherwise it resolves the color, including tints,
		/// and swaps the low and high bytes: 0x112233 becomes 0x332211, which is the form stored in
		/// the palette.
		/// </summary>
		internal int GetBgrValue(Workbook workbook)
		{
			int rgb = (int)this.colorValue & 16777215;
			int kind = (int)this.flags & 15;
			if (kind != 0 && kind != 4)
			{
				rgb = this.GetRgbValue(workbook);
				int red = rgb & 255;
				int green = (rgb & 65280) >> 8;
				int blue = (rgb & 16711680) >> 16;
				return (red << 16) + (green << 8) + blue;
			}
			return -1;
		}

		internal Color ToDrawingColor(Workbook workbook)
		{
			Color result;
			switch (this.ColorType)
			{
			case ColorType.Automatic:
			case ColorType.AutomaticIndex:
				result = Color.Empty;
				break;
			default:
			{
				Color color = Color.Empty;
				int value = (int)this.colorValue & 16777215;
				int kind = (int)this.flags & 15;
				if (kind != 0 && kind != 4)
				{
					// Theme and indexed values are looked up through the workbook, so this method
					// needs a non-null workbook for those kinds.
					switch (kind)
					{
					case 1:
						color = Color.FromArgb(value);
						break;
					case 2:
						color = workbook.ThemeData.GetThemeColor(value);
						break;
					case 3:
						color = workbook.Worksheets.GetPalette().GetColor(value);
						break;
					}
					// Tints are applied after the base color is resolved. The shape flag is passed
					// along because shape and cell colors store tint differently.
					if (this.TintTransforms != null && this.TintTransforms.Count != 0)
					{
						return this.TintTransforms.Apply(color, this.IsShapeColor);
					}
					result = color;
				}
				else
				{
					result = Color.Empty;
				}
				break;
			}
			}
			return result;
		}

		internal int GetRgbValue(Workbook workbook)
		{
			// The mask drops the alpha byte, so only the 24 RGB bits are compared or stored by
			// callers.
			return this.ToDrawingColor(workbook).ToArgb() & 16777215;
		}

		internal void ClearTints()
		{
			this.TintTransforms = null;
		}

		internal void SetColor(ColorType colorType, int value)
		{
			// Keeps the shape bit and the top byte of colorValue and replaces the kind and the low
			// bits. A colorType outside the cases leaves the kind at 0, which is Automatic.
			this.flags = (byte)((int)this.flags & 240);
			this.colorValue &= 4278190080u;
			switch (colorType)
			{
			case ColorType.Automatic:
				this.colorValue |= (uint)value;
				break;
			case ColorType.RGB:
				this.colorValue |= (uint)value;
				this.flags |= 1;
				break;
			case ColorType.Theme:
				this.colorValue |= (uint)value;
				this.flags |= 2;
				break;
			case ColorType.IndexedColor:
				this.colorValue |= (uint)value;
				this.flags |= 3;
				break;
			case ColorType.AutomaticIndex:
				this.colorValue |= (uint)value;
				this.flags |= 4;
				break;
			}
		}

		/// <summary>
		/// Compares stored values only, without resolving them. Any two automatic kinds count as
		/// equal whatever their values, and the shape flag and the top byte are ignored.
		/// </summary>
		internal bool IsSameColor(InternalColor other)
		{
			if (this.IsAutomatic())
			{
				return other.IsAutomatic();
			}
			if (other.IsAutomatic())
			{
				return false;
			}
			if (this.ColorType != other.ColorType)
			{
				return false;
			}
			if ((this.colorValue & 16777215u) != (other.colorValue & 16777215u))
			{
				return false;
			}
			return this.HaveSameTints(other);
		}

		/// <summary>
		/// Indexed colors from the same workbook are compared by index. Across workbooks, or
		/// between RGB and indexed, both sides are resolved to RGB with tints included, because the
		/// same index can map to different palette colors.
		/// </summary>
		internal bool IsEquivalentTo(InternalColor other, Workbook workbook, Workbook otherWorkbook)
		{
			ColorType otherType = other.ColorType;
			switch (this.ColorType)
			{
			case ColorType.Automatic:
			case ColorType.AutomaticIndex:
				return otherType == ColorType.Automatic || otherType == ColorType.AutomaticIndex;
			case ColorType.RGB:
				switch (otherType)
				{
				case ColorType.RGB:
					return (this.colorValue & 16777215u) == (other.colorValue & 16777215u) && this.HaveSameTints(other);
				case ColorType.IndexedColor:
					return this.GetRgbValue(workbook) == other.GetRgbValue(otherWorkbook);
				default:
					return false;
				}
			case ColorType.IndexedColor:
				switch (otherType)
				{
				case ColorType.RGB:
					return this.GetRgbValue(workbook) == other.GetRgbValue(otherWorkbook);
				case ColorType.IndexedColor:
					if (workbook == otherWorkbook)
					{
						return (this.colorValue & 16777215u) == (other.colorValue & 16777215u);
					}
					return this.GetRgbValue(workbook) == other.GetRgbValue(otherWorkbook);
				default:
					return false;
				}
			case ColorType.Theme:
				if (otherType == ColorType.Theme)
				{
					return (this.colorValue & 16777215u) == (other.colorValue & 16777215u) && this.HaveSameTints(other);
				}
				return false;
			default:
				return true;
			}
		}

		/// <summary>
		/// A null list and an empty list are treated as the same: both mean the color has no tints.
		/// </summary>
		internal bool HaveSameTints(InternalColor other)
		{
			if (this.TintTransforms != null && this.TintTransforms.Count != 0)
			{
				return other.TintTransforms != null && other.TintTransforms.Count != 0 && this.TintTransforms.IsEqualTo(other.TintTransforms);
			}
			return other.TintTransforms == null || other.TintTransforms.Count == 0;
		}

		/// <summary>
		/// An empty color stands for defaultColor. An automatic color matches an empty color or
		/// defaultColor, and otherwise the resolved RGB is compared without alpha.
		/// </summary>
		internal bool MatchesColor(Color color, Color defaultColor, Workbook workbook)
		{
			if (this.IsAutomatic())
			{
				return color.IsEmpty || (color.ToArgb() & 16777215) == (defaultColor.ToArgb() & 16777215);
			}
			Color resolved = this.ToDrawingColor(workbook);
			if (color.IsEmpty)
			{
				return (resolved.ToArgb() & 16777215) == (defaultColor.ToArgb() & 16777215);
			}
			return (resolved.ToArgb() & 16777215) == (color.ToArgb() & 16777215);
		}

		/// <summary>
		/// Returns exactly the negation of IsSameColor, checked in the same order.
		/// </summary>
		internal bool IsDifferentColor(InternalColor other)
		{
			if (this.IsAutomatic())
			{
				return !other.IsAutomatic();
			}
			if (other.IsAutomatic())
			{
				return true;
			}
			if (this.ColorType != other.ColorType)
			{
				return true;
			}
			if ((this.colorValue & 16777215u) != (other.colorValue & 16777215u))
			{
				return true;
			}
			return !this.HaveSameTints(other);
		}

		/// <summary>
		/// Mirrors IsEquivalentTo case by case with every result negated.
		/// </summary>
		internal bool IsNotEquivalentTo(InternalColor other, Workbook workbook, Workbook otherWorkbook)
		{
			ColorType otherType = other.ColorType;
			switch (this.ColorType)
			{
			case ColorType.Automatic:
			case ColorType.AutomaticIndex:
				return otherType != ColorType.Automatic && otherType != ColorType.AutomaticIndex;
			case ColorType.RGB:
				switch (otherType)
				{
				case ColorType.RGB:
					return (this.colorValue & 16777215u) != (other.colorValue & 16777215u) || !this.HaveSameTints(other);
				case ColorType.IndexedColor:
					return this.GetRgbValue(workbook) != other.GetRgbValue(otherWorkbook);
				default:
					return true;
				}
			case ColorType.IndexedColor:
				switch (otherType)
				{
				case ColorType.RGB:
					return this.GetRgbValue(workbook) != other.GetRgbValue(otherWorkbook);
				case ColorType.IndexedColor:
					if (workbook == otherWorkbook)
					{
						return (this.colorValue & 16777215u) != (other.colorValue & 16777215u);
					}
					return this.GetRgbValue(workbook) != other.GetRgbValue(otherWorkbook);
				default:
					return true;
				}
			case ColorType.Theme:
				if (otherType == ColorType.Theme)
				{
					return (this.colorValue & 16777215u) != (other.colorValue & 16777215u) || !this.HaveSameTints(other);
				}
				return true;
			default:
				return false;
			}
		}

		internal double Tint
		{
			get
			{
				// Returns 0 without creating a list, so reading Tint does not allocate.
				if (this.TintTransforms == null)
				{
					return 0.0;
				}
				if (this.IsShapeColor)
				{
					return this.GetTintValue();
				}
				// For cell colors the Tint entry is stored times 100000, so an entry of 50000
				// reads as 0.5.
				return this.EnsureTintTransforms().GetValue(GradientStopKind.Tint, 0) / 100000f;
			}
			set
			{
				if (this.IsShapeColor)
				{
					this.SetTintValue(value);
					return;
				}
				// Rounds to the nearest whole value, so 0.25 is stored as 25000.
				this.EnsureTintTransforms().SetValue(GradientStopKind.Tint, (int)(value * 100000.0 + 0.5));
			}
		}

		/// <summary>
		/// A lone Darken entry gives a zero or negative result: (level − ScaleFactor) /
		/// ScaleFactor. A Darken and Lighten pair whose levels sum to ScaleFactor gives
		/// (ScaleFactor − darken level) / ScaleFactor. Any other layout gives 0.
		/// </summary>
		internal double GetTintValue()
		{
			TintTransformList transforms = this.EnsureTintTransforms();
			if (transforms.Count == 1)
			{
				LevelEntry entry = transforms[0];
				if (entry.Kind == GradientStopKind.Darken)
				{
					return (double)(entry.Level - WorkbookDefaults.ScaleFactor) * 1.0 / (double)WorkbookDefaults.ScaleFactor;
				}
			}
			else if (transforms.Count == 2)
			{
				LevelEntry darken = null;
				LevelEntry lighten = null;
				for (int i = 0; i < transforms.Count; i++)
				{
					LevelEntry entry = transforms[i];
					if (entry.Kind == GradientStopKind.Darken)
					{
						darken = entry;
					}
					else if (entry.Kind == GradientStopKind.Lighten)
					{
						lighten = entry;
					}
				}
				if (darken != null && lighten != null)
				{
					if (darken.Level + lighten.Level == WorkbookDefaults.ScaleFactor)
					{
						return (double)(WorkbookDefaults.ScaleFactor - darken.Level) * 1.0 / (double)WorkbookDefaults.ScaleFactor;
					}
				}
			}
			return 0.0;
		}

		internal void SetTintValue(double tint)
		{
			// Marks the color as a shape color, so later reads of Tint go through GetTintValue.
			this.IsShapeColor = true;
			TintTransformList transforms = this.EnsureTintTransforms();
			for (int i = 0; i < transforms.Count; i++)
			{
				LevelEntry entry = transforms[i];
				if (entry.Kind == GradientStopKind.LumMod || entry.Kind == GradientStopKind.LumOff || entry.Kind == GradientStopKind.Darken || entry.Kind == GradientStopKind.Lighten || entry.Kind == GradientStopKind.Shade || entry.Kind == GradientStopKind.Tint)
				{
					// Decrementing i after RemoveAt makes the loop check the entry that moved into
					// slot i.
					transforms.RemoveAt(i--);
				}
			}
			if (tint != 0.0)
			{
				// A tint of 0.4 adds Darken 60000 and Lighten 40000. A tint of −0.4 adds only
				// Darken 60000. A tint of 0 just clears the old luminance entries.
				if (tint > 0.0)
				{
					transforms.Add(GradientStopKind.Darken, 100000 - (int)(tint * 100000.0));
					transforms.Add(GradientStopKind.Lighten, (int)(tint * 100000.0));
				}
				else
				{
					transforms.Add(GradientStopKind.Darken, 100000 - (int)(Math.Abs(tint) * 100000.0));
				}
			}
		}

		[SpecialName]
		internal int GetModifierValue()
		{
			if (this.TintTransforms != null)
			{
				// Without a list the modifier is ScaleFactor. With a list, it comes from the
				// list's Alpha entry.
				return this.TintTransforms.GetValue(GradientStopKind.Alpha, WorkbookDefaults.ScaleFactor);
			}
			return WorkbookDefaults.ScaleFactor;
		}

		[SpecialName]
		internal void SetModifierValue(int value)
		{
			this.EnsureTintTransforms().SetValue(GradientStopKind.Alpha, value);
		}

		internal TintTransformList GetTintTransforms()
		{
			return this.TintTransforms;
		}

		[SpecialName]
		internal TintTransformList EnsureTintTransforms()
		{
			if (this.TintTransforms == null)
			{
				this.TintTransforms = new TintTransformList();
			}
			return this.TintTransforms;
		}

		/// <summary>
		/// A new list is created so the two colors never share one list object. The source's null
		/// list is copied as null.
		/// </summary>
		internal void CopyFrom(InternalColor other)
		{
			this.colorValue = other.colorValue;
			this.flags = other.flags;
			if (other.TintTransforms != null)
			{
				this.TintTransforms = new TintTransformList();
				this.TintTransforms.Copy(other.TintTransforms);
				return;
			}
			this.TintTransforms = null;
		}

		/// <summary>
		/// Stricter than IsSameColor: it compares all 32 bits of colorValue and the whole flags
		/// byte, including the shape bit. It also treats a null list and an empty list as
		/// different.
		/// </summary>
		internal bool IsEqualTo(InternalColor other)
		{
			if (this.colorValue != other.colorValue)
			{
				return false;
			}
			if (this.flags != other.flags)
			{
				return false;
			}
			if (this.TintTransforms != null || other.TintTransforms != null)
			{
				if (this.TintTransforms == null || other.TintTransforms == null)
				{
					return false;
				}
				if (!this.TintTransforms.IsEqualTo(other.TintTransforms))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// The low 24 bits hold the RGB value, theme index or palette index. SetColor keeps the top
		/// byte.
		/// </summary>
		private uint colorValue;

		/// <summary>
		/// The low nibble holds the kind code and bit 16 is the shape flag.
		/// </summary>
		private byte flags;

		/// <summary>
		/// Stays null until a tint or alpha is set, or until EnsureTintTransforms is called.
		/// </summary>
		internal TintTransformList TintTransforms;
	}
}

/*
 * Reports what conditional formatting produced for one cell, reading everything from the
 * ConditionalStyleData holder passed to the constructor. ConditionalFormattingIcon,
 * ConditionalFormattingDataBar, ConditionalFormattingColorScale and ColorScaleResult each look up
 * their own keyed entry in the holder's formatResults table. They give null, or the default Color,
 * when the table or the entry is missing. GetEffectiveStyle checks ConditionalFormattingColorScale
 * and then applies the color from ColorScaleResult to the cell's own style.
 * ConditionalFormattingIcon turns the icon set's level into an icon index and type.
 */
using App.Formatting.Tokens;
using Colors;
using System;
using System.Drawing;

namespace Aspose.Cells
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public class ConditionalFormattingResult
    {
        /// <summary>
        /// Holds the rule style, the cell style and the formatResults table that every member below
        /// reads; it is set only in the constructor.
        /// </summary>
        private ConditionalStyleData styleData;
        internal ConditionalFormattingResult(ConditionalStyleData styleData)
        {
            this.styleData = styleData;
        }
        public Style ConditionalStyle
        {
            get
            {

                return this.styleData.ruleStyle;
            }
        }
        /// <summary>
        /// Returns the holder's cell style, with its fill changed only when a color scale entry
        /// exists; otherwise the style is returned as it came.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        internal Style GetEffectiveStyle()
        {
            Style style = this.styleData.cellStyle;
            if (this.ConditionalFormattingColorScale != null)
            {
                // A cell without fill is switched to a solid fill so the scale color shows, since
                // a solid fill is drawn with ForegroundColor.
                if (style.Pattern == BackgroundType.None)
                {
                    style.Pattern = BackgroundType.Solid;
                    style.ForegroundColor = this.ColorScaleResult;
                }
                else if (style.Pattern == BackgroundType.Solid)
                {
                    style.ForegroundColor = this.ColorScaleResult;
                }
                else
                {
                    // For any other patterned fill the scale color goes to BackgroundColor, which
                    // keeps the pattern's foreground color.
                    style.BackgroundColor = this.ColorScaleResult;
                }
            }
            return style;
        }

        public ConditionalFormattingIcon ConditionalFormattingIcon
        {
            get
            {
                ConditionalFormattingIcon result;
                if (this.styleData.formatResults == null)
                {
                    result = null;
                }
                else
                {
                    // An entry that comes back null takes the else branch, so the result is no
                    // icon.
                    IconSetStyleData iconSetStyle = (IconSetStyleData)this.styleData.formatResults["IconSetStyle"];
                    if (iconSetStyle != null)
                    {
                        IconSet iconSet = iconSetStyle.iconSet;
                        int count = iconSet.Cfvos.Count;
                        // A level of -1 means no threshold matched, and no icon is returned.
                        int num = iconSetStyle.GetLevel();
                        if (num == -1)
                        {
                            result = null;
                            return result;
                        }
                        // Built-in sets flip the level unless Reverse is set, and custom sets flip
                        // it only when Reverse is set; e.g. a built-in set with 3 Cfvos, not
                        // reversed, turns level 0 into 3-1-0 = 2.
                        if (iconSet.Type == IconSetType.CustomSet)
                        {
                            if (iconSet.Reverse)
                                num = count - 1 - num;
                        }
                        else if (!iconSet.Reverse)
                            num = count - 1 - num;
                        IconSetType iconSetType = iconSetStyle.GetIconSetType(num);
                        result = new ConditionalFormattingIcon();
                        // For custom sets the index comes from the chosen CfIcons entry, counted
                        // from the end; with 3 Cfvos and CfIcons[num].Index 0, Index becomes 2.
                        if (iconSet.Type == IconSetType.CustomSet)
                            result.Index = count - 1 - iconSet.CfIcons[num].Index;
                        else
                            result.Index = num;
                        result.Type = iconSetType;
                    }
                    else
                    {
                        result = null;
                    }
                }
                return result;
            }
        }

        public DataBar ConditionalFormattingDataBar
        {
            get
            {
                DataBar result;
                if (this.styleData.formatResults == null)
                {
                    result = null;
                }
                else
                {
                    // The data bar itself comes from the stored entry, so this gives null if there
                    // is no formatResults table or no data bar entry.
                    DataBarStyleData dataBarStyle = (DataBarStyleData)this.styleData.formatResults["DataBarStyle"];
                    if (dataBarStyle != null)
                    {
                        DataBar dataBar = dataBarStyle.dataBar;
                        result = dataBar;
                    }
                    else
                    {
                        result = null;
                    }
                }
                return result;
            }
        }

        public ColorScale ConditionalFormattingColorScale
        {
            get
            {
                ColorScale result;
                if (this.styleData.formatResults == null)
                {
                    result = null;
                }
                else
                {
                    // Uses the same key as ColorScaleResult, and GetEffectiveStyle depends on
                    // that.
                    ColorScaleStyleData colorScaleStyle = (ColorScaleStyleData)this.styleData.formatResults["ColorScaledStyle"];
                    if (colorScaleStyle != null)
                    {
                        ColorScale colorScale = colorScaleStyle.colorScale;
                        result = colorScale;
                    }
                    else
                    {
                        result = null;
                    }
                }
                return result;
            }
        }

        public Color ColorScaleResult
        {
            get
            {
                // default(Color) is what callers get when no color scale applies.
                Color result = default(Color);
                if (this.styleData.formatResults == null)
                {
                    result = default(Color);
                }
                else
                {
                    ColorScaleStyleData colorScaleStyle = (ColorScaleStyleData)this.styleData.formatResults["ColorScaledStyle"];
                    if (colorScaleStyle != null)
                    {
                        ColorScale colorScale = colorScaleStyle.colorScale;
                        // The scale decides whether the color is blended between two or three
                        // points.
                        if (!colorScale.IsThreeColorScale())
                        {
                            result = colorScaleStyle.GetTwoColorScaleColor();
                        }
                        else
                        {
                            result = colorScaleStyle.GetThreeColorScaleColor();
                        }
                    }
                    else
                    {
                        result = default(Color);
                    }
                }
                return result;
            }
        }
    }
}

/*
 * Builds four named theme style slots for a drawing shape and resolves the shape's line width from
 * the primary slot. The constructor picks each slot's name and theme color from the shape type.
 * GetLineWidth reads the primary name as a one-based index into the workbook's line list, with
 * fixed fallback widths. Copy overwrites every slot in place from another set.
 */
using System;
using System.Linq;

namespace Snapshots
{
    internal class LineStyleSet
    {
        internal ThemeStyle Primary;
        internal ThemeStyle MinorStyle;
        internal ThemeStyle Secondary;
        internal ThemeStyle Tertiary;

        /// <summary>
        /// Returns 0 when the primary name parses to 0. Otherwise it returns the indexed line's
        /// WidthInEmu if that line exists and has a width set, else a fallback chosen by the index.
        /// </summary>
        internal int GetLineWidth(Aspose.Cells.Drawing.Shape shape)
        {
            int a = App.Records.StringIdResolver.ParseInt(this.Primary.Name);
            if (a == 0)
            {
                return 0;
            }
            App.Records.DrawingCollection drawings = shape.GetWorksheets().Workbook.Drawings;
            // The index is one-based, so it must not exceed the line count. For example, name "2"
            // with one line skips the lookup and falls through to 25400.
            if ((drawings != null) && (drawings.Lines != null) && (a <= drawings.GetLines().Count))
            {
                Aspose.Cells.Drawing.Line line = (Aspose.Cells.Drawing.Line) drawings.GetLines()[a - 1];
                if (line.IsWidthSet())
                {
                    return line.WidthInEmu;
                }
            }
            // Indices above 1 fall back to 25400, and index 1 (or negative values) to 9525.
            if (a > 1)
            {
                return 25400;
            }
            return 9525;
        }

        /// <summary>
        /// Every path sets all four slots, which Copy relies on.
        /// </summary>
        internal LineStyleSet(Aspose.Cells.Drawing.AutoShapeType autoShapeType)
        {
            switch (autoShapeType)
            {
                case Aspose.Cells.Drawing.AutoShapeType.Arc:
                case Aspose.Cells.Drawing.AutoShapeType.Line:
                case Aspose.Cells.Drawing.AutoShapeType.StraightConnector:
                case Aspose.Cells.Drawing.AutoShapeType.LineInv:
                case Aspose.Cells.Drawing.AutoShapeType.ElbowConnector:
                case Aspose.Cells.Drawing.AutoShapeType.BentConnector2:
                case Aspose.Cells.Drawing.AutoShapeType.BentConnector4:
                case Aspose.Cells.Drawing.AutoShapeType.BentConnector5:
                case Aspose.Cells.Drawing.AutoShapeType.CurvedConnector:
                case Aspose.Cells.Drawing.AutoShapeType.CurvedConnector2:
                case Aspose.Cells.Drawing.AutoShapeType.CurvedConnector4:
                case Aspose.Cells.Drawing.AutoShapeType.CurvedConnector5:
                case Aspose.Cells.Drawing.AutoShapeType.LeftBracket:
                case Aspose.Cells.Drawing.AutoShapeType.RightBracket:
                case Aspose.Cells.Drawing.AutoShapeType.LeftBrace:
                case Aspose.Cells.Drawing.AutoShapeType.RightBrace:
                case Aspose.Cells.Drawing.AutoShapeType.DoubleBracket:
                case Aspose.Cells.Drawing.AutoShapeType.DoubleBrace:
                    // Line-like shapes (lines, arcs, connectors, brackets, braces) give the
                    // primary slot index 1 and the secondary and tertiary slots 0, all with theme
                    // color 4. The minor slot uses theme color 1.
                    this.Primary = new ThemeStyle("1");
                    this.Primary.Color.SetColor(Aspose.Cells.ColorType.Theme, 4);
                    this.Secondary = new ThemeStyle("0");
                    this.Secondary.Color.SetColor(Aspose.Cells.ColorType.Theme, 4);
                    this.Tertiary = new ThemeStyle("0");
                    this.Tertiary.Color.SetColor(Aspose.Cells.ColorType.Theme, 4);
                    this.MinorStyle = new ThemeStyle("minor");
                    this.MinorStyle.Color.SetColor(Aspose.Cells.ColorType.Theme, 1);
                    break;

                default:
                    this.Primary = new ThemeStyle("2");
                    this.Primary.Color.SetColor(Aspose.Cells.ColorType.Theme, 4);
                    // Other shapes use index 2 for primary and 1 for secondary. Only the primary
                    // color gets the extra Shade transform.
                    this.Primary.Color.EnsureTintTransforms().Add(new Colors.LevelEntry(Colors.GradientStopKind.Shade, 0xc350));
                    this.Secondary = new ThemeStyle("1");
                    this.Secondary.Color.SetColor(Aspose.Cells.ColorType.Theme, 4);
                    this.Tertiary = new ThemeStyle("0");
                    this.Tertiary.Color.SetColor(Aspose.Cells.ColorType.Theme, 4);
                    this.MinorStyle = new ThemeStyle("minor");
                    this.MinorStyle.Color.SetColor(Aspose.Cells.ColorType.Theme, 1);
                    break;
            }
        }

        /// <summary>
        /// Copies into the existing slot objects rather than sharing the source's, so the two sets
        /// stay independent afterward.
        /// </summary>
        internal void Copy(LineStyleSet source)
        {
            this.Primary.Copy(source.Primary);
            this.MinorStyle.Copy(source.MinorStyle);
            this.Secondary.Copy(source.Secondary);
            this.Tertiary.Copy(source.Tertiary);
        }
    }

    internal class ThemeStyle
    {
        internal string Name;
        internal Aspose.Cells.InternalColor Color;

        internal ThemeStyle(string name)
        {
            this.Name = name;
            this.Color = new Aspose.Cells.InternalColor(true);
        }

        /// <summary>
        /// The name is assigned, while the color is copied into this instance's own InternalColor
        /// through CopyFrom.
        /// </summary>
        internal void Copy(ThemeStyle source)
        {
            this.Name = source.Name;
            this.Color.CopyFrom(source.Color);
        }
    }
}

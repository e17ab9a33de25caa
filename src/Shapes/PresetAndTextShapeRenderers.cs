/*
 * Renders two kinds of shape onto an IGraphicsContext and declares a small path holder.
 * PresetShapeRenderer turns up to three adjust values from the shape's info into an adjust array.
 * It combines that array with fixed point, segment and guide tables in a ShapePathDefinition,
 * hands the geometry to an AutoShape to draw, and then has the base class draw the shape's text.
 * TextShapeRenderer measures the text effect's string, stretches the graphics transform so the
 * measured text fills the shape's width and height, and paints it with a fill brush, an outline
 * and an optional shadow. Both Draw methods save the graphics state first and restore it last, so
 * their antialiasing and transform changes do not carry over to later drawing.
 */
using App.Shapes;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Web;
using System.Windows.Forms;
using App.DrawingSurfaces;
using ShapeGeometry;

namespace Shapes {
    internal class PresetShapeRenderer : ShapeBase {
        /// <summary>
        /// Three adjust values handed to the path definition. The constructor sets defaults, and
        /// Draw replaces the array only when the shape info carries adjust values, so a later Draw
        /// with no values reuses whatever array was stored last.
        /// </summary>
        private int[] adjustValues;
        internal PresetShapeRenderer(IGraphicsContext graphics, float left, float top, ShapeInfo shape) : base(graphics, left, top, shape) {
            // These defaults are the same constants that Draw uses for any slot the shape info
            // does not supply.
            this.adjustValues = new int[]{0x1518, 0x3f48, 0xa8c};
        }

        internal override void Draw() {
            // The casts truncate toward zero (10.7 becomes 10), so the rectangle and the AutoShape
            // share the same integer bounds.
            int x = (int) this.info.X;
            int y = (int) this.info.Y;
            int width = (int) this.info.Width;
            int height = (int) this.info.Height;
            RectangleF rect = new RectangleF((float) x, (float) y, (float) width, (float) height);
            // Saved before the smoothing mode changes. It is restored only after both the shape
            // and its text are drawn.
            GraphicsState gstate = this.graphics.Save();
            this.graphics.SmoothingMode = SmoothingMode.AntiAlias;
            int num5 = 0;
            int num6 = 0;
            int num7 = 0;
            // With no adjust values, the stored array is left unchanged.
            if (this.info.adjustValues.Values.Count > 0) {
                switch (this.info.adjustValues.Values.Count) {
                    case 1:
                        // For a single value, its property id chooses the slot it fills and the
                        // other two slots take defaults. Any id other than 0x147 or 0x148 lands in
                        // the third slot.
                        if (((AdjustValue) this.info.adjustValues.Values[0]).GetPropertyId() == 0x147) {
                            num5 = Convert.ToInt32(((AdjustValue) this.info.adjustValues.Values[0]).Value);
                            num6 = 0x3f48;
                            num7 = 0xa8c;
                        } else if (((AdjustValue) this.info.adjustValues.Values[0]).GetPropertyId() == 0x148) {
                            num5 = 0x1518;
                            num6 = Convert.ToInt32(((AdjustValue) this.info.adjustValues.Values[0]).Value);
                            num7 = 0xa8c;
                        } else {
                            num5 = 0x1518;
                            num6 = 0x3f48;
                            num7 = Convert.ToInt32(((AdjustValue) this.info.adjustValues.Values[0]).Value);
                        }
                        break;

                    // Two values are recognised only in these three id orders, with the lower id
                    // first. Any other pairing, such as 0x148 followed by 0x147, matches none of
                    // them, and all three slots keep the 0 they were initialised with.
                    case 2:
                        if ((((AdjustValue) this.info.adjustValues.Values[0]).GetPropertyId() == 0x147) && (((AdjustValue) this.info.adjustValues.Values[1]).GetPropertyId() == 0x148)) {
                            num5 = Convert.ToInt32(((AdjustValue) this.info.adjustValues.Values[0]).Value);
                            num6 = Convert.ToInt32(((AdjustValue) this.info.adjustValues.Values[1]).Value);
                            num7 = 0xa8c;
                            break;
                        }
                        if ((((AdjustValue) this.info.adjustValues.Values[0]).GetPropertyId() == 0x147) && (((AdjustValue) this.info.adjustValues.Values[1]).GetPropertyId() == 0x149)) {
                            num5 = Convert.ToInt32(((AdjustValue) this.info.adjustValues.Values[0]).Value);
                            num6 = 0x3f48;
                            num7 = Convert.ToInt32(((AdjustValue) this.info.adjustValues.Values[1]).Value);
                            break;
                        }
                        if ((((AdjustValue) this.info.adjustValues.Values[0]).GetPropertyId() == 0x148) && (((AdjustValue) this.info.adjustValues.Values[1]).GetPropertyId() == 0x149)) {
                            num5 = 0x1518;
                            num6 = Convert.ToInt32(((AdjustValue) this.info.adjustValues.Values[0]).Value);
                            num7 = Convert.ToInt32(((AdjustValue) this.info.adjustValues.Values[1]).Value);
                        }
                        break;

                    // Three values are taken by position, and their property ids are not checked.
                    case 3:
                        num5 = Convert.ToInt32(((AdjustValue) this.info.adjustValues.Values[0]).Value);
                        num6 = Convert.ToInt32(((AdjustValue) this.info.adjustValues.Values[1]).Value);
                        num7 = Convert.ToInt32(((AdjustValue) this.info.adjustValues.Values[2]).Value);
                        break;

                    // Four or more values are ignored, and all three slots get defaults.
                    default:
                        num5 = 0x1518;
                        num6 = 0x3f48;
                        num7 = 0xa8c;
                        break;
                }
                // Writes the chosen values back to the field so the geometry built below uses
                // them.
                this.adjustValues = new int[]{num5, num6, num7};
            }
            Point[] shape = new Point[]{
                new Point(0, -2147483648), new Point(-2147483647, -2147483646), new Point(-2147483645, -2147483644), new Point(-2147483643, -2147483642), new Point(-2147483643, -2147483641), new Point(-2147483640, -2147483639), new Point(-2147483643, -2147483638), new Point(-2147483647, -2147483637), new Point(0, 21600), new Point(2700, -2147483635),
                new Point(0, -2147483648), new Point(21600, -2147483648), new Point(-2147483634, -2147483646), new Point(-2147483633, -2147483644), new Point(-2147483632, -2147483642), new Point(-2147483632, -2147483641), new Point(-2147483631, -2147483639), new Point(-2147483632, -2147483638), new Point(-2147483634, -2147483637), new Point(21600, 21600),
                new Point(18900, -2147483635), new Point(21600, -2147483648), new Point(-2147483643, -2147483641), new Point(-2147483629, -2147483628), new Point(-2147483627, -2147483626), new Point(-2147483625, -2147483624), new Point(-2147483625, -2147483623), new Point(-2147483643, -2147483641), new Point(-2147483632, -2147483641), new Point(-2147483622, -2147483628),
                new Point(-2147483621, -2147483626), new Point(-2147483620, -2147483624), new Point(-2147483620, -2147483623), new Point(-2147483632, -2147483641), new Point(-2147483643, -2147483619), new Point(-2147483618, -2147483617), new Point(-2147483616, 0), new Point(10800, 0), new Point(-2147483615, 0), new Point(-2147483614, -2147483617),
                new Point(-2147483632, -2147483619), new Point(-2147483632, -2147483641), new Point(-2147483614, -2147483613), new Point(-2147483615, -2147483612), new Point(10800, -2147483612), new Point(-2147483616, -2147483612), new Point(-2147483618, -2147483613), new Point(-2147483643, -2147483641), new Point(-2147483643, -2147483619)};
            ushort[] segments = new ushort[]{
                8193, 2, 8193, 2, 24576, 32768, 8193, 2, 8193, 2, 24576, 32768, 8193, 2, 24576, 32770, 8193, 2, 24576, 32770,
                8194, 1, 8194, 1, 24576, 32768
             };
            ShapeGuide[] formulas = new ShapeGuide[]{
                new ShapeGuide(24576, 329, 1061, 0), new ShapeGuide(8193, 327, 1, 3), new ShapeGuide(24576, 1024, 1063, 0), new ShapeGuide(8193, 327, 2, 3), new ShapeGuide(40960, 1030, 0, 1072), new ShapeGuide(8192, 327, 0, 0), new ShapeGuide(24576, 1053, 1061, 0), new ShapeGuide(24576, 1053, 328, 0), new ShapeGuide(8192, 327, 2700, 0), new ShapeGuide(24576, 1081, 328, 0),
                new ShapeGuide(40960, 1033, 0, 1082), new ShapeGuide(8192, 1063, 21600, 0), new ShapeGuide(57345, 1086, 1086, 1071), new ShapeGuide(24576, 1042, 1088, 0), new ShapeGuide(32768, 21600, 0, 1025), new ShapeGuide(32768, 21600, 0, 1027), new ShapeGuide(32768, 21600, 0, 327), new ShapeGuide(32768, 21600, 0, 1032), new ShapeGuide(24576, 1036, 1061, 0), new ShapeGuide(8192, 327, 900, 0),
                new ShapeGuide(24576, 1031, 1093, 0), new ShapeGuide(8192, 327, 1800, 0), new ShapeGuide(24576, 1048, 1100, 0), new ShapeGuide(8192, 327, 2700, 0), new ShapeGuide(24576, 1097, 328, 0), new ShapeGuide(24576, 1048, 1061, 0), new ShapeGuide(32768, 21600, 0, 1043), new ShapeGuide(32768, 21600, 0, 1045), new ShapeGuide(32768, 21600, 0, 1047), new ShapeGuide(57345, 1069, 1069, 1071),
                new ShapeGuide(8193, 1091, 2, 3), new ShapeGuide(24576, 1053, 1094, 0), new ShapeGuide(8193, 1092, 1, 3), new ShapeGuide(32768, 21600, 0, 1056), new ShapeGuide(32768, 21600, 0, 1054), new ShapeGuide(24576, 328, 1055, 0), new ShapeGuide(8192, 328, 0, 0), new ShapeGuide(32768, 21600, 0, 1062), new ShapeGuide(24576, 328, 329, 0), new ShapeGuide(24577, 1064, 1065, 1),
                new ShapeGuide(16385, 10800, 1066, 1), new ShapeGuide(8192, 1067, 0, 1), new ShapeGuide(24577, 329, 1, 5400), new ShapeGuide(32768, 1, 0, 1068), new ShapeGuide(8193, 1025, 1, 10800), new ShapeGuide(32768, 1, 0, 1070), new ShapeGuide(8193, 327, 1, 10800), new ShapeGuide(32769, 1, 1, 329), new ShapeGuide(24577, 1073, 1074, 1), new ShapeGuide(24577, 1075, 1066, 1),
                new ShapeGuide(40960, 1069, 0, 1076), new ShapeGuide(32768, 10800, 0, 327), new ShapeGuide(32768, 1, 0, 1077), new ShapeGuide(8193, 1027, 1, 10800), new ShapeGuide(57345, 1079, 1079, 1071), new ShapeGuide(32768, 1, 0, 1080), new ShapeGuide(8193, 1032, 1, 10800), new ShapeGuide(24576, 1078, 1061, 0), new ShapeGuide(24577, 1083, 1084, 1), new ShapeGuide(24577, 1085, 1066, 1),
                new ShapeGuide(40960, 1079, 0, 1069), new ShapeGuide(32768, 10800, 0, 1032), new ShapeGuide(32768, 1, 0, 1087), new ShapeGuide(1, 2700, 1, 10800), new ShapeGuide(8193, 328, 1, 2), new ShapeGuide(32768, 1, 0, 1090), new ShapeGuide(8193, 1054, 1, 10800), new ShapeGuide(8192, 327, 5400, 0), new ShapeGuide(8192, 327, 21600, 0), new ShapeGuide(24577, 1073, 1, -12),
                new ShapeGuide(24577, 1073, 1095, 1), new ShapeGuide(40960, 1089, 0, 1069), new ShapeGuide(8193, 1043, 1, 10800), new ShapeGuide(57345, 1098, 1098, 1071), new ShapeGuide(32768, 1, 0, 1099), new ShapeGuide(8193, 1047, 1, 10800), new ShapeGuide(24577, 1101, 1066, -12), new ShapeGuide(32768, 10800, 0, 1047)
             };
            // The geometry reads this.adjustValues at construction, so the update above must run
            // first. It also receives one text rectangle, two pairs of size constants and four
            // extra points.
            ShapePathDefinition geometry = new ShapePathDefinition(shape, segments, formulas, this.adjustValues, new ShapeRectangle[]{new ShapeRectangle(-2147483643, -2147483619, -2147483632, -2147483641)}, 0x5460, 0x5460, 0x2a30, 0x2a30, new Point[]{new Point(10800, 0), new Point(2700, -2147483635), new Point(10800, -2147483612), new Point(18900, -2147483635)});
            // The fill on the shared info is itself overwritten with white, so the change persists
            // for anything that reads this info later. The AutoShape receives a single colour from
            // GetColor.
            if (this.info.Fill.IsNonSolid()) {
                this.info.Fill.SetColor(Color.White);
            }
            // The AutoShape gets the truncated integer bounds, the line colour and weight, and the
            // fill colour, and it copies the shape's rotation.
            AutoShape autoShape = new AutoShape(ShapePresetType.const_97, x, y, width, height, this.info.Line.ForeColor, this.info.Line.Weight, this.info.Fill.GetColor(), geometry) {
                Rotation = this.info.Rotation
            };
            autoShape.Draw(this.graphics, this.info, rect);
            // Text is drawn after the shape so it sits on top. It is still drawn under the saved
            // state's antialiasing.
            base.DrawText();
            this.graphics.Restore(gstate);
        }
    }
    internal class TextShapeRenderer : ShapeBase {
        internal TextShapeRenderer(IGraphicsContext graphics, float left, float top, ShapeInfo shape) : base(graphics, left, top, shape) {
        }

        /// <summary>
        /// Sizes the text by measuring it once, then scaling the transform by shape size divided by
        /// measured size, so the text is drawn at its natural size and stretched to the shape.
        /// </summary>
        internal override void Draw() {
            IGraphicsContext graphics = this.graphics;
            GraphicsState gstate = graphics.Save();
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            LineInfo lineInfo = this.info.GetLineInfo();
            TextEffectInfo textEffect = this.info.GetTextEffect();
            // The style is Regular unless the effect is italic.
            FontStyle regular = FontStyle.Regular;
            if (textEffect.FontItalic) {
                regular = FontStyle.Italic;
            }
            // The transparency fraction is scaled to a byte alpha. For example, 0.5 gives 127.5,
            // which the cast truncates to 127.
            int alpha = (int) ((255.0 * lineInfo.GetShadowTransparency()));
            // The shadow's horizontal offset minus its blur is passed to SetShadow as its second
            // argument.
            int dx = (int) (lineInfo.GetShadowOffsetX() - lineInfo.GetShadowBlur());
            this.info.Fill.FillFormat.GetFillKind();
            TextPainter painter = new TextPainter();
            painter.SetColorAndOutline(this.info.Fill.GetColor(), this.info.Line.ForeColor, (int) this.info.Line.Weight);
            if (lineInfo.IsShadowVisible()) {
                painter.SetShadowEnabled(true);
                // The shadow is cleared before it is set, so only this one shadow is applied.
                painter.ClearShadow();
                painter.SetShadow(Color.FromArgb(alpha, lineInfo.ForeColor.R, lineInfo.ForeColor.G, lineInfo.ForeColor.B), dx, new Point((int) lineInfo.GetShadowOffsetX(), (int) lineInfo.GetShadowOffsetY()));
            } else {
                painter.SetShadowEnabled(false);
            }
            // The Font is created to resolve the requested name, and its Name is what the
            // FontFamily is built from.
            Font font = new Font(textEffect.FontName, (float) textEffect.FontSize);
            FontFamily family = new FontFamily(font.Name);
            StringFormat format = new StringFormat();
            float pTextnWidth = 0f;
            float pTextnHeight = 0f;
            // Measures at FontSize + 12, the same size DrawText uses below, so the scale factors
            // match what is actually painted.
            painter.MeasureText(graphics, family, regular, textEffect.FontSize + 12, textEffect.Text, new Point(0, 0), format, ref pTextnWidth, ref pTextnHeight);
            // Scale factors that stretch the measured text to the shape's box. For example, a
            // shape 200 wide with text measured at 100 gives 2.0.
            float num5 = this.info.Width / pTextnWidth;
            float num6 = this.info.Height / pTextnHeight;
            Matrix matrix = new Matrix();
            // Starts from the current transform so the scale is added to it rather than replacing
            // it.
            if (graphics.GetTransform() != null) {
                matrix.Multiply(graphics.GetTransform());
            }
            // Prepend applies the scale to text coordinates before the existing transform, so the
            // text is stretched in its own space and then placed by the page transform.
            matrix.Scale(num5, num6, MatrixOrder.Prepend);
            graphics.SetTransform(matrix);
            // The brush region is the measured text box in unscaled coordinates, so a non-solid
            // fill spans the text rather than the whole shape.
            RectangleF rect = new RectangleF(0f, 0f, pTextnWidth, pTextnHeight);
            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(rect);
            Brush brush = GeometryHelper.CreateFillBrush(this.info.Fill, path);
            painter.SetBrushAndOutline(brush, this.info.Line.ForeColor, (int) this.info.Line.Weight);
            // The position is divided by the scale factors because the transform multiplies them
            // back. For example, X = 50 with a factor of 2 is drawn at 25 and lands at 50.
            painter.DrawText(graphics, family, regular, textEffect.FontSize + 12, textEffect.Text, new Point((int) (this.info.GetBounds().X / num5), (int) (this.info.GetBounds().Y / num6)), format);
            // Restores the transform and smoothing mode that were saved at the start.
            this.graphics.Restore(gstate);
        }
    }
    /// <summary>
    /// Holds a path together with two flags and has no behaviour of its own. The default
    /// constructor leaves Path null and both flags false.
    /// </summary>
    internal class PathInfo2 {
        internal GraphicsPath Path;
        internal bool IsClosed;
        internal bool IsFilled;
        public PathInfo2() {
        }
    }
}

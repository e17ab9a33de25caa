/*
 * Draws one preset shape by describing its geometry as data and then evaluating that data against
 * the shape's bounds. PresetShapeRenderer.Draw builds the geometry: adjust values, guide formulas,
 * connection sites, a path range and path definitions. It passes them to GeometryPresetShape,
 * which resolves the guides in EvaluateGuides and turns each PathDefinition into a GraphicsPath;
 * Draw then fills and strokes the result and draws the text. Operands use one encoding throughout:
 * values below -27273042329600 refer to guide slots, values above 27273042316900 refer to adjust
 * values, and anything in between is a literal. FillSettings builds the brush for each fill kind,
 * while AngleConverter and TextMargins are small standalone helpers.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
using App.Shapes;
using Snapshots;

namespace App.Shapes
{
    /// <summary>
    /// Converts between degrees and radians with a plain multiplication and does no wrapping, so
    /// 720 degrees becomes 4π rather than 0.
    /// </summary>
    internal struct AngleConverter
    {
        internal static double DegreesToRadians(double degrees)
        {
            // Multiplies by π/180, so 180 gives about 3.14159 and 90 gives about 1.5708.
            return 0.017453292519943295 * degrees;
        }

        internal static double RadiansToDegrees(double radians)
        {
            // Inverse of DegreesToRadians: Math.PI gives 180 and Math.PI / 2 gives 90.
            return 180.0 * radians / Math.PI;
        }
    }
}

namespace App.Shapes
{
    /// <summary>
    /// Keeps the current fill kind and the settings for each kind, and builds a brush for whichever
    /// kind is current. The gradient and texture settings are created on demand, so their accessors
    /// never return null.
    /// </summary>
    internal class FillSettings
    {
        public FillSettings(ShapeElement context)
        {
            this.context = context;
            // Texture settings are created up front, and the TextureFill getter still recreates
            // them if the field is ever null.
            this.textureSettings = new TextureSettings();
        }

        internal TextureSettings TextureFill
        {
            get
            {
                if (this.textureSettings == null)
                {
                    this.textureSettings = new TextureSettings();
                }
                return this.textureSettings;
            }
        }

        /// <summary>
        /// The first call creates the gradient settings and later calls return that same instance,
        /// so changes made through it last.
        /// </summary>
        internal GradientSettings GetGradientFill()
        {
            if (this.gradientSettings == null)
            {
                this.gradientSettings = new GradientSettings();
            }
            return this.gradientSettings;
        }

        internal FillKind GetFillKind()
        {
            return this.fillKind;
        }

        /// <summary>
        /// Changes only the kind and leaves the hatch template and the gradient and texture
        /// settings as they were, so switching back restores the earlier setup.
        /// </summary>
        internal void SetFillKind(FillKind value)
        {
            this.fillKind = value;
        }

        /// <summary>
        /// Stores a template brush; the Hatch branch of CreateBrush reads its style and colors to
        /// build a new brush instead of returning this one.
        /// </summary>
        internal void SetHatch(Color foreColor, Color backColor, HatchStyle hatchStyle)
        {
            this.fillKind = FillKind.Hatch;
            this.hatchBrush = new HatchBrush(hatchStyle, foreColor, backColor);
        }

        /// <summary>
        /// Wraps the rectangle in a path and delegates with no pen, false for the flag and
        /// brightness 1, so colors come out unscaled.
        /// </summary>
        public Brush CreateBrush(RectangleF bounds)
        {
            GraphicsPath graphicsPath = new GraphicsPath();
            graphicsPath.AddRectangle(bounds);
            return this.CreateBrush(graphicsPath, null, false, 1f);
        }

        /// <summary>
        /// Picks the brush builder from fillKind; the hatch and default branches allocate a new
        /// brush on every call.
        /// </summary>
        public Brush CreateBrush(GraphicsPath path, Pen pen, bool flag, float brightness)
        {
            Brush result;
            switch (this.fillKind)
            {
                case FillKind.Gradient:
                    result = this.GetGradientFill().CreateBrush(path, pen, flag, brightness);
                    break;
                case FillKind.Texture:
                    result = this.TextureFill.CreateBrush(path, brightness);
                    break;
                // Needs method_3 first, because method_2(Hatch) alone leaves hatchBrush
                // null.
                case FillKind.Hatch:
                    {
                        // Scales R, G and B of both colors by brightness and keeps alpha. The
                        // casts truncate, so R=201 at 0.5 gives 100. Each scaled channel must stay
                        // within 0–255, because Color.FromArgb throws ArgumentException otherwise;
                        // for example, 1.5 applied to R=200 gives 300.
                        Color foreColor = Color.FromArgb((int)this.hatchBrush.ForegroundColor.A, (int)((float)this.hatchBrush.ForegroundColor.R * brightness), (int)((float)this.hatchBrush.ForegroundColor.G * brightness), (int)((float)this.hatchBrush.ForegroundColor.B * brightness));
                        Color backColor = Color.FromArgb((int)this.hatchBrush.BackgroundColor.A, (int)((float)this.hatchBrush.BackgroundColor.R * brightness), (int)((float)this.hatchBrush.BackgroundColor.G * brightness), (int)((float)this.hatchBrush.BackgroundColor.B * brightness));
                        result = new HatchBrush(this.hatchBrush.HatchStyle, foreColor, backColor);
                        break;
                    }
                default:
                    // Every kind other than Gradient, Texture and Hatch falls back to opaque
                    // white.
                    result = new SolidBrush(Color.White);
                    break;
            }
            return result;
        }

        private FillKind fillKind;

        private TextureSettings textureSettings;

        /// <summary>
        /// Template brush set only by SetHatch; it stays null until SetHatch is called.
        /// </summary>
        private HatchBrush hatchBrush;

        private GradientSettings gradientSettings;

        private ShapeElement context;
    }
}

namespace App.Shapes
{
    /// <summary>
    /// Four independent margins kept as given, with no range checks, so negative values are
    /// accepted.
    /// </summary>
    internal class TextMargins
    {
        internal double LeftMargin
        {
            get
            {
                return this.leftMargin;
            }
            set
            {
                this.leftMargin = value;
            }
        }

        internal double TopMargin
        {
            get
            {
                return this.topMargin;
            }
            set
            {
                this.topMargin = value;
            }
        }

        internal double RightMargin
        {
            get
            {
                return this.rightMargin;
            }
            set
            {
                this.rightMargin = value;
            }
        }

        internal double BottomMargin
        {
            get
            {
                return this.bottomMargin;
            }
            set
            {
                this.bottomMargin = value;
            }
        }

        private double leftMargin;

        private double topMargin;

        private double rightMargin;

        private double bottomMargin;
    }
}

namespace App.Shapes
{
    /// <summary>
    /// Renders one fixed preset geometry for a ShapeElement, drawing at OriginX/OriginY with the
    /// size taken from the shape's bounds.
    /// </summary>
    internal class PresetShapeRenderer : ShapeRenderer
    {
        internal PresetShapeRenderer(IGraphicsContext context, float left, float top, ShapeElement shape) : base(context, left, top, shape)
        {
            // Only FlipMode 4 falls through to the mirror; 1 and every other value return with the
            // transform unchanged.
            switch (this.Shape.FlipMode)
            {
                case 1:
                    return;
                case 4:
                    break;
                default:
                    return;
            }
            // The matrix maps x to width − x and leaves y unchanged, so with width 100 the point
            // x=10 lands at 90. It is multiplied into the context before Draw calls Save, so
            // Draw's Restore keeps the mirror in place.
            Matrix matrix = new Matrix(-1f, 0f, 0f, 1f, this.Shape.GetBounds().Width, 0f);
            this.Context.MultiplyTransform(matrix);
        }

        internal override void Draw()
        {
            // Uses the shape's first stored adjust value converted to long, and 8333 when the list
            // is missing or empty.
            long val = 0L;
            if (this.Shape.adjustValues != null)
            {
                if (this.Shape.adjustValues.Values.Count > 0)
                {
                    val = Convert.ToInt64(this.Shape.adjustValues.Values[0]);
                }
                else
                {
                    val = 8333L;
                }
            }
            else
            {
                val = 8333L;
            }
            AdjustValue[] adjustValues = new AdjustValue[]
            {
                new AdjustValue("adj", val)
            };
            // Results go into guideValues slot 11 onward, in array order. The first formula
            // computes 50000*h/ss and the second pins adj to [0, maxAdj]. For a 200×100 shape with
            // adj 8333: ss=100, maxAdj=50000, a=8333, y1=100*8333/100000=8.333 and y2=b−y1=91.667.
            // Later formulas compute r−dx1, y1−dy1 and b+dy1−y1, and the final three compute
            // 21600000 times 1/4, 1/2 and 3/4.
            GuideFormula[] guides = new GuideFormula[]
            {
                new GuideFormula("maxAdj", FormulaType.MultiplyDivide, 50000L, -27273042329603L, -27273042329604L, false),
                new GuideFormula("a", FormulaType.Pin, 0L, 27273042316901L, -27273042329612L, false),
                new GuideFormula("y1", FormulaType.MultiplyDivide, -27273042329604L, -27273042329613L, 100000L, false),
                new GuideFormula("y2", FormulaType.AddSubtract, -27273042329611L, 0L, -27273042329614L, false),
                new GuideFormula("dx1", FormulaType.Cosine, -27273042329602L, 2700000L, 0L, false),
                new GuideFormula("dy1", FormulaType.Sine, -27273042329614L, 2700000L, 0L, false),
                new GuideFormula("il", FormulaType.AddSubtract, -27273042329610L, 0L, -27273042329616L, false),
                new GuideFormula("it", FormulaType.AddSubtract, -27273042329614L, 0L, -27273042329617L, false),
                new GuideFormula("ib", FormulaType.AddSubtract, -27273042329611L, -27273042329617L, -27273042329614L, false),
                new GuideFormula("cd4", FormulaType.MultiplyDivide, -27273042329601L, 1L, 4L, true),
                new GuideFormula("cd2", FormulaType.MultiplyDivide, -27273042329601L, 1L, 2L, true),
                new GuideFormula("3cd4", FormulaType.MultiplyDivide, -27273042329601L, 3L, 4L, true)
            };
            // These use the same operand encoding: the sites resolve to (r, t) with angle cd4, (l,
            // vc) with cd2, and (r, b) with 3cd4.
            ConnectionSite[] connectionSites = new ConnectionSite[]
            {
                new ConnectionSite(-27273042329610L, -27273042329609L, -27273042329621L),
                new ConnectionSite(-27273042329608L, -27273042329607L, -27273042329622L),
                new ConnectionSite(-27273042329610L, -27273042329611L, -27273042329623L)
            };
            // After three long.MaxValue entries, the remaining arguments resolve to
            // adjustValues[0] with bounds 0 and maxAdj, at position (l, y1).
            GeometryPathRange[] pathRanges = new GeometryPathRange[]
            {
                new GeometryPathRange(false, 9223372036854775807L, 9223372036854775807L, 9223372036854775807L, 27273042316901L, 0L, -27273042329612L, -27273042329608L, -27273042329614L)
            };
            PathDefinition[] paths = new PathDefinition[2];
            GeometryPathCommand[] fillCommands = new GeometryPathCommand[5];
            fillCommands[0] = GeometryPathCommand.MoveTo;
            fillCommands[1] = GeometryPathCommand.ArcTo;
            fillCommands[2] = GeometryPathCommand.LineTo;
            fillCommands[3] = GeometryPathCommand.ArcTo;
            // Operands taken in command order: MoveTo (r, b); ArcTo (w, y1, cd4, cd4); LineTo (l,
            // y1); ArcTo (w, y1, cd2, cd4). That is 12 values in total.
            paths[0] = new PathDefinition(fillCommands, new long[]
            {
                -27273042329610L,
                -27273042329611L,
                -27273042329602L,
                -27273042329614L,
                -27273042329621L,
                -27273042329621L,
                -27273042329608L,
                -27273042329614L,
                -27273042329602L,
                -27273042329614L,
                -27273042329622L,
                -27273042329621L
            }, 0L, 0L, PathFillMode.Normal, false, false);
            GeometryPathCommand[] strokeCommands = new GeometryPathCommand[4];
            strokeCommands[0] = GeometryPathCommand.MoveTo;
            strokeCommands[1] = GeometryPathCommand.ArcTo;
            strokeCommands[2] = GeometryPathCommand.LineTo;
            strokeCommands[3] = GeometryPathCommand.ArcTo;
            // Same operands as paths[0], but this definition has fill mode None and both trailing
            // flags set to true.
            paths[1] = new PathDefinition(strokeCommands, new long[]
            {
                -27273042329610L,
                -27273042329611L,
                -27273042329602L,
                -27273042329614L,
                -27273042329621L,
                -27273042329621L,
                -27273042329608L,
                -27273042329614L,
                -27273042329602L,
                -27273042329614L,
                -27273042329622L,
                -27273042329621L
            }, 0L, 0L, PathFillMode.None, true, true);
            // The text rectangle corners resolve to (il, it) and (r, ib), guide slots 17, 18, 9
            // and 19.
            GeometryPresetShape geometry = new GeometryPresetShape(adjustValues, guides, connectionSites, pathRanges, paths, new GeometryPoint(-27273042329618L, -27273042329619L), new GeometryPoint(-27273042329610L, -27273042329620L));
            // The constructor already set the mode to Preset, so this call with the same value
            // returns at once; presetDefinition stays null, and the shape evaluates its own
            // arrays.
            geometry.SetFillMode(GeometryFillMode.Preset);
            float x = this.OriginX;
            float y = this.OriginY;
            float width = this.Shape.GetBounds().Width;
            float height = this.Shape.GetBounds().Height;
            RectangleF bounds = new RectangleF(x, y, width, height);
            // Saved after the constructor's flip, so Restore undoes only the anti-aliasing setting
            // and anything Draw changes after this point.
            GraphicsState state = this.Context.Save();
            this.Context.SmoothingMode = SmoothingMode.AntiAlias;
            Pen pen = ShapeRenderer3.CreateLinePen(this.Shape.Line);
            // Guides are evaluated once for these bounds, and one GraphicsPath is built for each
            // PathDefinition, which gives two paths here.
            GraphicsPath[] geometryPaths = geometry.CreatePaths(bounds.X, bounds.Y, bounds.Width, bounds.Height);
            int pathCount = geometryPaths.Length;
            if (pathCount == 0)
            {
                return;
            }
            // The brush is built from the fill even when the fill is off; both filling and
            // stroking use geometryPaths[1].
            Brush brush = ShapeRenderer3.CreatePathFillBrush(this.Shape.Fill, geometryPaths[1]);
            if (!this.Shape.Fill.IsNoFill())
            {
                this.Context.FillPath(brush, geometryPaths[1]);
            }
            if (!this.Shape.Line.IsHidden())
            {
                this.Context.DrawPath(pen, geometryPaths[1]);
            }
            // Text is drawn after the fill and stroke so it sits on top, and before Restore so it
            // is still anti-aliased.
            base.DrawText();
            this.Context.Restore(state);
        }
    }
}

namespace App.DrawingSurfaces
{
    /// <summary>
    /// Holds a geometry definition and evaluates it: EvaluateGuides fills a table of guide values,
    /// and GetValue, GetAngle and ResolveGuideOperand turn encoded operands into numbers from that
    /// table, from adjustValues or as literals. In a non-Custom mode that has a registry
    /// definition, formulas and paths come from the shared definition while adjust values stay on
    /// this instance.
    /// </summary>
    internal class GeometryPresetShape
    {
        /// <summary>
        /// A Custom target is ignored, and so is setting the current mode again. Leaving Custom
        /// clears this instance's own definition so that the registry definition takes over.
        /// </summary>
        internal void SetFillMode(GeometryFillMode value)
        {
            if ((this.mode != value) && (value != GeometryFillMode.Custom))
            {
                if (this.mode == GeometryFillMode.Custom)
                {
                    this.adjustValues = null;
                    this.connectionSites = null;
                    // A shared empty array rather than null, so readers of pathRanges see zero
                    // ranges.
                    this.pathRanges = GeometryPresetShape.EmptyPathRanges;
                    this.guideFormulas = null;
                    this.pathDefinitions = null;
                    this.textTopLeft = null;
                    this.textBottomRight = null;
                }

                this.mode = value;
                this.presetDefinition = PresetShapeRegistry.GetDefinition(this.mode);
                if (this.presetDefinition == null)
                    return;
                // Copies the adjust values so that edits on this shape never change the shared
                // registry definition. If the registry has no entry, the mode still changes but
                // adjustValues keeps its previous value.
                this.adjustValues = GeometryPresetShape.CopyAdjustValues(this.presetDefinition.adjustValues);
            }
        }

        /// <summary>
        /// Returns one path per definition, in the same order, or null when there are no
        /// definitions.
        /// </summary>
        internal GraphicsPath[] CreatePaths(float x, float y, float width, float height)
        {
            GeometryPresetShape definition = this;
            // In a non-Custom mode with a registry definition, paths and formulas come from that
            // definition while adjust values come from this instance. Per-shape adjustments
            // therefore drive the shared formulas.
            if (this.mode != GeometryFillMode.Custom && this.presetDefinition != null)
            {
                definition = this.presetDefinition;
            }

            PathDefinition[] definitions = definition.pathDefinitions;
            if (definitions.Length == 0)
            {
                return null;
            }
            GraphicsPath[] result = new GraphicsPath[definitions.Length];

            // Guide values cover only width and height, with l and t both 0; x and y are passed
            // separately to each CreatePath.
            this.EvaluateGuides(width, height, out GuideFlags[] guideFlags, out double[] guideValues);
            for (int i = 0; i < definitions.Length; i++)
            {
                result[i] = definitions[i].CreatePath(this, guideValues, guideFlags, x, y, width, height, out bool ignored);
            }
            return result;
        }

        /// <summary>
        /// Same as the four-argument overload but discards the guide flags.
        /// </summary>
        internal float GetValue(double[] guideValues, GuideFlags[] guideValueFlags, long value)
        {
            GuideFlags flags = GuideFlags.None;
            return this.GetValue(guideValues, guideValueFlags, value, out flags);
        }

        /// <summary>
        /// Slot index is −27273042329600 − value − 1, so −27273042329601 gives slot 0 and
        /// −27273042329612 gives slot 11. Values above 27273042316900 select adjustValues[value −
        /// 27273042316900 − 1], and anything else is returned as a float literal. Unlike
        /// ResolveGuideOperand, this does not check the Evaluated flag.
        /// </summary>
        internal float GetValue(double[] guideValues, GuideFlags[] guideValueFlags, long value, out GuideFlags geomRef)
        {
            geomRef = GuideFlags.None;

            if (value < -27273042329600L)
            {
                geomRef = guideValueFlags[(int)(-27273042329600L - value - 1L)];
                return (float)guideValues[(int)(-27273042329600L - value - 1L)];
            }
            if (value > 27273042316900L)
            {
                return this.adjustValues[(int)(value - 27273042316900L - 1L)].GetValue();
            }
            return value;
        }

        /// <summary>
        /// Fills slots 0–10 with fixed values, then repeats passes over the formulas until a pass
        /// evaluates nothing. Because of this, a formula may refer to a guide that appears later in
        /// the array. Slots that never resolve, for example through circular references, keep 0.0
        /// and lack the Evaluated flag.
        /// </summary>
        internal void EvaluateGuides(float width, float height, out GuideFlags[] guideValueFlags, out double[] guideValues)
        {
            GeometryPresetShape definition = this;
            if (this.mode != GeometryFillMode.Custom && this.presetDefinition != null)
            {
                definition = this.presetDefinition;
            }
            GuideFormula[] formulas = definition.guideFormulas;
            guideValues = new double[formulas.Length + 11];
            guideValueFlags = new GuideFlags[formulas.Length + 11];
            // Only the edge slots l, t, r and b carry side flags; these flags spread to every
            // guide that depends on them.
            guideValueFlags[7] = GuideFlags.Left;
            guideValueFlags[8] = GuideFlags.Top;
            guideValueFlags[9] = GuideFlags.Right;
            guideValueFlags[10] = GuideFlags.Bottom;
            int firstPending = 0;
            int index;
            int previousStart = -1;
            for (index = 0; index < 11; index++)
            {
                guideValueFlags[index] |= GuideFlags.Evaluated;
            }
            // For 200×100: w=200, h=100, ss=100, ls=200, hc=100, vc=50, l=t=0, r=200, b=100.
            guideValues[0] = 21600000.0;
            guideValues[1] = width;
            guideValues[2] = height;
            guideValues[3] = ((width > height) ? height : width);
            guideValues[4] = ((width > height) ? width : height);
            guideValues[5] = width / 2f;
            guideValues[6] = height / 2f;
            guideValues[7] = 0.0;
            guideValues[8] = 0.0;
            guideValues[9] = width;
            guideValues[10] = height;
            // Starts above zero only so the first pass runs.
            int evaluatedCount = 10;
            while (evaluatedCount > 0)
            {
                if (firstPending >= guideValues.Length)
                {
                    break;
                }
                previousStart = firstPending;
                // Reset to "nothing pending" each pass; it drops back to the lowest formula that
                // failed, so the next pass starts there. If it stays at Length, the loop ends.
                firstPending = guideValues.Length;
                evaluatedCount = 0;
                // Slots below 11 are built-ins and are skipped, even when firstPending is lower.
                for (index = Math.Max(previousStart, 11); index < guideValues.Length; index++)
                {
                    if ((guideValueFlags[index] & GuideFlags.Evaluated) != GuideFlags.Evaluated)
                    {
                        GuideFormula formula = formulas[index - 11];
                        double first = this.ResolveGuideOperand(guideValues, guideValueFlags, formula.FirstOperand, out GuideFlags firstFlags);
                        double second = this.ResolveGuideOperand(guideValues, guideValueFlags, formula.SecondOperand, out GuideFlags secondFlags);
                        double third = this.ResolveGuideOperand(guideValues, guideValueFlags, formula.ThirdOperand, out GuideFlags thirdFlags);
                        // NaN means an operand refers to a guide not yet evaluated, so this
                        // formula is left for a later pass.
                        if (!double.IsNaN(first) && !double.IsNaN(second) && !double.IsNaN(third))
                        {
                            switch (formula.Formula)
                            {
                                case FormulaType.MultiplyDivide:
                                    guideValues[index] = first * second / third;
                                    break;
                                case FormulaType.AddSubtract:
                                    guideValues[index] = first + second - third;
                                    break;
                                case FormulaType.AddDivide:
                                    guideValues[index] = (first + second) / third;
                                    break;
                                case FormulaType.IfElse:
                                    guideValues[index] = (first > 0.0) ? second : third;
                                    break;
                                case FormulaType.Absolute:
                                    guideValues[index] = Math.Abs(first);
                                    break;
                                case FormulaType.ArcTangent:
                                    // Divides by the same factor that Cosine, Sine and Tangent
                                    // multiply by, so angles come out in the unit the other
                                    // formulas take in. Atan2 takes second as y and first as x.
                                    guideValues[index] = Math.Atan2(second, first) / 2.9088820866572157E-07;
                                    break;
                                case FormulaType.CosineArcTangent:
                                    guideValues[index] = first * Math.Cos(Math.Atan2(third, second));
                                    break;
                                case FormulaType.Cosine:
                                    guideValues[index] = first * Math.Cos(second * 2.9088820866572157E-07);
                                    break;
                                case FormulaType.Maximum:
                                    guideValues[index] = Math.Max(first, second);
                                    break;
                                case FormulaType.Minimum:
                                    guideValues[index] = Math.Min(first, second);
                                    break;
                                case FormulaType.Modulo:
                                    // Despite its kind, this computes the Euclidean length of the
                                    // three operands: (3, 4, 0) gives 5.
                                    guideValues[index] = Math.Sqrt(first * first + second * second + third * third);
                                    break;
                                case FormulaType.Pin:
                                    // Clamps second into [first, third]: Pin(0, 60000, 50000)
                                    // gives 50000, and Pin(0, −5, 50000) gives 0.
                                    guideValues[index] = ((first > second) ? first : ((second > third) ? third : second));
                                    break;
                                case FormulaType.SineArcTangent:
                                    guideValues[index] = first * Math.Sin(Math.Atan2(third, second));
                                    break;
                                case FormulaType.Sine:
                                    guideValues[index] = first * Math.Sin(second * 2.9088820866572157E-07);
                                    break;
                                case FormulaType.SquareRoot:
                                    guideValues[index] = Math.Sqrt(first);
                                    break;
                                case FormulaType.Tangent:
                                    guideValues[index] = first * Math.Tan(second * 2.9088820866572157E-07);
                                    break;
                                case FormulaType.Value:
                                    guideValues[index] = first;
                                    break;
                            }
                            // The result carries the union of its operands' flags, so a guide
                            // derived from r is marked Right.
                            guideValueFlags[index] = (firstFlags | secondFlags | thirdFlags | GuideFlags.Evaluated);
                            evaluatedCount++;
                        }
                        else if (index < firstPending)
                        {
                            firstPending = index;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies each element through the copy constructor, which marks it as copied; the result
        /// array has the same length and order as the source.
        /// </summary>
        internal static AdjustValue[] CopyAdjustValues(AdjustValue[] source)
        {
            AdjustValue[] array = new AdjustValue[source.Length];
            for (int i = 0; i < source.Length; i++)
            {
                array[i] = new AdjustValue(source[i]);
            }
            return array;
        }

        /// <summary>
        /// Divides the resolved value by 60000, so 5400000 gives 90 and 2700000 gives 45.
        /// </summary>
        internal float GetAngle(double[] guideValues, GuideFlags[] guideValueFlags, long value)
        {
            GuideFlags flags;
            return this.GetValue(guideValues, guideValueFlags, value, out flags) / 60000f;
        }

        /// <summary>
        /// Checks adjust references first, then guide slots. An unevaluated slot returns NaN so
        /// that EvaluateGuides can retry it; literals pass through with no flags.
        /// </summary>
        private double ResolveGuideOperand(double[] guideValues, GuideFlags[] guideFlags, long coordinate, out GuideFlags geomRef)
        {
            geomRef = GuideFlags.None;

            if (coordinate > 27273042316900L)
            {
                return adjustValues[(int)(coordinate - 27273042316900L - 1L)].GetValue();
            }
            if (coordinate < -27273042329600L)
            {
                int index = (int)(-27273042329600L - coordinate - 1L);
                if ((guideFlags[index] & GuideFlags.Evaluated) == GuideFlags.Evaluated)
                {
                    geomRef = guideFlags[index];
                    return guideValues[index];
                }
                return double.NaN;
            }
            return coordinate;
        }

        public GeometryPresetShape()
        {
        }

        /// <summary>
        /// Stores the given arrays by reference and sets Preset mode without consulting the
        /// registry. Each text corner is wrapped in a one-element array; both arrays stay null when
        /// textTopLeft is null.
        /// </summary>
        public GeometryPresetShape(AdjustValue[] adjustValues, GuideFormula[] guideFormulas, ConnectionSite[] connectionSites, GeometryPathRange[] pathRanges, PathDefinition[] pathDefinitions, GeometryPoint textTopLeft, GeometryPoint textBottomRight)
        {
            this.adjustValues = adjustValues;
            this.connectionSites = connectionSites;
            this.pathRanges = pathRanges;
            this.guideFormulas = guideFormulas;
            this.pathDefinitions = pathDefinitions;
            this.mode = GeometryFillMode.Preset;
            if (textTopLeft != null)
            {
                this.textTopLeft = new GeometryPoint[1];
                this.textTopLeft[0] = textTopLeft;
                this.textBottomRight = new GeometryPoint[1];
                this.textBottomRight[0] = textBottomRight;
            }
        }

        internal static readonly GeometryPathRange[] EmptyPathRanges = new GeometryPathRange[0];

        /// <summary>
        /// One name for each of the 11 fixed slots that EvaluateGuides fills, in slot order.
        /// </summary>
        internal static readonly string[] BuiltInGuideNames = new string[]
        {
            "c",
            "w",
            "h",
            "ss",
            "ls",
            "hc",
            "vc",
            "l",
            "t",
            "r",
            "b"
        };

        /// <summary>
        /// Starts as Custom, so the parameterless constructor evaluates the instance's own arrays
        /// until SetFillMode selects a preset.
        /// </summary>
        private GeometryFillMode mode = GeometryFillMode.Custom;

        /// <summary>
        /// Set only by SetFillMode from the registry; while it is null, the instance uses its own
        /// formulas and paths.
        /// </summary>
        private GeometryPresetShape presetDefinition;

        /// <summary>
        /// Indexed from the adjust-value operand encoding, so the first entry is selected by
        /// 27273042316901.
        /// </summary>
        internal AdjustValue[] adjustValues;

        private ConnectionSite[] connectionSites;

        internal GeometryPathRange[] pathRanges;

        private GuideFormula[] guideFormulas;

        private PathDefinition[] pathDefinitions;

        internal GeometryPoint[] textTopLeft;

        internal GeometryPoint[] textBottomRight;
    }
}

namespace App.DrawingSurfaces
{
    /// <summary>
    /// A named integer adjust value; GetValue returns it unchanged, and the owner resolves adjust
    /// references through it.
    /// </summary>
    internal class AdjustValue
    {
        public long GetValue()
        {
            return this.value;
        }

        internal AdjustValue(string name, long value)
        {
            this.name = name;
            this.value = value;
        }

        /// <summary>
        /// Copies the name and value and sets copied to true.
        /// </summary>
        internal AdjustValue(AdjustValue source)
        {
            this.name = source.name;
            this.value = source.value;
            this.copied = true;
        }

        internal string name;

        private long value;

        internal bool copied;
    }
}

namespace App.DrawingSurfaces
{
    /// <summary>
    /// Stores a point and an angle as raw operands. Draw passes encoded guide references here, so
    /// they must be resolved the way GetValue does before use.
    /// </summary>
    internal class ConnectionSite
    {
        public ConnectionSite(long x, long y, long angle)
        {
            this.Position = new GeometryPoint(x, y);
            this.Angle = angle;
        }

        public GeometryPoint Position;

        public long Angle;
    }
}

namespace App.DrawingSurfaces
{
    /// <summary>
    /// Stores the range bounds and position exactly as given, including encoded references, and
    /// does no resolution or validation here.
    /// </summary>
    internal class GeometryPathRange
    {
        public GeometryPathRange(bool isPolar, long xReference, long minX, long maxX, long yReference, long minY, long maxY, long x, long y)
        {
            this.IsPolar = isPolar;
            this.XReference = xReference;
            this.MinX = minX;
            this.MaxX = maxX;
            this.YReference = yReference;
            this.MinY = minY;
            this.MaxY = maxY;
            this.Position = new GeometryPoint(x, y);
        }

        public bool IsPolar;

        public long XReference;

        public long MinX;

        public long MaxX;

        public long YReference;

        public long MinY;

        public long MaxY;

        public GeometryPoint Position;
    }
}

/*
 * Wraps a GradientFill and derives values from it. The constructor sets a flag for two-stop
 * gradients, or for three-stop gradients whose end colors match, and serializes the stops in every
 * other case. Other members return a fill kind chosen from the fill's linear or path settings,
 * focus ratios, a converted angle, a midpoint percent and the end stops. The flag and serialized
 * bytes are computed once, so later changes to the fill's stops do not update them.
 */
namespace Snapshots
{
    using Aspose.Cells;
    using Aspose.Cells.Drawing;
    using System.Runtime.CompilerServices;

    internal class GradientFillView
    {
        private GradientFill fill;
        internal bool uniformColor;
        internal byte[] serializedStops;

        internal GradientFillView(GradientFill gradientFill)
        {
            this.fill = gradientFill;
            GradientStopCollection gradientStops = gradientFill.GradientStops;
            Workbook workbook = gradientFill.workbook_0;
            int count = gradientFill.GradientStops.Count;
            if (count == 2)
            {
                this.uniformColor = true;
            }
            else
            {
                if (count != 3)
                {
                    // Counts other than two and three, including zero and one, are serialized.
                    this.serializedStops = GradientSerialization.GradientStopSerializer.SerializeStops(gradientStops);
                    return;
                }
                // Colors are compared as resolved integers, so a three-stop list with equal first
                // and last colors counts as two-color. The middle stop then supplies the second
                // color and the midpoint.
                int firstColor = gradientStops[0].internalColor_0.method_7(workbook);
                if (firstColor == gradientStops[2].internalColor_0.method_7(workbook))
                {
                    this.uniformColor = true;
                }
                else
                {
                    this.serializedStops = GradientSerialization.GradientStopSerializer.SerializeStops(gradientStops);
                }
            }
        }

        internal FillKind FillType
        {
            get
            {
                // Linear settings give const_4 or const_7 depending on the rotate-with-shape flag.
                // Anything that is neither linear nor path data, including null, gives const_10.
                if (this.fill.object_0 is LinearGradientData)
                {
                    LinearGradientData linear = (LinearGradientData) this.fill.object_0;
                    if (!linear.rotateWithShape)
                    {
                        return FillKind.const_4;
                    }
                    return FillKind.const_7;
                }
                if (!(this.fill.object_0 is PathGradientData))
                {
                    return FillKind.const_10;
                }
                PathGradientData path = (PathGradientData) this.fill.object_0;
                // Only a focus collapsed to the single point at half of ScaleFactor on both axes
                // gives const_6; any other focus gives const_5.
                if (((path.FocusLeft == path.FocusRight) && (path.FocusTop == path.FocusBottom)) && ((path.FocusLeft == (App.Formatting.Tokens.WorkbookDefaults.ScaleFactor / 2)) && (path.FocusTop == (App.Formatting.Tokens.WorkbookDefaults.ScaleFactor / 2))))
                {
                    return FillKind.const_6;
                }
                return FillKind.const_5;
            }
        }

        internal double[] GetRectangleRatios()
        {
            double[] ratios = new double[4];
            if (this.fill.object_0 is PathGradientData)
            {
                PathGradientData path = (PathGradientData) this.fill.object_0;
                // Left and top are fractions of ScaleFactor, while right and bottom are measured
                // from the opposite edge, so FocusRight equal to ScaleFactor gives 0. Non-path
                // fills get four zeros.
                ratios[0] = ((double) path.FocusLeft) / ((double) App.Formatting.Tokens.WorkbookDefaults.ScaleFactor);
                ratios[1] = ((double) path.FocusTop) / ((double) App.Formatting.Tokens.WorkbookDefaults.ScaleFactor);
                ratios[2] = 1.0 - (((double) path.FocusRight) / ((double) App.Formatting.Tokens.WorkbookDefaults.ScaleFactor));
                ratios[3] = 1.0 - (((double) path.FocusBottom) / ((double) App.Formatting.Tokens.WorkbookDefaults.ScaleFactor));
            }
            return ratios;
        }

        internal double Angle
        {
            get
            {
                if ((this.fill.object_0 != null) && (this.fill.object_0 is LinearGradientData))
                {
                    double num = this.fill.Angle;
                    // Computes 90 minus the fill angle and adds 360 once if the result is
                    // negative; for example, 135 becomes -45 and then 315, and 0 becomes 90.
                    num = 90.0 - num;
                    if (num < 0.0)
                    {
                        num += 360.0;
                    }
                    return num;
                }
                return 0.0;
            }
        }

        [SpecialName]
        internal int MidpointPercent()
        {
            if (this.uniformColor)
            {
                if (this.fill.GradientStops.Count == 3)
                {
                    // The cast truncates, so a middle position of 37.9 gives 37.
                    return (int) this.fill.GradientStops[1].Position;
                }
                return 100;
            }
            return 100;
        }

        [SpecialName]
        internal GradientStop FirstStop() => 
            this.fill.GradientStops[0];

        [SpecialName]
        internal GradientStop LastStop()
        {
            // For a three-stop list with matching end colors, the middle stop is returned as the
            // last color; otherwise the final stop is returned.
            if ((this.fill.GradientStops.Count == 3) && this.uniformColor)
            {
                return this.fill.GradientStops[1];
            }
            return this.fill.GradientStops[this.fill.GradientStops.Count - 1];
        }
    }
}

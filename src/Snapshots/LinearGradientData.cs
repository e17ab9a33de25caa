/*
 * Holds a linear gradient's integer angle and rotate-with-shape flag, with a field-by-field copy
 * and equality check. Both methods read other's fields, so a null argument throws.
 */
namespace Snapshots
{
    internal class LinearGradientData
    {
        internal int AngleValue;
        internal bool rotateWithShape;

        internal void Copy(LinearGradientData other)
        {
            this.AngleValue = other.AngleValue;
            this.rotateWithShape = other.rotateWithShape;
        }

        internal bool IsSameAs(LinearGradientData other)
        {
            if (this.AngleValue != other.AngleValue)
            {
                return false;
            }
            if (this.rotateWithShape != other.rotateWithShape)
            {
                return false;
            }
            return true;
        }
    }
}

/*
 * Holds a cell's locked and formula-hidden flags, read from a Style by FromStyle, compared by
 * IsSameAs and written back by ApplyTo.
 */
using Aspose.Cells;
namespace App.Records
{
    internal class ProtectionState
    {
        internal bool Locked;

        internal bool FormulaHidden;

        internal ProtectionState()
        {
            this.Locked = true;
            this.FormulaHidden = false;
        }

        internal bool IsSameAs(ProtectionState other)
        {
            return this.Locked == other.Locked && this.FormulaHidden == other.FormulaHidden;
        }

        internal void ApplyTo(Style style)
        {
            style.IsLocked = this.Locked;
            style.IsFormulaHidden = this.FormulaHidden;
        }

        internal static ProtectionState FromStyle(Style style)
        {
            // Yields null when neither the style nor its parent passes method_28; a missing parent
            // counts as failing.
            if ((!style.method_28()) && ((style.ParentStyle == null) || (!style.ParentStyle.method_28())))
            {
                return null;
            }
            // Flags are read from the style itself, even when only its parent passed the check.
            ProtectionState result = new ProtectionState
            {
                Locked = style.IsLocked,
                FormulaHidden = style.IsFormulaHidden
            };
            return result;
        }
    }
}

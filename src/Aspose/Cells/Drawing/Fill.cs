/*
 * Abstract base for fill kinds; only subclasses can call its protected constructor.
 */
namespace Aspose.Cells.Drawing
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public abstract class Fill
    {
        protected Fill()
        {
        }
    }
}

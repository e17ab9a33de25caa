/*
 * A Fill subtype whose internal constructor limits creation to this assembly.
 */
namespace Aspose.Cells.Drawing
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public class GroupFill : Fill
    {
        internal GroupFill()
        {
        }
    }
}

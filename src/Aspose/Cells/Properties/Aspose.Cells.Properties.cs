/*
 * Declares the public, COM-visible PropertyType enum, numbered from Boolean at 0 to Blob at 5.
 */
namespace Aspose.Cells.Properties {
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum PropertyType {
        Boolean, DateTime, Double, Number, String, Blob
    }
}

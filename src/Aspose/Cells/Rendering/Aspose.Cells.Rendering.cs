/*
 * Declares four public, COM-visible rendering enums that count up from 0. Because of that,
 * PdfCompliance.None, PdfCompressionCore.None and TiffCompression.CompressionNone are each their
 * type's default value.
 */
namespace Aspose.Cells.Rendering {
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum DrawObjectEnum {
        Image, Cell
    }
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum PdfCompliance {
        None, PdfA1b
    }
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum PdfCompressionCore {
        None, Rle, Lzw, Flate
    }
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum TiffCompression {
        CompressionNone, CompressionRle, CompressionLZW, CompressionCCITT3, CompressionCCITT4
    }
}

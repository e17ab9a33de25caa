namespace Aspose.Cells.Pivot
{
    public class SxRng
    {
        internal int m_iMaxDocRecord;
        internal int m_imoMaxPosItem;
    }
}

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.po._1.po_headers
{
    /// <summary>
    /// Reader of the cached purchase order headers (PurchaseOrderHeadersDataReader).
    /// </summary>
    public interface IPurchaseOrderHeadersDataReader
    {
    }
}

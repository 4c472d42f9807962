namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a VendorPaymentLineItem in your source ERP.
    /// </summary>
    public class VendorPaymentLineItem : ConformedBase
    {
    }
}

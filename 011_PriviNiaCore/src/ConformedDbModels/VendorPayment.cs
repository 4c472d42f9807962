namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a VendorPayment in your source ERP.
    /// </summary>
    public class VendorPayment : ConformedBase
    {
    }
}

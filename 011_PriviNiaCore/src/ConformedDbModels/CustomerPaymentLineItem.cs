namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a CustomerPaymentLineItem in your source ERP.
    /// </summary>
    public class CustomerPaymentLineItem : ConformedBase
    {
    }
}

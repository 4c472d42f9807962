namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a CustomerPayment in your source ERP.
    /// </summary>
    public class CustomerPayment : ConformedBase
    {
    }
}

namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Customer in your source ERP.
    /// </summary>
    public class Customer : ConformedBase
    {
    }
}

namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a ServiceItem in your source ERP.
    /// </summary>
    public class ServiceItem : ConformedBase
    {
    }
}

namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Vendor in your source ERP.
    /// </summary>
    public class Vendor : ConformedBase
    {
    }
}

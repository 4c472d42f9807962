namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a RequestForInformation in your source ERP.
    /// </summary>
    public class RequestForInformation : ConformedBase
    {
    }
}

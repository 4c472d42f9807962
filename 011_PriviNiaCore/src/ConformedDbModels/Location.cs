namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Location in your source ERP.
    /// </summary>
    public class Location : ConformedBase
    {
    }
}

namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Tracking in your source ERP.
    /// </summary>
    public class Tracking : ConformedBase
    {
    }
}

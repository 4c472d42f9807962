namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Submittal in your source ERP.
    /// </summary>
    public class Submittal : ConformedBase
    {
    }
}

namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Opportunity in your source ERP.
    /// </summary>
    public class Opportunity : ConformedBase
    {
    }
}

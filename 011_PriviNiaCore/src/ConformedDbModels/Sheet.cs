namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Sheet in your source ERP.
    /// </summary>
    public class Sheet : ConformedBase
    {
    }
}

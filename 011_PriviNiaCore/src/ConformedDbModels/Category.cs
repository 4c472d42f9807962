namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Category in your source ERP.
    /// </summary>
    public class Category : ConformedBase
    {
    }
}

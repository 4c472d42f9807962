namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Department in your source ERP.
    /// </summary>
    public class Department : ConformedBase
    {
    }
}

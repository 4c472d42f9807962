namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Employee in your source ERP.
    /// </summary>
    public class Employee : ConformedBase
    {
    }
}

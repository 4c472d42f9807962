namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Expense in your source ERP.
    /// </summary>
    public class Expense : ConformedBase
    {
    }
}

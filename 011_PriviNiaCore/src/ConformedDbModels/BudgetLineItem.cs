namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a BudgetLineItem in your source ERP.
    /// </summary>
    public class BudgetLineItem : ConformedBase
    {
    }
}

namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a StandardCostCodeCostType in your source ERP.
    /// </summary>
    public class StandardCostCodeCostType : ConformedBase
    {
        public int? CostType_Id { get; set; }
        public int? StandardCostCode_Id { get; set; }
    }
}

namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a CostCode in your source ERP.
    /// </summary>
    public class CostCode : ConformedBase
    {
        public string Number { get; set; }
        public string description { get; set; }
        public int? CostCenter_Id { get; set; }
        public int? Project_Id { get; set; }
        public int? StandardCostCode_Id { get; set; }
    }
}

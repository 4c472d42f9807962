namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a CostType in your source ERP.
    /// </summary>
    public class CostType : ConformedBase
    {
        public string Number { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public CostTypeCategory BaseCostTypeCategory { get; set; }
        public string Abbreviation { get; set; }
        public string Notes { get; set; }
    }
}

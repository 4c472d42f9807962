namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a StandardCostCode in your source ERP.
    /// </summary>
    public class StandardCostCode : ConformedBase
    {
        public string Number { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
    }
}

namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a ChartOfAccount in your source ERP.
    /// </summary>
    public class ChartOfAccount : ConformedBase
    {
        public string Number { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int? Class { get; set; }
        public bool CanPostTo { get; set; }
        public int? ParentId { get; set; }
    }
}

namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a TaxRate in your source ERP.
    /// </summary>
    public class TaxRate : ConformedBase
    {
        public string Number { get; set; }
        public string Description { get; set; }
        public decimal? Rate { get; set; }
    }
}

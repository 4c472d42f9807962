namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Manufacturer in your source ERP.
    /// </summary>
    public class Manufacturer : ConformedBase
    {
        public string Name { get; set; }
        public string Description { get; set; }
    }
}

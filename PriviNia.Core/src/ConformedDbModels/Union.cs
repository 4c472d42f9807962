namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Union in your source ERP.
    /// </summary>
    public class Union : ConformedBase
    {
    
        public string Number { get; set; }
        public string Description { get; set; }
    }
}

namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Contract in your source ERP.
    /// </summary>
    public class Contract : ConformedBase
    {
    
        public string Number { get; set; }
    }
}

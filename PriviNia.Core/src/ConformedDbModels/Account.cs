namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Account in your source ERP
    /// </summary>
    public class Account : ConformedBase
    { 
        /// <summary>
        /// A name for the Account. A Name must be unique within your Account system.
        /// </summary>
        public string Name { get; set; } 
    }
}

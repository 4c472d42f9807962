namespace PriviNia.Partners.Sage100Contractor.Keys
{
    /// <summary>
    /// Basic key info.
    /// </summary>
    public class KeyInfo
    {
        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets the service database ID.
        /// </summary>
        public int ServiceDbId { get; set; }
    }
}

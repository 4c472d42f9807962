namespace PriviNia.Partners.Selrotix.Models
{
    public enum JobCostTypeCategory
    {
        /// <summary>
        /// Other is 0, so an unset field defaults to Other.
        /// </summary>
        Other,
        Subcontract,
        Labor,
        Material,
        Equipment,
        Burden,
        // B (bid item) and any category the cost type query does not name.
        BidItem,
        Unknown
    }
}

/*
 * Scope that a tax limit applies to. Values start at 1, so the default value 0 matches no member.
 */
namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    public enum TaxLimitType
    {
        Invoice = 1,
        Job = 2,
        ServiceContract = 3,
        ServiceLocation = 4,
        Client = 5,
    }
}
